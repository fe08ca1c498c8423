/*
 * Stores four rows of labour-market effects as four parallel string lists, each starting with four
 * empty entries; index i of every list belongs to row i.
 */
#region

using System.Collections.Generic;

#endregion

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Models.Questionnaire
{
    public class AuswirkungenArbeitsmarktAnswer
    {
        #region Public

        #region Fields and Properties

        public IList<string> Auswirkung { get; set; }

        public IList<string> Beschreibung { get; set; }

        public IList<string> Trend { get; set; }

        public IList<string> Verteilung { get; set; }

        #endregion

        #endregion

        #region Constructors

        public AuswirkungenArbeitsmarktAnswer()
        {
            Auswirkung = new List<string>
			{
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty
			};

            Beschreibung = new List<string>
			{
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty
			};

            Trend = new List<string>
			{
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty
			};

            Verteilung = new List<string>
			{
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty
			};
        }

        #endregion

        /// <summary>
        /// Loops over the Auswirkung count but never inspects Auswirkung itself. A row counts as
        /// filled when Beschreibung, Trend or Verteilung holds text, so a row with only Auswirkung
        /// set still leaves IsEmpty true.
        /// </summary>
        public bool IsEmpty { get { for (var i = 0; i < Auswirkung.Count; i++) { if (!(string.IsNullOrEmpty(Beschreibung[i]) && string.IsNullOrEmpty(Trend[i])) || !string.IsNullOrEmpty(Verteilung[i])) return false; } return true; } }
    }
}
