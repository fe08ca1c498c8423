/*
 * Describes a header that spans a run of data columns, from DataColumnStart to DataColumnEnd, with
 * its own key and text.
 */
namespace Lanvarex.Wfa.WfaModuleBase.Util
{
  using System.Drawing;

  public class MergeColumnDescription
  {
    #region Properties
    public string ID
    {
      get;
      set;
    }

    public string Header
    {
      get;
      set;
    }

    public ContentAlignment HeaderAlignment
    {
      get;
      set;
    }

    public int DataColumnStart
    {
      get;
      set;
    }

    public int DataColumnEnd
    {
      get;
      set;
    }
    #endregion

    #region Ctor & Dtor
    /// <summary>
    /// HeaderAlignment is not set here and keeps the enum default, unlike DataColumnDescription,
    /// which centres its header.
    /// </summary>
    public MergeColumnDescription(string id, string header, int dataColumnStart, int dataColumnEnd)
    {
      this.ID = id;
      this.Header = header;
      this.DataColumnStart = dataColumnStart;
      this.DataColumnEnd = dataColumnEnd;
    }
    #endregion
  }
}
