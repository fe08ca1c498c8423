/*
 * Wraps a five-year answer as a question and exposes each yearly value as its own bindable
 * property: Wert0 to Wert4 read and write Answer.Werte at indexes 0 to 4. A title string and a
 * query visibility string complete what a table view binds to.
 */
#region

using Lanvarex.Wfa.Modules.Makrooekonomie.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Util;

#endregion

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Models.Questionnaire
{
	public class AusmassJahreTable : Question<AusmassJahreAnswer>
	{
		#region Properties

		public string TableTitle { get; set; }

		/// <summary>
		/// Writes through to the answer's list and skips equal values. A change notifies both this
		/// property and Answer, so bindings to the whole answer refresh too. This relies on Werte
		/// holding at least five entries, as the answer constructor creates.
		/// </summary>
		public decimal Wert0 { get { return Answer.Werte[0]; } set { if (Answer.Werte[0] != value) { Answer.Werte[0] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Wert0); RaisePropertyChanged(() => Answer); } } } }

		public decimal Wert1 { get { return Answer.Werte[1]; } set { if (Answer.Werte[1] != value) { Answer.Werte[1] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Wert1); RaisePropertyChanged(() => Answer); } } } }

		public decimal Wert2 { get { return Answer.Werte[2]; } set { if (Answer.Werte[2] != value) { Answer.Werte[2] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Wert2); RaisePropertyChanged(() => Answer); } } } }

		public decimal Wert3 { get { return Answer.Werte[3]; } set { if (Answer.Werte[3] != value) { Answer.Werte[3] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Wert3); RaisePropertyChanged(() => Answer); } } } }

		public decimal Wert4 { get { return Answer.Werte[4]; } set { if (Answer.Werte[4] != value) { Answer.Werte[4] = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Wert4); RaisePropertyChanged(() => Answer); } } } }

		/// <summary>
		/// Visible when a query text exists or help is shown, otherwise Collapsed.
		/// </summary>
		public string VisibilityQuery { get { return !(!string.IsNullOrEmpty(Query) || HelpIsVisible) ? "Collapsed" : "Visible"; } }

		#endregion

		#region Constructors

		public AusmassJahreTable(int jahr0, string tableTitle)
		{
			// Sets the inherited answer field directly, so the Wert properties have a list to
			// index from construction on.
			answer = new AusmassJahreAnswer(jahr0);

			TableTitle = tableTitle;
		}

		#endregion
	}
}
