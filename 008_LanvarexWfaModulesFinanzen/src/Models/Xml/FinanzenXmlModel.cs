/*
 * Serves as the root of the financial-impact document: flat string fields for project data,
 * coverage, long-term effects and summary tables, plus collections of the per-category AEG types.
 * The project-phase fields (Projekt_) and ongoing-effect fields (Lfd_Ausw_) mirror each other and
 * use the same element types for personnel, operating material, work, transfer, investment, EoVT
 * and other items. Values are kept as text or as nested objects, and this class neither parses nor
 * totals them. Only the constructor runs code, so the class does nothing but shape the XML.
 */
#region Using
using System.Xml.Serialization;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Personalaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Sonstige;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Transferaufwand;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Werkleistungen;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Kumuliert;
using Lanvarex.Wfa.WfaModuleBase.Models;
using System.Collections.ObjectModel;
using System.Xml;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.BetrieblicherSachaufwand;
#endregion

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml

{
    /// <summary>
    /// XmlSerializer maps each public read/write property below to a child element of the same
    /// name, so renaming a property renames its element, and existing documents no longer fill it.
    /// </summary>
    [XmlType("FinanzielleAuswirkungen")]
    public class FinanzenXmlModel : XmlModel
    {
        #region General
        /// <summary>
        /// General project facts; amounts, periods and dates here are raw strings.
        /// </summary>
        public string Vorhabensbezeichnung { get; set; }

        public string Budgetlinie { get; set; }

        public string Laufzeit { get; set; }

        public string Referenzbetrag { get; set; }

        public string Einbringende_Stelle { get; set; }

        public string Vorhabensart { get; set; }

        public string Laufendes_Finanzjahr { get; set; }

        public string Kalkulationsdatum { get; set; }

        public string Oesterreichische_Ziele { get; set; }

        public string Beitrag_zu_Wirkungsziel { get; set; }

        /// <summary>
        /// The only collection in the general region, created empty in the constructor.
        /// </summary>
        public ObservableCollection<XmlErfolg> Erfolge { get; set; }
        #endregion

        public string Groessenordnung { get; set; }

        public string DatumEKVorschlag { get; set; }

        /// <summary>
        /// EU_Haushalt, AT_Haushalt and Vorbereitungskosten are single objects the constructor does
        /// not create, so they are null on a new instance, and XmlSerializer omits null members
        /// when writing.
        /// </summary>
        public XmlEUHaushalt EU_Haushalt { get; set; }

        public XmlATHaushalt AT_Haushalt { get; set; }

        public XmlVorbereitungskosten Vorbereitungskosten { get; set; }

        public string Inhaltliche_Positionierung { get; set; }

		/// <summary>
		/// Langfr_Ausw_Exist is a text flag, not a bool, like every _Exist member in this class.
		/// </summary>
		public string Langfr_Ausw_Exist { get; set; }
		public string Auswirkungsdauer { get; set; }
		public string Repraesentatives_Jahr { get; set; }

        #region Kumuliert
        /// <summary>
        /// The Kumuliert, Werkleistungen and Transferaufwand XmlJahr classes share a class name but
        /// carry the XmlType names Aeg_Kumuliert, AEG_Werkleistung and AEG_Transferaufwand;
        /// XmlSerializer fails when two types in one graph share an XML type name in one namespace,
        /// so these names must stay unique.
        /// </summary>
        public ObservableCollection<AEGs.Kumuliert.XmlJahr> Aegs_Kumuliert { get; set; }

        public string Projekt_Exist { get; set; }

        public string Projekt_Dauer { get; set; }

        public string Projekt_Gesamt_Ber { get; set; }

        public string Projekt_Anmerkung { get; set; }

        public string Projekt_Erlaeuterung { get; set; }

        /// <summary>
        /// Each category _Exist string from here on names a category that has a Projekt_Aegs_
        /// collection below (Werkleistungen matching Projekt_Aegs_Werkleistung); nothing in this
        /// class ties a flag to its collection.
        /// </summary>
        public string Projekt_BetrieblicherSachaufwand_Exist { get; set; }

        public string Projekt_EoVT_Exist { get; set; }

        /// <summary>
        /// Investitionen and Sonstige keep their Anmerkung and Erlaeuterung here, while the other
        /// five categories have one _Erlaeuterung next to their collection.
        /// </summary>
        public string Projekt_Investitionen_Anmerkung { get; set; }

        public string Projekt_Investitionen_Erlaeuterung { get; set; }

        public string Projekt_Investitionen_Exist { get; set; }
        
        public string Projekt_Personalaufwand_Exist { get; set; }
        
        public string Projekt_Sonstige_Anmerkung { get; set; }
        
        public string Projekt_Sonstige_Erlaeuterung { get; set; }
        
        public string Projekt_Sonstige_Exist { get; set; }
        
        public string Projekt_Transferaufwand_Exist { get; set; }
        
        public string Projekt_Werkleistungen_Exist { get; set; }

        #endregion
        #region Personal

        public string Projekt_Aegs_Personalaufwand_Erlaeuterung { get; set; }

        /// <summary>
        /// The element type comes from the PersonalaufwandNeu namespace, not from
        /// AEGs.Personalaufwand.
        /// </summary>
        public ObservableCollection<AEGs.PersonalaufwandNeu.XmlJahr> Projekt_Aegs_Personalaufwand { get; set; }
        #endregion
        #region BetrieblicherSachaufwand

        public string Projekt_Aegs_BetrieblicherSachaufwand_Erlaeuterung { get; set; }

        public ObservableCollection<AEGs.BetrieblicherSachaufwand.XmlJahr> Projekt_Aegs_BetrieblicherSachaufwand { get; set; }
        #endregion
        #region Werkleistungen

        public string Projekt_Aegs_Werkleistung_Erlaeuterung { get; set; }

        public ObservableCollection<AEGs.Werkleistungen.XmlJahr> Projekt_Aegs_Werkleistung { get; set; }
        #endregion
        #region Transfer

        public string Projekt_Aegs_Transferaufwand_Erlaeuterung { get; set; }
        
        public ObservableCollection<AEGs.Transferaufwand.XmlJahr> Projekt_Aegs_Transferaufwand { get; set; }
        #endregion
        #region Investitionen
        /// <summary>
        /// AEGs.Investitionen.XmlInvestition is a different class from Kumuliert.XmlInvestition
        /// despite the shared name; items sit directly in the list with no per-year wrapper.
        /// </summary>
        public ObservableCollection<AEGs.Investitionen.XmlInvestition> Projekt_Aegs_Investitionen { get; set; }
        #endregion
        #region EoVT
        public string Projekt_Aegs_EoVT_Erlaeuterung { get; set; }

        public ObservableCollection<AEGs.EoVT.XmlJahr> Projekt_Aegs_EoVT { get; set; }
        #endregion
        #region Sonstige
        /// <summary>
        /// Sonstige entries also sit directly in the list; their years live inside each item's EH,
        /// FH and VH lists.
        /// </summary>
        public ObservableCollection<AEGs.Sonstige.XmlSonstigerAufwandOderErtrag> Projekt_Aegs_Sonstige { get; set; }
        #endregion
        #region Gesamtberechnung

        /// <summary>
        /// Each row carries its own Oe_Id and Jahr_EH, and nothing here stops two rows having the
        /// same pair; this collection has no Lfd_Ausw_ counterpart.
        /// </summary>
        public ObservableCollection<XmlAufteilungGesamtberechnung> Projekt_Gesamtberechnung { get; set; }
        #endregion

        #region AEGs
        /// <summary>
        /// The ongoing-effect block mirrors the Projekt_ block field for field, with
        /// Lfd_Ausw_Repr_Jahr in place of Projekt_Gesamt_Ber and no cumulated or Gesamtberechnung
        /// collection.
        /// </summary>
        public string Lfd_Ausw_Exist { get; set; }
        public string Lfd_Ausw_Dauer { get; set; }
        public string Lfd_Ausw_Repr_Jahr { get; set; }
        public string Lfd_Ausw_Anmerkung { get; set; }
        public string Lfd_Ausw_Erlaeuterung { get; set; }
        public string Lfd_Ausw_BetrieblicherSachaufwand_Exist { get; set; }
        public string Lfd_Ausw_EoVT_Exist { get; set; }
        public string Lfd_Ausw_Investitionen_Anmerkung { get; set; }
        public string Lfd_Ausw_Investitionen_Erlaeuterung { get; set; }
        public string Lfd_Ausw_Investitionen_Exist { get; set; }
        public string Lfd_Ausw_Personalaufwand_Exist { get; set; }
        public string Lfd_Ausw_Sonstige_Anmerkung { get; set; }
        public string Lfd_Ausw_Sonstige_Erlaeuterung { get; set; }
        public string Lfd_Ausw_Sonstige_Exist { get; set; }
        public string Lfd_Ausw_Transferaufwand_Exist { get; set; }
        public string Lfd_Ausw_Werkleistungen_Exist { get; set; }

        public string Lfd_Ausw_Aegs_Personalaufwand_Erlaeuterung { get; set; }
        /// <summary>
        /// These use the same element types as the matching Projekt_Aegs_ collections, so code that
        /// handles one block's items can handle the other's.
        /// </summary>
        public ObservableCollection<AEGs.PersonalaufwandNeu.XmlJahr> Lfd_Ausw_Aegs_Personalaufwand { get; set; }
        public string Lfd_Ausw_Aegs_BetrieblicherSachaufwand_Erlaeuterung { get; set; }
        public ObservableCollection<AEGs.BetrieblicherSachaufwand.XmlJahr> Lfd_Ausw_Aegs_BetrieblicherSachaufwand { get; set; }
        public string Lfd_Ausw_Aegs_Werkleistung_Erlaeuterung { get; set; }
        public ObservableCollection<AEGs.Werkleistungen.XmlJahr> Lfd_Ausw_Aegs_Werkleistung { get; set; }
        public string Lfd_Ausw_Aegs_Transferaufwand_Erlaeuterung { get; set; }
        public ObservableCollection<AEGs.Transferaufwand.XmlJahr> Lfd_Ausw_Aegs_Transferaufwand { get; set; }
        public ObservableCollection<AEGs.Investitionen.XmlInvestition> Lfd_Ausw_Aegs_Investitionen { get; set; }
        public string Lfd_Ausw_Aegs_EoVT_Erlaeuterung { get; set; }
        public ObservableCollection<AEGs.EoVT.XmlJahr> Lfd_Ausw_Aegs_EoVT { get; set; }
        public ObservableCollection<AEGs.Sonstige.XmlSonstigerAufwandOderErtrag> Lfd_Ausw_Aegs_Sonstige { get; set; }
        #endregion

        #region Benedeckung
        /// <summary>
        /// Bed_BFRG_von and Bed_BFRG_bis are plain strings with no ordering check between them.
        /// </summary>
        public string Bed_BFRG_von { get; set; }

        public string Bed_BFRG_bis { get; set; }

        /// <summary>
        /// A single object that the constructor leaves null, unlike the collections.
        /// </summary>
        public XmlBedeckungErlaeuterung BedeckungErlaeuterung { get; set; }

        #endregion

        #region Langfristig

        /// <summary>
        /// The lowercase langfr_ and langfristige_ names are the element names as written, and XML
        /// matching is case-sensitive.
        /// </summary>
        public string langfr_Ausw_5_Jahr_repr { get; set; }

        public string langfr_Ausw_ext_Faktoren { get; set; }

        public string langfr_Ausw_Anmerkung { get; set; }

        public string langfr_Ausw_Erlaeuterung { get; set; }

        /// <summary>
        /// Reuses XmlFHItem, so each long-term entry is a kind, year and amount triple.
        /// </summary>
        public ObservableCollection<AEGs.XmlFHItem> langfristige_Auswirkungen { get; set; }

        /// <summary>
        /// Four separate text fields, with no rule here tying them to each other or to the amounts
        /// above.
        /// </summary>
        public string langfr_Ausw_Bund { get; set; }

        public string langfr_Ausw_Laender { get; set; }

        public string langfr_Ausw_Gemeinden { get; set; }

        public string langfr_Ausw_Sozialversicherungstraeger { get; set; }

        public ObservableCollection<XmlLangfristigeFinanzielleAuswirkungenJahr> langfristige_finanzielle_Auswirkungen { get; set; }
        #endregion

        #region Finanzielle Auswirkungen

        public string Berechnung_durch_Tool { get; set; }

        public string Multiplikatoren { get; set; }

        public string ErlaeuterungBerechnungen { get; set; }

        public string Titel_Finanzierungshaushalt_Gesamt { get; set; }

        public string Titel_Finanzielle_Auswirkungen { get; set; }

        /// <summary>
        /// Six numbered column strings; the class keeps no link between them and the fields of each
        /// XmlFinanzielleAuswirkung.
        /// </summary>
        public string Finanzielle_Auswirkungen_Spalte1 { get; set; }

        public string Finanzielle_Auswirkungen_Spalte2 { get; set; }

        public string Finanzielle_Auswirkungen_Spalte3 { get; set; }

        public string Finanzielle_Auswirkungen_Spalte4 { get; set; }

        public string Finanzielle_Auswirkungen_Spalte5 { get; set; }

        public string Finanzielle_Auswirkungen_Spalte6 { get; set; }

        public ObservableCollection<XmlFinanzielleAuswirkung> FinanzielleAuswirkungen { get; set; }

        public string ZusammenfassungVorblatt { get; set; }

        #endregion

        /// <summary>
        /// Sets the inherited XmlSchemaName to the same text as the class's XmlType name, then
        /// creates every collection property empty so callers can add rows without null checks; the
        /// single-object properties stay null.
        /// </summary>
        public FinanzenXmlModel()
        {
            XmlSchemaName = "FinanzielleAuswirkungen";

            this.Erfolge = new ObservableCollection<XmlErfolg>();
            
            this.Aegs_Kumuliert = new ObservableCollection<AEGs.Kumuliert.XmlJahr>();
            
            this.Lfd_Ausw_Aegs_BetrieblicherSachaufwand = new ObservableCollection<AEGs.BetrieblicherSachaufwand.XmlJahr>();
            this.Lfd_Ausw_Aegs_EoVT = new ObservableCollection<AEGs.EoVT.XmlJahr>();
            this.Lfd_Ausw_Aegs_Investitionen = new ObservableCollection<AEGs.Investitionen.XmlInvestition>();
            this.Lfd_Ausw_Aegs_Personalaufwand = new ObservableCollection<AEGs.PersonalaufwandNeu.XmlJahr>();
            this.Lfd_Ausw_Aegs_Sonstige = new ObservableCollection<AEGs.Sonstige.XmlSonstigerAufwandOderErtrag>();
            this.Lfd_Ausw_Aegs_Transferaufwand = new ObservableCollection<AEGs.Transferaufwand.XmlJahr>();
            this.Lfd_Ausw_Aegs_Werkleistung = new ObservableCollection<AEGs.Werkleistungen.XmlJahr>();
            this.Projekt_Aegs_BetrieblicherSachaufwand = new ObservableCollection<AEGs.BetrieblicherSachaufwand.XmlJahr>();
            this.Projekt_Aegs_EoVT = new ObservableCollection<AEGs.EoVT.XmlJahr>();
            this.Projekt_Aegs_Investitionen = new ObservableCollection<AEGs.Investitionen.XmlInvestition>();
            this.Projekt_Aegs_Personalaufwand = new ObservableCollection<AEGs.PersonalaufwandNeu.XmlJahr>();
            this.Projekt_Aegs_Sonstige = new ObservableCollection<AEGs.Sonstige.XmlSonstigerAufwandOderErtrag>();
            this.Projekt_Aegs_Transferaufwand = new ObservableCollection<AEGs.Transferaufwand.XmlJahr>();
            this.Projekt_Aegs_Werkleistung = new ObservableCollection<AEGs.Werkleistungen.XmlJahr>();

            this.Projekt_Gesamtberechnung = new ObservableCollection<XmlAufteilungGesamtberechnung>();
            
            this.langfristige_Auswirkungen = new ObservableCollection<XmlFHItem>();
            this.langfristige_finanzielle_Auswirkungen = new ObservableCollection<XmlLangfristigeFinanzielleAuswirkungenJahr>();

            this.FinanzielleAuswirkungen = new ObservableCollection<XmlFinanzielleAuswirkung>();
        }
    }
}
