/*
 * Like Taetigkeit1 but without Bezeichnung, Einheiten or a split time effort; the entry instead
 * carries a single Vbae value next to its VwGr, Oe and FH data, all as strings.
 */
using System.Collections.ObjectModel;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Personalaufwand {
    [System.Xml.Serialization.XmlType("Taetigkeit2")]
    public class XmlTaetigkeit2 {

        #region Taetigkeit

        public string VwGr_Id {get;set;}

        public string VwGr_Leistungsstunden {get;set;}

        public string VwGr_Aufwand { get; set; }

        public string Oe_Id {get;set;}

        public string durchfuehrende_OE {get;set;}

        public string Vbae {get;set;}

        public string Kalkulationserlaeuterung {get;set;}

        #endregion

        #region Finanzierungshilfen

        public ObservableCollection<XmlFHItem> FH { get; set; }

        public string Prozentsatz { get; set; }

        public string Set_FH_Manually {get;set;}

        #endregion

        /// <summary>
        /// Creating the FH list here means a new entry never exposes a null list.
        /// </summary>
        public XmlTaetigkeit2() {
            FH = new ObservableCollection<XmlFHItem>();
        }

    }
}
