/*
 * Tests the Konsumentenschutz module the same way. Each test gets a fresh model, answers questions
 * on pages of its tree, and then either round-trips the model through the data transformer's XML
 * or renders the final document into one text per body element. The de-AT culture from DeAtKultur
 * produces the "25.000" form checked in the rendering test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Modules.Konsumentenschutz.Controller;
using Lanvarex.Wfa.Modules.Konsumentenschutz.Data;
using Lanvarex.Wfa.Modules.Konsumentenschutz.Models;
using Lanvarex.Wfa.Modules.Konsumentenschutz.Properties;
using Lanvarex.Wfa.RenderDocx;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Xunit;

namespace Lanvarex.Wfa.Tests
{
    public class KonsumentenschutzTests : DeAtKultur
    {
        private readonly Steuerung controller;
        private readonly KonsumentenschutzModel model;

        public KonsumentenschutzTests()
        {
            // Installs new services in the global locator before anything is built, so the model's
            // parts find them and nothing is shared with a previous test.
            TestSupport.Dienste();
            controller = new Steuerung();
            model = TestSupport.NeuesModell<KonsumentenschutzModel>(controller);
        }

        private static Page Seite(KonsumentenschutzModel m, int index)
        {
            return ((Page)m.Data).SubPages[index];
        }

        private void Setze(int seite, string id, string option)
        {
            ((EssentialCriterionSelectionQuestion)Seite(model, seite).GetQuestion(id)).Answer = option;
        }

        /// <summary>
        /// Fills the subpages below pages 1 and 2, which the tests open first with significant
        /// Verhaeltnis_Wes and Finanzielle_Auswirkungen_Wes answers. Ticking choice 0 of
        /// Position_Ent enables Angebot_Txt and Position_Tab while Rechtsposition_Txt stays
        /// disabled.
        /// </summary>
        private void BeantwortePositionUndFinanzen()
        {
            var position = Seite(model, 1).SubPages[0];
            ((TextMultipleSelectionQuestionTextTop)position.GetQuestion("Position_Ent")).PossibleAnswers[0].IsSelected = true;
            ((TextQuestionTextTopWithRemark)position.GetQuestion("Angebot_Txt")).Answer = "Weniger Anbieter am Markt";
            var finanzen = Seite(model, 2).SubPages[0];
            ((TextQuestionTextTopWithRemark)finanzen.GetQuestion("Finanzielle_Situation_Txt")).Answer = "Höhere Gebühren";
            // Writes into the table's existing first row; the round trip expects it to stay the
            // only row.
            var zeile = ((FlexibleFiveColumnTable)finanzen.GetQuestion("Finanzielle_Situation_Tab")).Details[0];
            zeile.Spalte1 = "Haushalte";
            // All three numbers are set explicitly; 25000 renders as "25.000" under de-AT.
            zeile.Spalte2 = 1000;
            zeile.Spalte3 = 25;
            zeile.Spalte4 = 25000;
            zeile.Spalte5 = "Schätzung";
        }

        private string[] RenderDocx()
        {
            return TestSupport.Absaetze(((IWfaModuleRenderDocx)model).GetDocumentParts(RenderDocxCategory.FinalDocument)[0]);
        }

        [Fact]
        public void AnswersGoThroughTheDataTransformerToXmlAndBackEqual()
        {
            // A fresh Guid, so matching it after loading shows the id was saved.
            model.ExportId = Guid.NewGuid();
            model.AllgemeineDaten.Vorhabensbezeichnung = "Novelle des Konsumentenschutzgesetzes";
            model.ActivateModelPropertyChangedEventHandler();
            Setze(1, "Verhaeltnis_Wes", Resources.Verhaeltnis_Wes_Option_2_Text);
            Setze(2, "Finanzielle_Auswirkungen_Wes", Resources.Finanzielle_Auswirkungen_Wes_Option_2_Text);
            BeantwortePositionUndFinanzen();

            // Writes the module element as the file holds it, keeping its namespace, and builds a
            // separate model from the deserialized XML.
            var loaded = TestSupport.SpeichernUndLaden<KonsumentenschutzModel>(new KonsumentenschutzDataTransformer(controller), model);

            Assert.Equal(model.ExportId, loaded.ExportId);
            Assert.Equal("Novelle des Konsumentenschutzgesetzes", loaded.AllgemeineDaten.Vorhabensbezeichnung);
            // The option set as Option_2_Text comes back as index 2.
            Assert.Equal(2, ((EssentialCriterionSelectionQuestion)Seite(loaded, 1).GetQuestion("Verhaeltnis_Wes")).AnswerIndex);
            var position = Seite(loaded, 1).SubPages[0];
            Assert.True(position.IsEnabled);
            Assert.True(((TextMultipleSelectionQuestionTextTop)position.GetQuestion("Position_Ent")).PossibleAnswers[0].IsSelected);
            Assert.True(position.GetQuestion("Angebot_Txt").IsEnabled);
            Assert.True(position.GetQuestion("Position_Tab").IsEnabled);
            // Not enabled, because only choice 0 of Position_Ent was ticked.
            Assert.False(position.GetQuestion("Rechtsposition_Txt").IsEnabled);
            Assert.Equal("Weniger Anbieter am Markt", position.GetQuestion("Angebot_Txt").Value);
            var finanzen = Seite(loaded, 2).SubPages[0];
            Assert.Equal("Höhere Gebühren", finanzen.GetQuestion("Finanzielle_Situation_Txt").Value);
            var zeile = Assert.Single(((FlexibleFiveColumnTable)finanzen.GetQuestion("Finanzielle_Situation_Tab")).Details);
            // The numbers are long literals because the object arrays are compared element by
            // element with Equals, and a boxed int never equals a boxed long.
            Assert.Equal(new object[] { "Haushalte", 1000L, 25L, 25000L, "Schätzung" }, new object[] { zeile.Spalte1, zeile.Spalte2, zeile.Spalte3, zeile.Spalte4, zeile.Spalte5 });
        }

        [Fact]
        public void RenderingGivesADocxHoldingTheAnswers()
        {
            model.ActivateModelPropertyChangedEventHandler();
            Setze(1, "Verhaeltnis_Wes", Resources.Verhaeltnis_Wes_Option_2_Text);
            Setze(2, "Finanzielle_Auswirkungen_Wes", Resources.Finanzielle_Auswirkungen_Wes_Option_2_Text);
            BeantwortePositionUndFinanzen();
            // Option 1 gives the no-effect sentence, followed by this explanation.
            Setze(3, "Gesundheit_Sicherheit_Wes", Resources.Gesundheit_Sicherheit_Wes_Option_1_Text);
            ((TextQuestionTextTop)Seite(model, 3).GetQuestion("Gesundheit_Sicherheit_Txt")).Answer = "Keine Gesundheitsrisiken";
            ((TextQuestionTextTop)Seite(model, 5).GetQuestion("Vorblatt_Txt")).Answer = "Weniger Auswahl für Konsumenten";

            var absaetze = RenderDocx();

            Assert.Equal("Konsumentenschutzpolitische Auswirkungen", absaetze[0]);
            Assert.Contains("Auswirkungen auf das Angebot von Waren und Dienstleistungen", absaetze);
            Assert.Contains("Weniger Anbieter am Markt", absaetze);
            Assert.Contains("Höhere Gebühren", absaetze);
            Assert.Contains(absaetze, a => a.Contains("Haushalte") && a.Contains("25.000") && a.Contains("Schätzung"));
            Assert.Contains("Das Vorhaben hat keine wesentlichen Auswirkungen auf Gesundheit und Sicherheit der Verbraucherinnen/Verbraucher.", absaetze);
            Assert.Contains("Keine Gesundheitsrisiken", absaetze);
            // The rows come from the internal renderer through reflection. The module name is
            // matched as the test expects it, with the hyphen and space.
            Assert.Contains(TestSupport.AngabenZurWesentlichkeit(model), z => z.Contains("Konsumenten- schutzpolitik") && z.Contains("Gesundheit und Sicherheit in Zusammenhang mit Produkten oder Dienstleistungen"));
            Assert.Contains("Weniger Auswahl für Konsumenten", TestSupport.Vorblatt(model));
        }

        [Fact]
        public void AChapterWithNothingButItsHeadingIsLeftOut()
        {
            Setze(2, "Finanzielle_Auswirkungen_Wes", Resources.Finanzielle_Auswirkungen_Wes_Option_1_Text);
            // A no-effect answer without an explanation yields no elements at all, so the module
            // heading is dropped too.
            Assert.Empty(RenderDocx());

            ((TextQuestionTextTop)Seite(model, 2).GetQuestion("Finanzielle_Auswirkungen_Txt")).Answer = "Kaum Mehrkosten";
            // With the explanation the chapter appears: module heading, subject, fixed sentence,
            // the "Erläuterung" label and the text, with "" for elements without text.
            Assert.Equal(new[] { "Konsumentenschutzpolitische Auswirkungen", "", "Auswirkungen auf die finanzielle Position der Verbraucherinnen/Verbraucher",
                "Das Vorhaben hat keine wesentlichen Auswirkungen auf die finanzielle Position der Verbraucherinnen/Verbraucher.", "", "Erläuterung", "Kaum Mehrkosten", "" }, RenderDocx());
        }

        // The controller finds its model type by scanning the module's exported types, which loads
        // its WPF views; under Mono only the model is created directly.
        private class Steuerung : KonsumentenschutzController, IWfaModuleController
        {
            /// <summary>
            /// Reached only through the interface, as NeuesModell calls it; NeuesModell initializes
            /// the returned model afterwards.
            /// </summary>
            IWfaModuleModel IWfaModuleController.CreateIWfaModuleModelInstance()
            {
                return new KonsumentenschutzModel();
            }
        }
    }
}
