/*
 * Supplies the rows of a five-year employment table: for each employment group, a header text from
 * the resources and five values, one per year from Jahr0 to Jahr0 + 4. Every value is computed on
 * each read by Auswirkungen.MultiplikatorEffekte from the shared MakrooekonomieModel, a multiplier
 * kind, the base year and a year offset, so nothing is cached. The self-employed row is derived
 * from the total and dependent rows rather than from its own multiplier. Changing Jahr0 is the
 * only thing that makes the class raise change notifications, and it raises them for every
 * year-dependent property at once.
 */
using System;
using Lanvarex.Wfa.Modules.Makrooekonomie.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Models.Questionnaire
{
	public class AuswirkungenBeschaeftigungAnswer : Element
	{
		/// <summary>
		/// Read by every value getter and set only in the constructor; a null model fails there
		/// already, at model.AllgemeineDaten.
		/// </summary>
		private MakrooekonomieModel Model;

		/// <summary>
		/// Backing field for the first table year; Jahr1 to Jahr4 and all value getters derive from
		/// it.
		/// </summary>
		private int jahr0;
		public int Jahr0
		{
			get { return jahr0; }
			set
			{
				// Assigning the current value does nothing, so a no-op raises no notifications.
				if (Jahr0 != value)
				{
					jahr0 = value;
					// The flag is false during construction, so the constructor's initial
					// assignment stays silent. Once it is true, every derived year and value is
					// announced, because those properties have no setters of their own and bound
					// views would otherwise keep showing the old figures. The header properties
					// are left out since they do not depend on the year.
					if (ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged(() => Jahr0);
						RaisePropertyChanged(() => Jahr1);
						RaisePropertyChanged(() => Jahr2);
						RaisePropertyChanged(() => Jahr3);
						RaisePropertyChanged(() => Jahr4);
						RaisePropertyChanged(() => UnselbstaendigGesamtWert0);
						RaisePropertyChanged(() => UnselbstaendigGesamtWert1);
						RaisePropertyChanged(() => UnselbstaendigGesamtWert2);
						RaisePropertyChanged(() => UnselbstaendigGesamtWert3);
						RaisePropertyChanged(() => UnselbstaendigGesamtWert4);
						RaisePropertyChanged(() => UnselbstaendigAlter1524Wert0);
						RaisePropertyChanged(() => UnselbstaendigAlter1524Wert1);
						RaisePropertyChanged(() => UnselbstaendigAlter1524Wert2);
						RaisePropertyChanged(() => UnselbstaendigAlter1524Wert3);
						RaisePropertyChanged(() => UnselbstaendigAlter1524Wert4);
						RaisePropertyChanged(() => UnselbstaendigAlter2549Wert0);
						RaisePropertyChanged(() => UnselbstaendigAlter2549Wert1);
						RaisePropertyChanged(() => UnselbstaendigAlter2549Wert2);
						RaisePropertyChanged(() => UnselbstaendigAlter2549Wert3);
						RaisePropertyChanged(() => UnselbstaendigAlter2549Wert4);
						RaisePropertyChanged(() => UnselbstaendigAlter50plusWert0);
						RaisePropertyChanged(() => UnselbstaendigAlter50plusWert1);
						RaisePropertyChanged(() => UnselbstaendigAlter50plusWert2);
						RaisePropertyChanged(() => UnselbstaendigAlter50plusWert3);
						RaisePropertyChanged(() => UnselbstaendigAlter50plusWert4);
						RaisePropertyChanged(() => SelbstaendigGesamtWert0);
						RaisePropertyChanged(() => SelbstaendigGesamtWert1);
						RaisePropertyChanged(() => SelbstaendigGesamtWert2);
						RaisePropertyChanged(() => SelbstaendigGesamtWert3);
						RaisePropertyChanged(() => SelbstaendigGesamtWert4);
						RaisePropertyChanged(() => GesamtWert0);
						RaisePropertyChanged(() => GesamtWert1);
						RaisePropertyChanged(() => GesamtWert2);
						RaisePropertyChanged(() => GesamtWert3);
						RaisePropertyChanged(() => GesamtWert4);
					}
				}
			}
		}
		/// <summary>
		/// Follow-up years are plain offsets: with Jahr0 = N, Jahr1 to Jahr4 are N + 1 to N + 4,
		/// matching the offsets 1 to 4 passed to MultiplikatorEffekte below.
		/// </summary>
		public int Jahr1 { get { return Jahr0 + 1; } }
		public int Jahr2 { get { return Jahr0 + 2; } }
		public int Jahr3 { get { return Jahr0 + 3; } }
		public int Jahr4 { get { return Jahr0 + 4; } }

		public String UnselstaendigGesamtHeader { get { return Properties.Resources.ArbeitsmarktTabelleQuantitativeAuswirkungHeaderUnselbstaendig; } }
		/// <summary>
		/// Each Wert getter recomputes through MultiplikatorEffekte with the same base year and its
		/// own offset, from 0 for the base year up to 4. A change in Model is picked up on the next
		/// read but raises no notification from this class.
		/// </summary>
		public decimal UnselbstaendigGesamtWert0 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung, Jahr0, 0); } }
		public decimal UnselbstaendigGesamtWert1 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung, Jahr0, 1); } }
		public decimal UnselbstaendigGesamtWert2 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung, Jahr0, 2); } }
		public decimal UnselbstaendigGesamtWert3 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung, Jahr0, 3); } }
		public decimal UnselbstaendigGesamtWert4 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung, Jahr0, 4); } }

		public String UnselbstaendigAlter1524Header { get { return Properties.Resources.ArbeitsmarktTabelleQuantitativeAuswirkungHeaderUnselbstaendigAlter1524; } }
		public decimal UnselbstaendigAlter1524Wert0 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung1524, Jahr0, 0); } }
		public decimal UnselbstaendigAlter1524Wert1 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung1524, Jahr0, 1); } }
		public decimal UnselbstaendigAlter1524Wert2 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung1524, Jahr0, 2); } }
		public decimal UnselbstaendigAlter1524Wert3 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung1524, Jahr0, 3); } }
		public decimal UnselbstaendigAlter1524Wert4 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung1524, Jahr0, 4); } }

		public String UnselbstaendigAlter2549Header { get { return Properties.Resources.ArbeitsmarktTabelleQuantitativeAuswirkungHeaderUnselbstaendigAlter2549; } }
		public decimal UnselbstaendigAlter2549Wert0 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung2549, Jahr0, 0); } }
		public decimal UnselbstaendigAlter2549Wert1 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung2549, Jahr0, 1); } }
		public decimal UnselbstaendigAlter2549Wert2 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung2549, Jahr0, 2); } }
		public decimal UnselbstaendigAlter2549Wert3 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung2549, Jahr0, 3); } }
		public decimal UnselbstaendigAlter2549Wert4 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung2549, Jahr0, 4); } }

		public String UnselbstaendigAlter50plusHeader { get { return Properties.Resources.ArbeitsmarktTabelleQuantitativeAuswirkungHeaderUnselbstaendigAlter50plus; } }
		public decimal UnselbstaendigAlter50plusWert0 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung50plus, Jahr0, 0); } }
		public decimal UnselbstaendigAlter50plusWert1 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung50plus, Jahr0, 1); } }
		public decimal UnselbstaendigAlter50plusWert2 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung50plus, Jahr0, 2); } }
		public decimal UnselbstaendigAlter50plusWert3 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung50plus, Jahr0, 3); } }
		public decimal UnselbstaendigAlter50plusWert4 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.UnselbstaendigeBeschaeftigung50plus, Jahr0, 4); } }

		public String SelbstaendigGesamtHeader { get { return Properties.Resources.ArbeitsmarktTabelleQuantitativeAuswirkungHeaderSelbstaendig; } }
		/// <summary>
		/// Self-employment is the rounded total minus the rounded dependent figure, so the
		/// displayed rows add up: a total of 10.6 and a dependent figure of 7.4 give 11 - 7 = 4,
		/// not 3.2. Math.Round on decimal rounds midpoints to even, so 2.5 becomes 2 and 3.5
		/// becomes 4. Each read calls MultiplikatorEffekte twice.
		/// </summary>
		public decimal SelbstaendigGesamtWert0 { get { return Math.Round(GesamtWert0) - Math.Round(UnselbstaendigGesamtWert0); } }
		public decimal SelbstaendigGesamtWert1 { get { return Math.Round(GesamtWert1) - Math.Round(UnselbstaendigGesamtWert1); } }
		public decimal SelbstaendigGesamtWert2 { get { return Math.Round(GesamtWert2) - Math.Round(UnselbstaendigGesamtWert2); } }
		public decimal SelbstaendigGesamtWert3 { get { return Math.Round(GesamtWert3) - Math.Round(UnselbstaendigGesamtWert3); } }
		public decimal SelbstaendigGesamtWert4 { get { return Math.Round(GesamtWert4) - Math.Round(UnselbstaendigGesamtWert4); } }

		public String GesamtHeader { get { return Properties.Resources.ArbeitsmarktTabelleQuantitativeAuswirkungHeaderGesamt; } }
		/// <summary>
		/// The total row uses the Beschaeftigung multiplier and also feeds the self-employed row
		/// above, so changing it changes both rows.
		/// </summary>
		public decimal GesamtWert0 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Beschaeftigung, Jahr0, 0); } }
		public decimal GesamtWert1 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Beschaeftigung, Jahr0, 1); } }
		public decimal GesamtWert2 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Beschaeftigung, Jahr0, 2); } }
		public decimal GesamtWert3 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Beschaeftigung, Jahr0, 3); } }
		public decimal GesamtWert4 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Beschaeftigung, Jahr0, 4); } }

		public AuswirkungenBeschaeftigungAnswer(MakrooekonomieModel model)
		{
			Model = model;
			// The flag is switched on only after this assignment, so construction raises no
			// events. If the financial year equals the field's default of 0, the setter's change
			// check skips the store, which leaves the same value anyway.
			Jahr0 = model.AllgemeineDaten.LaufendesFinanzjahr;
			ReadyToRaiseModelPropertyChangedEvent = true;
		}
	}
}
