/*
 * Tests the KinderJugend module on a fresh model per test, built through a controller subclass
 * after the global service locator is pointed at new services. Tests answer questions by page
 * index, id and option text, which enables or disables subpages and questions. Each test then
 * either saves the model to XML with the module's data transformer and loads it back, or renders
 * the final document as one text per body element. DeAtKultur sets the de-AT culture, so numbers
 * render with a dot as thousands separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Modules.KinderJugend.Controller;
using Lanvarex.Wfa.Modules.KinderJugend.Data;
using Lanvarex.Wfa.Modules.KinderJugend.Models;
using Lanvarex.Wfa.Modules.KinderJugend.Models.Questionnaire;
using Lanvarex.Wfa.Modules.KinderJugend.Properties;
using Lanvarex.Wfa.RenderDocx;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Xunit;

namespace Lanvarex.Wfa.Tests
{
    public class KinderJugendTests : DeAtKultur
    {
        private readonly Steuerung controller;
        private readonly KinderJugendModel model;

        public KinderJugendTests()
        {
            // Must run before the controller and model are made, because their parts find services
            // through the locator. It also installs a new event aggregator, so no subscriptions
            // carry over between tests.
            TestSupport.Dienste();
            controller = new Steuerung();
            model = TestSupport.NeuesModell<KinderJugendModel>(controller);
        }

        /// <summary>
        /// Indexes the root page's SubPages. The cast assumes Data is a Page and throws
        /// InvalidCastException otherwise.
        /// </summary>
        private static Page Seite(KinderJugendModel m, int index)
        {
            return ((Page)m.Data).SubPages[index];
        }

        /// <summary>
        /// Answers by option text, not index; the round-trip test reads Option_2_Text back as
        /// AnswerIndex 2.
        /// </summary>
        private void Setze(int seite, string id, string option)
        {
            ((EssentialCriterionSelectionQuestion)Seite(model, seite).GetQuestion(id)).Answer = option;
        }

        /// <summary>
        /// Fills the child-cost subpage below page 2, which the tests open first by answering
        /// Versorgung_Wes with option 2. Ticking only the second choice keeps Unterhalt_Txt
        /// disabled and the Unterhalt heading out of the document.
        /// </summary>
        private void BeantworteKosten()
        {
            var kosten = Seite(model, 2).SubPages[0];
            ((TextMultipleSelectionQuestionTextTop)kosten.GetQuestion("Unterhalt_Kinderkosten_Mfa")).PossibleAnswers[1].IsSelected = true;
            ((TextQuestionTextTopWithXamlRemark)kosten.GetQuestion("Kinderkosten_Txt")).Answer = "Höhere Familienbeihilfe";
            // Details[0] needs an existing row: the table starts with one, and the round trip
            // expects exactly one afterwards.
            var zeile = ((FlexibleThreeColumnTable)kosten.GetQuestion("Unterhalt_Kinderkosten_Tab")).Details[0];
            zeile.Spalte1 = "Familien mit Kindern";
            // A numeric column: it renders as "1.500" under de-AT and is compared as "1500" via
            // ToString after loading.
            zeile.Spalte2 = 1500;
            zeile.Spalte3 = "Statistik Austria";
        }

        /// <summary>
        /// Takes the first part of the final document. Absaetze writes it into an in-memory Word
        /// document and returns each body element's text, so empty paragraphs show up as "".
        /// </summary>
        private string[] RenderDocx()
        {
            return TestSupport.Absaetze(((IWfaModuleRenderDocx)model).GetDocumentParts(RenderDocxCategory.FinalDocument)[0]);
        }

        [Fact]
        public void AnswersGoThroughTheDataTransformerToXmlAndBackEqual()
        {
            model.ExportId = Guid.NewGuid();
            model.AllgemeineDaten.Vorhabensbezeichnung = "Ausbau der Kinderbetreuung";
            model.ActivateModelPropertyChangedEventHandler();
            Setze(2, "Versorgung_Wes", Resources.Versorgung_Wes_Option_2_Text);
            BeantworteKosten();
            ((TextQuestionTextTopWithRemark)Seite(model, 4).GetQuestion("Sonstige_Auswirkungen_Txt")).Answer = "Mehr Spielplätze";

            // Serializes with the transformer, cuts out the element under Wirkungsdimension with
            // its namespace kept, deserializes it and builds a separate model from it.
            var loaded = TestSupport.SpeichernUndLaden<KinderJugendModel>(new KinderJugendDataTransformer(controller), model);

            Assert.Equal(model.ExportId, loaded.ExportId);
            Assert.Equal("Ausbau der Kinderbetreuung", loaded.AllgemeineDaten.Vorhabensbezeichnung);
            Assert.Equal(2, ((EssentialCriterionSelectionQuestion)Seite(loaded, 2).GetQuestion("Versorgung_Wes")).AnswerIndex);
            var kosten = Seite(loaded, 2).SubPages[0];
            Assert.True(kosten.IsEnabled);
            var auswahl = ((TextMultipleSelectionQuestionTextTop)kosten.GetQuestion("Unterhalt_Kinderkosten_Mfa")).PossibleAnswers;
            Assert.False(auswahl[0].IsSelected);
            Assert.True(auswahl[1].IsSelected);
            Assert.True(kosten.GetQuestion("Kinderkosten_Txt").IsEnabled);
            // Only the second choice was ticked, so the maintenance text stays disabled after
            // loading.
            Assert.False(kosten.GetQuestion("Unterhalt_Txt").IsEnabled);
            Assert.Equal("Höhere Familienbeihilfe", kosten.GetQuestion("Kinderkosten_Txt").Value);
            var zeile = Assert.Single(((FlexibleThreeColumnTable)kosten.GetQuestion("Unterhalt_Kinderkosten_Tab")).Details);
            Assert.Equal(new[] { "Familien mit Kindern", "1500", "Statistik Austria" }, new[] { zeile.Spalte1, zeile.Spalte2.ToString(), zeile.Spalte3 });
            Assert.Equal("Mehr Spielplätze", Seite(loaded, 4).GetQuestion("Sonstige_Auswirkungen_Txt").Value);
        }

        [Fact]
        public void RenderingGivesADocxHoldingTheAnswers()
        {
            model.ActivateModelPropertyChangedEventHandler();
            Setze(2, "Versorgung_Wes", Resources.Versorgung_Wes_Option_2_Text);
            BeantworteKosten();
            Setze(3, "Zukunftssicherung_Wes", Resources.Zukunftssicherung_Wes_Option_1_Text);
            ((TextQuestionTextTop)Seite(model, 3).GetQuestion("ZukunftssicherungWes_Txt")).Answer = "Keine Folgen für künftige Generationen";
            ((TextQuestionTextTop)Seite(model, 5).GetQuestion("Vorblatt_Txt")).Answer = "Mehr Geld für Familien";

            var absaetze = RenderDocx();

            Assert.Equal("Auswirkungen auf Kinder und Jugend", absaetze[0]);
            Assert.Contains("Auswirkungen auf die Kinderkosten sowie auf den Ausgleich von Kinderkosten", absaetze);
            Assert.Contains("Höhere Familienbeihilfe", absaetze);
            // The table row arrives as one element, with 1500 shown as "1.500" because of the
            // de-AT culture.
            Assert.Contains(absaetze, a => a.Contains("Familien mit Kindern") && a.Contains("1.500") && a.Contains("Statistik Austria"));
            // Option 1 is the no-effect answer, printed as this fixed sentence and followed by its
            // explanation.
            Assert.Contains("Das Vorhaben hat keine wesentlichen Auswirkungen auf die Zukunftssicherung junger Menschen und künftiger Generationen.", absaetze);
            Assert.Contains("Keine Folgen für künftige Generationen", absaetze);
            Assert.DoesNotContain("Auswirkungen auf die Deckung des Unterhaltbedarfs", absaetze);
            Assert.Contains("Betroffene Kinder: Unterhalt und Kinderkosten", absaetze);
            // AngabenZurWesentlichkeit calls the internal renderer by reflection and flattens
            // table rows into cells joined by '|', so one row must name both the module and the
            // subject.
            Assert.Contains(TestSupport.AngabenZurWesentlichkeit(model), z => z.Contains("Kinder und Jugend") && z.Contains("Sicherung der Zukunft junger Menschen in mittelfristiger Perspektive"));
            Assert.Contains("Mehr Geld für Familien", TestSupport.Vorblatt(model));
        }

        [Fact]
        public void NoSignificantEffectsWithoutAnExplanationRendersNothing()
        {
            Assert.Empty(RenderDocx());

            Setze(1, "Schutz_Foerderung_Betreu_Wes", Resources.Schutz_Foerderung_Betreu_Wes_Option_1_Text);
            // A no-effect answer alone still renders nothing: a chapter without an explanation is
            // dropped along with its heading.
            Assert.Empty(RenderDocx());

            ((TextQuestionTextTop)Seite(model, 1).GetQuestion("Schutz_Foerderung_Betreu_Txt")).Answer = "Kein Bezug zu Kindern";
            // With the explanation the full chapter appears. Each "" is a body element without
            // text, and "Erläuterung" labels the text.
            Assert.Equal(new[] { "Auswirkungen auf Kinder und Jugend", "", "Auswirkungen auf den Schutz und Förderung der Entwicklung und Gesundheit von Kindern",
                "Das Vorhaben hat keine wesentlichen Auswirkungen auf den Schutz und Förderung der Entwicklung und Gesundheit von Kindern.", "", "Erläuterung", "Kein Bezug zu Kindern", "" }, RenderDocx());
        }

        [Fact]
        public void TheMasterOptionDisablesTheOthersAndLeavesOnlyTheFallbackForCare()
        {
            Setze(1, "Schutz_Foerderung_Betreu_Wes", Resources.Schutz_Foerderung_Betreu_Wes_Option_2_Text);
            var schutz = Seite(model, 1).SubPages[0];
            var risiko = (TextMultipleSelectionQuestionTextTopWithMaster)schutz.GetQuestion("Gefaehrdungsrisiko_Mfa");
            risiko.PossibleAnswers[0].IsSelected = true;
            ((TextQuestionTextTopWithXamlRemark)schutz.GetQuestion("Gefaehrdungsrisiko_Txt")).Answer = "Weniger Aufsicht";
            Assert.True(schutz.GetQuestion("Gefaehrdungsrisiko_Txt").IsEnabled);

            // Index 2 is the master choice: ticking it disables the other choices and the risk
            // text.
            risiko.PossibleAnswers[2].IsSelected = true;

            Assert.False(risiko.PossibleAnswers[0].IsEnabled);
            Assert.False(schutz.GetQuestion("Gefaehrdungsrisiko_Txt").IsEnabled);
            // Disabling does not untick: Answer still lists choice 0 beside the master.
            Assert.Equal(new[] { Resources.Gefaehrdungsrisiko_Mfa_Option_0, Resources.Gefaehrdungsrisiko_Mfa_Option_2 }, risiko.Answer);
            // Only the fallback sentence for care and education is printed; the disabled text
            // "Weniger Aufsicht" is left out.
            Assert.Equal(new[] { "Auswirkungen auf Kinder und Jugend", "", "Auswirkungen auf die Betreuung und Bildung von Kindern",
                "Das Vorhaben hat keine wesentlichen Auswirkungen auf die Betreuung und Bildung von Kindern.", "" }, RenderDocx());
        }

        [Fact]
        public void SignificantEffectsOnTheFutureArePrintedUnderTheirOwnHeading()
        {
            Setze(3, "Zukunftssicherung_Wes", Resources.Zukunftssicherung_Wes_Option_2_Text);
            ((TextQuestionTextTopWithXamlRemark)Seite(model, 3).SubPages[0].GetQuestion("Zukunftssicherung_Txt")).Answer = "Weniger Schulden für künftige Generationen";

            // A significant answer prints its subpage's text straight under the subject heading,
            // without the no-effect sentence or the "Erläuterung" label.
            Assert.Equal(new[] { "Auswirkungen auf Kinder und Jugend", "", "Auswirkungen auf die Zukunftssicherung junger Menschen und künftiger Generationen",
                "Weniger Schulden für künftige Generationen", "" }, RenderDocx());
        }

        // The controller finds its model type by scanning the module's exported types, which loads
        // its WPF views; under Mono only the model is created directly.
        private class Steuerung : KinderJugendController, IWfaModuleController
        {
            /// <summary>
            /// An explicit interface implementation: only calls made through IWfaModuleController,
            /// as in NeuesModell, reach it, and the model it returns is not yet initialized.
            /// </summary>
            IWfaModuleModel IWfaModuleController.CreateIWfaModuleModelInstance()
            {
                return new KinderJugendModel();
            }
        }
    }
}
