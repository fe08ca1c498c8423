/*
 * Holds a run of ATHaushaltJahr rows, one per financial year starting at the current financial
 * year, plus a free-text explanation question, and keeps per-column totals over the enabled rows.
 * Each row is added both to Children and to Jahre, and the class subscribes to each row's
 * PropertyChanged so that edits to a row's own figures re-sum the matching column at once. The two
 * columns that depend on outside amounts, the proportional contribution and the framework-increase
 * contribution, are recomputed only when lists of those amounts arrive through CalculateAllSums or
 * the Update methods, paired with Jahre by index. Changing the current year shifts every row,
 * appends rows when more are needed and disables surplus rows instead of removing them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Rendering;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using System.Linq.Expressions;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.EU
{
    public class ATHaushalt : ParentElement
    {
        #region Properties
        /// <summary>
        /// Number of rows that should be editable: 2022 minus the current year plus one, but never
        /// fewer than 7. Rows in Jahre beyond this count are kept but disabled.
        /// </summary>
        private int anzahlJahre;

        public override string Name
        {
            get
            {
                return Resources.HaushaltOesterreich;
            }
        }

        /// <summary>
        /// Builds a new list on every read, holding only the enabled rows in Jahre order, so rows
        /// disabled after a year change are left out.
        /// </summary>
        public List<ATHaushaltJahr> BearbeitbareJahre
        {
            get
            {
                return Jahre.Where(jahr => jahr.IsEnabled).ToList();
            }
        }

        public string Erlaeuterung
        {
            get
            {
                return Questions[0].Value;
            }
        }

        /// <summary>
        /// Every row created so far, in ascending year order and including disabled ones; the sum
        /// methods filter by IsEnabled, while GetKofinanzierungBund and the per-row list
        /// calculations use all rows.
        /// </summary>
        public List<ATHaushaltJahr> Jahre { get; set; }

        private int laufendesFinanzjahr;

        /// <summary>
        /// Tells the current Finanzjahr, in which the work on the questionnaire takes place. From this first year, Lock-Years will be calculated.
        /// </summary>
        public int LaufendesFinanzjahr
        {
            get
            {
                return laufendesFinanzjahr;
            }
            set
            {
                // A notification is raised only on an actual change, so reassigning the same value
                // stays silent; the total properties below follow the same rule, so recomputing an
                // unchanged sum does not notify listeners.
                if (laufendesFinanzjahr != value)
                {
                    laufendesFinanzjahr = value;
                    this.RaisePropertyChanged(() => LaufendesFinanzjahr);
                }
            }
        }

        private decimal summeAnteiligerBeitrag;

        public decimal SummeAnteiligerBeitrag
        {
            get
            {
                return this.summeAnteiligerBeitrag;
            }
            set
            {
                if (this.summeAnteiligerBeitrag != value)
                {
                    this.summeAnteiligerBeitrag = value;
                    this.RaisePropertyChanged(() => SummeAnteiligerBeitrag);
                }
            }
        }

        private decimal summeBeitragFinanzrahmenerhoehung;

        public decimal SummeBeitragFinanzrahmenerhoehung
        {
            get
            {
                return this.summeBeitragFinanzrahmenerhoehung;
            }
            set
            {
                if (this.summeBeitragFinanzrahmenerhoehung != value)
                {
                    this.summeBeitragFinanzrahmenerhoehung = value;
                    this.RaisePropertyChanged(() => SummeBeitragFinanzrahmenerhoehung);
                }
            }
        }

        private decimal summeKofinanzierungBund;

        public decimal SummeKofinanzierungBund
        {
            get
            {
                return this.summeKofinanzierungBund;
            }
            set
            {
                if (this.summeKofinanzierungBund != value)
                {
                    this.summeKofinanzierungBund = value;
                    this.RaisePropertyChanged(() => SummeKofinanzierungBund);
                }
            }
        }

        private decimal summeNettopositionKofinanzierung;

        public decimal SummeNettopositionKofinanzierung
        {
            get
            {
                return this.summeNettopositionKofinanzierung;
            }
            set
            {
                if (this.summeNettopositionKofinanzierung != value)
                {
                    this.summeNettopositionKofinanzierung = value;
                    this.RaisePropertyChanged(() => SummeNettopositionKofinanzierung);
                }
            }
        }

        private decimal summeNettopositionKommission;

        public decimal SummeNettopositionKommission
        {
            get
            {
                return this.summeNettopositionKommission;
            }
            set
            {
                if (this.summeNettopositionKommission != value)
                {
                    this.summeNettopositionKommission = value;
                    this.RaisePropertyChanged(() => SummeNettopositionKommission);
                }
            }
        }

        private decimal summeRueckfluesseBund;

        public decimal SummeRueckfluesseBund
        {
            get
            {
                return this.summeRueckfluesseBund;
            }
            set
            {
                if (this.summeRueckfluesseBund != value)
                {
                    this.summeRueckfluesseBund = value;
                    this.RaisePropertyChanged(() => SummeRueckfluesseBund);
                }
            }
        }

        private decimal summeRueckfluesseGesamt;

        public decimal SummeRueckfluesseGesamt
        {
            get
            {
                return this.summeRueckfluesseGesamt;
            }
            set
            {
                if (this.summeRueckfluesseGesamt != value)
                {
                    this.summeRueckfluesseGesamt = value;
                    this.RaisePropertyChanged(() => SummeRueckfluesseGesamt);
                }
            }
        }

        private decimal summeRueckfluessePrivate;

        public decimal SummeRueckfluessePrivate
        {
            get
            {
                return this.summeRueckfluessePrivate;
            }
            set
            {
                if (this.summeRueckfluessePrivate != value)
                {
                    this.summeRueckfluessePrivate = value;
                    this.RaisePropertyChanged(() => SummeRueckfluessePrivate);
                }
            }
        }
        #endregion

        #region Constructors

        public ATHaushalt(int laufendesFinanzjahr)
        {
            this.LaufendesFinanzjahr = laufendesFinanzjahr;
            // create question
            this.Children.Add(new TextQuestionTextTop
                                {
                                    ID = "AT_Haushalt_Erlaeuterung",
                                    MaxLength = 50000,
                                    Query = Resources.HaushaltOesterreich_Erlaeuterung,
                                    Rows = 8,
                                });

            // Example: for current year 2014 this gives max(9, 7) = 9 rows, 2014 to 2022; for 2020
            // it gives max(3, 7) = 7 rows, 2020 to 2026.
            this.anzahlJahre = Math.Max(2022 - laufendesFinanzjahr + 1, 7);
            this.Jahre = new List<ATHaushaltJahr>();
            for (var i = 0; i < anzahlJahre; i++)
            {
                // Every row starts with a quota of 0.03, which later multiplies the amounts passed
                // in for that row's position.
                var newJahr = new ATHaushaltJahr
                              {
                                  Beitragsquote = 0.03m,
                                  Jahr = laufendesFinanzjahr + i
                              };
                // Added to Children as well as to Jahre, so the row is part of the element tree
                // and also reachable by index for the sum calculations.
                this.Children.Add(newJahr);
                this.Jahre.Add(newJahr);
                // This subscription keeps the column totals current when a row's own values
                // change; rows appended in UpdateLaufendesFinanzjahr subscribe the same way.
                newJahr.PropertyChanged += Jahr_PropertyChanged;
            }
        }
        #endregion

        #region EventHandlers

        /// <summary>
        /// Recomputes only the total of the column that changed. AnteiligerBeitrag and
        /// BeitragFinanzrahmenerhoehung are not handled here; their totals change only through the
        /// list-based calculations. Row setters other than Jahr raise notifications only while
        /// ReadyToRaiseModelPropertyChangedEvent is set, so totals can lag behind until
        /// CalculateAllSums runs.
        /// </summary>
        private void Jahr_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "KofinanzierungBund":
                    this.CalculateSummeKofinanzierungBund();
                    break;
                case "NettopositionKofinanzierung":
                    this.CalculateSummeNettopositionKofinanzierung();
                    break;
                case "NettopositionKommission":
                    this.CalculateSummeNettopositionKommission();
                    break;
                case "RueckfluesseBund":
                    this.CalculateSummeRueckfluesseBund();
                    break;
                case "RueckfluesseGesamt":
                    this.CalculateSummeRueckfluesseGesamt();
                    break;
                case "RueckfluessePrivate":
                    this.CalculateSummeRueckfluessePrivate();
                    break;
            }
        }
        #endregion

        #region Calculations
        /// <summary>
        /// Recomputes every column total. Both lists are matched to Jahre by position and must each
        /// hold at least Jahre.Count entries, otherwise indexing throws. The list-based
        /// calculations run first because setting each row's AnteiligerBeitrag also recomputes that
        /// row's net positions, which the later sums read.
        /// </summary>
        public void CalculateAllSums(List<decimal> gesamtmittel, List<decimal> bedeckungErhoehungFinanzrahmen)
        {
            this.CalculateSummeAnteiligerBeitrag(gesamtmittel);
            this.CalculateSummeBeitragFinanzrahmenerhoehung(bedeckungErhoehungFinanzrahmen);            
            this.CalculateSummeKofinanzierungBund();
            this.CalculateSummeNettopositionKofinanzierung();
            this.CalculateSummeNettopositionKommission();
            this.CalculateSummeRueckfluesseBund();
            this.CalculateSummeRueckfluesseGesamt();
            this.CalculateSummeRueckfluessePrivate();
        }

        private void CalculateSummeAnteiligerBeitrag(List<decimal> gesamtmittel)
        {
            // Every row is recalculated, enabled or not, but only enabled rows count toward the
            // total. Example: quota 0.03 and an entry of 1000 give a row contribution of 30.
            for (int i = 0; i < this.Jahre.Count; i++)
            {
                this.Jahre[i].CalculateAnteiligerBeitrag(gesamtmittel[i]);
            }
            this.SummeAnteiligerBeitrag = this.Jahre.Where(item => item.IsEnabled).Sum(jahr => jahr.AnteiligerBeitrag);
        }

        private void CalculateSummeBeitragFinanzrahmenerhoehung(List<decimal> bedeckungErhoehungFinanzrahmen)
        {
            // Same pairing by index as for gesamtmittel: each row multiplies its quota by its own
            // entry, and only enabled rows enter the total.
            for (int i = 0; i < this.Jahre.Count; i++)
            {
                this.Jahre[i].CalculateBeitragFinanzrahmenerhoehung(bedeckungErhoehungFinanzrahmen[i]);
            }
            this.SummeBeitragFinanzrahmenerhoehung = this.Jahre.Where(item => item.IsEnabled).Sum(jahr => jahr.BeitragFinanzrahmenerhoehung);
        }

        /// <summary>
        /// This and the following sums read values the rows already hold and count enabled rows
        /// only, so they need no outside input and can run at any time.
        /// </summary>
        private void CalculateSummeKofinanzierungBund()
        {
            this.SummeKofinanzierungBund = this.Jahre.Where(item => item.IsEnabled).Sum(jahr => jahr.KofinanzierungBund);
        }

        private void CalculateSummeNettopositionKofinanzierung()
        {
            this.SummeNettopositionKofinanzierung = this.Jahre.Where(item => item.IsEnabled).Sum(jahr => jahr.NettopositionKofinanzierung);
        }

        private void CalculateSummeNettopositionKommission()
        {
            this.SummeNettopositionKommission = this.Jahre.Where(item => item.IsEnabled).Sum(jahr => jahr.NettopositionKommission);
        }

        private void CalculateSummeRueckfluesseBund()
        {
            this.SummeRueckfluesseBund = this.Jahre.Where(item => item.IsEnabled).Sum(jahr => jahr.RueckfluesseBund);
        }

        private void CalculateSummeRueckfluesseGesamt()
        {
            this.SummeRueckfluesseGesamt = this.Jahre.Where(item => item.IsEnabled).Sum(jahr => jahr.RueckfluesseGesamt);
        }

        private void CalculateSummeRueckfluessePrivate()
        {
            this.SummeRueckfluessePrivate = this.Jahre.Where(item => item.IsEnabled).Sum(jahr => jahr.RueckfluessePrivate);
        }

        #endregion

        /// <summary>
        /// Searches all rows, disabled ones included, by calendar year; First throws
        /// InvalidOperationException when no row has that year.
        /// </summary>
        internal decimal GetKofinanzierungBund(int jahr)
        {
            return Jahre.First(item => item.Jahr == jahr).KofinanzierungBund;
        }

        /// <summary>
        /// Called by EUBudget's handler when EUHaushalt reports new coverage amounts; recomputes
        /// each row's framework-increase contribution and the total.
        /// </summary>
        internal void UpdateBedeckungFinanzrahmenerhoehung(List<decimal> bedeckungFinanzrahmenerhoehung)
        {
            this.CalculateSummeBeitragFinanzrahmenerhoehung(bedeckungFinanzrahmenerhoehung);
        }

        /// <summary>
        /// Called by EUBudget's handler when EUHaushalt reports new total funds; recomputes each
        /// row's proportional contribution and, through the row setters, its net positions.
        /// </summary>
        internal void UpdateGesamtmittel(List<decimal> gesamtmittel)
        {
            this.CalculateSummeAnteiligerBeitrag(gesamtmittel);
        }

        /// <summary>
        /// Shifts all rows by the difference between the new and the old year, so they keep their
        /// order and stay consecutive. Example: moving from 2016 (7 rows, 2016 to 2022) to 2014
        /// gives difference -2 and rows 2014 to 2020; the required count becomes 9, so rows 2021
        /// and 2022 are appended.
        /// </summary>
        internal void UpdateLaufendesFinanzjahr(int neuesLaufendesFinanzjahr)
        {
            // Taken before LaufendesFinanzjahr is reassigned at the end of the method, so it
            // measures the move from the old year.
            var difference = neuesLaufendesFinanzjahr - this.LaufendesFinanzjahr;
            foreach (var jahr in Jahre)
            {
                jahr.Jahr += difference;
            }

            this.anzahlJahre = Math.Max(2022 - neuesLaufendesFinanzjahr + 1, 7);
            // adding record "OESTERREICHISCHISCHER_HAUSHALT" when by updating the lock year the year records number is changed 
            if (this.anzahlJahre > this.Jahre.Count)
            {
                var extraJahreCount = this.anzahlJahre - this.Jahre.Count;
                // Jahre holds at least 7 rows here because rows are never removed, so Last has an
                // element; new rows continue from the last year after the shift.
                var lastYear =this.Jahre.Last().Jahr;
                for (var i = 0; i < extraJahreCount; i++)
                {
                    var newJahr = new ATHaushaltJahr
                    {
                      Beitragsquote = 0.03m,
                      Jahr = lastYear + i + 1
                    };
                    this.Children.Add(newJahr);
                    this.Jahre.Add(newJahr);
                    newJahr.PropertyChanged += Jahr_PropertyChanged;
                }
            }
            // When the count shrinks, rows are disabled rather than removed, which drops them from
            // the totals and from BearbeitbareJahre; rows within the count are re-enabled.
            // Example: moving from 2014 (9 rows) to 2018 shifts them to 2018 through 2026; the
            // count becomes 7, so the rows for 2025 and 2026 are disabled.
            foreach (var jahr in Jahre)
            {
                if ((this.Jahre.IndexOf(jahr) + 1) > this.anzahlJahre)
                {
                    jahr.IsEnabled = false;
                    continue;
                }
                jahr.IsEnabled = true;
            }
            // Raised explicitly because BearbeitbareJahre is computed and has no setter. Totals
            // are not recomputed here; EUBudget calls CalculateAllSums afterwards.
            this.RaisePropertyChanged(() => BearbeitbareJahre);
            // Assigned last, so listeners of this notification see rows that are already shifted
            // and enabled.
            this.LaufendesFinanzjahr = neuesLaufendesFinanzjahr;
        }
    }
}
