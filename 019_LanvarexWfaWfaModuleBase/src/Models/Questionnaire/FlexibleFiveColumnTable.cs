/*
 * Models a questionnaire table whose answer is a FlexibleFiveColumnAnswer: five caption texts plus
 * a growing list of FlexibleFiveColumnDetailAnswer rows. The caption getters copy resource-backed
 * defaults into the answer on first read, and the column-one default is the first entry of a
 * choice list built from numbered resource keys. Setters raise change notifications only once
 * ReadyToRaiseModelPropertyChangedEvent is on, while rows raise their own. HasDefaultValue
 * compares the captions with their defaults and needs every row empty. IsConsistent rejects partly
 * filled rows and, for mandatory questions, needs at least one filled row. AddElement and
 * DeleteElement let a view add and remove rows.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Microsoft.Practices.Prism.ViewModel;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    public class FlexibleFiveColumnTable : Question<FlexibleFiveColumnAnswer>, IExtendableCollection
    {
        #region fields
        /// <summary>
        /// Cache for the column-one choices; Spalte1PossibleValues rebuilds it whenever it is null
        /// or empty.
        /// </summary>
        private ObservableCollection<string> spalte1PossibleValues;
        #endregion fields

        #region properties
        public string Spalte1
        {
            get
            {
                // A first read writes the default into the answer, so reading a caption changes
                // Answer without raising any notification.
                if (Answer.Spalte1 == null)
                    Answer.Spalte1 = Spalte1Default;
                return Answer.Spalte1;
            }
            set
            {
                if (Answer.Spalte1 != value)
                {
                    Answer.Spalte1 = value;
                    // The value is stored even while notifications are off; only the event is
                    // skipped.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Spalte1);
                    }
                }
            }
        }

        public string Spalte2
        {
            get
            {
                if (Answer.Spalte2 == null)
                    Answer.Spalte2 = Spalte2Default;
                return Answer.Spalte2;
            }
            set
            {
                if (Answer.Spalte2 != value)
                {
                    Answer.Spalte2 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Spalte2);
                    }
                }
            }
        }

        public string Spalte3
        {
            get
            {
                if (Answer.Spalte3 == null)
                    Answer.Spalte3 = Spalte3Default;
                return Answer.Spalte3;
            }
            set
            {
                if (Answer.Spalte3 != value)
                {
                    Answer.Spalte3 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Spalte3);
                    }
                }
            }
        }

        public string Spalte4
        {
            get
            {
                if (Answer.Spalte4 == null)
                    Answer.Spalte4 = Spalte4Default;
                return Answer.Spalte4;
            }
            set
            {
                if (Answer.Spalte4 != value)
                {
                    Answer.Spalte4 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Spalte4);
                    }
                }
            }
        }

        public string Spalte5
        {
            get
            {
                if (Answer.Spalte5 == null)
                    Answer.Spalte5 = Spalte5Default;
                return Answer.Spalte5;
            }
            set
            {
                if (Answer.Spalte5 != value)
                {
                    Answer.Spalte5 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Spalte5);
                    }
                }
            }
        }

        /// <summary>
        /// Bei der ersten Abfrage wird sicher gestellt dass Details nicht NULL ist 
        /// und min eine Zeile vorhanden ist
        /// </summary>
        public ObservableCollection<FlexibleFiveColumnDetailAnswer> Details
        {
            get
            {
                // A read guarantees a non-null list with at least one row: an empty list gains one
                // blank row here, so even reading Details changes the answer.
                if (Answer.Details == null)
                    Answer.Details = new ObservableCollection<FlexibleFiveColumnDetailAnswer>();
                if (Answer.Details.Count == 0)
                    Answer.Details.Add(new FlexibleFiveColumnDetailAnswer());
                return Answer.Details;
            }
            set
            {
                // Compared by reference, so assigning another collection with the same rows still
                // replaces the list and notifies.
                if (Answer.Details != value)
                {
                    Answer.Details = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Details);
                    }
                }
            }
        }

        public ObservableCollection<string> Spalte1PossibleValues
        {
            get
            {
                // An empty cache is treated like a missing one and rebuilt; the fallback below
                // always adds entries, so a rebuilt list is never empty.
                if (spalte1PossibleValues == null || spalte1PossibleValues.Count == 0)
                {
                    var stringList = new List<string>();
                    var i = 0;
                    // Keys are probed as Spalte1_Option_0, Spalte1_Option_1 and so on, and the
                    // first missing key ends the scan. Example: keys 0, 1 and 3 give two options,
                    // and key 3 is never reached.
                    var value = GetResource("Spalte1_Option_0", null);
                    while (value != null)
                    {
                        stringList.Add(value);
                        i++;
                        value = GetResource(string.Format("Spalte1_Option_{0}", i), null);
                    }
                    // With no option keys the two built-in choices are used, which keeps index 0
                    // in Spalte1Default valid.
                    if (stringList.Count == 0)
                    {
                        stringList.Add("Betroffene Gruppe");
                        stringList.Add("Betroffene Maßnahme");
                    }
                    spalte1PossibleValues = new ObservableCollection<string>(stringList);
                }
                return spalte1PossibleValues;
            }
        }

        private string Spalte1Default
        {
            // The column-one default is the first option, which the non-empty list always
            // provides.
            get { return Spalte1PossibleValues[0]; }
        }

        private string Spalte2Default
        {
            // Looked up again on every read, not cached like the column-one options.
            get { return GetResource("Spalte2Default", "Anzahl der Betroffenen"); }
        }

        private string Spalte3Default
        {
            get { return GetResource("Spalte3Default", "Aufwand pro Betroffener/Betroffenem"); }
        }

        private string Spalte4Default
        {
            get { return GetResource("Spalte4Default", "Gesamt-aufwand"); }
        }

        private string Spalte5Default
        {
            get { return GetResource("Spalte5Default", "Quelle/Erläuterung"); }
        }

        public override bool HasDefaultValue
        {
            get
            {
                // The caption getters fill null captions before comparing, so untouched captions
                // count as default. Answer.Details is read directly, so no blank row is added, and
                // the rows pass only if there are none or all are empty.
                return Spalte1 == Spalte1Default
                    && Spalte2 == Spalte2Default
                    && Spalte3 == Spalte3Default
                    && Spalte4 == Spalte4Default
                    && Spalte5 == Spalte5Default
                    && (Answer.Details.Count == 0 || Answer.Details.All(row => row.IsEmpty));
            }
        }

        public override bool IsConsistent
        {
            get
            {
                var known = false;
                // Rows are checked in order, and the first row that is neither empty nor filled
                // stops the check. Example: "A", 5, 0, 0 is partly filled, so the table is
                // inconsistent with the column-missing text.
                foreach (var row in Answer.Details)
                {
                    if (!row.IsEmpty && !row.IsFilled)
                    {
                        ErrorText = Resources.FlexibleTableColumnMissing;
                        base.IsConsistent = false;
                        return base.IsConsistent;
                    }

                    // A filled row matters only for mandatory tables; empty rows are ignored
                    // either way.
                    if (!known && IsMandatory && row.IsFilled)
                        known = true;
                }

                // A non-mandatory table passes once no partial row exists. A mandatory one also
                // needs a filled row, so a single blank row gives the mandatory-field error.
                base.IsConsistent = !IsMandatory ? true : known;

                if (!base.IsConsistent)
                {
                    ErrorText = Resources.MandatoryField;
                }
                return base.IsConsistent;
            }
            set
            {
                // Stores the value in the base without any check; the next read recomputes it.
                base.IsConsistent = value;
            }
        }
        #endregion

        public FlexibleFiveColumnTable()
        {
            // Starts with null captions, so each caption takes its default on first read.
            Answer = new FlexibleFiveColumnAnswer();
        }

        /// <summary>
        /// add line to viewmodel
        /// </summary>
        /// <returns>line added</returns>
        public object AddElement()
        {
            var row = new FlexibleFiveColumnDetailAnswer();
            // Appends a blank row at the end and returns it as object for IExtendableCollection
            // callers.
            Answer.Details.Add(row);
            return row;
        }

        /// <summary>
        /// remove line from viewmodel
        /// </summary>
        /// <param name="row">line to remove</param>
        /// <returns>line number, -1 if line not removed</returns>
        public int DeleteElement(object row)
        {
            // Returns the index the row had before removal. It stays -1 when the argument is not a
            // five-column row, and IndexOf also gives -1 for a row not in the list, where Remove
            // changes nothing.
            int rowNumber = -1;
            var answerRow = row as FlexibleFiveColumnDetailAnswer;
            if (answerRow != null)
            {
                rowNumber = Answer.Details.IndexOf(answerRow);
                Answer.Details.Remove(answerRow);
            }
            return rowNumber;
        }
    }

    /// <summary>
    /// Plain answer container with public fields: the captions start null and Details starts as an
    /// empty list.
    /// </summary>
    public class FlexibleFiveColumnAnswer
    {
        /// <summary>
        /// typisierte Klasse für dynamische Tabelle mit 5 Spalten
        /// </summary>
        public string Spalte1;
        public string Spalte2;
        public string Spalte3;
        public string Spalte4;
        public string Spalte5;
        /// <summary>
        /// Row list that the table reads and replaces through its Details property.
        /// </summary>
        public ObservableCollection<FlexibleFiveColumnDetailAnswer> Details = new ObservableCollection<FlexibleFiveColumnDetailAnswer>();
    }

    /// <summary>
    /// One table row whose setters raise PropertyChanged only when the value actually changes.
    /// </summary>
    public class FlexibleFiveColumnDetailAnswer : NotificationObject
    {
        private string spalte1;
        /// <summary>
        /// Columns two to four are numbers in which 0 means not entered, so a real value of 0
        /// counts as missing.
        /// </summary>
        private long spalte2;
        private long spalte3;
        private long spalte4;
        private string spalte5;

        public string Spalte1
        {
            get { return spalte1; }
            set
            {
                if (spalte1 != value)
                {
                    spalte1 = value;
                    RaisePropertyChanged(() => Spalte1);
                }
            }
        }
        public long Spalte2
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
        public long Spalte3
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
        public long Spalte4
        {
            get { return spalte4; }
            set
            {
                if (spalte4 != value)
                {
                    spalte4 = value;
                    RaisePropertyChanged(() => Spalte4);
                }
            }
        }
        public string Spalte5
        {
            get { return spalte5; }
            set
            {
                if (spalte5 != value)
                {
                    spalte5 = value;
                    RaisePropertyChanged(() => Spalte5);
                }
            }
        }

        /// <summary>
        /// returns true, if all five columns are empty
        /// </summary>
        public bool IsEmpty
        {
            // A row holding only a Spalte5 text is not empty, yet it can never count as filled.
            get { return string.IsNullOrEmpty(Spalte1) && Spalte2 == 0 && Spalte3 == 0 && Spalte4 == 0 && string.IsNullOrEmpty(Spalte5); }
        }

        /// <summary>
        /// returns true, if the first four columns have no empty value
        /// </summary>
        public bool IsFilled
        {
            // Spalte5 plays no part here. Example: "A", 3, 2, 6 with no Spalte5 is filled, while
            // "A", 3, 0, 6 is only partly filled.
            get { return !string.IsNullOrEmpty(Spalte1) && Spalte2 != 0 && Spalte3 != 0 && Spalte4 != 0; }
        }
    }
}
