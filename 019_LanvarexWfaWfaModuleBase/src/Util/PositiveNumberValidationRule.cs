/*
 * WPF validation rule that accepts null and any text that parses as a decimal that is not
 * negative.
 */
namespace Lanvarex.Wfa.WfaModuleBase.Util
{
  using System;
  using System.Globalization;
  using System.Windows.Controls;

  public class PositiveNumberValidationRule : ValidationRule
  {
    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      if (value != null)
      {
        decimal d;
        // Parses with the current culture, not the cultureInfo argument. Zero passes because only
        // values below 0 fail, so "0" is valid and "-1" is not.
        if (!decimal.TryParse(value.ToString(), out d))
        {
          return new ValidationResult(false, String.Format("{0} ist keine gültige Zahl.", value.ToString()));
        }
        else
        {
          if (d < 0)
          {
            return new ValidationResult(false, String.Format("{0} ist kein positive Zahl.", value.ToString()));
          }
        }
      }
      return new ValidationResult(true, null);
    }
  }
}
