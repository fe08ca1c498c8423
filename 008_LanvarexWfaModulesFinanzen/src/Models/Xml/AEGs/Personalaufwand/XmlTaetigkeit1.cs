/*
 * Describes one Taetigkeit1 entry of Personalaufwand for XmlSerializer: the activity, its VwGr and
 * Oe values, a time effort split into days, hours and minutes, and an FH list with a Prozentsatz.
 */
using System.Collections.ObjectModel;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.Xml.AEGs.Personalaufwand {
    [System.Xml.Serialization.XmlType("Taetigkeit1")]
    public class XmlTaetigkeit1 {

        #region Taetigkeit

             public string Bezeichnung {get;set;}

             public string VwGr_Id {get;set;}

             public string VwGr_Leistungsstunden {get;set;}

             public string VwGr_Aufwand { get; set; }

             public string Oe_Id {get;set;}

             public string durchfuehrende_OE {get;set;}

             public string Einheiten {get;set;}

             /// <summary>
             /// The three Zeitaufwand parts are separate strings; nothing here combines them or
             /// keeps hours or minutes within any range.
             /// </summary>
             public string Zeitaufwand_Tage {get;set;}

             public string Zeitaufwand_Stunden {get;set;}

             public string Zeitaufwand_Minuten {get;set;}

             public string Kalkulationserlaeuterung {get;set;}

        #endregion

        #region Finanzierungshilfen

             public ObservableCollection<XmlFHItem> FH { get; set; }
             
             public string Prozentsatz { get; set; }

             public string Set_FH_Manually {get;set;}

        #endregion

        public XmlTaetigkeit1() {
            FH = new ObservableCollection<XmlFHItem>();
        }

    }
}
