/*
 * Models a question whose answer is an editable table with a header, three column captions and a
 * growing list of rows, each row's first cell prefilled from a resource-backed list of choices.
 * The question object wraps a TextTextTextAnswer: getters lazily fill missing captions from
 * resources, and setters write through to the answer and raise change notifications once the model
 * is ready. AddElement and DeleteElement edit the Details collection. IsConsistent checks that
 * every row is either empty or filled and, for mandatory questions, requires at least one filled
 * row. TextTextTextDetailAnswer holds one row's three strings and reports whether it is empty or
 * filled.
 */
namespace Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire
{
    using System.Collections.ObjectModel;
    using System.Linq;

    using Lanvarex.Wfa.WfaModuleBase.Properties;

    using Lanvarex.Wfa.Interfaces.Models;
    using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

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
    public class FlexibleTable_DdlTextText : Question<TextTextTextAnswer>, IExtendableCollection
    {
        /// <summary>
        /// Überschriftszeile der Tabelle.
        /// </summary>
        public string Header
        {
            get
            {
                // A null header is replaced by the resource default and saved into the answer, so
                // reading the property changes the stored answer; the three column captions below
                // follow the same pattern.
                if (Answer.Header == null)
                    Answer.Header = this.HeaderDefault;
                return Answer.Header;
            }
            set
            {
                if (Answer.Header != value)
                {
                    Answer.Header = value;
                    // Notification is suppressed until the base class reports readiness, so
                    // assignments made earlier change the answer without raising PropertyChanged.
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => this.Header);
                }
            }
        }

        /// <summary>
        /// Text der Spaltenüberschrift der ersten Spalte.
        /// </summary>
        public string Spalte1
        {
            get
            {
                if (Answer.Spalte1 == null)
                    Answer.Spalte1 = this.Spalte1Default;
                return Answer.Spalte1;
            }
            set
            {
                if (Answer.Spalte1 != value)
                {
                    Answer.Spalte1 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => this.Spalte1);
                }
            }
        }

        /// <summary>
        /// Text der Spaltenüberschrift der zweiten Spalte.
        /// </summary>
        public string Spalte2
        {
            get
            {
                if (Answer.Spalte2 == null)
                    Answer.Spalte2 = this.Spalte2Default;
                return Answer.Spalte2;
            }
            set
            {
                if (Answer.Spalte2 != value)
                {
                    Answer.Spalte2 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => this.Spalte2);
                }
            }
        }

        /// <summary>
        /// Text der Spaltenüberschrift der dritten Spalte.
        /// </summary>
        public string Spalte3
        {
            get
            {
                if (Answer.Spalte3 == null)
                    Answer.Spalte3 = this.Spalte3Default;
                return Answer.Spalte3;
            }
            set
            {
                if (Answer.Spalte3 != value)
                {
                    Answer.Spalte3 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => this.Spalte3);
                }
            }
        }

        /// <summary>
        /// Zeilen der Tabelle.
        /// </summary>
        public ObservableCollection<TextTextTextDetailAnswer> Details
        {
            get
            {
                // The null check must come first because AddElement adds to Answer.Details;
                // together the two steps make reading Details always return at least one row.
                if (Answer.Details == null) Answer.Details = new ObservableCollection<TextTextTextDetailAnswer>();
                if (Answer.Details.Count == 0) AddElement();
                return Answer.Details;
            }
            set
            {
                // The comparison is by reference: assigning the same instance does nothing, while
                // a different instance with equal contents still replaces the list and notifies.
                if (!ReferenceEquals(Answer.Details, value))
                {
                    Answer.Details = value;
                    if (ReadyToRaiseModelPropertyChangedEvent) RaisePropertyChanged(() => this.Details);
                }
            }
        }

        public override string Query
        {
            get
            {
                // When nothing is stored yet, the text is loaded from resources and assigned
                // through the setter, so the base keeps it for later reads.
                if (query == null)
                    Query = GetResource("Query");
                return base.Query;
            }
            set { base.Query = value; }
        }

        public override string Remark
        {
            get
            {
                if (remark == null)
                    Remark = GetResource("Remark");
                return base.Remark;
            }
            set { base.Remark = value; }
        }
        private ObservableCollection<string> spalte1PossibleValues;

        public ObservableCollection<string> Spalte1PossibleValues
        {
            get
            {
                // The list is rebuilt from the resource key pattern whenever it is null or empty,
                // so an empty result is looked up again on every read.
                if (spalte1PossibleValues == null || spalte1PossibleValues.Count == 0)
                {
                    var list = GetResourceList("Spalte1_Value_Option_{0}");
                    spalte1PossibleValues = new ObservableCollection<string>(list);
                }

                return spalte1PossibleValues;
            }
        }

        /// <summary>
        /// Requires at least one option, since index 0 of an empty list throws; being virtual,
        /// subclasses may supply another default.
        /// </summary>
        protected virtual string Spalte1ValueDefault => Spalte1PossibleValues[0];
        
        /// <summary>
        /// These defaults are looked up in resources on every access and are not cached.
        /// </summary>
        protected string Spalte1Default => GetResource("Spalte1Default");
        protected string Spalte2Default => GetResource("Spalte2Default");
        protected string Spalte3Default => GetResource("Spalte3Default");
        protected string HeaderDefault => GetResource("Header");

        public override bool HasDefaultValue
        {
            get
            {
                // This reads the answer's list directly, which does not add a default row the way
                // the Details getter would; an empty table or a table of only empty rows counts as
                // default.
                return Header == this.HeaderDefault && Spalte1 == this.Spalte1Default && Spalte2 == this.Spalte2Default &&
                       Spalte3 == this.Spalte3Default &&
                       (Answer.Details.Count == 0 || Answer.Details.All(row => row.IsEmpty));
            }
        }


        /// <summary>
        /// Konsistenzregel:
        /// <para/> Keine Zeile darf unvollständig sein
        /// <para/> Je nach Exemplar der Pflichtfeldeigenschaft (IsMandatory) wird weitere
        /// Konsistenzbedigungen aufgestellt.
        /// </summary>
        /// <returns>True wird zurückgegeben, wenn die Anforderung erfüllt ist.</returns>
        public override bool IsConsistent
        {
            get
            {
                var hasAnything = false;
                // For example, with a non-mandatory table, a row with only Spalte3 set is neither
                // empty nor filled, so the missing-column message is set and false is returned at
                // once.
                foreach (TextTextTextDetailAnswer row in Answer.Details)
                {
                    if (!row.IsEmpty && !row.IsFilled)
                    {
                        ErrorText = Resources.FlexibleTableColumnMissing;
                        IsConsistent = false;
                        // The result is stored through the setter into the base property and read
                        // back from there.
                        return base.IsConsistent;
                    }
                    // One filled row is enough, and it is tracked only for mandatory questions.
                    if (!hasAnything && IsMandatory && row.IsFilled) hasAnything = true;
                }
                // A mandatory table whose rows are all empty fails here and gets the
                // mandatory-field message; a non-mandatory one passes.
                IsConsistent = IsMandatory ? hasAnything : true;
                if (!base.IsConsistent )
                {
                    ErrorText = Resources.MandatoryField;
                }
                return base.IsConsistent;
            }
            set { base.IsConsistent = value; }
        }

        public FlexibleTable_DdlTextText()
        {
            // Each instance starts with a fresh answer whose Details list is allocated by that
            // class's field initializer.
            Answer = new TextTextTextAnswer();
        }

        /// <summary>
        /// Zeile anhängen.
        /// </summary>
        public virtual object AddElement()
        {
            // The first cell of a new row gets the first choice; the row is added to the
            // observable list, which notifies bound views, and is returned to the caller.
            var row = new TextTextTextDetailAnswer { Spalte1 = Spalte1ValueDefault };
            Answer.Details.Add(row);
            return row;
        }

        /// <summary>
        /// Zeile löschen.
        /// </summary>
        public int DeleteElement(object row)
        {
            // Returns the row's former index, or -1 when the argument is not a
            // TextTextTextDetailAnswer or is not in the table, since IndexOf then gives -1 and
            // Remove does nothing.
            var index = -1;
            var detail = row as TextTextTextDetailAnswer;
            if (detail != null)
            {
                index = Answer.Details.IndexOf(detail);
                Answer.Details.Remove(detail);
            }

            return index;
        }
    }

    /// <summary>
    /// Plain container with public fields; a null caption means its resource default has not been
    /// applied yet.
    /// </summary>
    public class TextTextTextAnswer
    {
        public string Header;
        public string Spalte1;
        public string Spalte2;
        public string Spalte3;

        public ObservableCollection<TextTextTextDetailAnswer> Details = new ObservableCollection<TextTextTextDetailAnswer>();
    }
    /// <summary>
    /// One table row; each setter raises PropertyChanged only when the value actually differs.
    /// </summary>
    public class TextTextTextDetailAnswer : Microsoft.Practices.Prism.ViewModel.NotificationObject
    {
        private string spalte1;
        private string spalte2;
        private string spalte3;

        public string Spalte1
        {
            get { return spalte1; }
            set
            {
                if (spalte1 != value)
                {
                    spalte1 = value;
                    RaisePropertyChanged(()=>Spalte1);
                }
            }
        }
        public string Spalte2
        {
            get { return spalte2; }
            set
            {
                if (spalte2 != value)
                {
                    spalte2 = value;
                    RaisePropertyChanged(() => Spalte2);
                }
            }
        }
        public string Spalte3
        {
            get { return spalte3; }
            set
            {
                if (spalte3 != value)
                {
                    spalte3 = value;
                    RaisePropertyChanged(() => Spalte3);
                }
            }
        }

        /// <summary>
        /// A row is empty only when all three cells are null or empty strings.
        /// </summary>
        public bool IsEmpty
        { get { return string.IsNullOrEmpty(Spalte1) && string.IsNullOrEmpty(Spalte2) && string.IsNullOrEmpty(Spalte3); } }
        /// <summary>
        /// Only the first two cells are checked, so a row with Spalte1 and Spalte2 set passes
        /// consistency even without Spalte3.
        /// </summary>
        public bool IsFilled
        { get { return !string.IsNullOrEmpty(Spalte1) && !string.IsNullOrEmpty(Spalte2); } }
    }
}
