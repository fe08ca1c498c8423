/*
 * Checks the value lists WertebereichslistenManager reads from its embedded file: salary groups
 * and hourly rates, the other lists through sample entries, decimal parsing under another culture,
 * and the Bedeckungen and Wirkungsorientierung lists built from them. The lists are static and
 * cached, so the culture test clears the two affected caches through reflection before it reads
 * and again in finally, leaving them to be rebuilt by the next reader.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Lanvarex.Wfa.Infrastructure;
using Xunit;

namespace Lanvarex.Wfa.Tests
{
    public class InfrastructureTests : DeAtKultur
    {
        [Fact]
        public void GehaltsgruppenAndDurchschnittsstundensatzComeFromTheEmbeddedFile()
        {
            var gruppen = WertebereichslistenManager.GetGehaltsgruppe().ToList();

            Assert.Equal(new[] { "Hilfskräfte", "Fachkräfte", "Akademische Fachkräfte", "Führungskräfte" }, gruppen.Select(g => g.Bezeichnung));
            Assert.Equal(new[] { 24m, 37m, 56m, 78m }, gruppen.Select(g => g.Stundensatz));
            // 36 is not the plain mean of the four group rates, which would be 48.75.
            Assert.Equal(36m, WertebereichslistenManager.GetDurchschnittsstundensatz());
        }

        [Fact]
        public void EachOtherListComesFromTheEmbeddedFile()
        {
            Assert.Equal(4, WertebereichslistenManager.GetVerwaltungstaetigkeitBuerger().Count());
            Assert.Contains("Interne Sitzungen", WertebereichslistenManager.GetVerwaltungstaetigkeitUnternehmen().Select(t => t.Bezeichnung));
            // Single throws unless exactly one entry for 2012 exists.
            Assert.Equal(317056500000m, WertebereichslistenManager.GetBruttoInlandsProdukt().Single(b => b.Jahr == 2012).Betrag);
            Assert.Equal(13, WertebereichslistenManager.GetBereich().Count());
            Assert.Equal("Exporte", WertebereichslistenManager.GetBereich().Single(b => b.Id == 13).Bezeichnung);

            // Single requires exactly one multiplier for area 12 in 2014.
            var multiplikator = WertebereichslistenManager.GetBereichJahrMultiplikator().Single(m => m.BereichId == 12 && m.Jahr == 2014);
            Assert.Equal(0.54m, multiplikator.Wertschoepfung);
            Assert.Equal(3.43m, multiplikator.UnselbstaendigeBeschaeftigungMaenner);

            var oenace = WertebereichslistenManager.GetOenace().ToList();
            Assert.Equal(2300.5, oenace.Single(o => o.Code == "C").DurchschnittFrauen);
            // An empty count reads as 0; the 2008 "Unbekannt" code gets a trailing blank.
            var unbekannt = oenace.Single(o => o.Id == 3);
            Assert.Equal("Unbekannt ", unbekannt.Code);
            Assert.Equal(0L, unbekannt.AnzahlFrauen);
            Assert.Equal(0d, unbekannt.DurchschnittMaenner);
        }

        [Fact]
        public void MultipliersAndAveragesReadTheSameUnderADotDecimalCulture()
        {
            // en-US uses a dot as its decimal separator, so these reads check that parsing does
            // not depend on the thread culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            // Clearing the caches makes the lists parse again under en-US, instead of returning
            // values read earlier.
            NeuLesen();
            try
            {
                var multiplikator = WertebereichslistenManager.GetBereichJahrMultiplikator().Single(m => m.BereichId == 12 && m.Jahr == 2014);
                Assert.Equal(0.54m, multiplikator.Wertschoepfung);
                Assert.Equal(3.43m, multiplikator.UnselbstaendigeBeschaeftigungMaenner);
                Assert.Equal(2300.5, WertebereichslistenManager.GetOenace().Single(o => o.Code == "C").DurchschnittFrauen);
            }
            finally
            {
                // Cleared again so the next reader parses afresh instead of reusing the en-US
                // results.
                NeuLesen();
            }
        }

        // The lists are cached on first use, in the culture of that moment.
        private static void NeuLesen()
        {
            foreach (var liste in new[] { "bereichJahrMultiplikator", "oenace" })
                typeof(WertebereichslistenManager).GetField(liste, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void BedeckungenShiftIdsAndKeepOneEntryPerUgAndPerUgDbPair()
        {
            var bedeckungen = WertebereichslistenManager.Bedeckungen;
            // Entry 0 has id 0 and an empty DB; the next entry has id 11.
            Assert.Equal(0, bedeckungen[0].Id);
            Assert.Equal(string.Empty, bedeckungen[0].DB);
            Assert.Equal(11, bedeckungen[1].Id);

            // Three UG entries remain, with ids 0, 11 and 15.
            Assert.Equal(new[] { 0, 11, 15 }, WertebereichslistenManager.BedeckungenUG.Select(u => u.Id));
            // DB id 1 stands under UG 11 and UG 15 and is kept for both.
            Assert.Equal(2, WertebereichslistenManager.BedeckungenDB.Count(d => d.Id == 1));
            // Five DB entries in all, the id 1 pair among them.
            Assert.Equal(5, WertebereichslistenManager.BedeckungenDB.Count);
        }

        [Fact]
        public void WirkungsorientierungStartsWithEmptyAndKeinBeitragAndKeepsEntriesApartByTheirPath()
        {
            // The list starts with an empty entry and Kein Beitrag, ids 0 and 1, before the
            // Ressorts with ids 11 and 12.
            Assert.Equal(new[] { "", "Kein Beitrag", "Bundesministerium für Inneres", "Bundesministerium für Finanzen" },
                WertebereichslistenManager.Ressorts.Select(r => r.Bezeichnung));
            Assert.Equal(new[] { 0, 1, 11, 12 }, WertebereichslistenManager.Ressorts.Select(r => r.Id));

            // Untergliederung id 1 under two Ressorts stays two entries; a Wirkungsziel with two
            // Massnahmen stays one.
            Assert.Equal(2, WertebereichslistenManager.Untergliederungen.Count(u => u.Id == 11));
            // Six Wirkungsziele and seven Massnahmen; the Massnahme with id 1 is Kein Beitrag.
            Assert.Equal(6, WertebereichslistenManager.Wirkungsziele.Count);
            Assert.Equal(7, WertebereichslistenManager.Massnahmen.Count);
            Assert.Equal("Kein Beitrag", WertebereichslistenManager.Massnahmen.Single(m => m.Id == 1).Bezeichnung);
        }
    }
}
