/*
 * Models the target-group table question: a title, an area and a source with resource defaults,
 * plus a list of ZielgruppenDetailAnswer rows. ZielgruppenTable wraps a ZielgruppenAnswer through
 * its Question base. It fills null fields with defaults on read and raises change notifications
 * only while ReadyToRaiseModelPropertyChangedEvent is set. Rows are added and removed through
 * AddElement and DeleteElement, and validation relies on each row's IsEmpty and IsFilled.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models;
using System.Collections.ObjectModel;
using Lanvarex.Wfa.Modules.Gleichstellung.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
    public class ZielgruppenTable : Question<ZielgruppenAnswer>, IExtendableCollection
    {
  
        /// <summary>
        /// Lazily built from a '~'-separated resource string, so "a~b" gives two options. It is
        /// rebuilt on every read while it is null or empty.
        /// </summary>
        private ObservableCollection<string> auswahlWerteBereich;
        public ObservableCollection<string> AuswahlWerteBereich
        {
            get
            {
                if (auswahlWerteBereich == null || auswahlWerteBereich.Count == 0)
                {
                    ObservableCollection<string> auswahl = new ObservableCollection<string>();
                    string options = Resources.NatuerlichePersonenZielgruppenBereichOptionen;
                    if (!string.IsNullOrEmpty(options))
                    {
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

        private string BereichDefault { get { return Resources.NatuerlichePersonenZielgruppenBereichOptionDefault; } }
        private string QuelleDefault { get { return Resources.NatuerlichePersonenZielgruppenQuelleDefault; } }
        private string TitelDefault { get { return Resources.NatuerlichePersonenZielgruppenTabelleName; } }
        /// <summary>
        /// Reading Titel stores TitelDefault in the answer when the answer's value is null. Writing
        /// raises a notification only for a changed value while
        /// ReadyToRaiseModelPropertyChangedEvent is true. Bereich and Quelle follow the same
        /// pattern with their own defaults.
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
        /// The getter replaces a null list and seeds one blank row into an empty one, so it never
        /// returns an empty list and reading it can modify the answer.
        /// </summary>
        public ObservableCollection<ZielgruppenDetailAnswer> Details
        {
            get
            {
                if (Answer.Details == null) { Answer.Details = new ObservableCollection<ZielgruppenDetailAnswer>(); }
                if (Answer.Details.Count == 0) { Answer.Details.Add(new ZielgruppenDetailAnswer()); }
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
        /// Default when title, area and source match their defaults and every row is empty. It uses
        /// Answer.Details directly, so no blank row gets seeded, and an empty list also counts as
        /// default.
        /// </summary>
        public override bool HasDefaultValue
        {
            get
            {
                return Titel == TitelDefault && Bereich == BereichDefault && Quelle == QuelleDefault &&
                       (Answer.Details.Count == 0 || Answer.Details.All(row => row.IsEmpty));
            }
        }

        /// <summary>
        /// Fails on the first row that has data but is not filled, using the area error text. If no
        /// such row exists, a mandatory question also needs one filled row and otherwise gets the
        /// generic mandatory error, while an optional question passes. Example: an optional
        /// question with rows [blank, blank] passes; a mandatory one with the same rows fails.
        /// </summary>
        public override bool IsConsistent
        {
            get
            {
                bool atLeastOneRowIsFilled = false;
                foreach (ZielgruppenDetailAnswer row in Answer.Details)
                {
                    if (!row.IsEmpty && !row.IsFilled)
                    {
                        ErrorText = Resources.TabellePflichtfeldBereich;
                        base.IsConsistent = false;
                        return base.IsConsistent;
                    }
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
            set { base.IsConsistent = value; }
        }

        #endregion
        #region IExtendableCollection Members

        /// <summary>
        /// True if there is no answer, no rows, or all rows report IsEmpty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                bool isEmpty = true;
                if (this.Answer != null && this.Answer.Details != null && this.Answer.Details.Count > 0)
                {
                    foreach (ZielgruppenDetailAnswer row in this.Answer.Details)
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
        /// Details starts empty; the Details getter adds the first blank row on its first read.
        /// </summary>
        public ZielgruppenTable()
        {
           
            this.Answer = new ZielgruppenAnswer();
         }

        #endregion
        #region IExtendableCollection Members

        /// <summary>
        /// Appends a blank row to Answer.Details and raises a change of Answer, not Details; the
        /// new row is returned.
        /// </summary>
        public object AddElement()
        {
            ZielgruppenDetailAnswer newElement = new ZielgruppenDetailAnswer();
            Answer.Details.Add(newElement);
            
            RaisePropertyChanged(() => Answer);
            return newElement;
        }

        /// <summary>
        /// Returns the index the row had, or -1 when the argument is of another type or is not in
        /// the list.
        /// </summary>
        public int DeleteElement(object row)
        {
            int index = -1;
            ZielgruppenDetailAnswer newRow = row as ZielgruppenDetailAnswer;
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
    /// Data holder for the target-group answer. Its text values are auto-properties that start
    /// null, and Details starts as an empty list.
    /// </summary>
    public class ZielgruppenAnswer:Microsoft.Practices.Prism.ViewModel.NotificationObject
    {
        public string Titel { get; set; }
        public string Bereich { get; set; }
        public string Quelle { get; set; }
        public ObservableCollection<ZielgruppenDetailAnswer> Details = new ObservableCollection<ZielgruppenDetailAnswer>();
    }
}
