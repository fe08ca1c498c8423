/*
 * Decides whether an element is shown, as a multi-binding converter over a LaufendeAuswirkungen
 * model. Convert picks that model out of the bound values. Values that parse as YesNoUndefined are
 * only written to debug output and do not change the result. The element is collapsed when no
 * model is bound, or when a model that is not exactly a Projekt has RepraesentativesJahr set to
 * Yes. Otherwise it is visible.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.BetrieblicherSachaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.EoVT;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Sonstige;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Transferaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Werkleistungen;
using Lanvarex.Wfa.Modules.Finanzen.Util;

namespace Lanvarex.Wfa.Modules.Finanzen.Converter
{
	public class InvestitionenVisibilityConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			LaufendeAuswirkungen laufendeAuswirkung = null;
			YesNoUndefined yesNoUndefined;
			foreach (var value in values)
			{
				if (value is LaufendeAuswirkungen)
				{
					// If several bound values are LaufendeAuswirkungen, the last one wins.
					laufendeAuswirkung = value as LaufendeAuswirkungen;
				}
				else if (value != null && Enum.TryParse(value.ToString(), out yesNoUndefined))
				{
					Debug.WriteLine("##################################");
					Debug.WriteLine("value : " + yesNoUndefined);
				}
			}

			if (laufendeAuswirkung == null)
				return Visibility.Collapsed;

			// This is an exact type comparison, so a subclass of Projekt is tested like any other
			// type.
			if (laufendeAuswirkung.GetType() != typeof(Projekt))
			{
				if (laufendeAuswirkung.RepraesentativesJahr == YesNoUndefined.Yes)
				{
					return Visibility.Collapsed;
				}

			}
			return Visibility.Visible;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
