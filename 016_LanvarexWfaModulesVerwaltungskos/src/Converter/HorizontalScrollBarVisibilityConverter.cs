/*
 * Chooses the horizontal scroll bar setting for a bound page view model. The cover sheet, the
 * obligation list, a single obligation and grouping pages scroll horizontally when needed. Any
 * other value, including null, gets no horizontal scroll bar.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.ViewModels;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Converter
{
	public class HorizontalScrollBarVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is WfaModuleBase.ViewModels.Pages.Vorblatt || 
				 value is Informationsverpflichtungen || 
				 value is Informationsverpflichtung || 
				 value is Gruppierung)
				return ScrollBarVisibility.Auto;

			return ScrollBarVisibility.Disabled;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// One-way only; a binding that writes back throws here.
			throw new NotSupportedException();
		}
	}
}
