using System;
using System.Collections.Generic;
using System.Linq;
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
    public class FlexibleTable_TextIntText: Question<TextIntTextAnswer>, IExtendableCollection
    {
        /// <summary>
        /// Überschrift / Spalte 1 / Spalte 2
        /// </summary>
        public string Header
        {
            get
            {
                if (Answer.Header == null) Answer.Header = HeaderDefault;
                return Answer.Header;
            }
            set
            {                
                if (Answer.Header != value)
                {
                    Answer.Header = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {  RaisePropertyChanged(() => Header); }
                }
            }
        }
        /// <summary>
        /// Der Inhalt von Spalte1
        /// </summary>
        public string Spalte1
        {
            get
            {
                if (Answer.Spalte1 == null) Answer.Spalte1 = Spalte1Default;
                return Answer.Spalte1;
            }
            set
            {
                if (Answer.Spalte1 != value)
                {
                    Answer.Spalte1 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    { RaisePropertyChanged(() => Spalte1); }
                }
            }
        }
        /// <summary>
        /// Der Inhalt von Spalte2
        /// </summary>
        public string Spalte2
        {
            get
            {
                if (Answer.Spalte2 == null) Answer.Spalte2 = Spalte2Default;
                return Answer.Spalte2;
            }
            set
            {
                if (Answer.Spalte2 != value)
                {
                    Answer.Spalte2 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    { RaisePropertyChanged(() => Spalte2); }
                }
            }
        }

        /// <summary>
        /// Der Inhalt von Spalte3
        /// </summary>
        public string Spalte3
        {
            get
            {
                if (Answer.Spalte3 == null) Answer.Spalte3 = Spalte3Default;
                return Answer.Spalte3;
            }
            set
            {
                if (Answer.Spalte3 != value)
                {
                    Answer.Spalte3 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    { RaisePropertyChanged(() => Spalte3); }
                }
            }
        }
        /// <summary>
        /// Liste der Elemente einer Tabelle.
        /// </summary>
        public ObservableCollection<TextIntTextDetailAnswer> Details
        {
            // Reading Details never returns an empty list: a null list is replaced and an empty
            // one gets one blank row added, so the table always shows a row to edit.
            get
            {
                if (Answer.Details == null) Answer.Details = new ObservableCollection<TextIntTextDetailAnswer>();
                if (Answer.Details.Count == 0) AddElement();
                return Answer.Details;
            }
            set
            {
                if (Answer.Details != value)
                {
                    Answer.Details = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    { RaisePropertyChanged(() => Details); }
                }
            }
        }

        /// <summary>
        /// The query text is loaded from resources on first read and stored through the setter; an
        /// absent resource yields an empty string.
        /// </summary>
        public override string Query
        {
            get
            {
                if (query == null) Query = GetResource("Query", string.Empty);
                return base.Query;
            }
            set { base.Query = value; }
        }

        /// <summary>
        /// Same lazy loading as Query, for the remark text.
        /// </summary>
        public override string Remark
        {
            get
            {
                if (remark == null) Remark = GetResource("Remark", string.Empty);
                return base.Remark;
            }
            set { base.Remark = value; }
        }

        /// <summary>
        /// Der Standardwert von Spalte1
        /// </summary>
        private string Spalte1Default { get { return GetResource("Spalte1Default"); } }

        /// <summary>
        /// Der Standardwert von Spalte2
        /// </summary>
        private string Spalte2Default { get { return GetResource("Spalte2Default"); } }

        /// <summary>
        /// Der Standardwert von Spalte3
        /// </summary>
        private string Spalte3Default { get { return GetResource("Spalte3Default"); } }

        /// <summary>
        /// Der Standardwert von "Header"
        /// </summary>
        private string HeaderDefault { get { return GetResource("Header"); } }

        /// <summary>
        /// Markiert, ob noch irgendein Wert vorliegt.
        /// </summary>
        public override bool HasDefaultValue
        {
            // Uses Answer.Details directly rather than Details, so checking for defaults never
            // adds the blank row. The getters of Header and the columns do fill null fields with
            // defaults as a side effect. Rows that are all empty, such as the hidden entry row,
            // count as default.
            get
            {
                return Header == HeaderDefault &&
                        Spalte1 == Spalte1Default &&
                        Spalte2 == Spalte2Default &&
                        Spalte3 == Spalte3Default &&
                        (Answer.Details.Count == 0 || Answer.Details.All(row => row.IsEmpty));
            }
        }

        /// <summary>
        /// 1 Element sollte immer befüllt sein (favorisiert: Element 1).
        /// 2-x Elemente können befüllt sein.
        /// </summary>
        public override bool IsConsistent
        {
            // Fails on the first row that is partly filled, with the column-missing error, before
            // the mandatory check is made. Empty rows are skipped, so a blank trailing row never
            // makes the table inconsistent. Example: rows (filled, empty) on a mandatory table
            // give true; rows (filled, text only) give false with FlexibleTableColumnMissing.
            get
            {
                bool atLeastOneElement = false;
                foreach (var detail in Answer.Details)
                {
                    if (!IsUntouched(detail) && !detail.IsFilled)
                    {
                        ErrorText = Resources.FlexibleTableColumnMissing;
                        base.IsConsistent = false;
                        return base.IsConsistent;
                    }
                    if (!atLeastOneElement && IsMandatory && detail.IsFilled) atLeastOneElement = true;
                }
                // A non-mandatory table is consistent as soon as no row is partly filled, even
                // with no rows at all.
                base.IsConsistent = IsMandatory ? atLeastOneElement : true;
                if (!base.IsConsistent)
                {
                    ErrorText = Resources.MandatoryField;
                }
                return base.IsConsistent;
            }
            set
            {
                base.IsConsistent = value;
            }
        }

        /// <summary>
        /// The answer object exists from construction on, because every property reads Answer
        /// without a null check.
        /// </summary>
        public FlexibleTable_TextIntText()
        {
            Answer = new TextIntTextAnswer();
        }

        /// <summary>
        /// Fügt ein weiteres Element hinzu.
        /// </summary>
        public virtual object AddElement()
        {
            var element = new TextIntTextDetailAnswer();
            Answer.Details.Add(element);
            return element;
        }

        /// <summary>
        /// Eine Zeile, die der Benutzer nicht ausgefüllt hat.
        /// </summary>
        protected virtual bool IsUntouched(TextIntTextDetailAnswer row)
        {
            return row.IsEmpty;
        }

        /// <summary>
        /// Löscht ein einezlnes Element und liefert den Index zurück, welcher gelöscht wurde. 
        /// Wird kein Eintrag gelöscht, dann wird -1 zurückgeliefert.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public int DeleteElement(object row)
        {
            int index = -1;
            var realRow = row as TextIntTextDetailAnswer;
            if (realRow != null)
            {
                index = Answer.Details.IndexOf(realRow);
                Answer.Details.Remove(realRow);
            } 
            return index;
        }

    }


    /// <summary>
    /// Rückgabewerte der Textfelder aus einer Tabelle. 
    /// </summary>
    public class TextIntTextAnswer
    {
        /// <summary>
        /// Der Titel von den genannten Rückgabewerten.
        /// </summary> 
        public string Header;
        /// <summary>
        /// Der Titel/Name der Spalte 1.
        /// </summary>
        public string Spalte1;
        /// <summary>
        /// Der Titel/Name der Spalte 2.
        /// </summary>
        public string Spalte2;
        /// <summary>
        /// Der Titel/Name der Spalte 3.
        /// </summary>
        public string Spalte3;
        /// <summary>
        /// Die Elemente in der Tabelle
        /// </summary>
        public ObservableCollection<TextIntTextDetailAnswer> Details = new ObservableCollection<TextIntTextDetailAnswer>();
    }

    /// <summary>
    /// Die Rückgabewerte einer Zeile
    /// </summary>
    public class TextIntTextDetailAnswer : Microsoft.Practices.Prism.ViewModel.NotificationObject
    {
        private string spalte1;
        /// <summary>
        /// Der Inhalt von Spalte1
        /// </summary>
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

        private long spalte2;
        /// <summary>
        /// Der Inhalt von Spalte2
        /// </summary>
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
        private string spalte3;        
        /// <summary>
        /// Der Inhalt von Spalte3
        /// </summary>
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
        /// In der FlexibleTable ist gibt es die Konstellation, dass die letzte Zeile ausgeblendet ist. Diese Zeile 
        /// gehört zu der Erfassung von weiteren Elementen. In efner Json-Serialisierung ist der Wert immer leer. 
        /// Dieser Wert teilt mit, ob die Elemente mit den Standardwerten gefüllt sind oder nicht. 
        /// </summary>
        public bool IsEmpty
        {
            // A zero in column 2 counts as no value, so a number of 0 cannot be told apart from an
            // empty cell.
            get
            {
                return string.IsNullOrEmpty(Spalte1) && Spalte2 == 0 && string.IsNullOrEmpty(Spalte3);
            }
        }

        /// <summary>
        /// Spalte 1 und Spalte 2 sind gefüllt
        /// </summary>
        public bool IsFilled
        {
            // Column 3 is optional: only column 1 and a non-zero column 2 are needed. Example:
            // ("a", 0, "x") is neither empty nor filled and so fails the consistency check.
            get
            {
                return !(string.IsNullOrEmpty(Spalte1) || Spalte2 == 0);
            }
        }
    }
}
