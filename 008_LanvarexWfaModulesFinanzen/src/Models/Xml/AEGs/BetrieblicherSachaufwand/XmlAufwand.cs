/*
 * Describes one year of betrieblicher Sachaufwand as plain string properties for XmlSerializer. An
 * XmlJahr holds year-level text and a list of XmlAufwand entries, and each XmlAufwand carries its
 * own FH list. Both constructors create empty collections, so a new object never has a null list.
 */
using System.Collections.ObjectModel;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.BetrieblicherSachaufwand {
    /// <summary>
    /// XmlType sets the name XmlSerializer maps this type under, here betr_Sachaufwand instead of
    /// the class name.
    /// </summary>
    [System.Xml.Serialization.XmlType("betr_Sachaufwand")]
    public class XmlAufwand {

        #region Aufwand

        public string Bezeichnung {get;set;}

        public string Beschreibung { get; set; }

        public string Oe_Id {get;set;}

        public string Einheiten {get;set;}

        public string Betrag_Pro_Einheit {get;set;}

        public string Kalkulationserlaeuterung {get;set;}

        #endregion

        #region Finanzierungshilfen

        public ObservableCollection<XmlFHItem> FH { get; set; }

        public string Set_FH_Manually { get; set; }

        #endregion

        public XmlAufwand() {
            FH = new ObservableCollection<XmlFHItem>();
        }
    }

    [System.Xml.Serialization.XmlType("AEG_betr_Sachaufwand")]
    public class XmlJahr {

        public string Jahr_EH { get; set; }

        public string Anmerkung { get; set; }

        public string Erlaeuterung { get; set; }

        public ObservableCollection<XmlAufwand> BetrieblicheSachaufwendungen { get; set; }

        public XmlJahr() {
            BetrieblicheSachaufwendungen = new ObservableCollection<XmlAufwand>();
        }
    }
}
