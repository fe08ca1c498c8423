/*
 * Models the figures of one financial year and keeps its derived values consistent through setter
 * cascades. Changing the federal or private returns recomputes the total returns. Changing the
 * total returns or the proportional contribution recomputes both net positions, and changing the
 * federal co-financing recomputes the co-financing net position. Most setters notify only while
 * ReadyToRaiseModelPropertyChangedEvent is set, but the recalculations run either way, and each
 * setter's equality check ends a cascade once a value stops changing. The Calculate methods derive
 * the two contribution amounts by multiplying the quota by an amount supplied from outside.
 */
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.EU
{
    public class ATHaushaltJahr : ParentElement
    {
        #region Properties
        private decimal anteiligerBeitrag;

        public decimal AnteiligerBeitrag
        {
            get
            {
                return this.anteiligerBeitrag;
            }
            set
            {
                if (this.anteiligerBeitrag != value)
                {
                    this.anteiligerBeitrag = value;
                    if (this.ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => AnteiligerBeitrag);
                    }
                    // The recalculations run even when notifications are suppressed, so derived
                    // values stay consistent while events are off.
                    CalculateNettopositionKofinanzierung();
                    CalculateNettopositionKommission();
                }
            }
        }

        private decimal beitragFinanzrahmenerhoehung;

        public decimal BeitragFinanzrahmenerhoehung
        {
            get
            {
                return this.beitragFinanzrahmenerhoehung;
            }
            set
            {
                if (this.beitragFinanzrahmenerhoehung != value)
                {
                    this.beitragFinanzrahmenerhoehung = value;
                    if (this.ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => BeitragFinanzrahmenerhoehung);
                    }
                }
            }
        }

        private decimal beitragsquote;

        public decimal Beitragsquote
        {
            get
            {
                return this.beitragsquote;
            }
            // Changing the quota does not recompute the contribution amounts; they pick it up at
            // the next CalculateAnteiligerBeitrag or CalculateBeitragFinanzrahmenerhoehung call.
            set
            {
                if (this.beitragsquote != value)
                {
                    this.beitragsquote = value;
                    if (this.ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => Beitragsquote);
                    }
                }
            }
        }

        private int jahr;

        public int Jahr
        {
            get
            {
                return this.jahr;
            }
            set
            {
                // Unlike the other setters, Jahr notifies regardless of
                // ReadyToRaiseModelPropertyChangedEvent; ATHaushalt's handler does not react to
                // this property name.
                if (this.jahr != value)
                {
                    this.jahr = value;
                    this.RaisePropertyChanged(() => Jahr);
                }
            }
        }

        private decimal kofinanzierungBund;

        public decimal KofinanzierungBund
        {
            get
            {
                return this.kofinanzierungBund;
            }
            set
            {
                if (this.kofinanzierungBund != value)
                {
                    this.kofinanzierungBund = value;
                    if (this.ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => KofinanzierungBund);
                    }
                    // Only the co-financing net position subtracts this value, so the Commission
                    // net position is left as it is.
                    this.CalculateNettopositionKofinanzierung();
                }
            }
        }

        private decimal nettopositionKofinanzierung;

        public decimal NettopositionKofinanzierung
        {
            get
            {
                return this.nettopositionKofinanzierung;
            }
            set
            {
                // A value assigned directly is replaced as soon as RueckfluesseGesamt,
                // AnteiligerBeitrag or KofinanzierungBund changes.
                if (this.nettopositionKofinanzierung != value)
                {
                    this.nettopositionKofinanzierung = value;
                    if (this.ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => NettopositionKofinanzierung);
                    }
                }
            }
        }

        private decimal nettopositionKommission;

        public decimal NettopositionKommission
        {
            get
            {
                return this.nettopositionKommission;
            }
            set
            {
                if (this.nettopositionKommission != value)
                {
                    this.nettopositionKommission = value;
                    if (this.ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => NettopositionKommission);
                    }
                }
            }
        }

        private decimal rueckfluesseBund;

        public decimal RueckfluesseBund
        {
            get
            {
                return this.rueckfluesseBund;
            }
            set
            {
                if (this.rueckfluesseBund != value)
                {
                    this.rueckfluesseBund = value;
                    if (this.ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => RueckfluesseBund);
                    }
                    // The new federal returns feed into the total, which in turn cascades on to
                    // both net positions.
                    CalculateRueckfluesseGesamt();
                }
            }
        }

        private decimal rueckfluesseGesamt;

        public decimal RueckfluesseGesamt
        {
            get
            {
                return this.rueckfluesseGesamt;
            }
            set
            {
                // A directly assigned total is replaced the next time either the federal or the
                // private returns change.
                if (this.rueckfluesseGesamt != value)
                {
                    this.rueckfluesseGesamt = value;
                    if (this.ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => RueckfluesseGesamt);
                    }
                    this.CalculateNettopositionKofinanzierung();
                    this.CalculateNettopositionKommission();
                }
            }
        }

        private decimal rueckfluessePrivate;

        public decimal RueckfluessePrivate
        {
            get
            {
                return this.rueckfluessePrivate;
            }
            set
            {
                if (this.rueckfluessePrivate != value)
                {
                    this.rueckfluessePrivate = value;
                    if (this.ReadyToRaiseModelPropertyChangedEvent)
                    {
                        this.RaisePropertyChanged(() => RueckfluessePrivate);
                    }
                    this.CalculateRueckfluesseGesamt();
                }
            }
        }

        #endregion

        internal void CalculateAnteiligerBeitrag(decimal gesamtmittel)
        {
            // Example: quota 0.03 and 1000 give 30; through the setter this also recomputes both
            // net positions.
            this.AnteiligerBeitrag = this.Beitragsquote * gesamtmittel;
        }

        internal void CalculateBeitragFinanzrahmenerhoehung(decimal bedeckungErhoehungFinanzrahmen)
        {
            this.BeitragFinanzrahmenerhoehung= this.Beitragsquote * bedeckungErhoehungFinanzrahmen;
        }

        internal void CalculateRueckfluesseGesamt()
        {
            // Example: federal 100 and private 50 give 150; with a contribution of 30 and federal
            // co-financing of 20, the co-financing net position becomes 100 and the Commission net
            // position 120.
            RueckfluesseGesamt = this.RueckfluesseBund + this.RueckfluessePrivate;            
        }

        internal void CalculateNettopositionKofinanzierung()
        {
            NettopositionKofinanzierung = RueckfluesseGesamt - AnteiligerBeitrag - KofinanzierungBund;
        }

        internal void CalculateNettopositionKommission()
        {
            NettopositionKommission = RueckfluesseGesamt - AnteiligerBeitrag; 
        }
    }
}
