using System.Collections.ObjectModel;

namespace Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire
{
    /// <summary>
    /// Beschreibbare Tabelle mit ...
    /// <para/>- beschränkter Anzahl Spalten, deren Werte aber nicht beschränkt sind (auch: "Flexible Tabelle").
    /// <para/>- zwei Spalten von spez. Typ, flexible Anzahl Zeilen
    /// <para/>(1. Spalte dieser Fragen ist eine Dropdown-Liste mit vorbestimmten Werten.
    /// </summary>
    /// <remarks>
    /// Dieses ist eine Sammlung von mehr oder weniger identischen Fragen, die sich
    /// nur in den Typen der Werte innerhalb von Tabellenzellen (Spalten 2 und 3) unterscheiden.
    /// Die Dropdown-Liste ist eines der möglichen UIs, mit denen man die Antwort auswählen kann.
    /// </remarks>
    public class FlexibleTable_DdlIntText : FlexibleTable_TextIntText
    {
        /// <summary>
        /// Own option list, loaded the same way as in the text variant; an empty list is reloaded
        /// on each read.
        /// </summary>
        private ObservableCollection<string> spalte1PossibleValues;

        public ObservableCollection<string> Spalte1PossibleValues
        {
            get
            {
                if (spalte1PossibleValues == null || spalte1PossibleValues.Count == 0)
                {
                    var list = GetResourceList("Spalte1_Value_Option_{0}");
                    spalte1PossibleValues = new ObservableCollection<string>(list);
                }

                return spalte1PossibleValues;
            }
        }

        /// <summary>
        /// Throws if no dropdown option exists in the resources.
        /// </summary>
        private string Spalte1ValueDefault => Spalte1PossibleValues[0];

        /// <summary>
        /// Replaces the base row creation so new rows start with the first dropdown option.
        /// </summary>
        public override object AddElement()
        {
            var row = new TextIntTextDetailAnswer { Spalte1 = Spalte1ValueDefault };
            Answer.Details.Add(row);
            return row;
        }

        /// <summary>
        /// Eine Zeile ist leer oder enthält nur den vorbelegten Wert von Spalte1.
        /// </summary>
        protected override bool IsUntouched(TextIntTextDetailAnswer row)
        {
            return row.IsEmpty || (row.Spalte2 == 0 && string.IsNullOrEmpty(row.Spalte3) && row.Spalte1 == Spalte1ValueDefault);
        }
    }
}
