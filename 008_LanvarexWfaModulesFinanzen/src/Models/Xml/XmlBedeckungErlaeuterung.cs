/*
 * Defines one flat XML record that holds the Bedeckung tables and the explanation texts of the
 * finance module. Most members are strings named by a fixed grid: a section such as Bedeckung,
 * Ergebnishaushalt, Finanzierungshaushalt or Kumuliert, an optional LaufendeAuswirkungen or
 * Projekt part, an optional category, and then one of the suffixes Bund, Laender, Gemeinden or
 * Sozialversicherungstraeger. Tables are lists, either of XmlBedeckungBund items or of decimals.
 * The constructor gives every list an empty instance while the strings start null. Because
 * XmlSerializer takes element names from property names, renaming any property changes the XML.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
// ReSharper disable InconsistentNaming

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml
{
    /// <summary>
    /// Gives the class its XML type name; property elements keep their C# names because no member
    /// carries an element attribute.
    /// </summary>
    [XmlType("BedeckungErlaeuterung")]
    public class XmlBedeckungErlaeuterung
    {
        /// <summary>
        /// Held as text, so nothing here parses it or ties it to the four fixed Detailbudget slots
        /// below.
        /// </summary>
        public string AnzahlDetailbudgets { get; set; }
        /// <summary>
        /// Uses the same XmlBedeckungBund item type as the four Detailbudget lists and
        /// DetailbudgetInfos.
        /// </summary>
        public List<XmlBedeckungBund> BedeckungBund { get; set; }
        /// <summary>
        /// Separate from BedeckungBundErlaeuterung at the end of the class; the two are distinct
        /// elements.
        /// </summary>
        public string BedeckungBundGesamterlaeuterung { get; set; }
        /// <summary>
        /// Exactly four numbered slots, each paired by name with the explanation string of the same
        /// number.
        /// </summary>
        public List<XmlBedeckungBund> BedeckungDetailbudget1 { get; set; }
        public List<XmlBedeckungBund> BedeckungDetailbudget2 { get; set; }
        public List<XmlBedeckungBund> BedeckungDetailbudget3 { get; set; }
        public List<XmlBedeckungBund> BedeckungDetailbudget4 { get; set; }
        public string BedeckungDetailbudget1Erlaeuterung { get; set; }
        public string BedeckungDetailbudget2Erlaeuterung { get; set; }
        public string BedeckungDetailbudget3Erlaeuterung { get; set; }
        public string BedeckungDetailbudget4Erlaeuterung { get; set; }
        /// <summary>
        /// Spelled GesamtErlaeuterung with a capital E, unlike BedeckungBundGesamterlaeuterung;
        /// because element names follow property names, the XML keeps this exact spelling.
        /// </summary>
        public string BedeckungDetailbudgetGesamtErlaeuterung { get; set; }
        /// <summary>
        /// Decimal tables exist here for Gemeinden, Laender and Sozialversicherungstraeger but not
        /// for Bund; nothing here fixes their length or ties it to another list.
        /// </summary>
        public List<decimal> BedeckungLaufendeAuswirkungenGemeinden { get; set; }
        public List<decimal> BedeckungLaufendeAuswirkungenLaender { get; set; }
        public List<decimal> BedeckungLaufendeAuswirkungenSozialversicherungstraeger { get; set; }
        /// <summary>
        /// Eight LGS explanation strings: one per suffix for LaufendeAuswirkungen, then one per
        /// suffix for Projekt.
        /// </summary>
        public string BedeckungLGSLaufendeAuswirkungenErlaeuterungBund { get; set; }
        public string BedeckungLGSLaufendeAuswirkungenErlaeuterungGemeinden { get; set; }
        public string BedeckungLGSLaufendeAuswirkungenErlaeuterungLaender { get; set; }
        public string BedeckungLGSLaufendeAuswirkungenErlaeuterungSozialversicherungstraeger { get; set; }
        public string BedeckungLGSProjektErlaeuterungBund { get; set; }
        public string BedeckungLGSProjektErlaeuterungGemeinden { get; set; }
        public string BedeckungLGSProjektErlaeuterungLaender { get; set; }
        public string BedeckungLGSProjektErlaeuterungSozialversicherungstraeger { get; set; }
        /// <summary>
        /// Projekt counterparts of the three LaufendeAuswirkungen decimal lists, with the same
        /// three suffixes.
        /// </summary>
        public List<decimal> BedeckungProjektGemeinden { get; set; }
        public List<decimal> BedeckungProjektLaender { get; set; }
        public List<decimal> BedeckungProjektSozialversicherungstraeger { get; set; }
        /// <summary>
        /// A fifth list of XmlBedeckungBund items, kept apart from the four numbered Detailbudget
        /// lists.
        /// </summary>
        public List<XmlBedeckungBund> DetailbudgetInfos { get; set; }
        /// <summary>
        /// Start of a 6 by 4 grid: the categories Ertraege, Personalaufwand,
        /// BetrieblicherSachaufwand, Werkleistungen, Transferaufwand and SonstigeAufwendungen, each
        /// with the four suffixes, give 24 strings for LaufendeAuswirkungen.
        /// </summary>
        public string ErgebnishaushaltLaufendeAuswirkungenErtraegeErlaeuterungBund { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenErtraegeErlaeuterungGemeinden { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenErtraegeErlaeuterungLaender { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenErtraegeErlaeuterungSozialversicherungstraeger { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenPersonalaufwandErlaeuterungBund { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenPersonalaufwandErlaeuterungGemeinden { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenPersonalaufwandErlaeuterungLaender { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenPersonalaufwandErlaeuterungSozialversicherungstraeger { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenBetrieblicherSachaufwandErlaeuterungBund { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenBetrieblicherSachaufwandErlaeuterungGemeinden { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenBetrieblicherSachaufwandErlaeuterungLaender { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenBetrieblicherSachaufwandErlaeuterungSozialversicherungstraeger { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenWerkleistungenErlaeuterungBund { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenWerkleistungenErlaeuterungGemeinden { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenWerkleistungenErlaeuterungLaender { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenWerkleistungenErlaeuterungSozialversicherungstraeger { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenTransferaufwandErlaeuterungBund { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenTransferaufwandErlaeuterungGemeinden { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenTransferaufwandErlaeuterungLaender { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenTransferaufwandErlaeuterungSozialversicherungstraeger { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenSonstigeAufwendungenErlaeuterungBund { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenSonstigeAufwendungenErlaeuterungGemeinden { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenSonstigeAufwendungenErlaeuterungLaender { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenSonstigeAufwendungenErlaeuterungSozialversicherungstraeger { get; set; }
        /// <summary>
        /// Per-suffix explanation for LaufendeAuswirkungen as a whole, without a category.
        /// </summary>
        public string ErgebnishaushaltLaufendeAuswirkungenErlaeuterungBund { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenErlaeuterungGemeinden { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenErlaeuterungLaender { get; set; }
        public string ErgebnishaushaltLaufendeAuswirkungenErlaeuterungSozialversicherungstraeger { get; set; }
        /// <summary>
        /// The Projekt part repeats the same 24-string grid, in the same category and suffix order.
        /// </summary>
        public string ErgebnishaushaltProjektErtraegeErlaeuterungBund { get; set; }
        public string ErgebnishaushaltProjektErtraegeErlaeuterungGemeinden { get; set; }
        public string ErgebnishaushaltProjektErtraegeErlaeuterungLaender { get; set; }
        public string ErgebnishaushaltProjektErtraegeErlaeuterungSozialversicherungstraeger { get; set; }
        public string ErgebnishaushaltProjektPersonalaufwandErlaeuterungBund { get; set; }
        public string ErgebnishaushaltProjektPersonalaufwandErlaeuterungGemeinden { get; set; }
        public string ErgebnishaushaltProjektPersonalaufwandErlaeuterungLaender { get; set; }
        public string ErgebnishaushaltProjektPersonalaufwandErlaeuterungSozialversicherungstraeger { get; set; }
        public string ErgebnishaushaltProjektBetrieblicherSachaufwandErlaeuterungBund { get; set; }
        public string ErgebnishaushaltProjektBetrieblicherSachaufwandErlaeuterungGemeinden { get; set; }
        public string ErgebnishaushaltProjektBetrieblicherSachaufwandErlaeuterungLaender { get; set; }
        public string ErgebnishaushaltProjektBetrieblicherSachaufwandErlaeuterungSozialversicherungstraeger { get; set; }
        public string ErgebnishaushaltProjektWerkleistungenErlaeuterungBund { get; set; }
        public string ErgebnishaushaltProjektWerkleistungenErlaeuterungGemeinden { get; set; }
        public string ErgebnishaushaltProjektWerkleistungenErlaeuterungLaender { get; set; }
        public string ErgebnishaushaltProjektWerkleistungenErlaeuterungSozialversicherungstraeger { get; set; }
        public string ErgebnishaushaltProjektTransferaufwandErlaeuterungBund { get; set; }
        public string ErgebnishaushaltProjektTransferaufwandErlaeuterungGemeinden { get; set; }
        public string ErgebnishaushaltProjektTransferaufwandErlaeuterungLaender { get; set; }
        public string ErgebnishaushaltProjektTransferaufwandErlaeuterungSozialversicherungstraeger { get; set; }
        public string ErgebnishaushaltProjektSonstigeAufwendungenErlaeuterungBund { get; set; }
        public string ErgebnishaushaltProjektSonstigeAufwendungenErlaeuterungGemeinden { get; set; }
        public string ErgebnishaushaltProjektSonstigeAufwendungenErlaeuterungLaender { get; set; }
        public string ErgebnishaushaltProjektSonstigeAufwendungenErlaeuterungSozialversicherungstraeger { get; set; }
        /// <summary>
        /// Per-suffix explanation for Projekt as a whole.
        /// </summary>
        public string ErgebnishaushaltProjektErlaeuterungBund { get; set; }
        public string ErgebnishaushaltProjektErlaeuterungGemeinden { get; set; }
        public string ErgebnishaushaltProjektErlaeuterungLaender { get; set; }
        public string ErgebnishaushaltProjektErlaeuterungSozialversicherungstraeger { get; set; }
        /// <summary>
        /// Per-suffix explanation for the Ergebnishaushalt section itself, with no part or
        /// category.
        /// </summary>
        public string ErgebnishaushaltErlaeuterungBund { get; set; }
        public string ErgebnishaushaltErlaeuterungGemeinden { get; set; }
        public string ErgebnishaushaltErlaeuterungLaender { get; set; }
        public string ErgebnishaushaltErlaeuterungSozialversicherungstraeger { get; set; }
        /// <summary>
        /// Finanzierungshaushalt has no category grid: it has one string per suffix for
        /// LaufendeAuswirkungen, for Projekt and for the section itself, then one Gesamt string
        /// with no suffix.
        /// </summary>
        public string FinanzierungshaushaltLaufendeAuswirkungenErlaeuterungBund { get; set; }
        public string FinanzierungshaushaltLaufendeAuswirkungenErlaeuterungGemeinden { get; set; }
        public string FinanzierungshaushaltLaufendeAuswirkungenErlaeuterungLaender { get; set; }
        public string FinanzierungshaushaltLaufendeAuswirkungenErlaeuterungSozialversicherungstraeger { get; set; }
        public string FinanzierungshaushaltProjektErlaeuterungBund { get; set; }
        public string FinanzierungshaushaltProjektErlaeuterungGemeinden { get; set; }
        public string FinanzierungshaushaltProjektErlaeuterungLaender { get; set; }
        public string FinanzierungshaushaltProjektErlaeuterungSozialversicherungstraeger { get; set; }
        public string FinanzierungshaushaltErlaeuterungBund { get; set; }
        public string FinanzierungshaushaltErlaeuterungGemeinden { get; set; }
        public string FinanzierungshaushaltErlaeuterungLaender { get; set; }
        public string FinanzierungshaushaltErlaeuterungSozialversicherungstraeger { get; set; }
        /// <summary>
        /// The only Finanzierungshaushalt member without a suffix.
        /// </summary>
        public string FinanzierungshaushaltGesamtErlaeuterung { get; set; }
        /// <summary>
        /// Kumuliert strings: one per suffix with Bedeckung, then one per suffix without it.
        /// </summary>
        public string KumuliertBedeckungErlaeuterungBund { get; set; }
        public string KumuliertBedeckungErlaeuterungGemeinden { get; set; }
        public string KumuliertBedeckungErlaeuterungLaender { get; set; }
        public string KumuliertBedeckungErlaeuterungSozialversicherungstraeger { get; set; }
        public string KumuliertErlaeuterungBund { get; set; }
        public string KumuliertErlaeuterungGemeinden { get; set; }
        public string KumuliertErlaeuterungLaender { get; set; }
        public string KumuliertErlaeuterungSozialversicherungstraeger { get; set; }
        /// <summary>
        /// Has no LGS or Gesamt part in its name, which keeps it a different element from the Bund
        /// strings above.
        /// </summary>
        public string BedeckungBundErlaeuterung { get; set; }

        /// <summary>
        /// Each of the twelve list properties gets an empty list, so code filling a new instance
        /// can call Add at once; the string members stay null, and XmlSerializer leaves null
        /// strings out of the written XML.
        /// </summary>
        public XmlBedeckungErlaeuterung()
        {
            BedeckungBund = new List<XmlBedeckungBund>();
            // Four separate lists rather than one list of lists, matching the four numbered
            // properties.
            BedeckungDetailbudget1 = new List<XmlBedeckungBund>();
            BedeckungDetailbudget2 = new List<XmlBedeckungBund>();
            BedeckungDetailbudget3 = new List<XmlBedeckungBund>();
            BedeckungDetailbudget4 = new List<XmlBedeckungBund>();
            // The six decimal lists also start empty, so a table with no figures is an empty list
            // here, not null.
            BedeckungLaufendeAuswirkungenGemeinden = new List<decimal>();
            BedeckungLaufendeAuswirkungenLaender = new List<decimal>();
            BedeckungLaufendeAuswirkungenSozialversicherungstraeger = new List<decimal>();
            BedeckungProjektGemeinden = new List<decimal>();
            BedeckungProjektLaender = new List<decimal>();
            BedeckungProjektSozialversicherungstraeger = new List<decimal>();
            DetailbudgetInfos = new List<XmlBedeckungBund>();
        }
    }
}
