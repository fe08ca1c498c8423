/*
 * Computes the macroeconomic effects of the demand entered in a MakrooekonomieModel. Each enabled
 * and relevant demand area (public and private investment categories, public and private
 * consumption, exports) has its yearly input series combined with a multiplier series from
 * Wertebereichslisten. MultiplikatorEffekte adds these up for a single year index. The public list
 * methods loop over model.AusmassJahreCount and call it once per year to build percentage shares.
 * GesamtindizierteNachfrage instead adds up the raw inputs without multipliers.
 * BerechneBereichJahr holds the lag-weighted sum that every area shares.
 */
using Lanvarex.Wfa.Modules.Makrooekonomie.Models;
namespace Lanvarex.Wfa.Modules.Makrooekonomie.Util
{
    using System.Collections.Generic;

    /// <summary>
    /// Die Auswirkungen stellen das Ergebnis der Makrooekonomischen Berechnungen dar
    /// </summary>
    public class Auswirkungen
    {
        /// <summary>
        /// Adds up the multiplier effect of every active demand area for one year index. An area
        /// counts only when its IsEnabled flag and its public, private or relevance flag are both
        /// set, so a model with everything switched off returns 0. Each area's multipliers are
        /// looked up by area, financial year and multiplier kind.
        /// </summary>
        public static decimal MultiplikatorEffekte(MakrooekonomieModel model, EnumMultiplikatoren multiplikator, int laufendesFinanzjahr, int index)
        {
            decimal summe = 0.0M;

            if (model.Investitionen.IsEnabled)
            {
                if (model.Investitionen.IsOeffentlichRelevant)
                {
                    // Investment areas are split into five categories, and each category is
                    // weighted with its own multiplier series, unlike consumption and exports.
                    summe += BerechneBereichJahr(model.Investitionen.AusmassOeffentlich.Answer.Wohnbau,
                        Wertebereichslisten.GetBereichJahrMultiplikatoren(EnumAuswirkungenBereiche.InvestitionenOeffentlichWohnbau, laufendesFinanzjahr, multiplikator),
                        index);
                    summe += BerechneBereichJahr(model.Investitionen.AusmassOeffentlich.Answer.SonstigeBauInvestitionen,
                        Wertebereichslisten.GetBereichJahrMultiplikatoren(EnumAuswirkungenBereiche.InvestitionenOeffentlichSonstigerBau, laufendesFinanzjahr, multiplikator),
                        index);
                    summe += BerechneBereichJahr(model.Investitionen.AusmassOeffentlich.Answer.Ausruestung,
                        Wertebereichslisten.GetBereichJahrMultiplikatoren(EnumAuswirkungenBereiche.InvestitionenOeffentlichAusruestung, laufendesFinanzjahr, multiplikator),
                        index);
                    summe += BerechneBereichJahr(model.Investitionen.AusmassOeffentlich.Answer.Fahrzeuge,
                        Wertebereichslisten.GetBereichJahrMultiplikatoren(EnumAuswirkungenBereiche.InvestitionenOeffentlichFahrzeuge, laufendesFinanzjahr, multiplikator),
                        index);
                    summe += BerechneBereichJahr(model.Investitionen.AusmassOeffentlich.Answer.SonstigeInvestitionen,
                        Wertebereichslisten.GetBereichJahrMultiplikatoren(EnumAuswirkungenBereiche.InvestitionenOeffentlichSonstige, laufendesFinanzjahr, multiplikator),
                        index);
                }
             
                // The public and private flags are checked independently, so both sides can
                // contribute to the same sum.
                if (model.Investitionen.IsPrivatRelevant)
                {
                    summe += BerechneBereichJahr(model.Investitionen.AusmassPrivat.Answer.Wohnbau,
                        Wertebereichslisten.GetBereichJahrMultiplikatoren(EnumAuswirkungenBereiche.InvestitionenPrivatWohnbau, laufendesFinanzjahr, multiplikator),
                        index);
                    summe += BerechneBereichJahr(model.Investitionen.AusmassPrivat.Answer.SonstigeBauInvestitionen,
                        Wertebereichslisten.GetBereichJahrMultiplikatoren(EnumAuswirkungenBereiche.InvestitionenPrivatSonstigerBau, laufendesFinanzjahr, multiplikator),
                        index);
                    summe += BerechneBereichJahr(model.Investitionen.AusmassPrivat.Answer.Ausruestung,
                        Wertebereichslisten.GetBereichJahrMultiplikatoren(EnumAuswirkungenBereiche.InvestitionenPrivatAusruestung, laufendesFinanzjahr, multiplikator),
                        index);
                    summe += BerechneBereichJahr(model.Investitionen.AusmassPrivat.Answer.Fahrzeuge,
                        Wertebereichslisten.GetBereichJahrMultiplikatoren(EnumAuswirkungenBereiche.InvestitionenPrivatFahrzeuge, laufendesFinanzjahr, multiplikator),
                        index);
                    summe += BerechneBereichJahr(model.Investitionen.AusmassPrivat.Answer.SonstigeInvestitionen,
                        Wertebereichslisten.GetBereichJahrMultiplikatoren(EnumAuswirkungenBereiche.InvestitionenPrivatSonstige, laufendesFinanzjahr, multiplikator),
                        index);
                }
            }

            // Consumption and exports each supply one series, Werte, rather than separate
            // categories.
            if (model.Konsum.IsEnabled)
            {
                if (model.Konsum.IsOeffentlichRelevant)
                {
                    summe += BerechneBereichJahr(model.Konsum.AusmassOeffentlich.Answer.Werte,
                        Wertebereichslisten.GetBereichJahrMultiplikatoren(EnumAuswirkungenBereiche.KonsumOeffentlich, laufendesFinanzjahr, multiplikator),
                        index);
                }
                if (model.Konsum.IsPrivatRelevant)
                {
                    summe += BerechneBereichJahr(model.Konsum.AusmassPrivat.Answer.Werte,
                        Wertebereichslisten.GetBereichJahrMultiplikatoren(EnumAuswirkungenBereiche.KonsumPrivat, laufendesFinanzjahr, multiplikator),
                        index);
                }
            }

            // Exports have a single relevance flag with no public/private split.
            if (model.Exporte.IsEnabled)
            {
                if (model.Exporte.IsRelevant)
                {
                    summe += BerechneBereichJahr(model.Exporte.Ausmass.Answer.Werte,
                        Wertebereichslisten.GetBereichJahrMultiplikatoren(EnumAuswirkungenBereiche.Export, laufendesFinanzjahr, multiplikator),
                        index);
                }
            }

          
            return summe;
        }

        /// <summary>
        /// Returns, for each year, the share in percent that Wertschoepfung or Import holds of
        /// their combined effect. Any multiplier other than Wertschoepfung yields the import share.
        /// Example: ufn 30 and ika 10 give 75 for Wertschoepfung and 25 for Import.
        /// </summary>
        public static IList<decimal> MultiplikatorEffekteInProzent(MakrooekonomieModel model, EnumMultiplikatoren multiplikator, int laufendesFinanzjahr)
        {
            IList<decimal> werte = new List<decimal>();
            for (int i = 0; i < model.AusmassJahreCount; i++)
            {
                // Both effects are always computed with fixed kinds, whatever value the
                // multiplikator argument has, because the denominator needs both.
                decimal ufn = Auswirkungen.MultiplikatorEffekte(model, EnumMultiplikatoren.Wertschoepfung, laufendesFinanzjahr, i);
                decimal ika = Auswirkungen.MultiplikatorEffekte(model, EnumMultiplikatoren.Import, laufendesFinanzjahr, i);

                // The zero check prevents decimal division by zero, which would throw. A year with
                // no effect at all therefore reports 0 instead of failing.
                decimal quotient = (ufn + ika) == 0 ? 0 : (multiplikator == EnumMultiplikatoren.Wertschoepfung ? ufn : ika) / (ufn + ika) * 100;
                werte.Add(quotient);
            }
            return werte;
        }

		/// <summary>
		/// Für den Zeitraum der Projektdauer will man die Nachfrage ohne Multiplikatoren sehen. Also einfach die Summe der entsprechenden Eingaben aller Kategorien pro Jahr
		/// </summary>
		/// <param name="model">Das MakroModel</param>
		/// <returns>Summe der eingegebenen, indizierten, aber nicht multiplikatorgenerierten Nachfragen pro Ausmassjahr</returns>
		public static IList<decimal> GesamtindizierteNachfrage(MakrooekonomieModel model)
		{
            // Produces one entry per year. Each included series must hold at least
            // AusmassJahreCount values for the indexing below to work.
            IList<decimal> werte = new List<decimal>();
            for (int i = 0; i < model.AusmassJahreCount; i++)
            {
                decimal jahresAusmass = 0.0M;

                if (model.Investitionen.IsEnabled)
                {
                    if (model.Investitionen.IsOeffentlichRelevant)
                    {
                        // The raw input for year i is added as entered, with no multiplier
                        // weighting and no spill-over from earlier years.
                        jahresAusmass += model.Investitionen.AusmassOeffentlich.Answer.Wohnbau[i] + 
                                        model.Investitionen.AusmassOeffentlich.Answer.SonstigeBauInvestitionen[i] + 
                                        model.Investitionen.AusmassOeffentlich.Answer.Ausruestung[i] + 
                                        model.Investitionen.AusmassOeffentlich.Answer.Fahrzeuge[i] + 
                                        model.Investitionen.AusmassOeffentlich.Answer.SonstigeInvestitionen[i];
                    }

                    if (model.Investitionen.IsPrivatRelevant)
                    {
                        jahresAusmass += model.Investitionen.AusmassPrivat.Answer.Wohnbau[i] +
                                        model.Investitionen.AusmassPrivat.Answer.SonstigeBauInvestitionen[i] +
                                        model.Investitionen.AusmassPrivat.Answer.Ausruestung[i] +
                                        model.Investitionen.AusmassPrivat.Answer.Fahrzeuge[i] +
                                        model.Investitionen.AusmassPrivat.Answer.SonstigeInvestitionen[i];
                    }
                }

                if (model.Konsum.IsEnabled)
                {
                    if (model.Konsum.IsOeffentlichRelevant)
                    {
                        jahresAusmass += model.Konsum.AusmassOeffentlich.Answer.Werte[i];
                    }
                    if (model.Konsum.IsPrivatRelevant)
                    {
                        jahresAusmass += model.Konsum.AusmassPrivat.Answer.Werte[i];
                    }
                }

                if (model.Exporte.IsEnabled)
                {
                    if (model.Exporte.IsRelevant)
                    {
                        jahresAusmass += model.Exporte.Ausmass.Answer.Werte[i];
                    }
                }

                // Disabled or irrelevant areas simply add nothing, so a year can end up as 0.
                werte.Add(jahresAusmass);
            }

            return werte;
		}

        /// <summary>
        /// Expresses the Wertschoepfung effect of each year as a percentage of the BIP for the
        /// given financial year.
        /// </summary>
        public static IList<decimal> WertschoepfungInProzentDesBIP(MakrooekonomieModel model, int laufendesFinanzjahr)
		{
            // The BIP is divided by 1,000,000 before the comparison. For example, 400,000,000,000
            // becomes 400,000, and an effect of 2,000 then gives 0.5 percent.
            decimal bip = Wertebereichslisten.GetBruttoInlandsProdukt(laufendesFinanzjahr) / 1000000.0M;

            IList<decimal> werte = new List<decimal>();
            for (int i = 0; i < model.AusmassJahreCount; i++)
            {
                decimal ufn = Auswirkungen.MultiplikatorEffekte(model, EnumMultiplikatoren.Wertschoepfung, laufendesFinanzjahr, i);
                // A BIP of zero yields 0 for every year instead of a division by zero.
                ufn = (bip == 0 ? 0 : ufn / bip * 100);
                werte.Add(ufn);
            }
            return werte;
        }

        /// <summary>
        /// Berechnet, wie sich ein bestimmter Wertebereich der Nachfrage in einem Jahr auswirkt
        /// </summary>
        /// <param name="eingabeWerte">Die Nachfragewerte</param>
        /// <param name="multiplikatoren">Die entsprechenden Multiplikatoren</param>
        /// <param name="index">Die Zeitreihe, die betrachtet wird</param>
        /// <returns>Die Summe aller Multiplikationen</returns>
        private static decimal BerechneBereichJahr(IList<decimal> eingabeWerte, IList<decimal> multiplikatoren, int index)
        {
            decimal summe = 0.0M;
            // The effect in year index is the sum, over every input year j up to index, of
            // input[j] times the multiplier for the lag index minus j. Both lists need at least
            // index+1 entries. Example: inputs [100, 50] and multipliers [1.2, 0.3] give, at index
            // 1, 50×1.2 + 100×0.3 = 90.
            for (int j = index; j >= 0; j--)
            {
                summe += eingabeWerte[j] * multiplikatoren[index - j];
            }
            return summe;
        }
    }
}
