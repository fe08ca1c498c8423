/*
 * Tests the Mikrooekonomie module on a fresh model per test, with questions two levels deep on
 * subpages of the root's pages. Tests answer them and then save the model through the data
 * transformer and load it back, render the final document into one text per body element, or check
 * how ticking a choice enables its text and table. The de-AT culture from DeAtKultur produces the
 * "1.200" and "42.000" forms checked in rendering.
 */
using System;
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Modules.Mikrooekonomie.Controller;
using Lanvarex.Wfa.Modules.Mikrooekonomie.Data;
using Lanvarex.Wfa.Modules.Mikrooekonomie.Models;
using Lanvarex.Wfa.Modules.Mikrooekonomie.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Mikrooekonomie.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Xunit;

namespace Lanvarex.Wfa.Tests
{
    public class MikrooekonomieTests : DeAtKultur
    {
        private readonly Steuerung controller;
        private readonly MikrooekonomieModel model;

        public MikrooekonomieTests()
        {
            TestSupport.Dienste();
            controller = new Steuerung();
            model = TestSupport.NeuesModell<MikrooekonomieModel>(controller);
        }

        /// <summary>
        /// Two levels: the page index, then the subpage index below it, so Seite(model, 1, 0) is
        /// the finance subpage.
        /// </summary>
        private static Page Seite(MikrooekonomieModel m, int index, int unterseite)
        {
            return ((Page)m.Data).SubPages[index].SubPages[unterseite];
        }

        /// <summary>
        /// The Yes answer to Steueraenderung_Ent enables Lasten_Tab. Spalte4 is left unset: the
        /// round trip expects it as 42000, the product 1200 × 35, and rendering shows it as
        /// "42.000".
        /// </summary>
        private void BeantworteSteuern()
        {
            var finanzen = Seite(model, 1, 0);
            ((YesNoUnknownQuestion)finanzen.GetQuestion("Steueraenderung_Ent")).Answer = true;
            ((TextQuestionTextTop)finanzen.GetQuestion("Lasten_Txt")).Answer = "Neue Abgabe auf Verpackungen";
            // Uses the existing first row; one row is expected after loading.
            var zeile = ((MikroFinanzenTable)finanzen.GetQuestion("Lasten_Tab")).Details[0];
            zeile.Spalte1 = "Händler";
            zeile.Spalte2 = 1200;
            zeile.Spalte3 = 35;
            zeile.Spalte5 = "Wirtschaftskammer";
        }

        private string[] RenderDocx()
        {
            return TestSupport.Absaetze(model.GetDocumentParts(RenderDocxCategory.FinalDocument)[0]);
        }

        [Fact]
        public void AnswersGoThroughTheDataTransformerToXmlAndBackEqual()
        {
            model.ActivateModelPropertyChangedEventHandler();
            // A new Guid, so equality after loading shows the id survived.
            model.ExportId = Guid.NewGuid();
            model.AllgemeineDaten.Vorhabensbezeichnung = "Verpackungsverordnung";
            // As the answer "Wesentliche Auswirkungen" to Finanzen_Wes does.
            Seite(model, 1, 0).IsEnabled = true;
            BeantworteSteuern();
            ((TextQuestionTextTopWithRemark)((Page)model.Data).SubPages[3].GetQuestion("Sonstige_Auswirkungen_Txt")).Answer = "Weniger Einwegware";

            // Keeps the module element's namespace and builds a separate model from the read-back
            // XML.
            var loaded = TestSupport.SpeichernUndLaden<MikrooekonomieModel>(new MikrooekonomieDataTransformer(controller), model);

            Assert.Equal(model.ExportId, loaded.ExportId);
            Assert.Equal("Verpackungsverordnung", loaded.AllgemeineDaten.Vorhabensbezeichnung);
            var finanzen = Seite(loaded, 1, 0);
            Assert.True(((YesNoUnknownQuestion)finanzen.GetQuestion("Steueraenderung_Ent")).Answer);
            // The table comes back enabled, matching the Yes answer.
            Assert.True(finanzen.GetQuestion("Lasten_Tab").IsEnabled);
            Assert.Equal("Neue Abgabe auf Verpackungen", finanzen.GetQuestion("Lasten_Txt").Value);
            var zeile = Assert.Single(((MikroFinanzenTable)finanzen.GetQuestion("Lasten_Tab")).Details);
            // Long literals, since the object arrays are compared with Equals and a boxed int
            // would not match a boxed long.
            Assert.Equal(new object[] { "Händler", 1200L, 35L, 42000L, "Wirtschaftskammer" }, new object[] { zeile.Spalte1, zeile.Spalte2, zeile.Spalte3, zeile.Spalte4, zeile.Spalte5 });
            Assert.Equal("Weniger Einwegware", ((Page)loaded.Data).SubPages[3].GetQuestion("Sonstige_Auswirkungen_Txt").Value);
        }

        [Fact]
        public void RenderingGivesADocxHoldingTheAnswers()
        {
            // As in a loaded module: a significant answer enables the Vorblatt text.
            model.ActivateModelPropertyChangedEventHandler();
            ((EssentialCriterionSelectionQuestion)((Page)model.Data).SubPages[1].GetQuestion("Finanzen_Wes")).Answer = Resources.Finanzen_Wes_Option_2_Text;
            // The significant Finanzen_Wes answer above opens the finance subpage that
            // BeantworteSteuern fills.
            BeantworteSteuern();
            var phasen = ((Page)model.Data).SubPages[2];
            ((EssentialCriterionSelectionQuestion)phasen.GetQuestion("Internat_Innov_Phasen_Wes")).Answer = Resources.Internat_Innov_Phasen_Wes_Option_1_Text;
            ((TextQuestionTextTop)phasen.GetQuestion("Internat_Innov_Phasen_Txt")).Answer = "Gründungen bleiben unberührt";

            var absaetze = RenderDocx();

            Assert.Equal("Unternehmen", absaetze[0]);
            Assert.Contains("Auswirkungen aufgrund geänderter oder neuer Steuern/Gebühren/Abgaben", absaetze);
            Assert.Contains("Neue Abgabe auf Verpackungen", absaetze);
            Assert.Contains(absaetze, a => a.Contains("Händler") && a.Contains("1.200") && a.Contains("42.000") && a.Contains("Wirtschaftskammer"));
            Assert.Contains("Das Vorhaben hat keine wesentlichen Auswirkungen auf Phasen des Unternehmenszyklus.", absaetze);
            Assert.Contains("Gründungen bleiben unberührt", absaetze);
            // Besides the subject heading, a heading for the quantitative figures is expected.
            Assert.Contains("Quantitative Auswirkungen aufgrund geänderter oder neuer Steuern/Gebühren/Abgaben", absaetze);

            ((TextQuestionTextTop)((Page)model.Data).SubPages[4].GetQuestion("Vorblatt_Txt")).Answer = "Händler tragen eine neue Abgabe.";
            // One row of the Angaben zur Wesentlichkeit must name the module, the life-cycle
            // subject and the 500-companies threshold together.
            Assert.Contains(TestSupport.AngabenZurWesentlichkeit(model), a => a.Contains("Unternehmen") && a.Contains("Auswirkungen auf die Phasen des Unternehmenszyklus") && a.Contains("Mindestens 500 betroffene Unternehmen"));
            Assert.Contains("Händler tragen eine neue Abgabe.", TestSupport.Vorblatt(model));
        }

        [Fact]
        public void ANoEffectAnswerWithoutExplanationRendersNothing()
        {
            ((EssentialCriterionSelectionQuestion)((Page)model.Data).SubPages[1].GetQuestion("Finanzen_Wes")).Answer = Resources.Finanzen_Wes_Option_1_Text;
            // A no-effect answer with no explanation renders nothing, not even the module heading.
            Assert.Empty(RenderDocx());

            ((TextQuestionTextTop)((Page)model.Data).SubPages[1].GetQuestion("Finanzen_Txt")).Answer = "Keine Mehrkosten";
            // With the explanation the whole chapter appears, with "" for each element without
            // text.
            Assert.Equal(new[] { "Unternehmen", "", "Finanzielle Auswirkungen auf Unternehmen", "Das Vorhaben hat keine wesentlichen finanziellen Auswirkungen auf Unternehmen.", "", "Erläuterung", "Keine Mehrkosten", "" }, RenderDocx());
        }

        [Fact]
        public void ATickedLifeCyclePhaseEnablesItsTextAndTableAndUntickingDisablesThem()
        {
            var zyklus = Seite(model, 2, 0);
            var betroffen = (TextMultipleSelectionQuestionTextTop)zyklus.GetQuestion("Betroffen_Mfa");

            // Choice 2 enables only its own text and table; the text of another phase stays
            // disabled.
            betroffen.PossibleAnswers[2].IsSelected = true;
            Assert.True(zyklus.GetQuestion("Auslandsmarkt_Txt").IsEnabled);
            Assert.True(zyklus.GetQuestion("Auslandsmarkt_Tab").IsEnabled);
            Assert.False(zyklus.GetQuestion("Ablauf_Dauer_Txt").IsEnabled);

            // Unticking disables both again.
            betroffen.PossibleAnswers[2].IsSelected = false;
            Assert.False(zyklus.GetQuestion("Auslandsmarkt_Txt").IsEnabled);
            Assert.False(zyklus.GetQuestion("Auslandsmarkt_Tab").IsEnabled);
        }

        // The controller finds its model type by scanning the module's exported types, which loads
        // its WPF view; under Mono only the model is created directly.
        private class Steuerung : MikrooekonomieController, IWfaModuleController
        {
            /// <summary>
            /// Called only through the interface, as NeuesModell does, and the model is initialized
            /// there afterwards.
            /// </summary>
            IWfaModuleModel IWfaModuleController.CreateIWfaModuleModelInstance()
            {
                return new MikrooekonomieModel();
            }
        }
    }
}
