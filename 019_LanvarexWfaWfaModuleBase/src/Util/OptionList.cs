/*
 * Parses option resources made of 'Display#Key' entries joined by '~', mapping between the text
 * shown to users and a short key. Each method splits the resource afresh on every call, and
 * entries without exactly one '#' are skipped.
 */
using System.Collections.ObjectModel;

namespace Lanvarex.Wfa.WfaModuleBase.Util
{
  public class OptionList
  {
    #region Static Helpers
    public static ObservableCollection<string> GetDisplayValues(string resource)
    {
      ObservableCollection<string> displayValues = new ObservableCollection<string>();
      string[] lines = resource.Split('~');

      for (int l = 0; l < lines.Length; l++)
      {
        string[] cols = lines[l].Split('#');

        // Example: 'Alpha # A~Beta # B' yields Alpha and Beta, while an entry like 'Gamma' or
        // 'a#b#c' is dropped.
        if (cols.Length == 2)
        {
          displayValues.Add(cols[0].Trim());
        }
      }
      return displayValues;
    }

    public static string GetShortKey(string answer, string resource)
    {
      string[] lines = resource.Split('~');

      for (int l = 0; l < lines.Length; l++)
      {
        string[] cols = lines[l].Split('#');

        if (cols.Length == 2)
        {
          // Only the resource side is trimmed, and Equals compares ordinally and case-sensitively.
          // The first matching entry wins and no match returns an empty string, so
          // GetShortKey("Beta", the example above) gives "B".
          if (cols[0].Trim().Equals(answer))
          {
            return cols[1].Trim();
          }
        }
      }
      return string.Empty;
    }

    public static string GetDisplayValue(string shortKey, string resource)
    {
      string[] lines = resource.Split('~');

      for (int l = 0; l < lines.Length; l++)
      {
        string[] cols = lines[l].Split('#');

        if (cols.Length == 2)
        {
          if (cols[1].Trim().Equals(shortKey))
          {
            return cols[0].Trim();
          }
        }
      }
      return string.Empty;
    }
    #endregion
  }
}
