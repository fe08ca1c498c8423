/*
 * Holds a five-year table answer: one decimal per year, with the first year stored and the next
 * four derived from it.
 */
#region

using System.Collections.Generic;
using Lanvarex.Wfa.WfaModuleBase.Util;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

#endregion

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Models.Questionnaire
{
	public class AusmassJahreAnswer : Element
	{
		#region Fields

		private int jahr0;

		#endregion

		#region Properties

		public IList<decimal> Werte;

		/// <summary>
		/// A change raises notifications for all five years, because Jahr1 to Jahr4 are computed
		/// from this one; equal values are skipped.
		/// </summary>
		public int Jahr0 { get { return jahr0; } set { if (Jahr0 != value) { jahr0 = value; if (ReadyToRaiseModelPropertyChangedEvent) { RaisePropertyChanged(() => Jahr0); RaisePropertyChanged(() => Jahr1); RaisePropertyChanged(() => Jahr2); RaisePropertyChanged(() => Jahr3); RaisePropertyChanged(() => Jahr4); } } } }

		/// <summary>
		/// With Jahr0 = 10, the years read 10, 11, 12, 13 and 14.
		/// </summary>
		public int Jahr1 { get { return Jahr0 + 1; } }

		public int Jahr2 { get { return Jahr0 + 2; } }

		public int Jahr3 { get { return Jahr0 + 3; } }

		public int Jahr4 { get { return Jahr0 + 4; } }

		#endregion

		#region Constructors

		public AusmassJahreAnswer(int jahr0)
		{
			Jahr0 = jahr0;

			Werte = new List<decimal> { 0.0M, 0.0M, 0.0M, 0.0M, 0.0M };
			// Enabled only after Werte exists, so later notifications always find the list filled.
			ReadyToRaiseModelPropertyChangedEvent = true;
		}

		#endregion

		/// <summary>
		/// True only when every entry is exactly zero; {0, 0, 1.5, 0, 0} gives false.
		/// </summary>
		public bool IsEmpty { get { for (var i = 0; i < Werte.Count; i++) { if (Werte[i] != 0.0M) return false; } return true; } }
	}
}
