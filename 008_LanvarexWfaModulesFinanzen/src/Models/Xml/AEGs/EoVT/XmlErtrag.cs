/*
 * Mirrors the Sachaufwand model for EoVt entries: XmlJahr groups year-level text with a list of
 * XmlErtrag, and each XmlErtrag holds its own FH list, all as strings for XmlSerializer.
 */
using System.Collections.ObjectModel;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.EoVT {
    [System.Xml.Serialization.XmlType("EoVt")]
    public class XmlErtrag {

        #region Ertrag

        public string Bezeichnung {get;set;}

        public string Beschreibung { get; set; }

        public string Oe_Id {get;set;}

        public string Einheiten {get;set;}

        /// <summary>
        /// Kept as text like every field here: this class does no parsing, format or range check,
        /// so an empty or non-numeric value passes through unchanged.
        /// </summary>
        public string Betrag_Pro_Einheit {get;set;}

        public string Kalkulationserlaeuterung {get;set;}

        #endregion

        #region Finanzierungshilfen

        public ObservableCollection<XmlFHItem> FH { get; set; }

        public string Set_FH_Manually { get; set; }

        #endregion

        public XmlErtrag() {
            FH = new ObservableCollection<XmlFHItem>();
        }
    }
    
    [System.Xml.Serialization.XmlType("AEG_EoVt")]
    public class XmlJahr {

             public string Jahr_EH { get; set; }

             public string Anmerkung { get; set; }

             public string Erlaeuterung { get; set; }
             
             public ObservableCollection<XmlErtrag> Ertraege { get; set; } 

        public XmlJahr() {
            Ertraege = new ObservableCollection<XmlErtrag>();
        }
    }
}
