/*
 * Declares plain data classes whose properties are all strings, for mapping to XML through
 * System.Xml.Serialization. XmlType gives each class its XML type name in place of the class name.
 * Counts, years and values are kept as text, so no number formatting or parsing happens in these
 * classes.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Models.Xml
{
    [XmlType("BetroffeneAuswirkungen")]
    public class XmlBetroffeneAuswirkungen
    {
        #region Public Properties

        public string Gruppe { get; set; }

        public string Anzahl { get; set; }

        public string Quelle { get; set; }
        #endregion
    }

    [XmlType("Betroffene")]
    public class XmlBetroffene
    {
        #region Public Properties

        
        public string Header_Titel { get; set; }
        public string Header_Gruppe { get; set; }
        public string Header_Anzahl { get; set; }
        public string Header_Quelle { get; set; }

        /// <summary>
        /// Holds one entry per affected group, each with a group, count and source that line up
        /// with the three column headers above.
        /// </summary>
        public ObservableCollection<XmlBetroffeneAuswirkungen> Auswirkungen { get; set; }

        /// <summary>
        /// Creates the collection up front, so a new instance starts with an empty list instead of
        /// null and entries can be added straight away.
        /// </summary>
        public XmlBetroffene()
        {
            Auswirkungen = new ObservableCollection<XmlBetroffeneAuswirkungen>();
        }

        #endregion
    }

    [XmlType("AuswirkungenArbeitsmarkt")]
    public class XmlAuswirkungenArbeitsmarkt
    {
        #region Public Properties

        public string Bezeichnung { get; set; }

        public string Beschreibung { get; set; }

        public string Trend { get; set; }

        public string Verteilung_Frauen_Maenner { get; set; }

        #endregion
    }

    [XmlType("AusmassBereicheJahre")]
    public class XmlAusmassBereicheJahre
    {
        #region Public Properties

        public string laufendes_Finanzjahr { get; set; }
        public string Bereich { get; set; }

        public string Jahr { get; set; }

        public string Wert { get; set; }

        #endregion
    }
}
