/*
 * Presents the four-row labour-market answer as a question whose cells bind one by one: for each
 * row, properties numbered 1 to 4 read and write indexes 0 to 3 of the Auswirkung, Beschreibung,
 * Trend and Verteilung lists. Trend options come from a resource option list. Per-row enable flags
 * drive paired disabled flags, and derived strings tell the view whether a row or the query area
 * is shown.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.Modules.Makrooekonomie.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Util;

#endregion

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Models.Questionnaire
{
	// Auswirkungen auf den Arbeitsmarkt
	public class AuswirkungenArbeitsmarktTable : Question<AuswirkungenArbeitsmarktAnswer>
	{
		#region Properties

		public string FrauenMaenner { get; set; }

		/// <summary>
		/// Parses the resource option list into display values and builds a new list on every read;
		/// being static, it is the same set of options for every table.
		/// </summary>
		public static List<string> Trends { get { return OptionList.GetDisplayValues(Lanvarex.Wfa.Modules.Makrooekonomie.Properties.Resources.ArbeitsmarktTrendOptionen).ToList(); } }

		/// <summary>
		/// Each disabled flag is the negation of its enabled counterpart and has no storage of its
		/// own.
		/// </summary>
		public bool IsDisabledTrend1 { get { return !IsEnabledTrend1; } }

		public bool IsDisabledTrend2 { get { return !IsEnabledTrend2; } }

		public bool IsDisabledTrend3 { get { return !IsEnabledTrend3; } }

		public bool IsDisabledTrend4 { get { return !IsEnabledTrend4; } }

		/// <summary>
		/// Plain auto-properties, so setting one raises no change notification from this class,
		/// neither for itself nor for the matching IsDisabledTrend property.
		/// </summary>
		public bool IsEnabledTrend1 { get; set; }

		public bool IsEnabledTrend2 { get; set; }

		public bool IsEnabledTrend3 { get; set; }

		public bool IsEnabledTrend4 { get; set; }

		/// <summary>
		/// Equal values are skipped. A change notifies only this property, not Answer and not the
		/// matching VisibilityState, unlike the Wert properties of the year table.
		/// </summary>
		public string Auswirkung1 { get { return Answer.Auswirkung[0]; } set { if (Answer.Auswirkung[0] != value) { Answer.Auswirkung[0] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Auswirkung1); } } } }
		public string Auswirkung2 { get { return Answer.Auswirkung[1]; } set { if (Answer.Auswirkung[1] != value) { Answer.Auswirkung[1] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Auswirkung2); } } } }
		public string Auswirkung3 { get { return Answer.Auswirkung[2]; } set { if (Answer.Auswirkung[2] != value) { Answer.Auswirkung[2] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Auswirkung3); } } } }
		public string Auswirkung4 { get { return Answer.Auswirkung[3]; } set { if (Answer.Auswirkung[3] != value) { Answer.Auswirkung[3] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Auswirkung4); } } } }

		/// <summary>
		/// Same pattern as Auswirkung: row N maps to index N minus 1, so Beschreibung3 edits
		/// Answer.Beschreibung[2].
		/// </summary>
		public string Beschreibung1 { get { return Answer.Beschreibung[0]; } set { if (Answer.Beschreibung[0] != value) { Answer.Beschreibung[0] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Beschreibung1); } } } }
		public string Beschreibung2 { get { return Answer.Beschreibung[1]; } set { if (Answer.Beschreibung[1] != value) { Answer.Beschreibung[1] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Beschreibung2); } } } }
		public string Beschreibung3 { get { return Answer.Beschreibung[2]; } set { if (Answer.Beschreibung[2] != value) { Answer.Beschreibung[2] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Beschreibung3); } } } }
		public string Beschreibung4 { get { return Answer.Beschreibung[3]; } set { if (Answer.Beschreibung[3] != value) { Answer.Beschreibung[3] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Beschreibung4); } } } }

		/// <summary>
		/// Values are free strings; nothing here checks them against Trends.
		/// </summary>
		public string Trend1 { get { return Answer.Trend[0]; } set { if (Answer.Trend[0] != value) { Answer.Trend[0] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Trend1); } } } }
		public string Trend2 { get { return Answer.Trend[1]; } set { if (Answer.Trend[1] != value) { Answer.Trend[1] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Trend2); } } } }
		public string Trend3 { get { return Answer.Trend[2]; } set { if (Answer.Trend[2] != value) { Answer.Trend[2] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Trend3); } } } }
		public string Trend4 { get { return Answer.Trend[3]; } set { if (Answer.Trend[3] != value) { Answer.Trend[3] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Trend4); } } } }

		/// <summary>
		/// Any Verteilung text alone is enough to make the answer count as non-empty in IsEmpty.
		/// </summary>
		public string Verteilung1 { get { return Answer.Verteilung[0]; } set { if (Answer.Verteilung[0] != value) { Answer.Verteilung[0] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Verteilung1); } } } }
		public string Verteilung2 { get { return Answer.Verteilung[1]; } set { if (Answer.Verteilung[1] != value) { Answer.Verteilung[1] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Verteilung2); } } } }
		public string Verteilung3 { get { return Answer.Verteilung[2]; } set { if (Answer.Verteilung[2] != value) { Answer.Verteilung[2] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Verteilung3); } } } }
		public string Verteilung4 { get { return Answer.Verteilung[3]; } set { if (Answer.Verteilung[3] != value) { Answer.Verteilung[3] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Verteilung4); } } } }

		/// <summary>
		/// A row is Visible only when its Auswirkung text is non-empty. Null or empty collapses it,
		/// so Auswirkung2 = "" gives Collapsed for row 2.
		/// </summary>
		public string VisibilityState1 { get { return string.IsNullOrEmpty(Auswirkung1) ? "Collapsed" : "Visible"; } }
		public string VisibilityState2 { get { return string.IsNullOrEmpty(Auswirkung2) ? "Collapsed" : "Visible"; } }
		public string VisibilityState3 { get { return string.IsNullOrEmpty(Auswirkung3) ? "Collapsed" : "Visible"; } }
		public string VisibilityState4 { get { return string.IsNullOrEmpty(Auswirkung4) ? "Collapsed" : "Visible"; } }

		/// <summary>
		/// Same rule as in the year table: Collapsed only when Query is null or empty and
		/// HelpIsVisible is false.
		/// </summary>
		public string VisibilityQuery { get { return !(!string.IsNullOrEmpty(Query) || HelpIsVisible) ? "Collapsed" : "Visible"; } }

		#endregion

		#region Constructors

		public AuswirkungenArbeitsmarktTable()
		{
			// Sets the inherited answer field, so every row property has four empty strings to
			// index from the start.
			answer = new AuswirkungenArbeitsmarktAnswer();

			// All trend selections start enabled, so every IsDisabledTrend reads false until a
			// flag is changed.
			IsEnabledTrend1 = true;
			IsEnabledTrend2 = true;
			IsEnabledTrend3 = true;
			IsEnabledTrend4 = true;
		}

		#endregion
	}
}
