/*
 * Holds one table row in which the total count, the sums and the counts for women and men are all
 * entered separately, with averages and women's shares stored as fields that setters recompute.
 * Setting a raw value cascades: the GesamtAnzahl or GesamtSumme setter recomputes GesamtSchnitt,
 * whose setter recomputes FrauenAnteilSchnitt. Likewise, the women's setters recompute
 * FrauenSchnitt and FrauenAnteilAnzahl. Because both inputs of each ratio recompute it, the final
 * values do not depend on the order in which the fields are filled.
 */
using Lanvarex.Wfa.Modules.Gleichstellung.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Linq.Expressions;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
    public class SteuerVerteilungAnswer : NotificationObject
    {
        public string Bereich { get; set; }

        public long gesamtAnzahl = 0;
        /// <summary>
        /// Not derived from FrauenAnzahl and MaennerAnzahl; it is stored as entered and only drives
        /// GesamtSchnitt and FrauenAnteilAnzahl.
        /// </summary>
        public long GesamtAnzahl
        {
            get { return gesamtAnzahl; }
            set
            {
                if (gesamtAnzahl != value)
                {
                    gesamtAnzahl = value;
                    // Long division truncates: a sum of 7 over a count of 2 gives 3; a count of 0
                    // or below gives 0.
                    GesamtSchnitt = GesamtAnzahl > 0 ? GesamtSumme / GesamtAnzahl : 0;
                    // Rounded whole percent with half to even: women 1 of total 3 gives 33.33,
                    // stored as 33; women 1 of total 8 gives 12.5, stored as 12.
                    FrauenAnteilAnzahl = GesamtAnzahl > 0 ? (long)Math.Round(Convert.ToDouble(FrauenAnzahl)/ Convert.ToDouble(GesamtAnzahl) * 100,0) : 0;
                    RaisePropertyChanged(() => GesamtAnzahl);
                    RaisePropertyChanged(() => GesamtSchnitt);
                    RaisePropertyChanged(() => FrauenAnteilAnzahl);
                }
            }
        }

        private long gesamtSumme = 0;
        public long GesamtSumme
        {
            get { return gesamtSumme; }
            set
            {
                if (gesamtSumme != value)
                {
                    gesamtSumme = value;
                    // Only the total average depends on the sum; the shares are refreshed through
                    // the GesamtSchnitt setter it calls.
                    GesamtSchnitt = GesamtAnzahl > 0 ? GesamtSumme / GesamtAnzahl : 0;
                    RaisePropertyChanged(() => GesamtSumme);
                    RaisePropertyChanged(() => GesamtSchnitt);
                }
            }
        }

        private long gesamtSchnitt = 0;
        public long GesamtSchnitt
        {
            get { return gesamtSchnitt; }
            set
            {
                if (gesamtSchnitt != value)
                {
                    gesamtSchnitt = value;
                    // Assigning here makes any change to the total average refresh the women's
                    // average share, e.g. averages 30 and 40 give 75.
                    FrauenAnteilSchnitt = GesamtSchnitt > 0 ? (long)Math.Round(Convert.ToDouble(FrauenSchnitt) / Convert.ToDouble(GesamtSchnitt) * 100, 0) : 0;
                    RaisePropertyChanged(() => GesamtSchnitt);
                    RaisePropertyChanged(() => FrauenAnteilSchnitt);
                }
            }
        }

        private long frauenAnzahl = 0;
        public long FrauenAnzahl
        {
            get { return frauenAnzahl; }
            set
            {
                if (frauenAnzahl != value)
                {
                    frauenAnzahl = value;
                    // The assignment goes through the FrauenSchnitt setter, which in turn
                    // recomputes FrauenAnteilSchnitt.
                    FrauenSchnitt = FrauenAnzahl > 0 ? FrauenSumme / FrauenAnzahl : 0;
                    FrauenAnteilAnzahl = GesamtAnzahl > 0 ? (long)Math.Round(Convert.ToDouble(FrauenAnzahl) / Convert.ToDouble(GesamtAnzahl) * 100, 0) : 0;
                    RaisePropertyChanged(() => FrauenAnzahl);
                    RaisePropertyChanged(() => FrauenSchnitt);
                    RaisePropertyChanged(() => FrauenAnteilAnzahl);
                }
            }
        }
        private long frauenSumme = 0;
        public long FrauenSumme
        {
            get { return frauenSumme; }
            set
            {
                if (frauenSumme != value)
                {
                    frauenSumme = value;
                    FrauenSchnitt = FrauenAnzahl > 0 ? FrauenSumme / FrauenAnzahl : 0;
                    RaisePropertyChanged(() => FrauenSumme);
                    RaisePropertyChanged(() => FrauenSchnitt);
                }
            }
        }

        private long frauenSchnitt = 0;
        public long FrauenSchnitt
        {
            get { return frauenSchnitt; }
            set
            {
                if (frauenSchnitt != value)
                {
                    frauenSchnitt = value;
                    FrauenAnteilSchnitt = GesamtSchnitt > 0 ? (long)Math.Round(Convert.ToDouble(FrauenSchnitt) / Convert.ToDouble(GesamtSchnitt) * 100, 0) : 0;
                    RaisePropertyChanged(() => FrauenSchnitt);
                    RaisePropertyChanged(() => FrauenAnteilSchnitt);
                }
            }
        }

        public long maennerAnzahl = 0;
        public long MaennerAnzahl
        {
            get { return maennerAnzahl; }
            set
            {
                if (maennerAnzahl != value)
                {
                    maennerAnzahl = value;
                    // MaennerAnzahl feeds only the men's average; no share is computed from it.
                    MaennerSchnitt = MaennerAnzahl > 0 ? MaennerSumme / MaennerAnzahl : 0;
                    RaisePropertyChanged(() => MaennerAnzahl);
                    RaisePropertyChanged(() => MaennerSchnitt);
                }
            }
        }
        private long maennerSumme = 0;
        public long MaennerSumme
        {
            get { return maennerSumme; }
            set
            {
                if (maennerSumme != value)
                {
                    maennerSumme = value;
                    MaennerSchnitt = MaennerAnzahl > 0 ? MaennerSumme / MaennerAnzahl : 0;
                    RaisePropertyChanged(() => MaennerSumme);
                    RaisePropertyChanged(() => MaennerSchnitt);
                }
            }
        }

        /// <summary>
        /// These three are written by the setters above and raise no notification themselves; each
        /// setter that writes them raises their change events.
        /// </summary>
        public long MaennerSchnitt { get; set; }

        public long FrauenAnteilAnzahl { get; set; }

        public long FrauenAnteilSchnitt {get; set; }

        /// <summary>
        /// Bereich is ignored, so a row whose only content is its area label counts as empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return GesamtAnzahl == 0 && GesamtSumme == 0 && FrauenAnzahl == 0 && FrauenSumme == 0 && MaennerAnzahl == 0 && maennerSumme == 0;
            }
        }
    }
}
