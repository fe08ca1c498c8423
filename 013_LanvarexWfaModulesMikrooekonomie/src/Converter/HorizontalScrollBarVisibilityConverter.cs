/*
 * Maps a bound value to a horizontal scroll bar setting: a Vorblatt page gets automatic horizontal
 * scrolling, and any other value, including null, gets the scroll bar disabled.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Pages;

namespace Lanvarex.Wfa.Modules.Mikrooekonomie.Converter
{
  public class HorizontalScrollBarVisibilityConverter : System.Windows.Data.IValueConverter
  {
    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // If it is of type Vorblatt
      if (value is Vorblatt)
      {
        return ScrollBarVisibility.Auto;
      }
      
      // Otherwise disable the horizontal scroll bar.
      return ScrollBarVisibility.Disabled;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // Only the value-to-view direction is supported, so bindings using this converter must be
      // one-way.
      throw new NotImplementedException(); 
    }

    #endregion
  }
}
