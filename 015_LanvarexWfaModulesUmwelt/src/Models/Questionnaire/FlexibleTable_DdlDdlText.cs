/*
 * A flexible table question whose first two columns are dropdowns. The options for column 2 are
 * loaded lazily from resources and cached. Each new row is preset with column-1 and column-2
 * defaults that come from their own named resources, and then appended to Answer.Details.
 */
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
    public class FlexibleTable_DdlDdlText : FlexibleTable_DdlTextText
    {
        public FlexibleTable_DdlDdlText ()
        {
        }

        private ObservableCollection<string> spalte2PossibleValues;

        public ObservableCollection<string> Spalte2PossibleValues
        {
            get
            {
                // The resources are read again whenever the cache is null or empty. As a result, a
                // resource list with no entries is re-read on every access.
                if (spalte2PossibleValues == null || spalte2PossibleValues.Count == 0)
                {
                    // The key pattern with its {0} placeholder is passed to GetResourceList, which
                    // supplies the option strings.
                    IEnumerable<string> rules = GetResourceList("Spalte2_Value_Option_{0}");
                    spalte2PossibleValues = new ObservableCollection<string>(rules);
                }
                return spalte2PossibleValues;
            }
        }
        /// <summary>
        /// Overrides the inherited column-1 default, so new rows take a value from a named resource
        /// instead.
        /// </summary>
        protected override string Spalte1ValueDefault
        {
            get
            {
                return GetResource("Spalte1ValueDefault", string.Empty);
            }
        }

        protected string Spalte2ValueDefault
        {
            get
            {
                // This default comes from its own resource, not from Spalte2PossibleValues, so it
                // does not have to match one of the options.
                return GetResource("Spalte2ValueDefault", string.Empty);
            }
        }

        /// <summary>
        /// Fügt ein weiteres Element hinzu.
        /// </summary>
        public override object AddElement()
        {
            // Both dropdown columns start preset, and the text column is left unset.
            var element = new TextTextTextDetailAnswer() { Spalte1 = Spalte1ValueDefault, Spalte2 = Spalte2ValueDefault};
            Answer.Details.Add(element);
            // The caller receives the same row instance that now sits at the end of Details.
            return element;
        }
    }
}
