/*
 * Cover sheet page that puts a generated standard sentence about the total time and direct costs
 * of all information obligations before the user's own text. The signs of the two totals choose
 * the sentence format, and negative totals are printed as their absolute values.
 */
using System;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models
{
	public class Vorblatt : WfaModuleBase.Models.Pages.Vorblatt
	{
		private Informationsverpflichtungen informationsverpflichtungen;

		public Vorblatt(WfaModuleModel model, Informationsverpflichtungen ivps)
			: base(model)
		{
			informationsverpflichtungen = ivps;
			Vorblatt_Txt.Query = Resources.Vorblatt_Txt_Query;
		}

		public string Standardsatz
		{
				get
			{
				// With no obligations there is no sentence.
				if (informationsverpflichtungen.AnzahlIVPs == 0)
					return string.Empty;

				string formatString = "";
				double time = informationsverpflichtungen.ZeitaufwandGesamt;
				decimal kosten = informationsverpflichtungen.DirekteKostenGesamt;

				// Time 12.5 with costs -300 picks the PlusMinus format and prints 12.5 and 300.
				if (time >= 0.0)
				{
					if (kosten >= 0.0M)
					{
						formatString = Resources.Standardsatz_PlusPlus_Format;
					}
					else
					{
						formatString = Resources.Standardsatz_PlusMinus_Format;
						kosten = -kosten;
					}
				}
				else
				{
					if (kosten >= 0.0M)
					{
						formatString = Resources.Standardsatz_MinusPlus_Format;
					}
					else
					{
						formatString = Resources.Standardsatz_MinusMinus_Format;
						kosten = -kosten;
					}
					time = -time;
				}

				return String.Format(formatString, time, kosten);
			}
		}

		public override string TextQuestion_Answer
		{
			get
			{
				string result = Standardsatz;
				string additionalInfo = base.TextQuestion_Answer;

					// The user's text follows after a blank line. With no obligations, the result
					// then starts with the two line breaks.
					if (!string.IsNullOrEmpty(additionalInfo))
						result += "\n\n" + base.TextQuestion_Answer;


				return result;
			}
		}
	}
}
