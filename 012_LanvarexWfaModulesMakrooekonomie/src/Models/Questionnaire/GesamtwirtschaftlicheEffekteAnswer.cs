/*
 * Supplies a five-year table of four rows: Wertschoepfung, its share of BIP, Importe and
 * Beschaeftigung. Each row has a resource header and one value per year from Jahr0 to Jahr0 + 4.
 * Values are computed from the shared MakrooekonomieModel on every read, with no caching. The
 * constructor sets Jahr0 from the current financial year, and once the ready flag is on, any later
 * change raises notifications for all year-dependent properties.
 */
using System;
using Lanvarex.Wfa.Modules.Makrooekonomie.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Models.Questionnaire
{
	public class GesamtwirtschaftlicheEffekteAnswer : Element
	{
		private MakrooekonomieModel Model;

		private int jahr0;
		public int Jahr0
		{
			get { return jahr0; }
			set
			{
				// Only a real change is stored and announced.
				if (Jahr0 != value)
				{
					jahr0 = value;
					// While ReadyToRaiseModelPropertyChangedEvent is false, as during
					// construction, the value changes silently. Otherwise every derived year and
					// value is announced, since none has a setter of its own; the header texts are
					// not, as they do not depend on the year.
					if (ReadyToRaiseModelPropertyChangedEvent)
					{
						RaisePropertyChanged(() => Jahr0);
						RaisePropertyChanged(() => Jahr1);
						RaisePropertyChanged(() => Jahr2);
						RaisePropertyChanged(() => Jahr3);
						RaisePropertyChanged(() => Jahr4);
						RaisePropertyChanged(() => WertschoepfungWert0);
						RaisePropertyChanged(() => WertschoepfungWert1);
						RaisePropertyChanged(() => WertschoepfungWert2);
						RaisePropertyChanged(() => WertschoepfungWert3);
						RaisePropertyChanged(() => WertschoepfungWert4);
						RaisePropertyChanged(() => WertschoepfungProzBIPWert0);
						RaisePropertyChanged(() => WertschoepfungProzBIPWert1);
						RaisePropertyChanged(() => WertschoepfungProzBIPWert2);
						RaisePropertyChanged(() => WertschoepfungProzBIPWert3);
						RaisePropertyChanged(() => WertschoepfungProzBIPWert4);
						RaisePropertyChanged(() => ImporteWert0);
						RaisePropertyChanged(() => ImporteWert1);
						RaisePropertyChanged(() => ImporteWert2);
						RaisePropertyChanged(() => ImporteWert3);
						RaisePropertyChanged(() => ImporteWert4);
						RaisePropertyChanged(() => BeschaeftigungWert0);
						RaisePropertyChanged(() => BeschaeftigungWert1);
						RaisePropertyChanged(() => BeschaeftigungWert2);
						RaisePropertyChanged(() => BeschaeftigungWert3);
						RaisePropertyChanged(() => BeschaeftigungWert4);
					}
				}
			}
		}
		/// <summary>
		/// Year columns are offsets of the base: Jahr0 = N gives N + 1 to N + 4.
		/// </summary>
		public int Jahr1 { get { return Jahr0 + 1; } }
		public int Jahr2 { get { return Jahr0 + 2; } }
		public int Jahr3 { get { return Jahr0 + 3; } }
		public int Jahr4 { get { return Jahr0 + 4; } }

		public String Header { get { return Properties.Resources.GesamtwirtschaftlicheEffekteTabelleHeader; } }

		public String WertschoepfungHeader { get { return Properties.Resources.GesamtwirtschaftlicheEffekteTabelleHeaderWertschoepfung; } }
		/// <summary>
		/// Each Wert getter calls MultiplikatorEffekte with the base year and its column offset, 0
		/// to 4, recomputing on every read.
		/// </summary>
		public decimal WertschoepfungWert0 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Wertschoepfung, Jahr0, 0); } }
		public decimal WertschoepfungWert1 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Wertschoepfung, Jahr0, 1); } }
		public decimal WertschoepfungWert2 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Wertschoepfung, Jahr0, 2); } }
		public decimal WertschoepfungWert3 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Wertschoepfung, Jahr0, 3); } }
		public decimal WertschoepfungWert4 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Wertschoepfung, Jahr0, 4); } }

		public String WertschoepfungProzBIPHeader { get { return Properties.Resources.GesamtwirtschaftlicheEffekteTabelleHeaderWertschoepfungProzBIP; } }
		/// <summary>
		/// Unlike the other rows, each share getter calls WertschoepfungInProzentDesBIP for the
		/// whole base year and picks its column by index 0 to 4. The result must therefore hold at
		/// least five entries, and the full computation runs again for every column read.
		/// </summary>
		public decimal WertschoepfungProzBIPWert0 { get { return Auswirkungen.WertschoepfungInProzentDesBIP(Model, Jahr0)[0]; } }
		public decimal WertschoepfungProzBIPWert1 { get { return Auswirkungen.WertschoepfungInProzentDesBIP(Model, Jahr0)[1]; } }
		public decimal WertschoepfungProzBIPWert2 { get { return Auswirkungen.WertschoepfungInProzentDesBIP(Model, Jahr0)[2]; } }
		public decimal WertschoepfungProzBIPWert3 { get { return Auswirkungen.WertschoepfungInProzentDesBIP(Model, Jahr0)[3]; } }
		public decimal WertschoepfungProzBIPWert4 { get { return Auswirkungen.WertschoepfungInProzentDesBIP(Model, Jahr0)[4]; } }

		public String ImporteHeader { get { return Properties.Resources.GesamtwirtschaftlicheEffekteTabelleHeaderImporte; } }
		public decimal ImporteWert0 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Import, Jahr0, 0); } }
		public decimal ImporteWert1 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Import, Jahr0, 1); } }
		public decimal ImporteWert2 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Import, Jahr0, 2); } }
		public decimal ImporteWert3 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Import, Jahr0, 3); } }
		public decimal ImporteWert4 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Import, Jahr0, 4); } }

		public String BeschaeftigungHeader { get { return Properties.Resources.GesamtwirtschaftlicheEffekteTabelleHeaderBeschaeftigung; } }
		/// <summary>
		/// Uses the same multiplier and arguments as GesamtWert in
		/// AuswirkungenBeschaeftigungAnswer, so both tables show the same employment figures for
		/// the same base year.
		/// </summary>
		public decimal BeschaeftigungWert0 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Beschaeftigung, Jahr0, 0); } }
		public decimal BeschaeftigungWert1 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Beschaeftigung, Jahr0, 1); } }
		public decimal BeschaeftigungWert2 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Beschaeftigung, Jahr0, 2); } }
		public decimal BeschaeftigungWert3 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Beschaeftigung, Jahr0, 3); } }
		public decimal BeschaeftigungWert4 { get { return Auswirkungen.MultiplikatorEffekte(Model, EnumMultiplikatoren.Beschaeftigung, Jahr0, 4); } }

		public GesamtwirtschaftlicheEffekteAnswer(MakrooekonomieModel model)
		{
			// The flag is switched on only after Jahr0 is set, so building the answer raises no
			// notifications; a null model fails at model.AllgemeineDaten.
			Model = model;
			Jahr0 = model.AllgemeineDaten.LaufendesFinanzjahr;
			ReadyToRaiseModelPropertyChangedEvent = true;
		}
	}
}
