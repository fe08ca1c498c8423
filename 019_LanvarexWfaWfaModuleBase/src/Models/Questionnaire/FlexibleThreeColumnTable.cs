/*
 * Models a questionnaire table whose answer is a FlexibleThreeColumnAnswer: a header, three column
 * captions and a list of FlexibleThreeColumnDetailAnswer rows. The header and captions are copied
 * from resource-backed defaults on first read, the column-one default being the first of the
 * options read from numbered resource keys. Query and Remark are filled lazily from resources too.
 * Setters notify only once ReadyToRaiseModelPropertyChangedEvent is on. HasDefaultValue needs
 * untouched texts and empty rows, and IsConsistent rejects partly filled rows and, when mandatory,
 * needs a filled one. Rows are added and removed through AddElement and DeleteElement.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Microsoft.Practices.Prism.ViewModel;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire
{
    public class FlexibleThreeColumnTable : Question<FlexibleThreeColumnAnswer>, IExtendableCollection
    {
        #region fields
        /// <summary>
        /// Cached column-one options, rebuilt whenever the cache is null or empty.
        /// </summary>
        private ObservableCollection<string> spalte1PossibleValues;

        #endregion fields

        #region properties
        public string Header
        {
            get
            {
                // The header comes from the resource key Header, and a first read stores it in the
                // answer without a notification.
                if (Answer.Header == null)
                    Answer.Header = HeaderDefault;
                return Answer.Header;
            }
            set
            {
                if (Answer.Header != value)
                {
                    Answer.Header = value;
                    // The new text is kept even while notifications are off; only the event is
                    // left out.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Header);
                    }
                }
            }
        }

        public string Spalte1
        {
            get
            {
                // Same lazy default as the header: a null caption is replaced and stored on the
                // first read.
                if (Answer.Spalte1 == null)
                    Answer.Spalte1 = Spalte1Default;
                return Answer.Spalte1;
            }
            set
            {
                if (Answer.Spalte1 != value)
                {
                    Answer.Spalte1 = value;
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

        /// <summary>
        /// Bei der ersten Abfrage wird sicher gestellt dass Details nicht NULL ist 
        /// und min eine Zeile vorhanden ist
        /// </summary>
        public ObservableCollection<FlexibleThreeColumnDetailAnswer> Details
        {
            get
            {
                // Reading Details ensures a non-null list and adds a blank row when it is empty,
                // so the view always has a row to edit.
                if (Answer.Details == null)
                    Answer.Details = new ObservableCollection<FlexibleThreeColumnDetailAnswer>();
                if (Answer.Details.Count == 0)
                    Answer.Details.Add(new FlexibleThreeColumnDetailAnswer());
                return Answer.Details;
            }
            set
            {
                // Reference comparison: any different collection instance replaces the list, even
                // one with identical rows.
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

        public override string Query
        {
            get
            {
                // A null query is loaded from the resource key Query, with an empty default, and
                // stored through the setter before the base getter returns it.
                if (query == null)
                    Query = GetResource("Query", "");
                return base.Query;
            }
            set
            {
                base.Query = value;
            }
        }

        public override string Remark
        {
            get
            {
                // The remark is resolved the same way as the query, from the resource key Remark.
                if (remark == null)
                    Remark = GetResource("Remark", "");
                return base.Remark;
            }
            set
            {
                base.Remark = value;
            }
        }

        public ObservableCollection<string> Spalte1PossibleValues
        {
            get
            {
                if (spalte1PossibleValues == null || spalte1PossibleValues.Count == 0)
                {
                    var stringList = new List<string>();
                    var i = 0;
                    // Resource keys are read with consecutive numbers from 0, and the first absent
                    // key stops the scan. Example: with keys 0 and 2 only the first option is
                    // kept.
                    var value = GetResource("Spalte1_Option_0", null);
                    while (value != null)
                    {
                        stringList.Add(value);
                        i++;
                        value = GetResource(string.Format("Spalte1_Option_{0}", i), null);
                    }
                    // The two built-in choices are used when no option key exists, so the list
                    // always has an entry at index 0.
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
            get { return Spalte1PossibleValues[0]; }
        }

        private string Spalte2Default
        {
            // Resolved on each read; only the column-one options are cached.
            get { return GetResource("Spalte2Default", "Anzahl der Betroffenen"); }
        }

        private string Spalte3Default
        {
            get { return GetResource("Spalte3Default", "Quelle/Erläuterung"); }
        }

        private string HeaderDefault
        {
            get { return GetResource("Header", "Sonstige wesentliche Auswirkungen"); }
        }

        public override bool HasDefaultValue
        {
            get
            {
                // Header and caption getters fill nulls with their defaults first, so never-edited
                // texts compare equal. The rows are read through Answer.Details, which adds no
                // blank row, and every row present has to be empty.
                return Header == HeaderDefault
                    && Spalte1 == Spalte1Default
                    && Spalte2 == Spalte2Default
                    && Spalte3 == Spalte3Default
                    && (Answer.Details.Count == 0 || Answer.Details.All(row => row.IsEmpty));
            }
        }

        public override bool IsConsistent
        {
            get
            {
                var known = false;
                // The first partly filled row ends the loop with the column-missing text. Example:
                // "A", 0 with some Spalte3 text is neither empty nor filled, so the check fails.
                foreach (var row in Answer.Details)
                {
                    if (!row.IsEmpty && !row.IsFilled)
                    {
                        ErrorText = Resources.FlexibleTableColumnMissing;
                        base.IsConsistent = false;
                        return base.IsConsistent;
                    }

                    // A filled row is recorded only for mandatory tables; optional ones skip the
                    // search.
                    if (!known && IsMandatory && row.IsFilled)
                        known = true;
                }

                // Without the mandatory flag any table without partial rows passes; with it,
                // all-empty rows give the mandatory-field error.
                base.IsConsistent = !IsMandatory ? true : known;

                if (!base.IsConsistent)
                {
                    ErrorText = Resources.MandatoryField;
                }
                return base.IsConsistent;
            }
            set
            {
                // The assigned value goes straight into the base and is replaced on the next read.
                base.IsConsistent = value;
            }
        }
        #endregion

        public FlexibleThreeColumnTable()
        {
            // Header and captions start null and receive their defaults on first read.
            Answer = new FlexibleThreeColumnAnswer();
        }

        /// <summary>
        /// add line to viewmodel
        /// </summary>
        /// <returns>line added</returns>
        public object AddElement()
        {
            var row = new FlexibleThreeColumnDetailAnswer();
            // The new blank row goes to the end of the list and is returned as object for the
            // IExtendableCollection caller.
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
            // The index is taken before removal. A non-three-column argument leaves -1, and a row
            // missing from the list also yields -1 from IndexOf while Remove does nothing.
            int rowNumber = -1;
            var answerRow = row as FlexibleThreeColumnDetailAnswer;
            if (answerRow != null)
            {
                rowNumber = Answer.Details.IndexOf(answerRow);
                Answer.Details.Remove(answerRow);
            }
            return rowNumber;
        }
    }

    /// <summary>
    /// Public-field answer container; the header and captions start null and Details starts empty.
    /// </summary>
    public class FlexibleThreeColumnAnswer
    {
        /// <summary>
        /// typisierte Klasse für dynamische Tabelle mit 3 Spalten
        /// </summary>
        public string Header;
        public string Spalte1;
        public string Spalte2;
        public string Spalte3;
        /// <summary>
        /// Shared row list that the table reads and swaps through Details.
        /// </summary>
        public ObservableCollection<FlexibleThreeColumnDetailAnswer> Details = new ObservableCollection<FlexibleThreeColumnDetailAnswer>();
    }

    /// <summary>
    /// One row of the three-column table; each setter notifies only on a real change.
    /// </summary>
    public class FlexibleThreeColumnDetailAnswer : NotificationObject
    {
        private string spalte1;
        /// <summary>
        /// Only column two is numeric, and 0 there means not entered.
        /// </summary>
        private long spalte2;
        private string spalte3;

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
        /// returns true, if all three columns are empty
        /// </summary>
        public bool IsEmpty
        {
            // Text only in column three still makes the row non-empty.
            get { return string.IsNullOrEmpty(Spalte1) && Spalte2 == 0 && string.IsNullOrEmpty(Spalte3); }
        }

        /// <summary>
        /// returns true, if the first two columns have no empty value
        /// </summary>
        public bool IsFilled
        {
            // Column three is optional. Example: "A", 4 is filled whatever Spalte3 holds, while
            // "A", 0 is not.
            get { return !string.IsNullOrEmpty(Spalte1) && Spalte2 != 0; }
        }
    }
}
