/*
 * Tests for the Gleichstellung module. Each test creates a model through a test controller and
 * hands it the screening answers as base data. It then fills answers and checks the results in one
 * of several places: after a save and load through GleichstellungDataTransformer, in the text of
 * the rendered docx, in which criteria and pages are enabled, in change notifications, or in the
 * save state. NeuesModul gives a fresh model and BeantwortetesModul a filled one, while
 * SpeichernUndLaden and Docx are the two ways results are read back. Steuerung returns the
 * module's model directly when asked to create one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Models;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Modules.Gleichstellung.Controller;
using Lanvarex.Wfa.Modules.Gleichstellung.Data;
using Lanvarex.Wfa.Modules.Gleichstellung.Models;
using Lanvarex.Wfa.Modules.Gleichstellung.Models.Questionnaire;
using Lanvarex.Wfa.RenderDocx;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Xunit;

namespace Lanvarex.Wfa.Tests
{
    public class GleichstellungTests : DeAtKultur
    {
        /// <summary>
        /// One controller per test instance: NeuesModul passes it to the model factory, and
        /// SpeichernUndLaden passes it to the data transformer.
        /// </summary>
        private readonly Steuerung controller;

        public GleichstellungTests()
        {
            TestSupport.Dienste();
            controller = new Steuerung();
        }

        /// <summary>
        /// A new module as the module service sets it up, with the base module's answers to the
        /// screening questions handed on as base data.
        /// </summary>
        private GleichstellungModel NeuesModul(string natuerlichePersonen = "True")
        {
            var model = TestSupport.NeuesModell<GleichstellungModel>(controller);
            model.ActivateModelPropertyChangedEventHandler();
            // A new ExportId is set so the round-trip test can check that the id survives saving
            // and loading.
            model.ExportId = Guid.NewGuid();
            var payload = new BaseDataChangedEventPayload();
            payload.BaseDataAnswers.Add("Abschaetzung_ModulFinanz", new BaseDataAnswer { Text = "True" });
            // natuerlichePersonen is passed as text; "False" disables the criteria that need
            // natural persons, as the test for that case checks.
            payload.BaseDataAnswers.Add("Abschaetzung_NatuerlichePersonen", new BaseDataAnswer { Text = natuerlichePersonen });
            payload.BaseDataAnswers.Add("Abschaetzung_Arbeitnehmer", new BaseDataAnswer { Text = "True" });
            payload.BaseDataAnswers.Add("Abschaetzung_ModulGleichstellung2", new BaseDataAnswer { Text = "True" });
            model.HandleBaseDataChanged(payload);
            return model;
        }

        /// <summary>
        /// Marks a criterion as essential by answering its first child, which the tests expect to
        /// enable the pages tied to that criterion.
        /// </summary>
        private static void Wesentlich(GleichstellungModel model, string id)
        {
            ((EssentialCriterionSelectionQuestion)model.WesentlichkeitsKriterien[id].Children[0]).Answer = "wesentliche Auswirkungen";
        }

        /// <summary>
        /// Incomes of a sector, a school type and the unpaid work of carers, each with its text.
        /// </summary>
        private GleichstellungModel BeantwortetesModul()
        {
            var model = NeuesModul();
            model.AllgemeineDaten.Vorhabensbezeichnung = "Pflegereform";
            model.AllgemeineDaten.LaufendesFinanzjahr = 2024;

            Wesentlich(model, "WES_BildungErwerbEinkommen");
            ((YesNoUnknownQuestion)model.Einkommen.GetQuestion("EIN_Entscheidung")).Answer = true;
            // The first income row: 2400 and 3000 as current incomes, with the expected amounts
            // and difference kept as text.
            var einkommen = model.Einkommen.EinkommenVerteilung.Answer[0];
            einkommen.DisplayName = "Pflegedienste";
            einkommen.EinkommenFrauenDerzeit = 2400;
            einkommen.EinkommenMaennerDerzeit = 3000;
            einkommen.EinkommenFrauenErwartet = "2600";
            einkommen.EinkommenMaennerErwartet = "3000";
            einkommen.EinkommenDifferenzErwartet = "87";
            ((TextQuestion)model.Einkommen.GetQuestion("EIN_Text")).Answer = "Die Löhne in der Pflege steigen";
            ((YesNoUnknownQuestion)model.Bildung.GetQuestion("BI_Entscheidung")).Answer = true;
            ((TextQuestion)model.Bildung.GetQuestion("BI_Schultyp")).Answer = "Mehr Plätze an Pflegeschulen";
            // One school type with 120 new starts and 90 graduations, which renders as two table
            // rows.
            var schule = model.Bildung.Schultypen.Details[0];
            schule.Bezeichnung = "Gesundheits- und Krankenpflegeschule";
            schule.Abschluss = "Diplom";
            schule.NeuanfaengeAnzahl = 120;
            schule.AbschluesseAnzahl = 90;

            Wesentlich(model, "WES_UnbezahlteArbeit");
            model.Arbeit.ArbeitVerteilungErlaeuterung.Answer = "Angehörige pflegen weniger";
            // Picks the second entry of the range list before the first detail row is filled.
            model.Arbeit.ArbeitVerteilung.Bereich = model.Arbeit.ArbeitVerteilung.AuswahlWerteBereich[1];
            var arbeit = model.Arbeit.ArbeitVerteilung.Details[0];
            arbeit.Bereich = "Pflegende Angehörige";
            // 300 women and 100 men, which after loading give a total of 400 and 75% women.
            arbeit.FrauenAnzahl = 300;
            arbeit.MaennerAnzahl = 100;
            arbeit.Quelle = "Pflegebericht";

            ((EssentialCriterionSelectionQuestion)model.WesentlichkeitsKriterien["WES_Gesundheit"].Children[0]).Answer = "keine wesentlichen Auswirkungen";
            return model;
        }

        private GleichstellungModel SpeichernUndLaden(GleichstellungModel model)
        {
            // Saves through GleichstellungDataTransformer and loads into another model, so the
            // assertions read only what survived the XML.
            return TestSupport.SpeichernUndLaden<GleichstellungModel>(new GleichstellungDataTransformer(controller), model, true);
        }

        private static string[] Docx(GleichstellungModel model)
        {
            // Renders the first part of the final document and flattens its text into one array.
            // Table rows arrive as their cells joined by "|".
            return TestSupport.Docx(model.GetDocumentParts(RenderDocxCategory.FinalDocument)[0]).SelectMany(t => t).ToArray();
        }

        [Fact]
        public void AnswersGoThroughTheDataTransformerToXmlAndBackEqual()
        {
            var model = BeantwortetesModul();

            var loaded = SpeichernUndLaden(model);

            Assert.Equal(model.ExportId, loaded.ExportId);
            Assert.Equal("Pflegereform", loaded.AllgemeineDaten.Vorhabensbezeichnung);
            Assert.Equal(2024, loaded.AllgemeineDaten.LaufendesFinanzjahr);
            Assert.True(loaded.WesentlichkeitsKriterien["WES_BildungErwerbEinkommen"].IsWesentlich);
            Assert.True(loaded.Einkommen.IsEnabled);
            var einkommen = Assert.Single(loaded.Einkommen.EinkommenVerteilung.Answer);
            Assert.Equal("Pflegedienste", einkommen.DisplayName);
            // Whole numbers come back as long, while the expected incomes stay strings.
            Assert.Equal(new object[] { 2400L, 3000L, "2600", "3000", "87" },
                new object[] { einkommen.EinkommenFrauenDerzeit, einkommen.EinkommenMaennerDerzeit, einkommen.EinkommenFrauenErwartet, einkommen.EinkommenMaennerErwartet, einkommen.EinkommenDifferenzErwartet });
            Assert.Equal("Die Löhne in der Pflege steigen", loaded.Einkommen.GetQuestion("EIN_Text").Value);
            Assert.Equal("Mehr Plätze an Pflegeschulen", loaded.Bildung.GetQuestion("BI_Schultyp").Value);
            var schule = loaded.Bildung.Schultypen.Details.Last();
            Assert.Equal(new object[] { "Gesundheits- und Krankenpflegeschule", "Diplom", 120L, 90L },
                new object[] { schule.Bezeichnung, schule.Abschluss, schule.NeuanfaengeAnzahl, schule.AbschluesseAnzahl });
            Assert.True(loaded.WesentlichkeitsKriterien["WES_UnbezahlteArbeit"].IsWesentlich);
            Assert.Equal("Angehörige pflegen weniger", loaded.Arbeit.ArbeitVerteilungErlaeuterung.Value);
            var arbeit = loaded.Arbeit.ArbeitVerteilung.Details.Last();
            // GesamtAnzahl 300 + 100 = 400 and FrauenProzent 300 / 400 = 75 are derived values and
            // must match after loading.
            Assert.Equal(new object[] { "Pflegende Angehörige", 300L, 100L, 400L, 75L, "Pflegebericht" },
                new object[] { arbeit.Bereich, arbeit.FrauenAnzahl, arbeit.MaennerAnzahl, arbeit.GesamtAnzahl, arbeit.FrauenProzent, arbeit.Quelle });
        }

        [Fact]
        public void RenderingGivesADocxWhoseTablesShowTheRowsAndTheWesentlichkeitListsTheCriterion()
        {
            var model = BeantwortetesModul();
            var text = Docx(model);

            // The heading comes first, and the school type gives one row for the 120 starts and
            // another for the 90 graduations.
            Assert.Equal("Auswirkungen auf die Gleichstellung von Frauen und Männern", text[0]);
            Assert.Contains("Mehr Plätze an Pflegeschulen", text);
            Assert.Contains("Gesundheits- und Krankenpflegeschule|Diplom|120|0|0", text);
            Assert.Contains("Gesundheits- und Krankenpflegeschule|Diplom|90|0|0", text);
            // Current incomes print with a thousands separator (2.400), expected ones exactly as
            // typed, and 80 is 2400 / 3000 as a percent.
            Assert.Contains(text, t => t.StartsWith("Pflegedienste|---|2.400|2600|3.000|3000|80|87"));
            Assert.Contains("Die Löhne in der Pflege steigen", text);
            Assert.Contains("Angehörige pflegen weniger", text);
            Assert.Contains("Tätigkeit|Gesamt|Frauen|Männer|Quelle/Erläuterung", text);
            // The total of 400 comes first, then 300 women at 75% and 100 men at 25%.
            Assert.Contains("Pflegende Angehörige|400|300|75|100|25|Pflegebericht", text);

            // The Wesentlichkeit details must hold a line for the health criterion, and text
            // entered on the Vorblatt must appear in its rendering.
            Assert.Contains(TestSupport.AngabenZurWesentlichkeit(model), t => t.Contains("Gleichstellung von Frauen und Männern | Körperliche und seelische Gesundheit | Mindestens 1 000 Betroffene"));
            ((TextQuestionTextTop)model.Data.Children.OfType<WfaModuleBase.Models.Pages.Vorblatt>().Single().GetQuestion("Vorblatt_Txt")).Answer = "Pflege wird gerechter verteilt";
            Assert.Contains("Pflege wird gerechter verteilt", TestSupport.Vorblatt(model));
        }

        [Fact]
        public void EmptyRowsAndBlankAnswersAreLeftOutAndAnUnansweredModuleRendersNothing()
        {
            var model = NeuesModul();
            // A new module with nothing answered renders no text at all.
            Assert.Empty(Docx(model));

            Wesentlich(model, "WES_UnbezahlteArbeit");
            // A blank explanation and an added but empty row are both left out, so only the row
            // with a Bereich appears, its counts shown as zeros.
            model.Arbeit.ArbeitVerteilungErlaeuterung.Answer = "   ";
            model.Arbeit.ArbeitVerteilung.AddElement();
            ((ArbeitVerteilungDetailAnswer)model.Arbeit.ArbeitVerteilung.AddElement()).Bereich = "Kinderbetreuung";

            // Empty strings from the rendering are filtered out before comparing.
            Assert.Equal(new[] { "Auswirkungen auf die Gleichstellung von Frauen und Männern", "Verteilung der unbezahlten Arbeit auf Frauen und Männer", "Bereich|Gesamt|Frauen|Männer|Quelle/Erläuterung", "|Anzahl|Anzahl|%|Anzahl|%|", "Kinderbetreuung|0|0|0|0|0|" },
                Docx(model).Where(t => t != ""));
        }

        [Fact]
        public void ATableRowIsAddedAndRemovedAndAnEmptyTableIsDefault()
        {
            var tabelle = NeuesModul().Arbeit.ArbeitVerteilung;
            var erste = tabelle.Details[0];
            // Starting from the one default row, adding a row makes two rows and clears
            // HasDefaultValue.
            var zeile = (ArbeitVerteilungDetailAnswer)tabelle.AddElement();
            zeile.Bereich = "Hausarbeit";

            Assert.Equal(2, tabelle.Details.Count);
            Assert.False(tabelle.HasDefaultValue);
            // DeleteElement returns the removed row's index, 1, and returns -1 once the row is
            // gone. The original row stays, and the table counts as default again.
            Assert.Equal(1, tabelle.DeleteElement(zeile));
            Assert.Equal(-1, tabelle.DeleteElement(zeile));
            Assert.Same(erste, Assert.Single(tabelle.Details));
            Assert.True(tabelle.HasDefaultValue);
        }

        [Fact]
        public void TheAveragesOfATaxRowAreRoundedNotCutOff()
        {
            // 2000000 / 3000 = 666.67, rounded to 667, and the overall average 4000000 / 6000 is
            // also 667.
            var zeile = new SteuerAusnahmenAnswer { FrauenAnzahl = 3000, FrauenSumme = 2000000, MaennerAnzahl = 3000, MaennerSumme = 2000000 };

            Assert.Equal(new[] { 667L, 667L, 667L }, new[] { zeile.FrauenSchnitt, zeile.MaennerSchnitt, zeile.GesamtSchnitt });
        }

        [Fact]
        public void WithoutNaturalPersonsOnlyTheFinanceCriteriaAreEnabledRenderedAndSaved()
        {
            // With NatuerlichePersonen answered "False", WES_DirekteLeistungen is the only one of
            // the three checked criteria that stays enabled.
            var model = NeuesModul("False");

            Assert.True(model.WesentlichkeitsKriterien["WES_DirekteLeistungen"].IsEnabled);
            Assert.False(model.WesentlichkeitsKriterien["WES_BildungErwerbEinkommen"].IsEnabled);
            Assert.False(model.WesentlichkeitsKriterien["WES_UnbezahlteArbeit"].IsEnabled);

            // Answers entered on a disabled criterion's page are neither rendered nor kept after
            // saving and loading.
            Wesentlich(model, "WES_UnbezahlteArbeit");
            model.Arbeit.ArbeitVerteilungErlaeuterung.Answer = "Angehörige pflegen weniger";
            Assert.DoesNotContain("Angehörige pflegen weniger", Docx(model));
            Assert.Null(SpeichernUndLaden(model).Arbeit.ArbeitVerteilungErlaeuterung.Answer);
        }

        [Fact]
        public void ASourceHeadingWithAnAmpersandIsPrintedAboveTheTargetGroups()
        {
            var model = NeuesModul();
            Wesentlich(model, "WES_DirekteLeistungen");
            ((YesNoUnknownQuestion)model.NatuerlichePersonen.GetQuestion("NP_Entscheidung")).Answer = true;
            var zielgruppen = model.NatuerlichePersonen.Zielgruppen;
            // The ampersand must print as a plain & in the heading cell.
            zielgruppen.Quelle = "Quelle & Erläuterung";
            zielgruppen.Details[0].Bereich = "Pflegegeldbezieher/innen";
            zielgruppen.Details[0].FrauenAnzahl = 300;

            Assert.Contains("Zielgruppe|Gesamt|Frauen|Männer|Quelle & Erläuterung", Docx(model));
        }

        [Fact]
        public void TheEmploymentSumsAreAnnouncedWithTheNewTotalAlsoForTheFirstRow()
        {
            var tabelle = NeuesModul().Erwerbstaetigkeit.Unselbstaendige;
            var angekuendigt = new List<long>();
            // Collects the total each time SummeGesamtAnzahl is announced; after 30 women and 20
            // men, the last announcement must be 50.
            tabelle.PropertyChanged += (s, e) => { if (e.PropertyName == "SummeGesamtAnzahl") angekuendigt.Add(tabelle.SummeGesamtAnzahl); };

            tabelle.Answer[0].FrauenAnzahl = 30;
            tabelle.Answer[0].MaennerAnzahl = 20;

            Assert.Equal(50, angekuendigt.LastOrDefault());
        }

        [Fact]
        public void AnEditInTheFirstRowOfANewTableMarksTheModuleUnsaved()
        {
            var model = NeuesModul();
            var aenderungen = new Action[]
            {
                () => model.Prozesse.Beteiligung.Answer[0].InstitutionGremiumPosition = "Aufsichtsrat",
                () => model.JuristischePersonen.DurchschnittsEinkommen.Answer[0].DisplayName = "Pflegedienste",
                () => model.Einkommen.EinkommenVerteilung.Answer[0].EinkommenFrauenDerzeit = 2400,
                () => model.Steuer.Ausnahmen.Answer[0].FrauenAnzahl = 300,
            };

            // Each edit starts from Saved, so every table's first row is checked on its own.
            Assert.All(aenderungen, aenderung =>
            {
                model.SaveState = SaveState.Saved;
                aenderung();
                Assert.Equal(SaveState.Unsaved, model.SaveState);
            });
        }

        [Fact]
        public void AnAnswerSetDirectlyChecksOnlyItsOption()
        {
            var entscheidung = (YesYesOtherNoUnknownQuestion)NeuesModul().Erwerbstaetigkeit.GetQuestion("ER_Entscheidung");
            // Yes is checked through its property, then the answer is set to the No text, after
            // which only No may stay checked.
            entscheidung.YesIsChecked = true;

            entscheidung.Answer = entscheidung.NoButtonText;

            Assert.Equal(new bool?[] { false, false, true }, new[] { entscheidung.YesIsChecked, entscheidung.YesOtherIsChecked, entscheidung.NoIsChecked });
        }

        [Fact]
        public void WithoutAnAnswerToTheTaxDecisionTheExceptionsAreDisabledLikeTheRest()
        {
            var steuer = NeuesModul().Steuer;
            // After Yes, and then an exceptions answer of yes followed by no, Ausnahmen is still
            // enabled.
            steuer.SteuerEntscheidung.Answer = true;
            steuer.AusnahmebestimmungenVorhanden.Answer = true;
            steuer.AusnahmebestimmungenVorhanden.Answer = false;
            Assert.True(steuer.Ausnahmen.IsEnabled);

            // Clearing the decision to null disables every child but the first.
            steuer.SteuerEntscheidung.Answer = null;

            Assert.All(steuer.Children.Skip(1), c => Assert.False(c.IsEnabled));
        }

        // Under Mono the controller can't list its assembly's types (they include the WPF views),
        // so it hands out the module's model directly.
        private class Steuerung : GleichstellungController, IWfaModuleController
        {
            /// <summary>
            /// Being an explicit implementation, this model is returned only for calls made through
            /// IWfaModuleController.
            /// </summary>
            IWfaModuleModel IWfaModuleController.CreateIWfaModuleModelInstance()
            {
                return new GleichstellungModel();
            }
        }
    }
}
