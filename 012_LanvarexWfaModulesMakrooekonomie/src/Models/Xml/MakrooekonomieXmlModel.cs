/*
 * Flat data model for the macroeconomic assessment, intended for XML serialization. It holds
 * mostly free-text and choice fields as strings, plus nested table objects and lists of yearly
 * amount tables. XmlType gives the class the XML type name "Gesamtwirtschaft", and the constructor
 * stores the same name in the inherited XmlSchemaName. The constructor also creates every
 * collection and table object up front, so a freshly built model has empty containers rather than
 * nulls.
 */
using Lanvarex.Wfa.WfaModuleBase.Models;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Models.Xml
{
    /// <summary>
    /// The same string is assigned to XmlSchemaName in the constructor, so the two names currently
    /// agree.
    /// </summary>
    [XmlType("Gesamtwirtschaft")]
    public class MakrooekonomieXmlModel : XmlModel
    {
        public string Vorhabensbezeichnung { get; set; }
        public string Vorhabensart { get; set; }
        public string Laufendes_Finanzjahr { get; set; }

        public string Nachfrage_Wes { get; set; }
        public string Nachfrage_Txt { get; set; }

        public string Investitionen_Ent { get; set; }
        public string Inv_Art_Oeff { get; set; }
        public string Inv_Art_Priv { get; set; }
        public string Inv_Oeff_Txt { get; set; }
        /// <summary>
        /// Each entry is one yearly amount table. XmlSerializer writes a collection property like
        /// this as a wrapper element holding one child element per entry.
        /// </summary>
        public ObservableCollection<XmlAusmassBereicheJahre> Inv_Oeff_Ausmass { get; set; }
        public string Inv_Priv_Txt { get; set; }
        public ObservableCollection<XmlAusmassBereicheJahre> Inv_Priv_Ausmass { get; set; }

        public string Konsum_Ent { get; set; }
        public string Kon_Art_Oeff { get; set; }
        public string Kon_Art_Priv { get; set; }
        public string Kon_Oeff_Txt { get; set; }
        public ObservableCollection<XmlAusmassBereicheJahre> Kon_Oeff_Ausmass { get; set; }
        public string Kon_Priv_Txt { get; set; }
        public ObservableCollection<XmlAusmassBereicheJahre> Kon_Priv_Ausmass { get; set; }

        public string Exporte_Ent { get; set; }
        public string Exporte_Eingriffe { get; set; }
        public string Exporte_Rahmenbedingungen { get; set; }
        public string Exporte_Txt { get; set; }
        public ObservableCollection<XmlAusmassBereicheJahre> Exporte_Ausmass { get; set; }

        public string GesEffekte_Auswirkungen_Txt { get; set; }

        public string Rahmenbedingung_Wes { get; set; }
        public string Rahmenbedingung_Txt { get; set; }

        public string Kapital_Ent { get; set; }
        public string Kapital_Txt { get; set; }

        public string Arbeit_Ent { get; set; }
        public string Arbeit_Txt { get; set; }

        public string Produktivitaetsfaktoren_Ent { get; set; }
        public string Faktoren_Txt { get; set; }

        public string Arbeit_Anz_Ausl_Txt { get; set; }
        /// <summary>
        /// Single nested object rather than a list. The constructor creates it, so callers can set
        /// its members without first checking for null.
        /// </summary>
        public XmlBetroffene Arbeit_Ausl { get; set; }
        public string Arbeit_BeschFrauMann_Ent { get; set; }
        public string Arbeit_BeschFrauMann_Txt { get; set; }
        public XmlBetroffene Arbeit_BeschFrauMann { get; set; }

        public string Arbeitslose_Ent { get; set; }
        public string Arbeitslose_Txt { get; set; }
        public XmlBetroffene Arbeitslose { get; set; }
        
        public string Standorteffekte_Ent { get; set; }
        public string Standorteffekte_Txt { get; set; }
        public string Sonstige_Auswirkungen_Txt { get; set; }
        public XmlBetroffene Sonstige_Auswirkungen_Tab { get; set; }

        public string Vorblatt_Txt { get; set; }
        
        /// <summary>
        /// Only the collections and table objects are initialised here. All string properties start
        /// as null, and XmlSerializer leaves null strings out of its output.
        /// </summary>
        public MakrooekonomieXmlModel()
        {
            XmlSchemaName = "Gesamtwirtschaft";
            Inv_Oeff_Ausmass = new ObservableCollection<XmlAusmassBereicheJahre>();
            Inv_Priv_Ausmass = new ObservableCollection<XmlAusmassBereicheJahre>();
            Kon_Oeff_Ausmass = new ObservableCollection<XmlAusmassBereicheJahre>();
            Kon_Priv_Ausmass = new ObservableCollection<XmlAusmassBereicheJahre>();
            Exporte_Ausmass = new ObservableCollection<XmlAusmassBereicheJahre>();
            Arbeit_Ausl = new XmlBetroffene();
            Arbeit_BeschFrauMann = new XmlBetroffene();
            Arbeitslose = new XmlBetroffene();
            Sonstige_Auswirkungen_Tab = new XmlBetroffene();
        }
    }
}
