/*
 * Estimates how a series of yearly payments shifts public debt, both as a change in the
 * debt-to-BIP ratio and as a price-adjusted euro amount. The constructor turns the
 * Wertebereichslisten value lists into one Prognosejahr per year, counting from Ausgangsjahr.
 * Calculate walks forward from laufendesFinanzjahr, using the chosen Multiplikator to turn each
 * row's totals into a BIP effect, a Steuerrueckfluss, a deficit and interest-bearing extra debt.
 * UpdateLaufendesFinanzjahr moves the start year used by later Calculate calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lanvarex.Wfa.Modules.Finanzen.Util;

namespace Lanvarex.Wfa.Modules.Finanzen.Models.LFinA
{
    public class Verschuldungsmodell
    {
        /// <summary>
        /// This year sits at index 0 of every value list, so a calendar year maps to list index
        /// year minus Ausgangsjahr.
        /// </summary>
        private int Ausgangsjahr = 2004;

        /// <summary>
        /// Each list is converted to decimal once, when the field is initialised.
        /// </summary>
        private List<decimal> BIPListe =
            Wertebereichslisten.GetBIPListe().Select(d => (decimal)d).ToList();

        /// <summary>
        /// Stores the caller's collection itself, so rows added or changed after construction are
        /// seen by Calculate.
        /// </summary>
        private ObservableCollection<LangfristigeFinanzielleAuswirkungenJahr> EinUndAuszahlungen;

        private int laufendesFinanzjahr;

        private List<Multiplikator> Multiplikatoren;

        private List<Prognosejahr> Prognosen { get; set; }

        private List<decimal> PriceConsPriv =
            Wertebereichslisten.GetPriceConsPriv().Select(d => (decimal)d).ToList();

        private List<decimal> Steuerrueckflussliste =
            Wertebereichslisten.GetSteuerrueckfluesse().Select(d => (decimal)d).ToList();

        private List<decimal> Verschuldungsliste =
            Wertebereichslisten.GetVerschuldungsliste().Select(d => (decimal)d).ToList();

        private List<decimal> Zinssatzliste =
            Wertebereichslisten.GetZinssatzliste().Select(d => (decimal)d).ToList();

        public Verschuldungsmodell(int laufendesFinanzjahr, ObservableCollection<LangfristigeFinanzielleAuswirkungenJahr> einUndAuszahlungen, List<Multiplikator> multiplikatoren)
        {
            EinUndAuszahlungen = einUndAuszahlungen;
            this.laufendesFinanzjahr = laufendesFinanzjahr;
            Multiplikatoren = multiplikatoren;
            Prognosen = new List<Prognosejahr>();

            InitialisierePrognosen();
        }

        /// <summary>
        /// Requires exactly one Multiplikator with this Institut, one Prognosejahr for every year
        /// visited and exactly one row for every Number used; otherwise Single throws.
        /// </summary>
        internal void Calculate(string multiplikator, bool fuenftesJahrRepraesentativ, out decimal schuldenProzent, out decimal schuldenMioEuro)
        {
            decimal vorjahrAuszahlungen = new Decimal();
            decimal vorjahrEinzahlungen = new Decimal();
            decimal zusatzschulden = new Decimal();
            decimal ergebnisProzent = new Decimal();
            decimal ergebnisMioEuro = new Decimal();

            var mult = Multiplikatoren.Single(m => m.Institut == multiplikator);

            var priceConPrivJahr1 = Prognosen.Single(p => p.Jahr == laufendesFinanzjahr).PriceConsPriv;

            // Visits the start year and the 30 years after it, skipping any year past 2050, so the
            // outputs come from the last year not beyond it.
            for (int i = 0; i <= 30; i++)
            {
                if ((laufendesFinanzjahr + i) > 2050)
                {
                    continue;
                }
                LangfristigeFinanzielleAuswirkungenJahr lfa;

                // When fuenftesJahrRepraesentativ is set, the row for start year + 4 stands in for
                // every year from offset 5 on.
                if (fuenftesJahrRepraesentativ && (i >= 5))
                {
                    lfa = EinUndAuszahlungen.Single(eua => eua.Number == laufendesFinanzjahr + 4);
                }
                else
                {
                    lfa = EinUndAuszahlungen.Single(eua => eua.Number == laufendesFinanzjahr + i);
                }

                var prognosejahr = Prognosen.Single(p => p.Jahr == laufendesFinanzjahr + i);

                // Einzahlungen lower the effect and Auszahlungen raise it. Current totals use the
                // year-one multipliers, while the previous year's totals use the year-two minus
                // year-one difference; on the first pass those previous values are zero.
                var bipEffekt = -1 * lfa.GesamtEinzahlungen * mult.SteuerJahr1 - vorjahrEinzahlungen * (mult.SteuerJahr2 - mult.SteuerJahr1) + lfa.GesamtAuszahlungen * mult.StaatsausgabenJahr1 + vorjahrAuszahlungen * (mult.StaatsausgabenJahr2 - mult.StaatsausgabenJahr1);

                // The list index is the year's distance from Ausgangsjahr; for example, start year
                // 2010 with i = 3 reads index 9.
                var steuerrueckfluss = bipEffekt * Steuerrueckflussliste[laufendesFinanzjahr - Ausgangsjahr + i];

                var staatsdefizit = lfa.GesamtEinzahlungen - lfa.GesamtAuszahlungen + steuerrueckfluss;

                // Extra debt compounds. With a zero Steuerrueckfluss, Auszahlungen of 100 a year
                // and a rate of 0.02, year one gives 100 and year two gives 100 + 100 × 1.02 =
                // 202.
                zusatzschulden = -1 * staatsdefizit + zusatzschulden * ((Decimal)1 + Zinssatzliste[laufendesFinanzjahr - Ausgangsjahr + i]);

                var verschuldung = prognosejahr.SchuldenInEuro + zusatzschulden;
                // Divides debt by BIP shifted by the BIP effect; the next step subtracts the
                // baseline ratio so that only the change remains.
                var schuldenBIP = verschuldung / (prognosejahr.BIP + bipEffekt);

                ergebnisProzent = schuldenBIP - prognosejahr.SchuldenInProzent;

                // Deflates by the price index relative to the start year: an index of 1.1 against
                // 1.0 turns 220 into 200.
                var priceConPriv = prognosejahr.PriceConsPriv / priceConPrivJahr1;
                ergebnisMioEuro = zusatzschulden / priceConPriv;

                // Kept for the second-year multiplier terms of the next pass.
                vorjahrEinzahlungen = lfa.GesamtEinzahlungen;
                vorjahrAuszahlungen = lfa.GesamtAuszahlungen;
            }

            schuldenProzent = ergebnisProzent;
            schuldenMioEuro = ergebnisMioEuro;
        }

        private void InitialisierePrognosen()
        {
            // PriceConsPriv is read at the same index below but is not part of this count check.
            if (BIPListe.Count != Verschuldungsliste.Count || Verschuldungsliste.Count != Zinssatzliste.Count)
            {
                throw new Exception("Die Anzahl der Werte für BIP, Verschuldung und Zinssätze muss gleich sein.");
            }

            for (int i = 0; i < BIPListe.Count; i++)
            {
                var prognosejahr = new Prognosejahr
                                       {
                                           BIP = BIPListe[i],
                                           Jahr = Ausgangsjahr + i,
                                           PriceConsPriv = PriceConsPriv[i],
                                           SchuldenInEuro = Verschuldungsliste[i],
                                           Zinssatz = Zinssatzliste[i]
                                       };
                Prognosen.Add(prognosejahr);
            }
        }

        /// <summary>
        /// Only later Calculate calls are affected; Prognosen was built from Ausgangsjahr and stays
        /// unchanged.
        /// </summary>
        public void UpdateLaufendesFinanzjahr(int neuesFinanzjahr)
        {
            laufendesFinanzjahr = neuesFinanzjahr;
        }
    }
}
