/*
 * Keeps the Inanspruchnahme questionnaire table as one InanspruchnahmeAnswer, which holds two
 * column titles, a category, a source and a list of detail rows. The table's properties fill null
 * values in that answer from resource defaults on first read and write edits straight into it.
 * They raise change events only while ReadyToRaiseModelPropertyChangedEvent allows. Each detail
 * row takes counts and amounts for women and men and recomputes the totals and whole-number shares
 * whenever one of them changes. HasDefaultValue, IsConsistent and IsEmpty read the rows to judge
 * whether the table is untouched, complete, or without data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;

using Lanvarex.Wfa.Modules.Gleichstellung.Properties;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
    /// <summary>
    /// Unlike DurchschnittsEinkommenTable, Answer here is a single object, and the editable rows
    /// live in its Details list.
    /// </summary>
    public class InanspruchnahmeTable : Question<InanspruchnahmeAnswer>, IExtendableCollection
    {
        #region variables

        private ObservableCollection<string> auswahlWerteBereich;

        public ObservableCollection<string> AuswahlWerteBereich
        {
            get
            {
                // The list is rebuilt whenever it is null or empty, so an empty resource makes
                // every read try again. Entries are the '~'-separated parts of the resource in
                // order. Split keeps empty parts, so "A~~B" yields A, an empty entry and B.
                if (this.auswahlWerteBereich == null || this.auswahlWerteBereich.Count == 0)
                {
                    auswahlWerteBereich = new ObservableCollection<string>();

                    string cEintraege = Resources.NatuerlichePersonenInanspruchnahmeBereichOptionen;
                    if (!String.IsNullOrEmpty(cEintraege))
                    {
                        string[] aEintraege = cEintraege.Split('~');
                        foreach (string sEintrag in aEintraege)
                        {
                            auswahlWerteBereich.Add(sEintrag);
                        }
                    }
                }
                return auswahlWerteBereich;
            }
        }

        /// <summary>
        /// These defaults are read from resources on every access, and HasDefaultValue compares
        /// against the same values.
        /// </summary>
        private string BereichDefault
        {
            get
            {
                return Resources.NatuerlichePersonenInanspruchnahmeBereichOptionDefault;
            }
        }

        private string QuelleDefault
        {
            get
            {
                return Resources.NatuerlichePersonenInanspruchnahmeQuelleDefault;
            }
        }

        private string TitelBetroffeneDefault
        {
            get
            {
                return Resources.NatuerlichePersonenInanspruchnahmeTabelleBetroffeneName;
            }
        }

        private string TitelBetragDefault
        {
            get
            {
                return Resources.NatuerlichePersonenInanspruchnahmeTabelleBetragName;
            }
        }

        public string TitelBetroffene
        {
            get 
            {
                // Only null is replaced by the default, so an empty string that was set is kept.
                // The read writes the default into Answer, and the stored answer carries the
                // resource text from then on.
                if (Answer.TitelBetroffene == null)
                    Answer.TitelBetroffene = TitelBetroffeneDefault;
                return Answer.TitelBetroffene; 
            }
            set 
            {
                if (Answer.TitelBetroffene != value)
                {
                    Answer.TitelBetroffene = value;
                    // The value is stored either way; only the notification is held back while
                    // ReadyToRaiseModelPropertyChangedEvent is false.
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => this.TitelBetroffene);
                    }
                }
            }
        }

        public string TitelBetrag
        {
            get
            {
                if (Answer.TitelBetrag == null)
                    Answer.TitelBetrag = TitelBetragDefault;
                return Answer.TitelBetrag;
            }
            set
            {
                if (Answer.TitelBetrag != value)
                {
                    Answer.TitelBetrag = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => this.TitelBetrag);
                    }
                }
            }
        }

        public string Bereich
        {
            get
            {
                // Bereich and Quelle follow the same rule: null becomes the resource default on
                // read, and empty text stays.
                if (Answer.Bereich == null)
                    Answer.Bereich = BereichDefault;
                return Answer.Bereich;
            }
            set
            {
                if (Answer.Bereich != value)
                {
                    Answer.Bereich = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => this.Bereich);
                    }
                }
            }
        }

        public string Quelle
        {
            get
            {
                if (Answer.Quelle == null)
                    Answer.Quelle = QuelleDefault;
                return Answer.Quelle;
            }
            set
            {
                if (Answer.Quelle != value)
                {
                    Answer.Quelle = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => this.Quelle);
                    }
                }
            }
        }

        public ObservableCollection<InanspruchnahmeDetailAnswer> Details
        {
            get
            {
                // Reading this always yields at least one row: a null list is replaced, and an
                // empty one gets a blank row. This changes Answer on read, unlike HasDefaultValue,
                // IsConsistent and IsEmpty, which use Answer.Details directly and can see an empty
                // list.
                if (Answer.Details == null)
                    Answer.Details = new ObservableCollection<InanspruchnahmeDetailAnswer>();

                if (Answer.Details.Count == 0)
                    Answer.Details.Add(new InanspruchnahmeDetailAnswer());
                    
                return Answer.Details;
            }
            set
            {
                if (Answer.Details != value)
                {
                    Answer.Details = value;
                    if (ReadyToRaiseModelPropertyChangedEvent)
                    {
                        RaisePropertyChanged(() => this.Details);
                    }
                }

            }
        }

        public override bool HasDefaultValue 
        {
            get 
            {
                // Titles, Bereich and Quelle are read through the properties, so values still null
                // count as default because the getters substitute the default first. The rows
                // count as default only when there are none or every one is IsEmpty.
                return TitelBetroffene == TitelBetroffeneDefault &&
                    TitelBetrag == TitelBetragDefault &&
                    Bereich == BereichDefault &&
                    Quelle == QuelleDefault &&
                    (Answer.Details.Count == 0 || Answer.Details.All(row => row.IsEmpty));
            }
        }

        public override bool IsConsistent
        {
            get
            {
                // Same pattern as DurchschnittsEinkommenTable, but a row counts as named when
                // IsFilled, meaning its Bereich is non-empty. Example: a mandatory table whose
                // only row has FrauenAnzahl 5 and no Bereich stops there with
                // TabellePflichtfeldBereich. A row with a Bereich and no numbers counts as data
                // and passes.
                bool hasData = false;
                // Zeilen mit Daten, aber ohne Bereich, sind inkonsistent
                foreach (var row in Answer.Details)
                {
                    if (!row.IsEmpty
                        && !row.IsFilled
                        )
                    {
                        this.ErrorText = Resources.TabellePflichtfeldBereich;
                        base.IsConsistent = false;
                        return base.IsConsistent;
                    }

                    if(!hasData && IsMandatory && row.IsFilled)
                        hasData = true;
                }

                base.IsConsistent = IsMandatory ? hasData : true;

                if (!base.IsConsistent)
                {
                    this.ErrorText = Resources.TabellePflichtfeld;
                }

                return base.IsConsistent;
            }
            set
            {
                base.IsConsistent = value;
            }
        }

        public bool IsEmpty
        {
            get
            {
                // Reading Answer.Details directly avoids adding the blank row the Details getter
                // would add. A null Answer or list counts as empty.
                bool isEmpty = true;
                if (Answer != null && Answer.Details != null && Answer.Details.Count > 0)
                {
                    foreach (var row in Answer.Details)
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

        #region methods

        public InanspruchnahmeTable() : base()
        {
            // The new answer's Details starts as an empty list, and the first blank row appears
            // only when Details is read.
            Answer = new InanspruchnahmeAnswer();
        }

        public object AddElement()
        {
            // Appends a blank row to Answer.Details and raises Answer rather than Details, then
            // returns the row to the caller.
            InanspruchnahmeDetailAnswer answer = new InanspruchnahmeDetailAnswer();
            Answer.Details.Add(answer);

            this.RaisePropertyChanged(() => this.Answer);
            return answer;
        }

        public int DeleteElement(object row)
        {
            // The result is the row's index before removal, or -1 when the argument is not an
            // InanspruchnahmeDetailAnswer or is not in the list. For a non-null row missing from
            // the list, Answer is still raised.
            int indexRow = -1;

            InanspruchnahmeDetailAnswer answer = row as InanspruchnahmeDetailAnswer;
            if (answer != null)
            {
                indexRow = Answer.Details.IndexOf(answer);
                Answer.Details.Remove(answer);

                this.RaisePropertyChanged(() => this.Answer);
            }
            return indexRow;
        }

        #endregion
    }

    /// <summary>
    /// These are plain fields with no notifications of their own; InanspruchnahmeTable raises the
    /// changes when they are set through its properties.
    /// </summary>
    public class InanspruchnahmeAnswer : NotificationObject
    {
        public string TitelBetroffene;
        public string TitelBetrag;
        public string Bereich;
        public string Quelle;
        public ObservableCollection<InanspruchnahmeDetailAnswer> Details = new ObservableCollection<InanspruchnahmeDetailAnswer>();
    }

    public class InanspruchnahmeDetailAnswer : NotificationObject
    {
        #region variables

        /// <summary>
        /// gesamtAnzahl, maennerAnzahl and gesamtBetrag are public fields. Writing them directly
        /// skips the setters, so totals, shares and notifications are not updated.
        /// </summary>
        private string bereich;
        public long gesamtAnzahl = 0;
        private long frauenAnzahl = 0;
        private long frauenAnzahlProzent = 0;
        public long maennerAnzahl = 0;
        private long maennerAnzahlProzent = 0;
        public long gesamtBetrag = 0;
        private long frauenBetrag = 0;
        private long frauenBetragProzent = 0;
        private long maennerBetrag = 0;
        private long maennerBetragProzent = 0;
        private string quelleBetroffene;
        private string quelleBetrag;

        public string Bereich
        {
            get
            {
                return this.bereich;
            }
            set
            {
                if (this.bereich != value)
                {
                    this.bereich = value;
                    RaisePropertyChanged(() => this.Bereich);
                }
            }
        }

        /// <summary>
        /// The count setters also set this. Assigning it directly leaves the shares as they are,
        /// and the next count change replaces it with FrauenAnzahl + MaennerAnzahl.
        /// </summary>
        public long GesamtAnzahl
        {
            get
            {
                return this.gesamtAnzahl;
            }
            set
            {
                if (this.gesamtAnzahl != value)
                {
                    this.gesamtAnzahl = value;
                    RaisePropertyChanged(() => this.GesamtAnzahl);
                }
            }
        }

        public long FrauenAnzahl 
        {
            get
            {
                return this.frauenAnzahl;
            }
            set
            {
                if (this.frauenAnzahl != value)
                {
                    this.frauenAnzahl = value;
                    // The total is recomputed first, then both shares, because the men's share
                    // moves with the total too. Each share is a whole percentage from Math.Round,
                    // which rounds halves to even. Example: 1 woman and 7 men give a total of 8;
                    // 12.5 rounds to 12 and 87.5 to 88. A total of 0 sets both shares to 0 instead
                    // of dividing by zero.
                    this.GesamtAnzahl = this.frauenAnzahl + this.MaennerAnzahl;
                    this.FrauenAnzahlProzent = this.GesamtAnzahl == 0 ? 0 : (long)Math.Round((double)frauenAnzahl * (double)100 / (double)GesamtAnzahl, 0);
                    this.MaennerAnzahlProzent = this.GesamtAnzahl == 0 ? 0 : (long)Math.Round((double)MaennerAnzahl * (double)100 / (double)GesamtAnzahl, 0);
                    RaisePropertyChanged(() => this.FrauenAnzahl);
                    RaisePropertyChanged(() => this.GesamtAnzahl);
                    RaisePropertyChanged(() => this.FrauenAnzahlProzent);
                    RaisePropertyChanged(() => this.MaennerAnzahlProzent);
                }
            }
        }

        /// <summary>
        /// A value set directly here is replaced the next time either count changes.
        /// </summary>
        public long FrauenAnzahlProzent
        {
            get
            {
                return this.frauenAnzahlProzent;
            }
            set
            {
                if (this.frauenAnzahlProzent != value)
                {
                    this.frauenAnzahlProzent = value;
                    RaisePropertyChanged(() => this.FrauenAnzahlProzent);
                }
            }
        }

        public long MaennerAnzahl
        {
            get
            {
                return this.maennerAnzahl;
            }
            set
            {
                if (this.maennerAnzahl != value)
                {
                    this.maennerAnzahl = value;
                    this.GesamtAnzahl = this.FrauenAnzahl + this.maennerAnzahl;
                    // Mirrors FrauenAnzahl with the men's share computed first; both shares come
                    // out the same in either order.
                    this.MaennerAnzahlProzent = this.GesamtAnzahl == 0 ? 0 : (long)Math.Round((double)maennerAnzahl * (double)100 / (double)GesamtAnzahl, 0);
                    this.FrauenAnzahlProzent = this.GesamtAnzahl == 0 ? 0 : (long)Math.Round((double)FrauenAnzahl * (double)100 / (double)GesamtAnzahl, 0);
                    RaisePropertyChanged(() => this.MaennerAnzahl);
                    RaisePropertyChanged(() => this.GesamtAnzahl);
                    RaisePropertyChanged(() => this.MaennerAnzahlProzent);
                    RaisePropertyChanged(() => this.FrauenAnzahlProzent);
                }
            }
        }

        public long MaennerAnzahlProzent
        {
            get
            {
                return this.maennerAnzahlProzent;
            }
            set
            {
                if (this.maennerAnzahlProzent != value)
                {
                    this.maennerAnzahlProzent = value;
                    RaisePropertyChanged(() => this.MaennerAnzahlProzent);
                }
            }
        }

        public long GesamtBetrag
        {
            get
            {
                return this.gesamtBetrag;
            }
            set
            {
                if (this.gesamtBetrag != value)
                {
                    this.gesamtBetrag = value;
                    RaisePropertyChanged(() => this.GesamtBetrag);
                }
            }
        }

        public long FrauenBetrag
        {
            get
            {
                return this.frauenBetrag;
            }
            set
            {
                if (this.frauenBetrag != value)
                {
                    this.frauenBetrag = value;
                    // Amounts use the same derivation as counts: the total is the sum, and each
                    // share is a whole percentage of it. Example: 300 and 700 give 1000, with
                    // shares 30 and 70.
                    this.GesamtBetrag = this.frauenBetrag + this.MaennerBetrag;
                    this.MaennerBetragProzent = this.GesamtBetrag == 0 ? 0 : (long) Math.Round((double)maennerBetrag * (double)100 / (double)GesamtBetrag, 0);
                    this.FrauenBetragProzent = this.GesamtBetrag == 0 ? 0 : (long) Math.Round((double)FrauenBetrag * (double)100 / (double)GesamtBetrag, 0);
                    RaisePropertyChanged(() => this.FrauenBetrag);
                    RaisePropertyChanged(() => this.GesamtBetrag);
                    RaisePropertyChanged(() => this.MaennerBetragProzent);
                    RaisePropertyChanged(() => this.FrauenBetragProzent);
                }
            }
        }

        public long FrauenBetragProzent
        {
            get
            {
                return this.frauenBetragProzent;
            }
            set
            {
                if (this.frauenBetragProzent != value)
                {
                    this.frauenBetragProzent = value;
                    RaisePropertyChanged(()=>this.FrauenBetragProzent);
                }
            }
        }

        public long MaennerBetrag
        {
            get
            {
                return this.maennerBetrag;
            }
            set
            {
                if (this.maennerBetrag != value)
                {
                    this.maennerBetrag = value;
                    this.GesamtBetrag = this.maennerBetrag + this.FrauenBetrag;
                    this.MaennerBetragProzent = this.GesamtBetrag == 0 ? 0 : (long) Math.Round((double)maennerBetrag * (double)100 / (double)GesamtBetrag, 0);
                    this.FrauenBetragProzent = this.GesamtBetrag == 0 ? 0 : (long) Math.Round((double)FrauenBetrag * (double)100 / (double)GesamtBetrag, 0);
                    RaisePropertyChanged(() => this.MaennerBetrag);
                    RaisePropertyChanged(() => this.GesamtBetrag);
                    RaisePropertyChanged(() => this.MaennerBetragProzent);
                    RaisePropertyChanged(() => this.FrauenBetragProzent);
                }
            }
        }

        public long MaennerBetragProzent
        {
            get
            {
                return this.maennerBetragProzent;
            }
            set
            {
                if (this.maennerBetragProzent != value)
                {
                    this.maennerBetragProzent = value;
                    RaisePropertyChanged(()=>this.MaennerBetragProzent);
                }
            }
        }

        public string QuelleBetroffene
        {
            get
            {
                return this.quelleBetroffene;
            }
            set
            {
                if (this.quelleBetroffene != value)
                {
                    this.quelleBetroffene = value;
                    RaisePropertyChanged(() => this.QuelleBetroffene);
                }
            }
        }

        public string QuelleBetrag
        {
            get
            {
                return this.quelleBetrag;
            }
            set
            {
                if (this.quelleBetrag != value)
                {
                    this.quelleBetrag = value;
                    RaisePropertyChanged(() => this.QuelleBetrag);
                }
            }
        }
        #endregion

        public InanspruchnahmeDetailAnswer() : base()
        {
        }

        #region methods

        public bool IsEmpty
        {
            get
            {
                // Only user inputs are checked, because totals and shares follow from them. Any
                // Bereich or source text makes the row count as data.
                return String.IsNullOrEmpty(Bereich) &&
                        FrauenAnzahl == 0 &&
                        MaennerAnzahl == 0 &&
                        frauenBetrag == 0 &&
                        MaennerBetrag == 0 &&
                        String.IsNullOrEmpty(QuelleBetroffene) &&
                        String.IsNullOrEmpty(QuelleBetrag);
            }
        }

        public bool IsFilled
        {
            get
            {
                // Only Bereich decides here. A row with a Bereich and no figures is filled, while
                // one with figures but no Bereich is not, which IsConsistent reports as
                // TabellePflichtfeldBereich.
                return 
                    !String.IsNullOrEmpty(Bereich);
            }
        }

        #endregion
    }
}
