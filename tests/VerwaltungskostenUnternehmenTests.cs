/*
 * Checks the VerwaltungskostenUnternehmen module without its WPF views: the quick estimate of the
 * burden, obligation costs built from activity rows priced at salary-group rates, the round trip
 * through VerwaltungskostenUnternehmenDataTransformer, a rate edited by hand, the rendered
 * document with its Vorblatt, and renumbering on delete. ErfasseMeldung builds one obligation with
 * two company groups whose figures drive most assertions. Its flag decides whether each group's
 * Berechnungsart is chosen or the questions it uses are enabled by hand. Each test works on a
 * fresh model from the constructor.
 */
using System;
using System.IO;
using System.Linq;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Controller;
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Data;
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models;
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.VerwaltungskostenUnternehmen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wpf.Controls;
using Xunit;

namespace Lanvarex.Wfa.Tests
{
    public class VerwaltungskostenUnternehmenTests : DeAtKultur
    {
        /// <summary>
        /// Kept so that the round-trip tests can build their data transformer from the controller
        /// that made the model.
        /// </summary>
        private readonly Steuerung controller;
        private readonly VerwaltungskostenUnternehmenModel model;

        public VerwaltungskostenUnternehmenTests()
        {
            TestSupport.Dienste();
            controller = new Steuerung();
            model = TestSupport.NeuesModell<VerwaltungskostenUnternehmenModel>(controller);
        }

        // The answer is stored before the selection's WPF CollectionView is touched; that view
        // does not load under Mono.
        private static void Waehle(RadioButtonListQuestion frage, string option)
        {
            // Only FileNotFoundException is swallowed; any other exception from setting the answer
            // still fails the test.
            try
            {
                frage.Answer = option;
            }
            catch (FileNotFoundException)
            {
            }
        }

        /// <summary>
        /// Builds one obligation with two groups. Kraftwerke: 50 companies, 4 times a year, 20 %
        /// sowieso costs, and one row of 1 h 30 min at salary group 2 with 10 € external and 5 €
        /// acquisition costs. Händler: 100 cases and one row of 30 min at salary group 1.
        /// </summary>
        private Informationsverpflichtung ErfasseMeldung(bool berechnungsartWaehlen)
        {
            var ivp = (Informationsverpflichtung)model.ivps.AddElement();
            ivp.Bezeichnung = "Meldung der Emissionen";
            ivp.Fundstelle = "§ 12 EG-K";
            var gruppierung = (Gruppierung)ivp.AddElement();
            gruppierung.Bezeichnung = "Kraftwerke";
            // With the flag set, options 1 and 0 of Berechnungsart are chosen for the two groups;
            // otherwise the questions answered below are enabled directly, since the round-trip
            // test cannot make that choice.
            if (berechnungsartWaehlen)
                Waehle(gruppierung.Berechnungsart, Resources.Berechnungsart_Ent_Option_1);
            else
                gruppierung.GetQuestion("Anzahl_Unternehmen").IsEnabled = gruppierung.GetQuestion("Frequenz_pro_Jahr").IsEnabled = true;
            ((PositiveIntegerQuestion)gruppierung.GetQuestion("Anzahl_Unternehmen")).Answer = 50;
            ((DecimalQuestion)gruppierung.GetQuestion("Frequenz_pro_Jahr")).Answer = 4;
            // This share is left out of the group's burden: 11 850 € × 0.8 = 9 480 €.
            gruppierung.verwaltungskostenSummary.SowiesoKostenAnteil = 20;
            var tabelle = gruppierung.verwaltungskostenTable;
            var zeile = (VerwaltungskostenAnswer)tabelle.AddElement();
            zeile.Taetigkeit = tabelle.PossibleTaetigkeiten.First();
            zeile.Zeitaufwand = new BigTimeSpan(1, 30);
            // Salary groups are picked by Id; Id 2 has the rate 37 €/h and the name Fachkräfte, as
            // the tests assert.
            zeile.Gehaltsgruppe = tabelle.Gehaltsgruppen.Single(g => g.Id == 2);
            zeile.ExterneKosten = 10;
            zeile.Anschaffungskosten = 5;
            var zweite = (Gruppierung)ivp.AddElement();
            zweite.Bezeichnung = "Händler";
            if (berechnungsartWaehlen)
                Waehle(zweite.Berechnungsart, Resources.Berechnungsart_Ent_Option_0);
            else
                zweite.GetQuestion("Fallzahl_pro_Jahr").IsEnabled = true;
            ((DecimalQuestion)zweite.GetQuestion("Fallzahl_pro_Jahr")).Answer = 100;
            zeile = (VerwaltungskostenAnswer)zweite.verwaltungskostenTable.AddElement();
            zeile.Zeitaufwand = new BigTimeSpan(0, 30);
            // This group's burden is asserted as 1 200 € for 100 cases, which is 12 € per
            // 30-minute case, so the Id 1 rate works out at 24 €/h.
            zeile.Gehaltsgruppe = zweite.verwaltungskostenTable.Gehaltsgruppen.Single(g => g.Id == 1);
            return ivp;
        }

        private string[] RenderDocx()
        {
            // All document parts are read: null parts are skipped and the rest joined in order.
            return TestSupport.Absaetze(model.GetDocumentParts(RenderDocxCategory.FinalDocument).Where(p => p != null).SelectMany(p => p));
        }

        [Fact]
        public void QuickScanAndObligationsSumTheBurdenFromRatesOfTheValueLists()
        {
            var schaetzung = model.Auswirkungen.Schaetzung.Answer;
            schaetzung.VerwaltungsTaetigkeitStunden = 2;
            schaetzung.FrequenzProJahr = 12;
            schaetzung.ExterneKostenProJahr = 300;
            schaetzung.UnternehmensAnzahl = 100;
            // The average rate of 36 €/h is not set by the test; it comes from the module.
            Assert.Equal(36M, schaetzung.DurchschnittsStundenSatz);
            // The results fit (hours × rate × frequency + external costs) × companies: (2 × 36 ×
            // 12 + 300) × 100 = 116 400 €, which is significant; with 136 € external costs, (864 +
            // 136) × 100 = 100 000 €, which is not.
            Assert.Equal(116400M, schaetzung.Ergebnis);
            Assert.True(schaetzung.IsResultWesentlich);
            schaetzung.ExterneKostenProJahr = 136;
            Assert.Equal(100000M, schaetzung.Ergebnis);
            Assert.False(schaetzung.IsResultWesentlich);

            var ivp = ErfasseMeldung(true);
            var gruppierung = (Gruppierung)ivp.SubPages[0];
            var zeile = gruppierung.verwaltungskostenTable.Answer[0];
            Assert.Equal(37M, zeile.Stundensatz);
            Assert.Equal(55.5M, zeile.Personalkosten);
            // Row: 1.5 h × 37 € = 55.50 €. The per-case value fits 55.50 × 4 + 10 + 5 = 237 €, so
            // the frequency multiplies only personnel costs; 237 € × 50 companies = 11 850 €.
            Assert.Equal(237M, gruppierung.verwaltungskostenSummary.KostenProFall);
            Assert.Equal(11850M, gruppierung.verwaltungskostenSummary.Verwaltungskosten);
            Assert.Equal(9480M, gruppierung.VerwaltungslastenGruppierung);
            Assert.Equal(1200M, ((Gruppierung)ivp.SubPages[1]).VerwaltungslastenGruppierung);
            // 9 480 € + 1 200 € = 10 680 €, rounded to 11 000 for display.
            Assert.Equal(10680M, ivp.VerwaltungslastenIVP);
            Assert.Equal(11000, ivp.VerwaltungslastenIVPGerundet);
            Assert.Equal(10680M, model.ivps.VerwaltungslastenGesamt);
        }

        [Fact]
        public void AnObligationGoesThroughTheDataTransformerToXmlAndBackEqual()
        {
            model.ActivateModelPropertyChangedEventHandler();
            model.ExportId = Guid.NewGuid();
            // As the answer "wesentliche Auswirkungen" to Auswirkungen_Wes and the choice of a
            // Berechnungsart do: their option lists are WPF CollectionViews, which don't load
            // under Mono.
            model.ivps.IsEnabled = true;
            // false leaves Berechnungsart unchosen and enables the group questions by hand.
            ErfasseMeldung(false);
            model.Auswirkungen.Schaetzung.Answer.VerwaltungsTaetigkeitStunden = 2.5M;
            model.Auswirkungen.Schaetzung.Answer.UnternehmensAnzahl = 100;

            var loaded = TestSupport.SpeichernUndLaden<VerwaltungskostenUnternehmenModel>(new VerwaltungskostenUnternehmenDataTransformer(controller), model);

            Assert.Equal(model.ExportId, loaded.ExportId);
            Assert.Equal(2.5M, loaded.Auswirkungen.Schaetzung.Answer.VerwaltungsTaetigkeitStunden);
            Assert.Equal(100, loaded.Auswirkungen.Schaetzung.Answer.UnternehmensAnzahl);
            var ivp = (Informationsverpflichtung)Assert.Single(loaded.ivps.SubPages);
            Assert.Equal("Meldung der Emissionen", ivp.Bezeichnung);
            Assert.Equal("§ 12 EG-K", ivp.Fundstelle);
            Assert.Equal(new[] { "Kraftwerke", "Händler" }, ivp.SubPages.Cast<Gruppierung>().Select(g => g.Bezeichnung));
            var gruppierung = (Gruppierung)ivp.SubPages[0];
            // The positive integer answer reads back through Value as the text 50.
            Assert.Equal("50", gruppierung.GetQuestion("Anzahl_Unternehmen").Value);
            Assert.Equal(4M, ((DecimalQuestion)gruppierung.GetQuestion("Frequenz_pro_Jahr")).Answer);
            Assert.Equal(20, gruppierung.verwaltungskostenSummary.SowiesoKostenAnteil);
            var zeile = Assert.Single(gruppierung.verwaltungskostenTable.Answer);
            Assert.Equal("Einarbeitung in die Informationsverpflichtung", zeile.Taetigkeit);
            Assert.Equal(90, zeile.Zeitaufwand.TotalMinutes);
            // The salary group comes back with its name, and the personnel costs are again 55.50
            // €.
            Assert.Equal("Fachkräfte", zeile.Gehaltsgruppe.Bezeichnung);
            Assert.Equal(55.5M, zeile.Personalkosten);
            Assert.Equal(10M, zeile.ExterneKosten);
            Assert.Equal(5M, zeile.Anschaffungskosten);
            Assert.Equal(100M, ((DecimalQuestion)ivp.SubPages[1].GetQuestion("Fallzahl_pro_Jahr")).Answer);
        }

        [Fact]
        public void ARateEditedAfterChoosingTheGroupLoadsAsSavedAndIsPrinted()
        {
            model.ActivateModelPropertyChangedEventHandler();
            model.ivps.IsEnabled = true;
            var ivp = ErfasseMeldung(true);
            ((Gruppierung)ivp.SubPages[0]).verwaltungskostenTable.Answer[0].Stundensatz = 50;
            // The hand-set rate replaces the salary group's 37 €: 1.5 h × 50 € = 75 €, (75 × 4 +
            // 15) × 50 × 0.8 = 12 600 €, and the second group's 1 200 € makes 13 800 €.
            Assert.Equal(13800M, ivp.VerwaltungslastenIVP);

            var loaded = TestSupport.SpeichernUndLaden<VerwaltungskostenUnternehmenModel>(new VerwaltungskostenUnternehmenDataTransformer(controller), model);

            var geladen = (Informationsverpflichtung)Assert.Single(loaded.ivps.SubPages);
            // Loading keeps the edited 50 € instead of the salary group's rate, and the total
            // follows it.
            Assert.Equal(50M, ((Gruppierung)geladen.SubPages[0]).verwaltungskostenTable.Answer[0].Stundensatz);
            Assert.Equal(13800M, geladen.VerwaltungslastenIVP);
            ((EssentialCriterionSelectionQuestion)model.Auswirkungen.GetQuestion("Auswirkungen_Wes")).Answer = WesentlichkeitsKriterium.OptionTypeText[WesentlichkeitsKriterium.EnumOptionType.WesentlicheAuswirkungen];
            // The significant answer is set on the original model after saving, and it is that
            // model which is rendered; its row shows the edited rate of 50.
            Assert.Contains(RenderDocx(), a => a.StartsWith("Unternehmensgruppierung 1: Kraftwerke") && a.EndsWith("Informationsverpflichtung01:305010,0059072"));
        }

        [Fact]
        public void RenderingGivesADocxShowingTheBurden()
        {
            ((EssentialCriterionSelectionQuestion)model.Auswirkungen.GetQuestion("Auswirkungen_Wes")).Answer = WesentlichkeitsKriterium.OptionTypeText[WesentlichkeitsKriterium.EnumOptionType.WesentlicheAuswirkungen];
            var ivp = ErfasseMeldung(true);
            // Option 0 of Art and option 1 of Ursprung print as neu and EU.
            Waehle((RadioButtonListQuestion)ivp.GetQuestion("Art"), Resources.Art_Option_0);
            Waehle((RadioButtonListQuestion)ivp.GetQuestion("Ursprung"), Resources.Ursprung_Option_1);

            var absaetze = RenderDocx();

            Assert.Equal("Auswirkungen auf die Verwaltungskosten für Unternehmen", absaetze[0]);
            Assert.Contains(absaetze, a => a.EndsWith("1Meldung der Emissionen§ 12 EG-K11"));
            Assert.Contains("Detaillierte Darstellung der Berechnung der Verwaltungskosten für Unternehmen", absaetze);
            // The obligation row ends with its unrounded burden of 10.680 €.
            Assert.Contains(absaetze, a => a.StartsWith("Informationsverpflichtung 1") && a.EndsWith("Meldung der Emissionen§ 12 EG-KneuEU10.680"));
            Assert.Contains(absaetze, a => a.StartsWith("Unternehmensgruppierung 1: Kraftwerke") && a.EndsWith("Verwaltungstätigkeit 1: Einarbeitung in die Informationsverpflichtung01:303710,0057156"));
            // Each group's parameters form one paragraph: companies, frequency and sowieso share
            // for Kraftwerke, then case count and a sowieso share of 0 for Händler.
            Assert.Contains("Unternehmensanzahl50Frequenz4Sowieso-Kosten in %20", absaetze);
            Assert.Contains("Fallzahl100Sowieso-Kosten in %0", absaetze);
            var vorblatt = (Lanvarex.Wfa.WfaModuleBase.Models.Pages.Vorblatt)((Page)model.Data).SubPages.Last();
            // The Vorblatt counts the new obligations and uses the rounded 11.000 €.
            Assert.Equal("Für Unternehmen entsteht durch 1 neue Informationsverpflichtungen eine Belastung von rund 11.000 € pro Jahr.", vorblatt.TextQuestion_Answer);
        }

        [Fact]
        public void DeletingAnObligationRenumbersTheRestAndAnUnknownOneIsNotFound()
        {
            var erste = (Informationsverpflichtung)model.ivps.AddElement();
            var zweite = model.ivps.AddElement();
            var dritte = (Informationsverpflichtung)model.ivps.AddElement();

            // DeleteElement returns the removed obligation's index; the third moves up to number
            // 2, and deleting the second again returns -1.
            Assert.Equal(1, model.ivps.DeleteElement(zweite));
            Assert.Equal(2, dritte.Number);
            Assert.Equal("Informationsverpflichtung 2", dritte.UserFriendlyName);
            Assert.Equal(-1, model.ivps.DeleteElement(zweite));
            Assert.Equal(new[] { erste, dritte }, model.ivps.SubPages);
        }

        // The controller finds its model type among the assembly's exported types, which include
        // the WPF views that don't load under Mono; here the model is created directly.
        private class Steuerung : VerwaltungskostenUnternehmenController, IWfaModuleController
        {
            /// <summary>
            /// Explicit interface implementation, so callers going through IWfaModuleController get
            /// a new model directly.
            /// </summary>
            IWfaModuleModel IWfaModuleController.CreateIWfaModuleModelInstance()
            {
                return new VerwaltungskostenUnternehmenModel();
            }
        }
    }
}
