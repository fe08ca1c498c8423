/*
 * Describes the XML shape of the general part of an assessment for System.Xml.Serialization. Plain
 * string properties become elements named after the property, and XmlType sets the element name
 * used when an instance is an item of a list. BasisXmlModel is the root and holds lists of the
 * other types, including XmlZiel and XmlMassnahme. Every type keeps a public parameterless
 * constructor because the serializer needs one to create objects when reading.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Basis.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models;
using System.Xml.Serialization;

namespace Lanvarex.Wfa.Modules.Basis.Models.Xml
{
    /// <summary>
    /// Items of AngabenZurWirkungsorientierung are written as AngabeZurWirkungsorientierung
    /// elements, each with four string children.
    /// </summary>
    [XmlType("AngabeZurWirkungsorientierung")]
    public class XmlAngabeZurWirkungsorientierung
    {
        public string Ressort { get; set; }
        public string Untergliederung { get; set; }
        public string Wirkungsziel { get; set; }
        public string Massnahme { get; set; }
        public XmlAngabeZurWirkungsorientierung() { }
    }
    /// <summary>
    /// Used as the item type of XmlMassnahme.MassnahmeZiele, so each linked goal is written as a
    /// MassnahmeZiel element carrying only its Number text.
    /// </summary>
    [XmlType("MassnahmeZiel")]
    public class XmlMassnahmeZiel
    {
        public string Number { get; set; }
        public XmlMassnahmeZiel() { }
    }

    [XmlType("AllgemeinerTeil")]
    public class BasisXmlModel : XmlModel
    {
        public string Vorhabensbezeichnung { get; set; }
        public string Vorhabensart { get; set; }
        public string Einbringende_Stelle { get; set; }
        public string Jahr_Begutachtung { get; set; }
        public string Jahr_Inkrafttretung { get; set; }
        public string Laufendes_Finanzjahr { get; set; }
        public List<XmlAngabeZurWirkungsorientierung> AngabenZurWirkungsorientierung { get; set; }
        /// <summary>
        /// The serializer writes strings in a list as string child elements, one per entry.
        /// </summary>
        public List<string> BeitraegeZuWirkungsziel { get; set; }
        public string Problemdefinition { get; set; }
        public string Nullszenario_Alternativen { get; set; }
        public string EU_Assessment { get; set; }
        public string Interne_Evaluierung { get; set; }
        public string Interne_Evaluierung_Quartal { get; set; }
        public string Interne_Evaluierung_Jahr { get; set; }
        public string Interne_Evaluierung_Planung { get; set; }
        public string Problemanalyse { get; set; }
        public string Ziele_WfaLight { get; set; }
        public string Massnahmen_WfaLight { get; set; }
        public string AnmerkungenAuswirkungen { get; set; }
        public string RechtsvorschriftenEU { get; set; }
        public string Normerzeugungsverfahren { get; set; }
        public string DatenschutzFolgenabschaetzung { get; set; }
        public string Abschaetzung_ModulFinanz { get; set; }
        public string Abschaetzung_ModulMakrooekonomie { get; set; }
        public string Abschaetzung_ModulMikrooekonomie { get; set; }
        public string Abschaetzung_Umwelt { get; set; }
        public string Abschaetzung_NatuerlichePersonen { get; set; }
        public string Abschaetzung_Konsumenten { get; set; }
        public string Abschaetzung_ModulVerwaltungskostenBuerger { get; set; }
        public string Abschaetzung_Arbeitnehmer { get; set; }
        public string Abschaetzung_EU2020Sozialzielgruppe { get; set; }
        public string Abschaetzung_UnbezahlteArbeit { get; set; }
        public string Abschaetzung_Arme { get; set; }
        public string Abschaetzung_KinderJugend { get; set; }
        public string Abschaetzung_ModulGleichstellung2 { get; set; }
        /// <summary>
        /// Unlike the two lists set up in the constructor, these collections are not created here
        /// and stay null until assigned; the serializer leaves a null collection out of the output.
        /// </summary>
        public ObservableCollection<XmlZiel> Ziele { get; set; }
        public ObservableCollection<XmlMassnahme> Massnahmen { get; set; }
        public string Vorblatt_Ziele { get; set; }
        public string Vorblatt_Massnahmen { get; set; }
        public string Vorblatt_WesentlicheAuswirkungen { get; set; }
        public string Vorblatt_EU { get; set; }
        public string Vorblatt_Normerzeugungsverfahren { get; set; }
        public string Vorblatt_NormerzeugungsverfahrenErlaeuterung { get; set; }
        public string Vorblatt_DatenschutzFolgenabschaetzung { get; set; }
        public string HashID { get; set; }
        public string ArtWfa { get; set; }
        /// <summary>
        /// XmlSchemaName comes from XmlModel and is given the same name as the XmlType; the two
        /// lists start empty, so adding to them never meets null.
        /// </summary>
        public BasisXmlModel()
        {
            XmlSchemaName = "AllgemeinerTeil";
            AngabenZurWirkungsorientierung = new List<XmlAngabeZurWirkungsorientierung>();
            BeitraegeZuWirkungsziel = new List<string>();
        }
    }
}
