/*
 * Defines the year record for the newer Personalaufwand layout and its three kinds of entries for
 * XmlSerializer. An XmlJahr holds year-level text plus one list per kind: Fallzahl entries with
 * units and a Zeiteinheit and Zeitaufwand pair, Mitarbeiter entries with Anzahl and Aufwand, and
 * Vbae entries with VwGr and unit data. Every entry type carries its own FH list and Prozentsatz,
 * all values are strings, and every constructor starts its lists empty.
 */
using System.Collections.ObjectModel;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.PersonalaufwandNeu {
    /// <summary>
    /// Shares its class name with the other XmlJahr types; code tells them apart by namespace and
    /// the XML by the XmlType name AEG_Personalaufwand.
    /// </summary>
    [System.Xml.Serialization.XmlType("AEG_Personalaufwand")]
    public class XmlJahr {

             public string Jahr_EH { get; set; }

             public string Anmerkung { get; set; }

             public string Erlaeuterung { get; set; }
             
             public ObservableCollection<XmlPersonalaufwandFallzahl> PersonalaufwendungenFallzahl { get; set; }
             
             public ObservableCollection<XmlPersonalaufwandMitarbeiter> PersonalaufwendungenMitarbeiter { get; set; }

             public ObservableCollection<XmlPersonalaufwandVbae> PersonalaufwendungenVbae { get; set; }

        public XmlJahr() {
            // Each list is typed to one entry class, so a Fallzahl entry can only go into
            // PersonalaufwendungenFallzahl, and likewise for the other two.
            PersonalaufwendungenFallzahl = new ObservableCollection<XmlPersonalaufwandFallzahl>();
            PersonalaufwendungenMitarbeiter = new ObservableCollection<XmlPersonalaufwandMitarbeiter>();
            PersonalaufwendungenVbae = new ObservableCollection<XmlPersonalaufwandVbae>();
        }
    }
    
    [System.Xml.Serialization.XmlType("PersonalaufwandFallzahl")]
    public class XmlPersonalaufwandFallzahl {

        #region Personalaufwand

        public string MassnahmeLeistung { get; set; }

        public string Bezeichnung { get; set; }

        public string VwGr_Id {get;set;}

        public string VwGr_Leistungsstunden {get;set;}

        public string VwGr_Aufwand { get; set; }

        public string Oe_Id {get;set;}

        public string Durchfuehrende_OE { get; set; }

        public string Einheiten {get;set;}

        /// <summary>
        /// Zeiteinheit and Zeitaufwand are stored as a pair of strings, unlike the days, hours and
        /// minutes split of Taetigkeit1; nothing here interprets the unit.
        /// </summary>
        public string Zeiteinheit { get; set; }

        public string Zeitaufwand { get; set; }

        #endregion

        #region Finanzierungshilfen

        public ObservableCollection<XmlFHItem> FH { get; set; }

        public string Prozentsatz { get; set; }

        public string Set_FH_Manually {get;set;}

        #endregion

        public XmlPersonalaufwandFallzahl() {
            FH = new ObservableCollection<XmlFHItem>();
        }

    }

    [System.Xml.Serialization.XmlType("PersonalaufwandMitarbeiter")]
    public class XmlPersonalaufwandMitarbeiter {

        #region Personalaufwand

        public string MassnahmeLeistung { get; set; }

        public string Oe_Id {get;set;}

        public string Bezeichnung { get; set; }

        /// <summary>
        /// Unlike the other two entry types, this one has no VwGr or unit fields; Anzahl and
        /// Aufwand are given directly as text.
        /// </summary>
        public string Anzahl { get; set; }

        public string Aufwand { get; set; }

        #endregion

        #region Finanzierungshilfen

        public string Prozentsatz { get; set; }

        public ObservableCollection<XmlFHItem> FH { get; set; }

        public string Set_FH_Manually {get;set;}

        #endregion

        public XmlPersonalaufwandMitarbeiter() {
            FH = new ObservableCollection<XmlFHItem>();
        }
    }

    [System.Xml.Serialization.XmlType("PersonalaufwandVbae")]
    public class XmlPersonalaufwandVbae {

        #region Personalaufwand

        public string MassnahmeLeistung { get; set; }

        public string VwGr_Id {get;set;}

        public string VwGr_Leistungsstunden {get;set;}

        public string VwGr_Aufwand { get; set; }

        public string Oe_Id {get;set;}

        public string Durchfuehrende_OE { get; set; }

        public string Einheiten {get;set;}

        #endregion

        #region Finanzierungshilfen

        public ObservableCollection<XmlFHItem> FH { get; set; }

        public string Prozentsatz { get; set; }

        public string Set_FH_Manually {get;set;}

        #endregion

        public XmlPersonalaufwandVbae() {
            FH = new ObservableCollection<XmlFHItem>();
        }

    }
}
