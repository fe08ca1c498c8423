/*
 * Checks the Umwelt module without its WPF views: a model made through the nested Steuerung is
 * filled in by hand, saved and reloaded through UmweltDataTransformer, rendered to the paragraphs
 * of the final document, and its flexible tables are edited row by row. The constructor runs anew
 * for each test, so every test starts from an unanswered model. Seite, Setze and BeantworteEnergie
 * reach questions by page index and question id. The energy answers entered by BeantworteEnergie
 * are the values that the round-trip and rendering assertions look for. Expected texts use a dot
 * as thousands separator, as in 1.200.
 */
using System;
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Modules.Umwelt.Controller;
using Lanvarex.Wfa.Modules.Umwelt.Data;
using Lanvarex.Wfa.Modules.Umwelt.Models;
using Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Umwelt.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Xunit;

namespace Lanvarex.Wfa.Tests
{
    public class UmweltTests : DeAtKultur
    {
        /// <summary>
        /// Kept as a field because the round-trip test builds its data transformer from the same
        /// controller that made the model.
        /// </summary>
        private readonly Steuerung controller;
        private readonly UmweltModel model;

        public UmweltTests()
        {
            TestSupport.Dienste();
            controller = new Steuerung();
            model = TestSupport.NeuesModell<UmweltModel>(controller);
        }

        /// <summary>
        /// Indexes the top-level pages of the model's root Page: going by the questions read from
        /// them, 1 holds Luft, 2 Wasser, 4 Energie, 5 Sonstige and 6 the Vorblatt text.
        /// </summary>
        private static Page Seite(UmweltModel m, int index)
        {
            return ((Page)m.Data).SubPages[index];
        }

        // The screening answers are set as text: their option list is a WPF CollectionView, which
        // does not load under Mono.
        private void Setze(int seite, string id, string option)
        {
            ((EssentialCriterionSelectionQuestion)Seite(model, seite).GetQuestion(id)).Answer = option;
        }

        /// <summary>
        /// Fills the first subpage of page 4: the first multiple-choice option, an explanation and
        /// one table row with the amount 1200 and its source, leaving Spalte1 as it starts. Several
        /// tests assert on these exact values, so change them together.
        /// </summary>
        private void BeantworteEnergie()
        {
            var energie = Seite(model, 4).SubPages[0];
            ((TextMultipleSelectionQuestionTextTop)energie.GetQuestion("Energie_Mfa")).PossibleAnswers[0].IsSelected = true;
            ((TextQuestionTextTopWithXamlRemark)energie.GetQuestion("Energie_Erlaeuterung_Txt")).Answer = "Mehr Strom für Pumpen";
            var tabelle = (FlexibleTable_DdlIntText)energie.GetQuestion("Sab_Energie");
            tabelle.Details[0].Spalte2 = 1200;
            tabelle.Details[0].Spalte3 = "Schätzung der Netzbetreiber";
        }

        /// <summary>
        /// Reads the paragraph texts of the first document part only; an unanswered module gives an
        /// empty array, as the last rendering test asserts.
        /// </summary>
        private string[] RenderDocx()
        {
            return TestSupport.Absaetze(model.GetDocumentParts(RenderDocxCategory.FinalDocument)[0]);
        }

        [Fact]
        public void AnswersGoThroughTheDataTransformerToXmlAndBackEqual()
        {
            model.ActivateModelPropertyChangedEventHandler();
            // A fresh ExportId lets the first assertion after loading show that the id itself was
            // saved rather than defaulted.
            model.ExportId = Guid.NewGuid();
            model.AllgemeineDaten.Vorhabensbezeichnung = "Ausbau der Kläranlage";
            model.AllgemeineDaten.LaufendesFinanzjahr = 2024;
            // As the answer "Wesentliche Auswirkungen" to Energie_Wes does.
            Seite(model, 4).SubPages[0].IsEnabled = true;
            BeantworteEnergie();
            ((TextQuestionTextTop)Seite(model, 5).GetQuestion("Sonstige_Txt")).Answer = "Lärm beim Bau";
            // Only Spalte1 and Spalte3 are set; the loaded row must report the untouched Spalte2
            // as an empty string, as the last assertion checks.
            var sonstige = (FlexibleTable_DdlDdlText)Seite(model, 5).GetQuestion("Sab_Sonstige");
            sonstige.Details[0].Spalte1 = "Boden";
            sonstige.Details[0].Spalte3 = "Verdichtung";

            // Saves through the data transformer and builds a second model from that output; apart
            // from ExportId, the assertions read only the loaded copy.
            var loaded = TestSupport.SpeichernUndLaden<UmweltModel>(new UmweltDataTransformer(controller), model);

            Assert.Equal(model.ExportId, loaded.ExportId);
            Assert.Equal("Ausbau der Kläranlage", loaded.AllgemeineDaten.Vorhabensbezeichnung);
            Assert.Equal(2024, loaded.AllgemeineDaten.LaufendesFinanzjahr);
            var energie = Seite(loaded, 4).SubPages[0];
            Assert.True(((TextMultipleSelectionQuestionTextTop)energie.GetQuestion("Energie_Mfa")).PossibleAnswers[0].IsSelected);
            Assert.True(energie.GetQuestion("Sab_Energie").IsEnabled);
            Assert.Equal("Mehr Strom für Pumpen", energie.GetQuestion("Energie_Erlaeuterung_Txt").Value);
            // Assert.Single shows that loading neither drops the row nor adds a preset row beside
            // it.
            var zeile = Assert.Single(((FlexibleTable_DdlIntText)energie.GetQuestion("Sab_Energie")).Details);
            Assert.Equal(1200, zeile.Spalte2);
            Assert.Equal("Schätzung der Netzbetreiber", zeile.Spalte3);
            Assert.Equal("Lärm beim Bau", Seite(loaded, 5).GetQuestion("Sonstige_Txt").Value);
            var sonstigeZeile = Assert.Single(((FlexibleTable_DdlDdlText)Seite(loaded, 5).GetQuestion("Sab_Sonstige")).Details);
            Assert.Equal(new[] { "Boden", "", "Verdichtung" }, new[] { sonstigeZeile.Spalte1, sonstigeZeile.Spalte2, sonstigeZeile.Spalte3 });
        }

        [Fact]
        public void RenderingGivesADocxHoldingTheAnswers()
        {
            // As in a loaded module: a significant answer enables the Vorblatt text.
            model.ActivateModelPropertyChangedEventHandler();
            // Here the energy page is enabled through this answer, not by setting IsEnabled by
            // hand as in the round-trip test, and BeantworteEnergie follows it.
            Setze(4, "Energie_Wes", Resources.Energie_Wes_Option_2_Text);
            BeantworteEnergie();
            // Option 1 of Wasser_Wes, together with the Wasser_Txt answer, yields the fixed
            // sentence about no significant effects on waters asserted below.
            Setze(2, "Wasser_Wes", Resources.Wasser_Wes_Option_1_Text);
            ((TextQuestionTextTop)Seite(model, 2).GetQuestion("Wasser_Txt")).Answer = "Kein Einfluss auf Gewässer";

            var absaetze = RenderDocx();

            Assert.Equal("Auswirkungen auf die Umwelt", absaetze[0]);
            Assert.Contains("Das Vorhaben hat keine wesentlichen Auswirkungen auf Seen, Fließgewässer oder das Grundwasser.", absaetze);
            Assert.Contains("Kein Einfluss auf Gewässer", absaetze);
            Assert.Contains("Mehr Strom für Pumpen", absaetze);
            // The table row renders as one paragraph holding its label, the amount 1200 printed as
            // 1.200 and its source.
            Assert.Contains(absaetze, a => a.Contains("Zunahme des Energieverbrauchs") && a.Contains("1.200") && a.Contains("Schätzung der Netzbetreiber"));

            ((TextQuestionTextTop)Seite(model, 6).GetQuestion("Vorblatt_Txt")).Answer = "Die Kläranlage braucht mehr Strom.";
            Assert.Contains(TestSupport.AngabenZurWesentlichkeit(model), a => a.Contains("Umwelt") && a.Contains("Wasser") && a.Contains("Auswirkungen auf Menge und Qualität des Grundwassers"));
            Assert.Contains("Die Kläranlage braucht mehr Strom.", TestSupport.Vorblatt(model));
        }

        [Fact]
        public void AnEnergyAmountIsPrintedWhenItsSourceIsEmpty()
        {
            Setze(4, "Energie_Wes", Resources.Energie_Wes_Option_2_Text);
            BeantworteEnergie();
            ((FlexibleTable_DdlIntText)Seite(model, 4).SubPages[0].GetQuestion("Sab_Energie")).Details[0].Spalte1 = "";

            // Spalte1 is cleared after the row is filled; amount and source must still be printed,
            // so an empty first column does not hide the row.
            Assert.Contains(RenderDocx(), a => a.Contains("1.200") && a.Contains("Schätzung der Netzbetreiber"));
        }

        [Fact]
        public void AnEmptyExplanationIsLeftOutAndAnUnansweredModuleRendersNothing()
        {
            // With nothing answered the module contributes no paragraph at all, not even its
            // heading.
            Assert.Empty(RenderDocx());

            Setze(2, "Wasser_Wes", Resources.Wasser_Wes_Option_1_Text);
            // A screening answer without its explanation text still renders nothing.
            Assert.Empty(RenderDocx());

            ((TextQuestionTextTop)Seite(model, 5).GetQuestion("Sonstige_Txt")).Answer = "Lärm";
            // One answered text brings in the whole block: module heading, an empty paragraph,
            // section heading and the text; the water section, whose explanation is empty, stays
            // out.
            Assert.Equal(new[] { "Auswirkungen auf die Umwelt", "", "Sonstige wesentliche Umweltauswirkungen", "Lärm" }, RenderDocx());
        }

        [Fact]
        public void AFlexibleTableRowIsAddedAndRemovedAndAnEmptyTableIsDefault()
        {
            // Each flexible table starts with one row, Details[0]; AddElement appends another and
            // returns it.
            var tabelle = (FlexibleTable_TextIntText)Seite(model, 4).SubPages[0].GetQuestion("Sab_gef_Abfall");
            var erste = tabelle.Details[0];
            var zweite = (TextIntTextDetailAnswer)tabelle.AddElement();
            zweite.Spalte1 = "Altöl";

            Assert.Equal(2, tabelle.Details.Count);
            Assert.False(tabelle.HasDefaultValue);
            // DeleteElement returns the index the row had, 0 for the first row; a row no longer in
            // the table gives -1.
            Assert.Equal(0, tabelle.DeleteElement(erste));
            Assert.Equal(-1, tabelle.DeleteElement(erste));
            Assert.Same(zweite, Assert.Single(tabelle.Details));
            Assert.Equal(0, tabelle.DeleteElement(zweite));
            // Removing the last row brings the table back to its default value.
            Assert.True(tabelle.HasDefaultValue);
        }

        [Fact]
        public void ARowAddedAndLeftWithItsPresetDropDownsKeepsAFilledTableConsistent()
        {
            // In each table the first row gets some values and a new row is added and left alone,
            // so its drop-downs keep their presets; IsConsistent must hold for all three column
            // layouts.
            var gewaesser = (FlexibleTable_DdlTextDdlText)Seite(model, 2).SubPages[0].GetQuestion("Sab_Gewaesser");
            gewaesser.Details[0].Spalte2 = "Kläranlage Nord";
            gewaesser.Details[0].Spalte3 = gewaesser.Spalte3PossibleValues[0];
            gewaesser.AddElement();
            var luft = (FlexibleTable_DdlDdlDdlText)Seite(model, 1).SubPages[0].GetQuestion("Sab_Luft");
            luft.Details[0].Spalte3 = luft.Spalte3PossibleValues[0];
            luft.AddElement();
            var energie = (FlexibleTable_DdlIntText)Seite(model, 4).SubPages[0].GetQuestion("Sab_Energie");
            energie.Details[0].Spalte2 = 1200;
            energie.AddElement();

            Assert.True(gewaesser.IsConsistent);
            Assert.True(luft.IsConsistent);
            Assert.True(energie.IsConsistent);
        }

        // The controller finds its model type by scanning the module's exported types, which loads
        // its WPF views; under Mono only the model is created directly.
        private class Steuerung : UmweltController, IWfaModuleController
        {
            IWfaModuleModel IWfaModuleController.CreateIWfaModuleModelInstance()
            {
                return new UmweltModel();
            }
        }
    }
}
