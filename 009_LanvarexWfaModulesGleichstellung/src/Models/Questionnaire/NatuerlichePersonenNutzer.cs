/*
 * Models a questionnaire table question whose answer is a title, an area, a source and a list of
 * detail rows. Each row holds counts of women and men, with a derived total and whole-number
 * percentage shares. NutzerTable wraps a NutzerAnswer held by its Question base and exposes the
 * answer's fields as properties. Those properties fill in resource defaults when null and raise
 * change notifications only while ReadyToRaiseModelPropertyChangedEvent is set. Rows are added and
 * removed through AddElement and DeleteElement, and validation walks the same Details list to
 * decide consistency and whether the table still holds its defaults.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models;
using System.Collections.ObjectModel;
using Lanvarex.Wfa.Modules.Gleichstellung.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
    public class NutzerTable : Question<NutzerAnswer>, IExtendableCollection
    {
        /// <summary>
        /// Cached option list, rebuilt on read whenever it is null or empty, so an empty resource
        /// string causes a rebuild on every read.
        /// </summary>
        private ObservableCollection<string> auswahlWerteBereich;
        public ObservableCollection<string> AuswahlWerteBereich
        {
            get
            {
                if (auswahlWerteBereich == null || auswahlWerteBereich.Count == 0)
                {
                    ObservableCollection<string> auswahl = new ObservableCollection<string>();
                    string options = Resources.JuristischePersonenNutzerBereichOptionen;
                    if (!string.IsNullOrEmpty(options))
                    {
                        // Options are separated by '~', so "a~b~c" yields three entries; empty
                        // segments between separators are kept as empty entries.
                        string[] optionen = options.Split('~');
                        foreach (string option in optionen)
                        {
                            auswahl.Add(option);
                        }
                    }
                    auswahlWerteBereich = auswahl;
                }
                return auswahlWerteBereich;
            }
        }

        private string BereichDefault
        {
           
            get { return Resources.JuristischePersonenNutzerBereichOptionDefault; }
        }

        private string QuelleDefault
        {
            
            get { return Resources.JuristischePersonenNutzerQuelleDefault; }
        }

        private string TitelDefault
        {
           
            get { return Resources.JuristischePersonenNutzerTabelleName; }
        }

        /// <summary>
        /// The getter writes TitelDefault into the answer on first read, so reading Titel changes
        /// Answer.Titel from null to the default. The setter raises a notification only for a
        /// changed value while ReadyToRaiseModelPropertyChangedEvent is true.
        /// </summary>
        public string Titel
        {
            get { if (Answer.Titel == null) { Answer.Titel = TitelDefault; } return Answer.Titel; }
            set
            {
                if (Answer.Titel != value)
                {
                    Answer.Titel = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Titel);
                    }
                }
            }
        }

        /// <summary>
        /// Same lazy default and guarded notification as Titel, using BereichDefault.
        /// </summary>
        public string Bereich
        {
            get { if (Answer.Bereich == null) { Answer.Bereich = BereichDefault; } return Answer.Bereich; }
            set
            {
                if (Answer.Bereich != value)
                {
                    Answer.Bereich = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Bereich);
                    }
                }
            }
        }

        /// <summary>
        /// Same lazy default and guarded notification as Titel, using QuelleDefault.
        /// </summary>
        public string Quelle
        {
            get { if (Answer.Quelle == null) { Answer.Quelle = QuelleDefault; } return Answer.Quelle; }
            set
            {
                if (Answer.Quelle != value)
                {
                    Answer.Quelle = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => Quelle);
                    }
                }
            }
        }

        /// <summary>
        /// The getter replaces a null list and adds one blank NutzerDetailAnswer to an empty one,
        /// so it never returns an empty list and reading it can itself modify the answer.
        /// </summary>
        public ObservableCollection<NutzerDetailAnswer> Details
        {
            get
            {
                if (Answer.Details == null) { Answer.Details = new ObservableCollection<NutzerDetailAnswer>(); }
                if (Answer.Details.Count == 0) { Answer.Details.Add(new NutzerDetailAnswer()); }
                return Answer.Details;
            }
            set
            {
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

        #region Validation

        /// <summary>
        /// True when title, area and source equal their defaults and no detail row holds data.
        /// Reading Titel, Bereich and Quelle here stores their defaults if they are null.
        /// Answer.Details is read directly rather than through Details, so no blank row is seeded,
        /// and an empty list counts as default.
        /// </summary>
        public override bool HasDefaultValue
        {
            get
            {
                return Titel == TitelDefault && Bereich == BereichDefault && Quelle ==  QuelleDefault && 
                       (Answer.Details.Count == 0 || Answer.Details.All(row => row.IsEmpty));
            }
        }

        /// <summary>
        /// Walks the rows in order, and the first row that has some data but no Bereich (not
        /// IsEmpty and not IsFilled) stops the check with the area error. Otherwise a mandatory
        /// question needs at least one row with a Bereich, while an optional one is always
        /// consistent. Example: mandatory with rows [blank, {Bereich="X"}] gives true; a row
        /// holding only FrauenAnzahl=3 gives false with TabellePflichtfeldBereich.
        /// </summary>
        public override bool IsConsistent
        {
            get
            {
                bool atLeastOneRowIsFilled = false;
                foreach (NutzerDetailAnswer row in Answer.Details)
                {
                    if (!row.IsEmpty && !row.IsFilled)
                    {
                        ErrorText = Resources.TabellePflichtfeldBereich;
                        base.IsConsistent = false;
                        return base.IsConsistent;
                    }
                    // The flag is tracked only when the question is mandatory; for optional
                    // questions it stays false and is not used by the result.
                    if (!atLeastOneRowIsFilled && IsMandatory && row.IsFilled)
                    {
                        atLeastOneRowIsFilled = true;
                    }
                }
                base.IsConsistent = IsMandatory ? atLeastOneRowIsFilled : true;
                if (!base.IsConsistent)
                {
                    ErrorText = Resources.TabellePflichtfeld;
                }
                return base.IsConsistent;
            }
            // The setter passes straight to the base, while the getter recomputes on every read.
            set { base.IsConsistent = value; }
        }

        #endregion
        #region IExtendableCollection Members

        /// <summary>
        /// True when there is no answer, no rows, or every row reports IsEmpty; unlike
        /// HasDefaultValue it ignores title, area and source.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                bool isEmpty = true;
                if (this.Answer != null && this.Answer.Details != null && this.Answer.Details.Count > 0)
                {
                    foreach (NutzerDetailAnswer row in this.Answer.Details)
                    {
                        if (!row.IsEmpty)
                        {
                            isEmpty = false;
                            break;
                        }
                    }
                }
                return isEmpty;
            }
        }

        #endregion
        
        #region Constructor
        
        /// <summary>
        /// Starts with an answer whose Details list is empty; the first blank row appears only when
        /// the Details property is read.
        /// </summary>
        public NutzerTable()
        {
           
            this.Answer = new NutzerAnswer();
         }

        #endregion
        #region IExtendableCollection Members

        /// <summary>
        /// Adds to Answer.Details directly, bypassing the Details getter, and signals a change of
        /// Answer rather than Details. The new row is returned to the caller.
        /// </summary>
        public object AddElement()
        {
            NutzerDetailAnswer newElement = new NutzerDetailAnswer();
            Answer.Details.Add(newElement);
            
            RaisePropertyChanged(() => Answer);
            return newElement;
        }

        /// <summary>
        /// Returns the index the row had before removal, or -1 when the argument is not a
        /// NutzerDetailAnswer or is not in the list. In the latter case Remove changes nothing, but
        /// the Answer notification is still raised.
        /// </summary>
        public int DeleteElement(object row)
        {
            int index = -1;
            NutzerDetailAnswer newRow = row as NutzerDetailAnswer;
            if (newRow != null)
            {
                index = Answer.Details.IndexOf(newRow);
                Answer.Details.Remove(newRow);
                RaisePropertyChanged(() => Answer);
            }
            return index;
        }

        #endregion
    }
       
    /// <summary>
    /// Data holder for one table's answer. Details starts as an empty list, and Titel, Bereich and
    /// Quelle stay null until NutzerTable fills them with defaults.
    /// </summary>
    public class NutzerAnswer: Microsoft.Practices.Prism.ViewModel.NotificationObject
    {
        public string Titel;
        public string Bereich;
        public string Quelle;
        public ObservableCollection<NutzerDetailAnswer> Details = new ObservableCollection<NutzerDetailAnswer>();
    }

    /// <summary>
    /// One detail row. Setting FrauenAnzahl or MaennerAnzahl recomputes GesamtAnzahl and both
    /// shares, so a direct assignment to those three holds only until the next count change.
    /// </summary>
    public class NutzerDetailAnswer : Microsoft.Practices.Prism.ViewModel.NotificationObject
    {
        private string bereich;
        private long gesamtAnzahl;
        private long frauenAnzahl;
        private long frauenAnteil;
        private long maennerAnzahl;
        private long maennerAnteil;
        private string quelle;

        public string Bereich { get { return bereich; } set { if (bereich != value) { bereich = value; RaisePropertyChanged(() => Bereich); } } }
        public long GesamtAnzahl { get { return gesamtAnzahl; } set { if (gesamtAnzahl != value) { gesamtAnzahl = value; RaisePropertyChanged(() => GesamtAnzahl); } } }
        public long FrauenAnzahl
        {
            get { return frauenAnzahl; } set
            {
                if (frauenAnzahl != value)
                {
                    frauenAnzahl = value;
                    GesamtAnzahl = frauenAnzahl + MaennerAnzahl;
                    // Shares are rounded to whole percent with Math.Round, which rounds halves to
                    // the even number. Example: Frauen 1, Maenner 2 gives total 3, FrauenAnteil 33
                    // and MaennerAnteil 67; Frauen 1, Maenner 7 gives 12.5 rounded to 12 and 87.5
                    // rounded to 88. A total of 0 yields shares of 0 instead of dividing by zero.
                    FrauenAnteil = GesamtAnzahl == 0 ? 0 : (long)System.Math.Round(System.Convert.ToDouble(frauenAnzahl) / System.Convert.ToDouble(GesamtAnzahl) * 100.0, 0);
                    MaennerAnteil = GesamtAnzahl == 0 ? 0 : (long)System.Math.Round(System.Convert.ToDouble(MaennerAnzahl) / System.Convert.ToDouble(GesamtAnzahl) * 100.0, 0);
                    // The derived setters above already notify when their values change; these
                    // raises repeat the notifications, so listeners hear about all four even when
                    // a derived value stayed the same.
                    RaisePropertyChanged(() => FrauenAnzahl); RaisePropertyChanged(() => GesamtAnzahl); RaisePropertyChanged(() => FrauenAnteil); RaisePropertyChanged(() => MaennerAnteil);
                }
            }
        }
        public long FrauenAnteil { get { return frauenAnteil; } set { if (frauenAnteil != value) { frauenAnteil = value; RaisePropertyChanged(() => FrauenAnteil); } } }
        /// <summary>
        /// Mirror of FrauenAnzahl: recomputes the total and both shares after the men's count
        /// changes.
        /// </summary>
        public long MaennerAnzahl
        {
            get { return maennerAnzahl; }
            set
            {
                if (maennerAnzahl != value)
                {
                    maennerAnzahl = value;
                    GesamtAnzahl = frauenAnzahl + MaennerAnzahl;
                    MaennerAnteil = GesamtAnzahl == 0 ? 0 : (long)System.Math.Round(System.Convert.ToDouble(maennerAnzahl) / System.Convert.ToDouble(GesamtAnzahl) * 100.0, 0);
                    FrauenAnteil = GesamtAnzahl == 0 ? 0 : (long)System.Math.Round(System.Convert.ToDouble(FrauenAnzahl) / System.Convert.ToDouble(GesamtAnzahl) * 100.0, 0);
                    RaisePropertyChanged(() => MaennerAnzahl); RaisePropertyChanged(() => GesamtAnzahl); RaisePropertyChanged(() => MaennerAnteil); RaisePropertyChanged(() => FrauenAnteil);
                }
            }
        }

        public long MaennerAnteil { get { return maennerAnteil; } set { if (maennerAnteil != value) { maennerAnteil = value; RaisePropertyChanged(() => MaennerAnteil); } } }
        public string Quelle { get { return quelle; } set { if (quelle != value) { quelle = value; RaisePropertyChanged(() => Quelle); } } }

        /// <summary>
        /// Empty means no Bereich, no counts and no Quelle. GesamtAnzahl and the shares are not
        /// checked because they follow from the counts.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                
                return string.IsNullOrEmpty(Bereich) && FrauenAnzahl == 0 && MaennerAnzahl == 0 && string.IsNullOrEmpty(Quelle);
            }
        }
        /// <summary>
        /// Filled only requires a Bereich, so a row with counts but no Bereich is neither empty nor
        /// filled, which is the case IsConsistent reports as an error.
        /// </summary>
        public bool IsFilled
        {
            get
            {
                return !string.IsNullOrEmpty(Bereich);
            }
        }
    }
}
