/*
 * Holds one Investition entry for XML serialization: purchase and sale data, useful life and three
 * lists of item types EH, FH and VH. All scalar values are strings.
 */
using System.Collections.ObjectModel;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Investitionen {
    [System.Xml.Serialization.XmlType("Investition")]
    public class XmlInvestition {

        #region Investitionen

        public string Bezeichnung { get; set; }

        public string AnschTyp_Id { get; set; }

        public string Beschreibung { get; set; }

        public string Oe_Id { get; set; }

        public string Einheiten { get; set; }

        /// <summary>
        /// Dates are stored as strings, so their format is whatever the XML text holds; this class
        /// does not convert or validate them.
        /// </summary>
        public string Kaufdatum { get; set; }

        public string Verkaufdatum { get; set; }

        public string Kauf_Betrag_pro_Einheit { get; set; }

        public string Verkauf_Betrag_pro_Einheit { get; set; }

        public string Nutzungsjahre { get; set; }

        public string Kalkulationserlaeuterung { get; set; }

        #endregion

        #region Finanzierungshilfen

        public ObservableCollection<XmlEHItem> EH { get; set; }

        public ObservableCollection<XmlFHItem> FH { get; set; }

        public ObservableCollection<XmlVHItem> VH { get; set; }

        public string Set_FH_Manually { get; set; }

        public string IsSaleEnabled { get; set; }

        #endregion

        /// <summary>
        /// All three lists start empty, so callers can add to them right after construction without
        /// a null check.
        /// </summary>
        public XmlInvestition() {
            EH = new ObservableCollection<XmlEHItem>();
            FH = new ObservableCollection<XmlFHItem>();
            VH = new ObservableCollection<XmlVHItem>();
        }

    }
}
