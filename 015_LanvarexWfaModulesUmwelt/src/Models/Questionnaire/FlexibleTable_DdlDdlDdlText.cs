using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Properties;

namespace Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire
{
    /// <summary>
    /// Flexibilie Tabelle. (Unterdokument zu einem QuestionDocument)
    /// Es handelt sich um ein Tabllenwerk (Excel). Komplex aufgebaute Tabllenelemnte sind möglich. 
    /// Spalten können per Aufklappmenu (DropDownList) vernarbeitet sein.
    /// </summary>
    public class FlexibleTable_DdlDdlDdlText: FlexibleTable_DdlTextDdlText 
    {
        //Question mit Flexiblen-Tabellenausfüllung

        public FlexibleTable_DdlDdlDdlText()
        {
        }

        private ObservableCollection<string> spalte2PossibleValues;

        /// <summary>
        /// Loaded lazily from the numbered option resources; an empty result is reloaded on every
        /// read, because Count 0 counts as not loaded.
        /// </summary>
        public ObservableCollection<string> Spalte2PossibleValues
        {
            get
            {
                if (spalte2PossibleValues == null || spalte2PossibleValues.Count == 0)
                {
                    IEnumerable<string> rules = GetResourceList("Spalte2_Value_Option_{0}");
                    spalte2PossibleValues = new ObservableCollection<string>(rules);
                }
                return spalte2PossibleValues;
            }
        }

        /// <summary>
        /// Throws when no option resource exists, because index 0 of an empty list is read; every
        /// new row depends on this.
        /// </summary>
        protected string Spalte2ValueDefault
        {
            get
            {
                return Spalte2PossibleValues[0];
            }
        }


        /// <summary>
        /// Fügt ein weiteres Element hinzu.
        /// </summary>
        public override object AddElement()
        {
            var element = new TextTextTextTextDetailAnswer { Spalte1 = Spalte1ValueDefault, Spalte2 = Spalte2ValueDefault, Spalte3 = Spalte3ValueDefault };
            Answer.Details.Add(element);
            return element;
        }

        /// <summary>
        /// Eine Zeile ist leer oder enthält nur die vorbelegten Werte von Spalte1 und Spalte2.
        /// </summary>
        protected override bool IsUntouched(TextTextTextTextDetailAnswer row)
        {
            return base.IsUntouched(row) ||
                   (string.IsNullOrEmpty(row.Spalte3) && string.IsNullOrEmpty(row.Spalte4) &&
                    row.Spalte1 == Spalte1ValueDefault && row.Spalte2 == Spalte2ValueDefault);
        }
    }


}
