/*
 * Checks the VerwaltungskostenBuerger module without its WPF views: the time and cost totals of
 * the quick estimate and of information obligations, the round trip through
 * VerwaltungskostenBuergerDataTransformer, the rendered document with its Vorblatt text, and
 * renumbering on delete. ErfasseAntrag builds one obligation with two person groups whose figures
 * feed the totals asserted in several tests, so its numbers and those expectations change
 * together. Each test starts from a fresh model made in the constructor. Expected texts use a dot
 * for thousands and a comma for decimals.
 */
using System;
using System.IO;
using System.Linq;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Controller;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Data;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Models.Questionnaire;
using Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wpf.Controls;
using Xunit;

namespace Lanvarex.Wfa.Tests
{
    public class VerwaltungskostenBuergerTests : DeAtKultur
    {
        /// <summary>
        /// Kept so that the round-trip test can build its data transformer from the controller that
        /// made the model.
        /// </summary>
        private readonly Steuerung controller;
        private readonly VerwaltungskostenBuergerModel model;

        public VerwaltungskostenBuergerTests()
        {
            TestSupport.Dienste();
            controller = new Steuerung();
            model = TestSupport.NeuesModell<VerwaltungskostenBuergerModel>(controller);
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
        /// Adds one obligation with two person groups. Group 1: 200 cases × 1 h 30 min = 300 h and
        /// 200 × 12.50 € = 2 500 €. Group 2: 10 × 45 min = 7.5 h and 10 × 4 € = 40 €. Together that
        /// gives 307.5 h and 2 540 €.
        /// </summary>
        private Informationsverpflichtung ErfasseAntrag()
        {
            var ivp = (Informationsverpflichtung)model.ivps.AddElement();
            ivp.Bezeichnung = "Antrag auf Wohnbeihilfe";
            ((TextQuestion)ivp.GetQuestion("Fundstelle")).Answer = "§ 5 WBG";
            var gruppierung = (Gruppierung)ivp.AddElement();
            gruppierung.Bezeichnung = "Mieter/innen";
            gruppierung.Fallzahl = 200;
            var tabelle = gruppierung.verwaltungskostenTable;
            var zeile = (VerwaltungskostenAnswer)tabelle.AddElement();
            // The first offered activity is asserted to be Einarbeitung in die
            // Informationsverpflichtung; the second group's row sets no activity.
            zeile.Taetigkeit = tabelle.PossibleTaetigkeiten.First();
            // BigTimeSpan(1, 30) is read back as 90 total minutes in the round-trip test.
            zeile.Zeitaufwand = new BigTimeSpan(1, 30);
            zeile.DirekteKosten = 12.5M;
            var zweite = (Gruppierung)ivp.AddElement();
            zweite.Bezeichnung = "Eigentümer/innen";
            zweite.Fallzahl = 10;
            zeile = (VerwaltungskostenAnswer)zweite.verwaltungskostenTable.AddElement();
            zeile.Zeitaufwand = new BigTimeSpan(0, 45);
            zeile.DirekteKosten = 4M;
            return ivp;
        }

        private string[] RenderDocx()
        {
            // All document parts are read here: null parts are skipped and the rest joined in
            // order.
            return TestSupport.Absaetze(model.GetDocumentParts(RenderDocxCategory.FinalDocument).Where(p => p != null).SelectMany(p => p));
        }

        [Fact]
        public void QuickScanAndObligationsSumTimeAndCostsPerCaseTimesCases()
        {
            var schaetzung = model.Auswirkungen.Schaetzung.Answer;
            schaetzung.Fallzahl = 3;
            schaetzung.ZeitAufwand = TimeSpan.FromMinutes(90);
            schaetzung.DirekteKosten = 2.35M;
            // 3 cases × 90 min = 4.5 h and 3 × 2.35 € = 7.05 €; the totals are asserted as the
            // whole numbers 4 and 7.
            Assert.Equal(4, schaetzung.GesamtZeitAufwand);
            Assert.Equal(7M, schaetzung.GesamtDirekteKosten);
            Assert.False(schaetzung.IsResultWesentlich);
            // 667 × 1.5 h = 1000.5 h, asserted as 1000 and not significant; 668 cases give 1002 h,
            // and the result becomes significant.
            schaetzung.Fallzahl = 667;
            Assert.Equal(1000, schaetzung.GesamtZeitAufwand);
            Assert.False(schaetzung.IsResultWesentlich);
            schaetzung.Fallzahl = 668;
            Assert.True(schaetzung.IsResultWesentlich);

            var ivp = ErfasseAntrag();
            var gruppierung = (Gruppierung)ivp.SubPages[0];
            Assert.Equal("Einarbeitung in die Informationsverpflichtung", gruppierung.verwaltungskostenTable.Answer[0].Taetigkeit);
            // SummeZeit shows the table's time as hh:mm; group totals are per-case values times
            // 200 cases.
            Assert.Equal("01:30", gruppierung.verwaltungskostenTable.SummeZeit);
            Assert.Equal(300.0, gruppierung.ZeitaufwandGruppierung);
            Assert.Equal(2500M, gruppierung.DirekteKostenGruppierung);
            // The obligation adds the second group's 7.5 h and 40 € to the first group's 300 h and
            // 2 500 €.
            Assert.Equal(307.5, ivp.ZeitaufwandIVP);
            Assert.Equal(2540M, ivp.DirekteKostenIVP);
            Assert.Equal(1, model.ivps.AnzahlIVPs);
            Assert.Equal(307.5, model.ivps.ZeitaufwandGesamt);
            Assert.Equal(2540M, model.ivps.DirekteKostenGesamt);
        }

        [Fact]
        public void AnObligationGoesThroughTheDataTransformerToXmlAndBackEqual()
        {
            model.ActivateModelPropertyChangedEventHandler();
            model.ExportId = Guid.NewGuid();
            // As the answer "wesentliche Auswirkungen" to Auswirkungen_Wes does: its option list is
            // a WPF CollectionView, which does not load under Mono.
            model.ivps.IsEnabled = true;
            // The obligation is entered after the change handler is on and the obligation list is
            // enabled, as in a loaded module.
            ErfasseAntrag();
            model.Auswirkungen.Schaetzung.Answer.Fallzahl = 700;
            // Hours and minutes entered in two fields, 27 h 15 min, read back as the TimeSpan of
            // one day, three hours and fifteen minutes.
            model.Auswirkungen.Schaetzung.Answer.ZeitaufwandStunden = 27;
            model.Auswirkungen.Schaetzung.Answer.ZeitaufwandMinuten = 15;

            // The totals 307.5 h and 2 540 € must come out the same on the loaded model.
            var loaded = TestSupport.SpeichernUndLaden<VerwaltungskostenBuergerModel>(new VerwaltungskostenBuergerDataTransformer(controller), model);

            Assert.Equal(model.ExportId, loaded.ExportId);
            Assert.Equal(700, loaded.Auswirkungen.Schaetzung.Answer.Fallzahl);
            Assert.Equal(new TimeSpan(1, 3, 15, 0), loaded.Auswirkungen.Schaetzung.Answer.ZeitAufwand);
            var ivp = (Informationsverpflichtung)Assert.Single(loaded.ivps.SubPages);
            Assert.Equal("Antrag auf Wohnbeihilfe", ivp.Bezeichnung);
            Assert.Equal("§ 5 WBG", ivp.GetQuestion("Fundstelle").Value);
            // The groups keep the order in which they were added.
            Assert.Equal(new[] { "Mieter/innen", "Eigentümer/innen" }, ivp.SubPages.Cast<Gruppierung>().Select(g => g.Bezeichnung));
            var zeile = Assert.Single(((Gruppierung)ivp.SubPages[0]).verwaltungskostenTable.Answer);
            Assert.Equal("Einarbeitung in die Informationsverpflichtung", zeile.Taetigkeit);
            Assert.Equal(90, zeile.Zeitaufwand.TotalMinutes);
            Assert.Equal(12.5M, zeile.DirekteKosten);
            Assert.Equal(307.5, loaded.ivps.ZeitaufwandGesamt);
            Assert.Equal(2540M, loaded.ivps.DirekteKostenGesamt);
        }

        [Fact]
        public void RenderingGivesADocxShowingTheCosts()
        {
            ((EssentialCriterionSelectionQuestion)model.Auswirkungen.GetQuestion("Auswirkungen_Wes")).Answer = WesentlichkeitsKriterium.OptionTypeText[WesentlichkeitsKriterium.EnumOptionType.WesentlicheAuswirkungen];
            // With the significant answer set first, the document carries the detailed calculation
            // asserted below.
            var ivp = ErfasseAntrag();
            // Option 1 of Art and option 0 of Ursprung print as geändert and national in the
            // obligation's row.
            Waehle((RadioButtonListQuestion)ivp.GetQuestion("Art"), Resources.Art_Option_1);
            Waehle((RadioButtonListQuestion)ivp.GetQuestion("Ursprung"), Resources.Ursprung_Option_0);

            var absaetze = RenderDocx();

            Assert.Equal("Auswirkungen auf die Verwaltungskosten für Bürger/innen", absaetze[0]);
            // The summary row shows 307.5 h rounded to 308.
            Assert.Contains(absaetze, a => a.Contains("Antrag auf Wohnbeihilfe") && a.Contains("308") && a.EndsWith("3"));
            Assert.Contains("Detaillierte Darstellung der Berechnung der Verwaltungskosten für Bürger/innen", absaetze);
            // The detail row runs its cells together: Fundstelle, Art, Ursprung, 308 hours and
            // 2.540 €.
            Assert.Contains(absaetze, a => a.StartsWith("Informationsverpflichtung 1") && a.EndsWith("§ 5 WBGgeändertnational3082.540"));
            // The first group's row ends with 12,50 € per case, 300 hours and 2.500 €.
            Assert.Contains(absaetze, a => a.StartsWith("Personengruppe 1: Mieter/innen") && a.Contains("Verwaltungstätigkeit 1: Einarbeitung in die Informationsverpflichtung") && a.EndsWith("12,503002.500"));
            // The Vorblatt is the last top-level page; its text carries the rounded totals of 308
            // hours and 2.540 €.
            var vorblatt = (Lanvarex.Wfa.WfaModuleBase.Models.Pages.Vorblatt)((Page)model.Data).SubPages.Last();
            Assert.Equal("Für Bürgerinnen und Bürger entsteht durch die Informationsverpflichtungen eine Belastung von rund 308 Stunden und 2.540 € pro Jahr.", vorblatt.TextQuestion_Answer);
        }

        [Fact]
        public void DeletingAnObligationRenumbersTheRestAndAnUnknownOneIsNotFound()
        {
            var erste = (Informationsverpflichtung)model.ivps.AddElement();
            var zweite = model.ivps.AddElement();
            var dritte = (Informationsverpflichtung)model.ivps.AddElement();

            // DeleteElement returns the removed obligation's index, 1 for the second; the third
            // then moves up to number 2, and its display name follows.
            Assert.Equal(1, model.ivps.DeleteElement(zweite));
            Assert.Equal(2, dritte.Number);
            Assert.Equal("Informationsverpflichtung 2", dritte.UserFriendlyName);
            // Deleting the same obligation again finds nothing and returns -1.
            Assert.Equal(-1, model.ivps.DeleteElement(zweite));
            Assert.Equal(new[] { erste, dritte }, model.ivps.SubPages);
        }

        // The controller finds its model type among the assembly's exported types, which include
        // the WPF views that don't load under Mono; here the model is created directly.
        private class Steuerung : VerwaltungskostenBuergerController, IWfaModuleController
        {
            /// <summary>
            /// Explicit interface implementation, so callers going through IWfaModuleController get
            /// a new model directly.
            /// </summary>
            IWfaModuleModel IWfaModuleController.CreateIWfaModuleModelInstance()
            {
                return new VerwaltungskostenBuergerModel();
            }
        }
    }
}
