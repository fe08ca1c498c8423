/*
 * Defines the XML form of the module's answers. GleichstellungXmlModel holds each answer as a
 * string property and each table as a nested object or collection; the smaller classes describe
 * one table or one table row. Several property names match question IDs used by the model, such as
 * "Vorhabensbezeichnung" and "Sonstige_Auswirkungen_Txt". XmlSerializer takes element names from
 * property names and type names from the XmlType attributes. Renaming either changes the XML, so
 * values in existing files would no longer land in the renamed property. The constructor creates
 * every nested object up front.
 */
using System.Collections.ObjectModel;
using Lanvarex.Wfa.WfaModuleBase.Models;
using System.Xml.Serialization;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Xml
{
    /// <summary>
    /// This type name matches the XmlSchemaName value set in the constructor.
    /// </summary>
    [XmlType("Gleichstellung")]
    public class GleichstellungXmlModel : XmlModel
    {
        // AllgemeineDaten
        public string Vorhabensbezeichnung { get; set; }

        public string Vorhabensart { get; set; }

        /// <summary>
        /// Stored as text. The model parses the question with this same ID using short.Parse, so a
        /// value kept here can be non-numeric even though that parse would reject it.
        /// </summary>
        public string Laufendes_Finanzjahr { get; set; }

        public string Abschaetzung_Finanzen { get; set; }

        public string Abschaetzung_Gleichstellung { get; set; }

        public string Abschaetzung_Arbeit { get; set; }

        public string Leistung_Wes { get; set; }

        public string Leistung_Txt { get; set; }

        public string Leistung_nat_Pers_Ent { get; set; }

        public string Zielgruppe_Txt { get; set; }

        /// <summary>
        /// The constructor creates this object and the other nested tables, so they are not null on
        /// a new instance.
        /// </summary>
        public XmlZielgruppe Zielgruppen { get; set; }

        public string Inanspruchnahme_Txt { get; set; }

        public XmlInanspruchnahme Inanspruchnahme { get; set; }

        public string Sonderbestimmung_Ent { get; set; }

        public string Sonderbestimmung_Txt { get; set; }

        public string Gleichstellung_Txt { get; set; }

        public string Leistung_jur_Pers_Ent { get; set; }

        public string Einkommen_jur_Pers_Txt { get; set; }

        public string Einkommen_jur_Pers_Durchschn_Cap { get; set; }

        public string Einkommen_jur_Pers_Durchschn_Tab_Cap { get; set; }

        /// <summary>
        /// XmlSerializer writes one child element per row. An empty collection still produces its
        /// element, while a null one would be left out.
        /// </summary>
        public ObservableCollection<XmlDurchschnittsEinkommen> Beschaeftigung_Einkommen { get; set; }

        public string Def_Leitung_Besch_Eink_Txt { get; set; }

        public string Gleichstellungswirkung_Txt { get; set; }

        public string Nutzer_Txt { get; set; }

        /// <summary>
        /// A nested object rather than a list; its shape is defined by XmlNutzer.
        /// </summary>
        public XmlNutzer Nutzer { get; set; }
        public string Profit_Txt { get; set; }

        public string Bildung_Erwerb_Einkommen_Wes { get; set; }

        public string Bildung_Erwerb_Einkommen_Txt { get; set; }

        //Erwerbstätigkeit
        public string Erwerbstaetigkeit_Ent { get; set; }

        public string Erwerbstaetigkeit_Txt { get; set; }
        public ObservableCollection<XmlUnselbstaendige> Unselbst_Beschaeftigung { get; set; }

        public string Arbeitsverhaeltnis_Txt { get; set; }

        public string Bildungszugang_Ent { get; set; }

        public string Bildung_Txt { get; set; }

        public XmlSchultypen Schultypen { get; set; }

        public string Bildungsgleichstellung_Txt { get; set; }

        public string Einkommen_Ent { get; set; }
        public string Einkommen_Txt { get; set; }
        /// <summary>
        /// Shares its name with a section type of the model, but here it is a list of rows of
        /// XmlEinkommenverteilung.
        /// </summary>
        public ObservableCollection<XmlEinkommenverteilung> Einkommen { get; set; }

        public string Unbezahlte_Arbeit_Wes { get; set; }

        public string Unbezahlte_Arbeit_Txt { get; set; }

        public string Arbeitsverteilung_Txt { get; set; }
        public XmlArbeitVerteilung Arbeitsverteilung { get; set; }


        public string Oeffentliche_Einnahmen_Wes { get; set; }
        public string Oeffentliche_Einnahmen_Txt { get; set; }

        public string Einkommenssteuer_Ent { get; set; }
        public string Einkommenssteuer_Txt { get; set; }

        public string Est_AuswirkungenSteuerBetroffeneTab_Cap { get; set; }
        public string Est_AuswirkungenSteuerBetroffene_Cap { get; set; }
        public string Est_AuswirkungenSteuerBetrag_Cap { get; set; }
        /// <summary>
        /// Uses the same row type as Einkommensteuer_Steuerbeguenstigte. Each of the two tables has
        /// its own set of caption strings directly above it.
        /// </summary>
        public ObservableCollection<XmlSteuerbeguenstigte> Einkommensteuer_Steueraufkommen { get; set; }

        public string Est_Keine_Ausnahme_Geplant { get; set; }

        public string Est_Ausnahme_Txt { get; set; }

        public string Est_AuswirkungenSteuerBeguenstigteBetroffeneTab_Cap { get; set; }
        public string Est_AuswirkungenSteuerBeguenstigteBetroffene_Cap { get; set; }
        public string Est_AuswirkungenSteuerBeguenstigteBetrag_Cap { get; set; }
        public ObservableCollection<XmlSteuerbeguenstigte> Einkommensteuer_Steuerbeguenstigte { get; set; }

        public string Est_Anreiz_Txt { get; set; }

        public string Einkommensannaeherung_Txt { get; set; }


        // Entscheidungsprozesse

        public string Entscheidungsprozess_Wes { get; set; }
        public string Entscheidungsprozess_Txt { get; set; }

        public string Beteiligung_Txt { get; set; }

        /// <summary>
        /// A list of rows; it is created empty by the constructor.
        /// </summary>
        public ObservableCollection<XmlBeteiligung> Beteiligung { get; set; }


        // Gesundheit

        public string Gesundheit_Wes { get; set; }

        public string Gesundheit_Txt { get; set; }

        public string Gesundheit_Anzahl_Txt { get; set; }
        public string Gesundheitsbereich_Txt { get; set; }
        public XmlGesundheitBereich Gesundheitsbereich { get; set; }

        // Sonstiges

        public string Sonstige_Auswirkungen_Txt { get; set; }

        /// <summary>
        /// The only table here whose type is defined in this file: header texts plus a list of
        /// rows.
        /// </summary>
        public XmlBetroffene Sonstige_Auswirkungen_Tab { get; set; }

        // Vorblatt

        public string Vorblatt_Txt { get; set; }

        /// <summary>
        /// Creating every nested object and collection lets callers add rows without null checks.
        /// It also means a fresh instance serializes with empty elements instead of leaving them
        /// out. String properties stay null, and XmlSerializer omits null values.
        /// </summary>
        public GleichstellungXmlModel()
        {
            // A property inherited from XmlModel, set to the same name as the XmlType attribute.
            XmlSchemaName = "Gleichstellung";
            Zielgruppen = new XmlZielgruppe();
            Inanspruchnahme = new XmlInanspruchnahme();
            Beschaeftigung_Einkommen = new ObservableCollection<XmlDurchschnittsEinkommen>();
            Nutzer = new XmlNutzer();
            Unselbst_Beschaeftigung = new ObservableCollection<XmlUnselbstaendige>();
            Schultypen = new XmlSchultypen();
            Einkommen = new ObservableCollection<XmlEinkommenverteilung>();
            Arbeitsverteilung = new XmlArbeitVerteilung();
            Einkommensteuer_Steueraufkommen = new ObservableCollection<XmlSteuerbeguenstigte>();
            Einkommensteuer_Steuerbeguenstigte = new ObservableCollection<XmlSteuerbeguenstigte>();
            Beteiligung = new ObservableCollection<XmlBeteiligung>();
            Gesundheitsbereich = new XmlGesundheitBereich();
            Sonstige_Auswirkungen_Tab = new XmlBetroffene();
        }
    }

    /// <summary>
    /// One row with an area and a count and an amount for each gender. Counts and amounts have
    /// separate sources. Every value is a string, so no number is checked here.
    /// </summary>
    [XmlType("InanspruchnahmeDetail")]
    public class XmlInanspruchnahmeDetail
    {
        public string Bereich { get; set; }
        public string Anz_Frauen { get; set; }
        public string Betr_Frauen { get; set; }
        public string Anz_Maenner { get; set; }
        public string Betr_Maenner { get; set; }
        public string QuelleBetroffene { get; set; }
        public string QuelleBetrag { get; set; }
    }

    /// <summary>
    /// One row with an area, counts for women and men, and a single source.
    /// </summary>
    [XmlType("NutzerDetail")]
    public class XmlNutzerDetail
    {
        public string Bereich { get; set; }
        public string Anzahl_Frauen { get; set; }
        public string Anzahl_Maenner { get; set; }
        public string Quelle { get; set; }
    }

    /// <summary>
    /// Holds a single count of affected people, not split by gender.
    /// </summary>
    [XmlType("GesundheitBereichDetail")]
    public class XmlGesundheitBereichDetail
    {
        public string Bereich { get; set; }
        public string AnzahlBetroffene { get; set; }
        public string Quelle { get; set; }
    }

    [XmlType("ZielgruppeDetail")]
    public class XmlZielgruppeDetail
    {
        public string Bereich { get; set; }
        public string Anzahl_Frauen { get; set; }
        public string Anzahl_Maenner { get; set; }
        public string Quelle { get; set; }
    }

    /// <summary>
    /// Totals and per-gender values are stored separately. Nothing here checks that the women and
    /// men figures add up to the total.
    /// </summary>
    [XmlType("SchultypenDetail")]
    public class XmlSchultypenDetail
    {
        public string Schultyp { get; set; }
        public string Abschluss { get; set; }
        public string Neuanfaenger { get; set; }
        public string Neuanfaenger_Frauen { get; set; }
        public string Neuanfaenger_Maenner { get; set; }
        public string Abschluesse { get; set; }
        public string Abschluesse_Frauen { get; set; }
        public string Abschluesse_Maenner { get; set; }
    }

    [XmlType("ArbeitVerteilungDetail")]
    public class XmlArbeitVerteilungDetail
    {
        public string Bereich { get; set; }
        public string Anzahl_Frauen { get; set; }
        public string Anzahl_Maenner { get; set; }
        public string Quelle { get; set; }
    }
    /// <summary>
    /// The table carries its own header texts, so captions are saved with the data. The rows are in
    /// Auswirkungen.
    /// </summary>
    [XmlType("Betroffene")]
    public class XmlBetroffene
    {
        public string Header_Titel { get; set; }
        public string Header_Gruppe { get; set; }
        public string Header_Anzahl { get; set; }
        public string Header_Quelle { get; set; }
        public ObservableCollection<XmlBetroffeneAuswirkungen> Auswirkungen { get; set; }

        /// <summary>
        /// Keeps Auswirkungen non-null, which GleichstellungXmlModel relies on when it creates an
        /// instance of this class for Sonstige_Auswirkungen_Tab.
        /// </summary>
        public XmlBetroffene()
        {
            Auswirkungen = new ObservableCollection<XmlBetroffeneAuswirkungen>();
        }
    }

    /// <summary>
    /// One row whose three values line up with Header_Gruppe, Header_Anzahl and Header_Quelle of
    /// the containing table.
    /// </summary>
    [XmlType("BetroffeneAuswirkungen")]
    public class XmlBetroffeneAuswirkungen
    {
        public string Gruppe { get; set; }
        public string Anzahl { get; set; }
        public string Quelle { get; set; }
    }
}
