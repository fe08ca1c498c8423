using System;
using System.Collections.Generic;
using System.Linq;

using Lanvarex.Wfa.DataStructures.Wertebereichslisten;
using Lanvarex.Wfa.Infrastructure;

namespace Lanvarex.Wfa.Modules.Makrooekonomie.Util
{
    /// <summary>
    /// Statische Klasse um Wertebereichslisten abzurufen.
    /// </summary>
    // ReSharper disable once CheckNamespace
    public static class Wertebereichslisten
    {
        /// <summary>
        /// Gibt eine Liste (mit Wert der Multiplikatoren auf Bereichsebene pro Jahr (0,1,2,3 oder 4 Jahre nach EINGABEJAHR))
        /// zurück. Wenn für das letzte Finanzjahr keine Daten zu bekommen sind, wird rückwerts gesucht, bis zum Jahr 2012;
        /// wird nach wie vor kein Datenbestand gefunden, wird eine für alle Jahre gleich Null gesetzte Liste zurückgemeldet
        /// </summary>
        /// <param name="bereich">Wirkungsbereich (1..13)</param>
        /// <param name="laufendesFinanzjahr"></param>
        /// <param name="multiplikator">Multiplikatorart der Multiplikatoren</param>
        /// <returns></returns>
        public static IList<decimal> GetBereichJahrMultiplikatoren(
            EnumAuswirkungenBereiche bereich,
            int laufendesFinanzjahr,
            EnumMultiplikatoren multiplikator)
        {
            // es können verschiedene Werte für Bereiche aufgrund einer Datenabfrage (Wertebereichsliste) ermittelt sein...
            IEnumerable<Bereich> bereiche = WertebereichslistenManager.GetBereich();
            // die Indexnummer für den gewählten Berarbeitungsbereich zur Auswahl des korrekten Multiplikators
            int bereichId = 0;
            // die Id des Wirkungsbereiches aus der Datenbank ziehen
            switch (bereich)
            {
                // bereichId stays 0 when the enum value has no case here; no rows are expected to
                // match BereichId 0, so the result is then all zeros. A case only works if its
                // text equals the stored Bezeichnung exactly, including umlauts and case, because
                // FirstOrDefault returns null on no match and .Id then throws.
                case EnumAuswirkungenBereiche.InvestitionenOeffentlichWohnbau:
                    // ReSharper disable once PossibleNullReferenceException
                    bereichId = bereiche.FirstOrDefault(b => b.Bezeichnung.Equals("öffentliche Investitionen Wohnbau")).Id;
                    break;
                case EnumAuswirkungenBereiche.InvestitionenPrivatWohnbau:
                    // ReSharper disable once PossibleNullReferenceException
                    bereichId = bereiche.FirstOrDefault(b => b.Bezeichnung.Equals("private Investitionen Wohnbau")).Id; 
                    break;
                case EnumAuswirkungenBereiche.InvestitionenOeffentlichSonstigerBau:
                    // ReSharper disable once PossibleNullReferenceException
                    bereichId = bereiche.FirstOrDefault(b => b.Bezeichnung.Equals("öffentliche Investitionen Sonstiger Bau")).Id; 
                    break;
                case EnumAuswirkungenBereiche.InvestitionenPrivatSonstigerBau:
                    // ReSharper disable once PossibleNullReferenceException
                    bereichId = bereiche.FirstOrDefault(b => b.Bezeichnung.Equals("private Investitionen Sonstiger Bau")).Id; 
                    break;
                case EnumAuswirkungenBereiche.InvestitionenOeffentlichAusruestung:
                    // ReSharper disable once PossibleNullReferenceException
                    bereichId = bereiche.FirstOrDefault(b => b.Bezeichnung.Equals("öffentliche Investitionen Ausrüstung")).Id; 
                    break;
                case EnumAuswirkungenBereiche.InvestitionenPrivatAusruestung:
                    // ReSharper disable once PossibleNullReferenceException
                    bereichId = bereiche.FirstOrDefault(b => b.Bezeichnung.Equals("private Investitionen Ausrüstung")).Id; 
                    break;
                case EnumAuswirkungenBereiche.InvestitionenOeffentlichFahrzeuge:
                    // ReSharper disable once PossibleNullReferenceException
                    bereichId = bereiche.FirstOrDefault(b => b.Bezeichnung.Equals("öffentliche Investitionen Fahrzeuge")).Id; 
                    break;
                case EnumAuswirkungenBereiche.InvestitionenPrivatFahrzeuge:
                    // ReSharper disable once PossibleNullReferenceException
                    bereichId = bereiche.FirstOrDefault(b => b.Bezeichnung.Equals("private Investitionen Fahrzeuge")).Id; 
                    break;
                case EnumAuswirkungenBereiche.InvestitionenOeffentlichSonstige:
                    // ReSharper disable once PossibleNullReferenceException
                    bereichId = bereiche.FirstOrDefault(b => b.Bezeichnung.Equals("öffentliche Investitionen Sonstige")).Id; 
                    break;
                case EnumAuswirkungenBereiche.InvestitionenPrivatSonstige:
                    // ReSharper disable once PossibleNullReferenceException
                    bereichId = bereiche.FirstOrDefault(b => b.Bezeichnung.Equals("private Investitionen Sonstige")).Id; 
                    break;
                case EnumAuswirkungenBereiche.KonsumOeffentlich:
                    // ReSharper disable once PossibleNullReferenceException
                    bereichId = bereiche.FirstOrDefault(b => b.Bezeichnung.Equals("öffentlicher Konsum")).Id; 
                    break;
                case EnumAuswirkungenBereiche.KonsumPrivat:
                    // ReSharper disable once PossibleNullReferenceException
                    bereichId = bereiche.FirstOrDefault(b => b.Bezeichnung.Equals("privater Konsum")).Id; 
                    break;
                case EnumAuswirkungenBereiche.Export:
                    // ReSharper disable once PossibleNullReferenceException
                    bereichId = bereiche.FirstOrDefault(b => b.Bezeichnung.Equals("Exporte")).Id; 
                    break;
            }

            // The data is read once and filtered in memory on every pass of both loops below.
            IEnumerable<BereichJahrMultiplikator> bereichMultiplikatoren = WertebereichslistenManager.GetBereichJahrMultiplikator();
            // erstmal gibt es noch keine Daten für das Jahr (Stand 2014: Keine Probe für 2014, wenn laufendes Finanzjahr = 2014)
            int anzahlDateien = 0;
            // The search walks backwards from the given year and stops at the first year that has
            // any multiplier rows at all, for any area. Example: input 2015 with rows only for
            // 2013 gives finanzjahr = 2013 after two decrements.
            int finanzjahr = laufendesFinanzjahr;
            // If no year from the input down to 2012 has rows, the loop ends with finanzjahr =
            // 2011 and anzahlDateien = 0, so every value below becomes zero.
            while (anzahlDateien == 0 && finanzjahr >= 2012)
            {
                // es wird ermittelt, ob Daten für das gewählte Finanzjahr vorhanden sind (wahrscheinlich Null, da (eigentlich) immer das laufende Finanzjahr bearbeitet wird)
                anzahlDateien = bereichMultiplikatoren.Where(m => m.LaufendesFinanzjahr == finanzjahr).Count();
                // gibt es keine Daten, wird das Datum zurückgez´lt (d.h: Dropdown ist im allerersten Jahr Null, das wäre 2011, geht deshalb im Zweifelsfall mit dem ersten Jahr los
                if (anzahlDateien == 0)
                {
                    finanzjahr--;
                }
            }

            // Result order follows the year loop: index 0 is the data year, index 4 is four years
            // later.
            IList<decimal> werte = new List<decimal>();

            // The five values always belong to the found data year and the four years after it,
            // not to the requested year. Example: finanzjahr = 2013 yields Jahr 2013 to 2017, even
            // when 2015 was asked for.
            for (int i = finanzjahr; i <= (finanzjahr + 4); i++)
            {
                // für das gesuchte Finanzjahr die entsprechende Beschäftigungs-Liste (für 5 Jahre) holen
                BereichJahrMultiplikator bereichMultiplikator = null;
                // With no data year found, the lookup is skipped and the zero record below is used
                // for all five positions.
                if (anzahlDateien > 0)
                {
                    // The year choice above counts rows of every area, so a year can be picked
                    // that has rows for other areas but none for bereichId; the entries for this
                    // area then fall back to zero without searching further back.
                    bereichMultiplikator = bereichMultiplikatoren.Where(m => m.LaufendesFinanzjahr == finanzjahr).Where(m => m.BereichId == bereichId).Where(m => m.Jahr == i).FirstOrDefault();
                }

                // wenn keine Multiplikatoren geholt werden können, diese auf Null setzen (falls zum jeweiligen Jahr keine Spezifika def. sind)
                if (bereichMultiplikator == null)
                {
                    // The zero record keeps the list at exactly five entries, so callers can index
                    // by year offset 0 to 4 even when single years are missing.
                    bereichMultiplikator = new BereichJahrMultiplikator()
                                      {
                                          LaufendesFinanzjahr = finanzjahr,
                                          Jahr = i,
                                          BereichId = bereichId,
                                          Beschaeftigung = 0.0m,
                                          Import = 0.0m,
                                          Wertschoepfung = 0.0m,
                                          UnselbstaendigeBeschaeftigung = 0.0m,
                                          UnselbstaendigeBeschaeftigungFrauen = 0.0m,
                                          UnselbstaendigeBeschaeftigungMaenner = 0.0m,
                                          UnselbstaendigeBeschaeftigung1524 = 0.0m,
                                          UnselbstaendigeBeschaeftigung2549 = 0.0m,
                                          UnselbstaendigeBeschaeftigung50plus = 0.0m
                                      };
                }

                // Multiplikatorart suchen
                switch (multiplikator)
                {
                    // A multiplier kind without a case here adds nothing, so the list is shorter
                    // than five entries for that kind.
                    case EnumMultiplikatoren.Wertschoepfung:
                        werte.Add(bereichMultiplikator.Wertschoepfung);
                        break;
                    case EnumMultiplikatoren.Beschaeftigung:
                        werte.Add(bereichMultiplikator.Beschaeftigung);
                        break;
                    case EnumMultiplikatoren.UnselbstaendigeBeschaeftigung:
                        werte.Add(bereichMultiplikator.UnselbstaendigeBeschaeftigung);
                        break;
                    case EnumMultiplikatoren.UnselbstaendigeBeschaeftigungFrauen:
                        werte.Add(bereichMultiplikator.UnselbstaendigeBeschaeftigungFrauen);
                        break;
                    case EnumMultiplikatoren.UnselbstaendigeBeschaeftigungMaenner:
                        werte.Add(bereichMultiplikator.UnselbstaendigeBeschaeftigungMaenner);
                        break;
                    case EnumMultiplikatoren.UnselbstaendigeBeschaeftigung1524:
                        werte.Add(bereichMultiplikator.UnselbstaendigeBeschaeftigung1524);
                        break;
                    case EnumMultiplikatoren.UnselbstaendigeBeschaeftigung2549:
                        werte.Add(bereichMultiplikator.UnselbstaendigeBeschaeftigung2549);
                        break;
                    case EnumMultiplikatoren.UnselbstaendigeBeschaeftigung50plus:
                        werte.Add(bereichMultiplikator.UnselbstaendigeBeschaeftigung50plus);
                        break;
                    case EnumMultiplikatoren.Import:
                        werte.Add(bereichMultiplikator.Import);
                        break;
                }
            }
            return werte;
        }

        /// <summary>
        /// Holt den Wert für das Bruttoinlandsprodukt aus der Datenbank.
        /// Falls kein Wert zur Verfügung steht wird das Jahr zurückgesetzt, bis zum Jahr 2011; danach wird ein Fehlerwert (Null) zurückgeliefert
        /// </summary>
        /// <param name="laufendesFinanzjahr"></param>
        /// <returns>Bruttoinlandsprodukt-Wert</returns>
        public static decimal GetBruttoInlandsProdukt(int laufendesFinanzjahr)
        {
            // Same backward search as for the multipliers, but its lower bound is 2011 instead of
            // 2012.
            IEnumerable<BruttoInlandsProdukt> bruttoinlandsprodukt = WertebereichslistenManager.GetBruttoInlandsProdukt();

            int anzahlWerte = 0;
            // The parameter itself is decremented, so after the loop it holds the year whose value
            // is returned. Example: input 2014 with values only up to 2012 returns the 2012 value.
            while (anzahlWerte == 0 && laufendesFinanzjahr >= 2011)
            {
                anzahlWerte = bruttoinlandsprodukt.Where(m => m.Jahr == laufendesFinanzjahr).Count();
                if (anzahlWerte == 0)
                {
                    laufendesFinanzjahr--;
                }
            }

            // Zero is returned when no year from the input down to 2011 has a value; callers have
            // to treat zero as no data, because a valid value of zero cannot be told apart.
            decimal bip = 0.0m; // falls gar nichts bei der Datenbankabfrage des BIP herauskommt...
            // anzahlWerte > 0 guarantees a match, so FirstOrDefault does not return null here.
            // With several rows for one year, the first in source order is used.
            if (anzahlWerte > 0)
            {
                // das Bruttoinlandsprodukt holen
                bip = bruttoinlandsprodukt.Where(i => i.Jahr == laufendesFinanzjahr).FirstOrDefault().Betrag;
            }
            return bip;

        }
    }
}
