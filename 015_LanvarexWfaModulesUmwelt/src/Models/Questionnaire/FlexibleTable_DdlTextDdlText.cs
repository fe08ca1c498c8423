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
    public class FlexibleTable_DdlTextDdlText: Question<TextTextTextTextAnswer>, IExtendableCollection
    {
        private string remarkXaml;
        /// <summary>
        /// Besonderer Text, der als Anleitung kenntlich gemacht ist.
        /// </summary>
        public string RemarkXaml
        {
            // Loaded from resources on first read only; after that the cached value, even an empty
            // one, is kept.
            get
            {
                if (remarkXaml == null) remarkXaml = GetResource("RemarkXaml", String.Empty);
                return remarkXaml;
            }
            set { remarkXaml = value; }
        }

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
        /// Der Inhalt von Spalte4
        /// </summary>
        public string Spalte4
        {
            get
            {
                if (Answer.Spalte4 == null) Answer.Spalte4 = Spalte4Default;
                return Answer.Spalte4;
            }
            set
            {
                if (Answer.Spalte4 != value)
                {
                    Answer.Spalte4 = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    { RaisePropertyChanged(() => Spalte4); }
                }
            }
        }

        /// <summary>
        /// Liste der Elemente einer Tabelle.
        /// </summary>
        public ObservableCollection<TextTextTextTextDetailAnswer> Details
        {
            get
            {
                if (Answer.Details == null) Answer.Details = new ObservableCollection<TextTextTextTextDetailAnswer>();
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

        public override string Remark
        {
            get
            {
                if (remark == null) Remark = GetResource("Remark", string.Empty);
                return base.Remark;
            }
            set { base.Remark = value; }
        }

        private ObservableCollection<string> spalte1PossibleValues;

        /// <summary>
        /// Loaded lazily from the numbered option resources; an empty result is reloaded on every
        /// read, because Count 0 counts as not loaded.
        /// </summary>
        public ObservableCollection<string> Spalte1PossibleValues
        {
            get
            {
                if (spalte1PossibleValues == null || spalte1PossibleValues.Count == 0)
                {
                    IEnumerable<string> rules = GetResourceList("Spalte1_Value_Option_{0}");
                    spalte1PossibleValues = new ObservableCollection<string>(rules);
                }
                return spalte1PossibleValues;
            }
        }
        /// <summary>
        /// Throws when there is no column 1 option resource, since index 0 of an empty list is
        /// read; AddElement and so the Details getter depend on it.
        /// </summary>
        protected string Spalte1ValueDefault
        {
            get 
            { 
                return Spalte1PossibleValues[0];
            }
        }

        private ObservableCollection<string> spalte3PossibleValues;

        public ObservableCollection<string> Spalte3PossibleValues
        {
            get
            {
                if (spalte3PossibleValues == null || spalte3PossibleValues.Count == 0)
                {
                    IEnumerable<string> rules = GetResourceList("Spalte3_Value_Option_{0}");
                    spalte3PossibleValues = new ObservableCollection<string>(rules);
                }
                return spalte3PossibleValues;
            }
        }

        /// <summary>
        /// Column 3 starts blank even though it has a drop-down, so the user must pick a value
        /// before the row counts as filled.
        /// </summary>
        protected string Spalte3ValueDefault
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Der Standardwert von Spalte1
        /// </summary>
        protected string Spalte1Default { get { return GetResource("Spalte1Default"); } }

        /// <summary>
        /// Der Standardwert von Spalte2
        /// </summary>
        protected string Spalte2Default { get { return GetResource("Spalte2Default"); } }

        /// <summary>
        /// Der Standardwert von Spalte3
        /// </summary>
        protected string Spalte3Default { get { return GetResource("Spalte3Default"); } }

        /// <summary>
        /// Der Standardwert von Spalte4
        /// </summary>
        protected string Spalte4Default { get { return GetResource("Spalte4Default"); } }

        /// <summary>
        /// Der Standardwert von "Header"
        /// </summary>
        protected string HeaderDefault { get { return GetResource("Header"); } }

        /// <summary>
        /// Markiert, ob noch irgendein Wert vorliegt.
        /// </summary>
        public override bool HasDefaultValue
        {
            // Uses Answer.Details directly so checking for defaults never adds a row; Spalte4 is
            // not compared here. A new row has column 1 preset, so it is not IsEmpty and makes
            // this false.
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
            // Fails on the first partly filled row before the mandatory check is made; empty rows
            // are skipped, including a freshly added row left untouched with only column 1 preset.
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
                // A non-mandatory table is consistent as soon as no row is partly filled.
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

        public FlexibleTable_DdlTextDdlText()
        {
            Answer = new TextTextTextTextAnswer();
        }

        /// <summary>
        /// Fügt ein weiteres Element hinzu.
        /// </summary>
        public virtual object AddElement()
        {
            var element = new TextTextTextTextDetailAnswer { Spalte1 = Spalte1ValueDefault, Spalte3 = Spalte3ValueDefault };
            Answer.Details.Add(element);
            return element;
        }

        /// <summary>
        /// Eine Zeile ist leer oder enthält nur den vorbelegten Wert von Spalte1.
        /// </summary>
        protected virtual bool IsUntouched(TextTextTextTextDetailAnswer row)
        {
            return row.IsEmpty ||
                   (string.IsNullOrEmpty(row.Spalte2) && string.IsNullOrEmpty(row.Spalte3) && string.IsNullOrEmpty(row.Spalte4) &&
                    row.Spalte1 == Spalte1PossibleValues.FirstOrDefault());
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
            var realRow = row as TextTextTextTextDetailAnswer;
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
    public class TextTextTextTextAnswer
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
        /// Der Titel/Name der Spalte 4.
        /// </summary>
        public string Spalte4;
        /// <summary>
        /// Die Elemente in der Tabelle
        /// </summary>
        public ObservableCollection<TextTextTextTextDetailAnswer> Details = new ObservableCollection<TextTextTextTextDetailAnswer>();
    }

    /// <summary>
    /// Die Rückgabewerte einer Zeile
    /// </summary>
    public class TextTextTextTextDetailAnswer : Microsoft.Practices.Prism.ViewModel.NotificationObject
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

        private string spalte2;
        /// <summary>
        /// Der Inhalt von Spalte2
        /// </summary>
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

        private string spalte4;
        /// <summary>
        /// Der Inhalt von Spalte4
        /// </summary>
        public string Spalte4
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

        /// <summary>
        /// In der FlexibleTable ist gibt es die Konstellation, dass die letzte Zeile ausgeblendet ist. Diese Zeile 
        /// gehört zu der Erfassung von weiteren Elementen. In efner Json-Serialisierung ist der Wert immer leer. 
        /// Dieser Wert teilt mit, ob die Elemente mit den Standardwerten gefüllt sind oder nicht. 
        /// </summary>
        public bool IsEmpty
        {
            // A row counts as empty only when all four columns are null or empty.
            get
            {
                return string.IsNullOrEmpty(Spalte1) && string.IsNullOrEmpty(Spalte2) && string.IsNullOrEmpty(Spalte3) && string.IsNullOrEmpty(Spalte4);
            }
        }

        /// <summary>
        /// Spalte 1 bis Spalte 3 sind gefüllt
        /// </summary>
        public bool IsFilled
        {
            // Column 4 is optional; columns 1 to 3 must all be non-empty.
            get
            {
                return !(string.IsNullOrEmpty(Spalte1) || string.IsNullOrEmpty(Spalte2) || string.IsNullOrEmpty(Spalte3));
            }
        }
    }
}
