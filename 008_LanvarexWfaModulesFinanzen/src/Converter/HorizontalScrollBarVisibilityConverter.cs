/*
 * Maps a bound view model to a horizontal ScrollBarVisibility for WPF bindings, so that horizontal
 * scrolling is allowed only on certain finance views. Convert tests the bound value's runtime type
 * against a fixed set of view model classes. It returns Auto for a match and Disabled for anything
 * else. The converter is one-way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.BetrieblicherSachaufwand;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.EoVT;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.Sonstige;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.Transferaufwand;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.Werkleistungen;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.BedeckungErlaeuterung;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.EU;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels.LFinA;

namespace Lanvarex.Wfa.Modules.Finanzen.Converter
{
	public class HorizontalScrollBarVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The Jahr classes are written fully qualified because several AEG namespaces each
			// define a class of that name. The 'is' test also matches subclasses of any listed
			// type.
			if (value is ProfilDesVorhabens || 
				value is BedeckungErlaeuterungen || 
                value is Projekt || 
				value is LaufendeAuswirkungen ||
				value is LangfristigeFinanzielleAuswirkungen || 
				value is Abschluss || 
				value is Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.BetrieblicherSachaufwand.Jahr || 
				value is Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.EoVT.Jahr || 
				value is Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.PersonalaufwandNeu.Jahr ||
				value is Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.Transferaufwand.Jahr ||
				value is Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.Werkleistungen.Jahr || 
				value is Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.Investitionen.Investitionen   ||
				value is Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.Sonstige.Sonstige ||
				value is Gesamtberechnung)
			{
				return ScrollBarVisibility.Auto;
			}

			// EUBudget gets the same result as the list above, but is checked on its own.
			if (value is EUBudget)
			{
				return ScrollBarVisibility.Auto;
			}

			// Null and every unlisted type end up here, so the content cannot scroll horizontally.
			return ScrollBarVisibility.Disabled;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
