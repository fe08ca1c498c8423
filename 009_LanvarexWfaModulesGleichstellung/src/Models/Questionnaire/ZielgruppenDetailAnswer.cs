/*
 * Holds one detail row with women's and men's counts, from which each count setter recomputes the
 * total and both whole-percent shares and stores them in notifying properties. Bereich and Quelle
 * are independent text fields. IsEmpty and IsFilled judge the row from the entered data, not from
 * the derived values.
 */
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Linq.Expressions;

namespace Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire
{
    public class ZielgruppenDetailAnswer : NotificationObject
    {
        public ZielgruppenDetailAnswer()
        {
        }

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

        public long gesamtAnzahl = 0;
        /// <summary>
        /// Also settable from outside, but any later change to either count overwrites it with
        /// their sum.
        /// </summary>
        public long GesamtAnzahl
        {
            get { return gesamtAnzahl; }
            set
            {
                if (gesamtAnzahl != value)
                {
                    gesamtAnzahl = value;
                    RaisePropertyChanged(() => GesamtAnzahl);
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
                    GesamtAnzahl = frauenAnzahl + MaennerAnzahl;
                    // Percent values are rounded half to even: women 1 and men 7 give 12.5, stored
                    // as 12, and 87.5, stored as 88; a zero total gives 0 for both.
                    FrauenProzent = (GesamtAnzahl == 0) ? 0 : (long)Math.Round((double)(((double)(frauenAnzahl * 100)) / GesamtAnzahl), 0);
                    // Both shares are refreshed here because changing one count shifts the other's
                    // share too.
                    MaennerProzent = (GesamtAnzahl == 0) ? 0 : (long)Math.Round((double)(((double)(MaennerAnzahl * 100)) / GesamtAnzahl), 0);
                    RaisePropertyChanged(() => FrauenAnzahl);
                    RaisePropertyChanged(() => GesamtAnzahl);
                    RaisePropertyChanged(() => FrauenProzent);
                    RaisePropertyChanged(() => MaennerProzent);
                }
            }
        }
        /// <summary>
        /// Settable directly; a later count change replaces whatever was set here.
        /// </summary>
        private long frauenProzent = 0;
        public long FrauenProzent
        {
            get { return frauenProzent; }
            set
            {
                if (frauenProzent != value)
                {
                    frauenProzent = value;
                    RaisePropertyChanged(() => FrauenProzent);
                }
            }
        }
        /// <summary>
        /// Public field; assigning it directly skips the recalculation of the total and shares.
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
                    GesamtAnzahl = FrauenAnzahl + maennerAnzahl;
                    // Mirrors the women's setter, so the values are the same whichever count is
                    // entered first.
                    MaennerProzent = (GesamtAnzahl == 0) ? 0 : (long)Math.Round((double)(((double)(maennerAnzahl * 100)) / GesamtAnzahl), 0);
                    FrauenProzent = (GesamtAnzahl == 0) ? 0 : (long)Math.Round((double)(((double)FrauenAnzahl * 100) / GesamtAnzahl), 0);
                    RaisePropertyChanged(() => MaennerAnzahl);
                    RaisePropertyChanged(() => GesamtAnzahl);
                    RaisePropertyChanged(() => MaennerProzent);
                    RaisePropertyChanged(() => FrauenProzent);
                }
            }
        }
        private long maennerProzent = 0;
        public long MaennerProzent
        {
            get { return maennerProzent; }
            set
            {
                if (maennerProzent != value)
                {
                    maennerProzent = value;
                    RaisePropertyChanged(() => MaennerProzent);
                }
            }
        }
        private string quelle;
        public string Quelle
        {
            get { return quelle; }

            set
            {
                if (quelle != value)
                {
                    quelle = value;
                    RaisePropertyChanged(() => Quelle);
                }
            }
        }

        public bool IsEmpty
        {
            get
            {
                // A row with no text and both counts zero is empty; the total and percent
                // properties are not checked.
                return string.IsNullOrEmpty(Bereich) &&
                    FrauenAnzahl == 0 &&
                    MaennerAnzahl == 0 &&
                    string.IsNullOrEmpty(Quelle);
            }
        }

        public bool IsFilled
        {
            get
            {
                // Depends only on Bereich, so a row with counts but no area label is not filled,
                // and a row that is neither empty nor filled is possible.
                return !string.IsNullOrEmpty(Bereich);
            }
        }


    }
}
