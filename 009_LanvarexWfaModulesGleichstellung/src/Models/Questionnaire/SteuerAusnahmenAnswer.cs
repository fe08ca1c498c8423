/*
 * Holds one table row of counts and sums split into women and men, from which totals, percentage
 * shares and per-person averages are computed on read. Only the four raw numbers, Bereich and
 * Quelle are stored. Every derived property is recalculated in its getter, so each raw setter
 * raises change notifications for the derived values that depend on it. Derived getters return 0
 * instead of dividing when their denominator is zero.
 */
using Lanvarex.Wfa.Modules.Gleichstellung.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Linq.Expressions;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
    public class SteuerAusnahmenAnswer : NotificationObject
    {
        private string bereich;
        public string Bereich
        {
            get { return bereich; }
            set
            {
                if (bereich != value)
                {
                    bereich = value;
                    RaisePropertyChanged(() => Bereich);
                }
            }
        }

        /// <summary>
        /// Derived, not stored; it changes whenever FrauenAnzahl or MaennerAnzahl changes.
        /// </summary>
        public long GesamtAnzahl
        {
            get { return frauenAnzahl + maennerAnzahl; }
        }

        private long frauenAnzahl = 0;
        public long FrauenAnzahl
        {
            get { return frauenAnzahl; }
            set
            {
                // Each count change notifies every derived value that reads it, so bound totals,
                // shares and averages refresh together.
                if (frauenAnzahl != value)
                {
                    frauenAnzahl = value;
                    RaisePropertyChanged(() => FrauenAnzahl);
                    RaisePropertyChanged(() => GesamtAnzahl);
                    RaisePropertyChanged(() => FrauenProzent);
                    RaisePropertyChanged(() => MaennerProzent);
                    RaisePropertyChanged(() => FrauenSchnitt);
                    RaisePropertyChanged(() => MaennerSchnitt);
                    RaisePropertyChanged(() => GesamtSchnitt);
                    RaisePropertyChanged(() => FrauenAnteilSchnitt);
                }
            }
        }

        /// <summary>
        /// Women's share of the count as a whole percent, or 0 when the total count is zero.
        /// </summary>
        public long FrauenProzent
        {
            get
            {

                if (GesamtAnzahl == 0)
                {
                    return 0;
                }
                double a = 0;
                double f = Convert.ToDouble(frauenAnzahl);
                double m = Convert.ToDouble(maennerAnzahl);
                try
                {
                    // Rounds to one decimal first, then Convert.ToInt64 rounds that half to even:
                    // women 1, men 7 gives 125.5 floored to 125, then 12.5, returned as 12.
                    a = Math.Floor((f / (f + m) * 1000) + 0.5) / 10;
                }
                catch { }
                return Convert.ToInt64(a);
            }
        }

        /// <summary>
        /// Written directly, this public field bypasses the setter and raises no notifications.
        /// </summary>
        public long maennerAnzahl = 0;
        public long MaennerAnzahl
        {
            get { return maennerAnzahl; }
            set
            {
                if (maennerAnzahl != value)
                {
                    maennerAnzahl = value;
                    RaisePropertyChanged(() => MaennerAnzahl);
                    RaisePropertyChanged(() => GesamtAnzahl);
                    RaisePropertyChanged(() => MaennerProzent);
                    RaisePropertyChanged(() => FrauenProzent);
                    RaisePropertyChanged(() => FrauenSchnitt);
                    RaisePropertyChanged(() => MaennerSchnitt);
                    RaisePropertyChanged(() => GesamtSchnitt);
                }
            }
        }
        public long MaennerProzent
        {
            get
            {

                if (GesamtAnzahl == 0)
                {
                    return 0;
                }
                double a = 0;
                double f = Convert.ToDouble(frauenAnzahl);
                double m = Convert.ToDouble(maennerAnzahl);
                try
                {
                    // Same rounding with the roles swapped: women 1, men 7 gives 875.5 floored to
                    // 875, then 87.5, returned as 88, so the two shares still add up to 100 here.
                    a = Math.Floor((m / (m + f) * 1000) + 0.5) / 10;
                }
                catch { }
                return Convert.ToInt64(a);
            }
        }

        public long GesamtSumme
        {
            get { return frauenSumme + maennerSumme; }
        }

        public long GesamtSchnitt
        {
            get
            {

                if (GesamtAnzahl == 0)
                {
                    return 0;
                }
                // Math.Round rounds half to even, so a total sum of 5 over a total count of 2
                // gives 2.5 and returns 2.
                return (long)Math.Round(Convert.ToDouble(GesamtSumme) / GesamtAnzahl);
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
                    // Sums feed the averages and FrauenAnteilSchnitt but not the percentages,
                    // which depend only on counts.
                    frauenSumme = value;
                    RaisePropertyChanged(() => FrauenSumme);
                    RaisePropertyChanged(() => FrauenSchnitt);
                    RaisePropertyChanged(() => GesamtSumme);
                    RaisePropertyChanged(() => GesamtSchnitt);
                    RaisePropertyChanged(() => MaennerSchnitt);
                    RaisePropertyChanged(() => FrauenAnteilSchnitt);
                }
            }
        }

        public long FrauenSchnitt
        {
            get
            {

                if (FrauenAnzahl == 0)
                {
                    return 0;
                }
                // A zero count returns 0 instead of throwing.
                return (long)Math.Round(Convert.ToDouble(FrauenSumme) / FrauenAnzahl);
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
                    RaisePropertyChanged(() => MaennerSumme);
                    RaisePropertyChanged(() => MaennerSchnitt);
                    RaisePropertyChanged(() => GesamtSumme);
                    RaisePropertyChanged(() => GesamtSchnitt);
                    RaisePropertyChanged(() => FrauenSchnitt);
                    RaisePropertyChanged(() => FrauenAnteilSchnitt);
                }
            }
        }

        public long MaennerSchnitt
        {
            get
            {

                if (MaennerAnzahl == 0)
                {
                    return 0;
                }
                return (long)Math.Round(Convert.ToDouble(MaennerSumme) / MaennerAnzahl);
            }
        }


        public long FrauenAnteilSchnitt
        {
            get
            {
                if (GesamtSumme == 0)
                {
                    return 0;
                }
                // Women's share of the combined sum in whole percent, truncated by long division:
                // sums 2 and 1 give 200 / 3 = 66.
                return (FrauenSumme * 100 / GesamtSumme);

            }
            // Assignments are accepted and discarded; the value always comes from the getter.
            set
            {

            }
        }

        private string quelle;
        public string Quelle
        {
            get { return quelle; }

            set
            {
                quelle = value;
                RaisePropertyChanged(() => Quelle);
            }
        }

        public bool IsEmpty
        {
            get
            {
                // Quelle is not checked, so a row with only a source text still counts as empty.
                return string.IsNullOrEmpty(Bereich) && GesamtAnzahl == 0 && GesamtSumme == 0 && FrauenAnzahl == 0 && FrauenSumme == 0 && MaennerAnzahl == 0 && maennerSumme == 0;
            }
        }
    }
}
