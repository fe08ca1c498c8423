/*
 * Tests the social module together with the macroeconomics module of the same project. It reuses
 * MakrooekonomieTests.Projekt for the module service, the base module and the Geladen list. A
 * model becomes visible to the other module only once a test adds it to that list.
 * BeantworteterSoziales builds a model whose Europe 2020 microsimulation is answered. The tests
 * round-trip it through XML and render it with the labour market taken from a loaded Makro model.
 * They also check the Europe 2020 table layout, that MakroArbeitsmarktExists follows the loaded
 * list, that hidden screening answers follow Basis, and that an import with a non-integer figure
 * is refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Models;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Modules.Soziales.Data;
using Lanvarex.Wfa.Modules.Soziales.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.Events;
using Xunit;
using Projekt = Lanvarex.Wfa.Tests.MakrooekonomieTests.Projekt;
using Attrappe = Lanvarex.Wfa.Tests.TestSupport.Attrappe;

namespace Lanvarex.Wfa.Tests
{
    public class SozialesTests : IDisposable
    {
        /// <summary>
        /// One Projekt per test, released in Dispose, so the Geladen list starts empty in every
        /// test.
        /// </summary>
        private readonly Projekt projekt = new Projekt();
        // Under Mono the controller can't list its assembly's types (they include the WPF views), so
        // it hands out the module's model directly.
        private readonly IWfaModuleController controller = Attrappe.Von<IWfaModuleController>((methode, args) => new SozialesModel());

        public void Dispose()
        {
            projekt.Dispose();
        }

        /// <summary>
        /// Single throws unless the model has exactly one Europa2020 page. The microsimulation is
        /// that page's first subpage.
        /// </summary>
        private static Page Mikrosimulation(SozialesModel model)
        {
            return ((Page)model.Data).SubPages.OfType<Europa2020>().Single().SubPages[0];
        }

        /// <summary>
        /// The Europe 2020 target group is assessed with the microsimulation: 1200 people (700
        /// women, 500 men) see their income change, 42 men of the whole population less income.
        /// </summary>
        private SozialesModel BeantworteterSoziales()
        {
            var model = TestSupport.NeuesModell<SozialesModel>(controller);
            model.BaseModule = projekt.Basis;
            model.ExportId = Guid.NewGuid();
            ((WfaModuleChoiceQuestion)model.AllgemeineDaten.GetQuestion("Abschaetzung_EU2020Sozialzielgruppe")).Answer = true;
            // The screening answer is set before base data are initialized without a Basis and
            // before the handler is activated. The page questions are answered only after both
            // steps.
            model.InitializeBaseData(null);
            model.ActivateModelPropertyChangedEventHandler();
            var wesentlich = (EssentialCriterionSelectionQuestion)((Page)model.Data).SubPages.OfType<Europa2020>().Single().GetQuestion("Europa2020_Wes");
            wesentlich.Answer = wesentlich.PossibleAnswers[2];
            var simulation = Mikrosimulation(model);
            ((YesNoUnknownQuestion)simulation.GetQuestion("Mikrosimulation_YesNo")).Answer = true;
            ((IntegerQuestion)simulation.GetQuestion("ArmutsgefaehrdetAenderungGesamt")).Answer = 1200;
            ((IntegerQuestion)simulation.GetQuestion("ArmutsgefaehrdetAenderungFrauen")).Answer = 700;
            ((IntegerQuestion)simulation.GetQuestion("ArmutsgefaehrdetAenderungMaenner")).Answer = 500;
            ((IntegerQuestion)simulation.GetQuestion("GesamtbevoelkerungVerringerungMaenner")).Answer = 42;
            ((TextQuestion)simulation.GetQuestion("ArmutsgefaehrdeteText")).Answer = "Weniger Haushalte unter der Schwelle";
            return model;
        }

        [Fact]
        public void AnswersGoThroughTheDataTransformerToXmlAndBackEqual()
        {
            var model = BeantworteterSoziales();

            // Writes the model to XML and loads it into a new SozialesModel with the same
            // controller.
            var loaded = TestSupport.SpeichernUndLaden<SozialesModel>(new SozialesDataTransformer(controller), model);

            Assert.Equal(model.ExportId, loaded.ExportId);
            var simulation = Mikrosimulation(loaded);
            Assert.True(simulation.IsEnabled);
            // Question values are compared as strings, so a yes answer reads "True".
            Assert.Equal("True", simulation.GetQuestion("Mikrosimulation_YesNo").Value);
            // The four integers are read through their string values, in the order of the ID
            // array.
            Assert.Equal(new[] { "1200", "700", "500", "42" }, new[] { "ArmutsgefaehrdetAenderungGesamt", "ArmutsgefaehrdetAenderungFrauen", "ArmutsgefaehrdetAenderungMaenner", "GesamtbevoelkerungVerringerungMaenner" }.Select(id => simulation.GetQuestion(id).Value));
            Assert.Equal("Weniger Haushalte unter der Schwelle", simulation.GetQuestion("ArmutsgefaehrdeteText").Value);
        }

        [Fact]
        public void RenderingTakesTheLabourMarketFromTheMakrooekonomieModuleOfTheSameProject()
        {
            var model = BeantworteterSoziales();
            var behinderte = ((Page)model.Data).SubPages.OfType<Behinderte>().Single();
            var wesentlich = (EssentialCriterionSelectionQuestion)behinderte.GetQuestion("Behinderte_Wes");
            // Index 1 is the answer the rendered section treats as keine wesentlichen
            // Auswirkungen.
            wesentlich.Answer = wesentlich.PossibleAnswers[1];
            ((TextQuestion)behinderte.GetQuestion("Behinderte_Txt")).Answer = "Die Pflichtstellen bleiben unverändert";
            var makro = projekt.BeantworteterMakro();
            ((TextQuestion)makro.Arbeitsmarkt.GetQuestion("AM_AnzahlAuslaenderText")).Answer = "Kaum Zuzug von Arbeitskräften";
            // Both models go into the loaded list the module service hands out, which is how the
            // Soziales rendering reaches the Makro data.
            projekt.Geladen.Add(model);
            projekt.Geladen.Add(makro);

            var text = TestSupport.Docx(model.GetDocumentParts(RenderDocxCategory.FinalDocument)[0]).SelectMany(t => t).ToList();

            Assert.Contains("Weniger Haushalte unter der Schwelle", text);
            Assert.Contains("Auswirkungen auf den Arbeitsmarkt", text);
            // The same women's row as in the Makro document, here produced inside the Soziales
            // document.
            Assert.Contains("Frauen|34|101|67|0|0", text);
            Assert.Contains("Auswirkungen auf die Anzahl der ausländischen Arbeitskräfte", text);
            // Keine wesentlichen Auswirkungen: the section's short block and a row of the Angaben
            // zur Wesentlichkeit.
            Assert.Contains("Die Pflichtstellen bleiben unverändert", text);
            Assert.Contains(TestSupport.AngabenZurWesentlichkeit(model), z => z.Contains("Soziales | Gesellschaftliche Teilhabe von Menschen mit Behinderung"));
            // With Soziales loaded for the same project, Makrooekonomie leaves its labour market
            // chapter to it.
            var makroText = TestSupport.Docx(makro.GetDocumentParts(RenderDocxCategory.FinalDocument)[0]).SelectMany(t => t).ToList();
            // The same Makro model rendered now lacks both its labour market heading and the
            // women's row.
            Assert.DoesNotContain("Auswirkungen auf den Arbeitsmarkt via Objekt Modell", makroText);
            Assert.DoesNotContain("Frauen|34|101|67|0|0", makroText);
            // The stand-in base module has no Vorhabensart; without a base module the Vorblatt is shown.
            model.BaseModule = null;
            ((TextQuestionTextTop)((Page)model.Data).SubPages.OfType<WfaModuleBase.Models.Pages.Vorblatt>().Single().GetQuestion("Vorblatt_Txt")).Answer = "Weniger Armut";
            Assert.Contains("Weniger Armut", TestSupport.Vorblatt(model));
        }

        [Fact]
        public void TheEuropa2020TableShowsEachFigureInItsGroupAndAZeroForEachMissingOne()
        {
            var model = BeantworteterSoziales();
            projekt.Geladen.Add(model);
            projekt.Geladen.Add(projekt.BeantworteterMakro());

            // Picks the one table whose first line ends with the Europa 2020 heading text; Single
            // fails if there are none or several.
            var tabelle = TestSupport.Docx(model.GetDocumentParts(RenderDocxCategory.FinalDocument)[0]).Single(t => t[0].EndsWith("Zahl der Personen mit einer"));

            // The table has nine lines; Skip(1) drops each line's label cell and leaves nine
            // figure columns.
            Assert.Equal(9, tabelle.Length);
            // The first three figures are the total, women and men with a change in income. 1200
            // is shown as 1.200 with the culture's thousands separator, and each unanswered figure
            // appears as 0.
            Assert.Equal(new[] { "1.200", "700", "500", "0", "0", "0", "0", "0", "0" }, tabelle[3].Split('|').Skip(1));
            // The 42 men of the whole population with less income stand in the last column of
            // their own line.
            Assert.Equal(new[] { "0", "0", "0", "0", "0", "0", "0", "0", "42" }, tabelle[8].Split('|').Skip(1));
        }

        [Fact]
        public void TheEuropa2020TableHoldsOnlyElementsThatWordKnowsAtTheirPlace()
        {
            var model = BeantworteterSoziales();
            projekt.Geladen.Add(model);
            projekt.Geladen.Add(projekt.BeantworteterMakro());

            var tabelle = model.GetDocumentParts(RenderDocxCategory.FinalDocument)[0].OfType<Table>().Single(t => t.InnerText.Contains("Zahl der Personen mit einer"));

            // An OpenXmlUnknownElement stands for XML the SDK cannot map to a known type at its
            // place, so none may appear in the table.
            Assert.Empty(tabelle.Descendants<OpenXmlUnknownElement>());
        }

        [Fact]
        public void LabourMarketDataCountsOnlyWhileTheMakrooekonomieModuleOfTheProjectIsLoaded()
        {
            var model = TestSupport.NeuesModell<SozialesModel>(controller);
            model.BaseModule = projekt.Basis;
            projekt.Geladen.Add(model);
            // The question is read before any Makro model is loaded.
            var frage = ((Page)model.Data).SubPages.OfType<Arbeitsbedingungen>().Single().GetQuestion("MakroArbeitsmarktExists");

            Assert.Equal("False", frage.Value);
            // With nothing answered, the model yields a single document part, and that part is
            // empty.
            Assert.Empty(Assert.Single(model.GetDocumentParts(RenderDocxCategory.FinalDocument)));

            projekt.Geladen.Add(projekt.BeantworteterMakro());
            // The same question object reads True once an answered Makro model is in the list,
            // without any call on the Soziales model in between.
            Assert.Equal("True", frage.Value);
        }

        [Fact]
        public void TheHiddenScreeningAnswersTakeTheAnswerOfBasis()
        {
            // A second model's AllgemeineDaten serves as the base data, with the employee
            // screening answered Nein.
            var basis = TestSupport.NeuesModell<SozialesModel>(controller).AllgemeineDaten;
            ((WfaModuleChoiceQuestion)basis.GetQuestion("Abschaetzung_Arbeitnehmer")).Answer = false;
            var model = TestSupport.NeuesModell<SozialesModel>(controller);
            model.BaseModule = projekt.Basis;
            // A file saved while the hidden answer was still Ja, loaded with Basis answering Nein.
            ((WfaModuleChoiceQuestion)model.AllgemeineDaten.GetQuestion("Abschaetzung_Arbeitnehmer")).Answer = true;

            // The hidden answer from Basis replaces the loaded Ja, and the Arbeitsbedingungen page
            // that depends on it is disabled.
            model.InitializeBaseData(basis);

            Assert.False(((Page)model.Data).SubPages.OfType<Arbeitsbedingungen>().Single().IsEnabled);
            Assert.Equal("False", model.AllgemeineDaten.GetQuestion("Abschaetzung_Arbeitnehmer").Value);

            // A base data change is handled directly on the model and updates the EU 2020
            // screening answer the same way.
            var payload = new BaseDataChangedEventPayload();
            payload.BaseDataAnswers.Add("Abschaetzung_EU2020Sozialzielgruppe", new BaseDataAnswer { Text = "False" });
            model.HandleBaseDataChanged(payload);
            Assert.Equal("False", model.AllgemeineDaten.GetQuestion("Abschaetzung_EU2020Sozialzielgruppe").Value);
        }

        [Fact]
        public void AnImportedFileWithAFigureThatIsNoWholeNumberChangesNoFigureAndIsReported()
        {
            var model = BeantworteterSoziales();
            var simulation = Mikrosimulation(model);
            var datei = new XmlDocument();
            // The first entry is a valid whole number for a known figure, while the second is not
            // a whole number. The test checks that the valid entry is not applied either.
            datei.LoadXml("<export><data><o><v>ArmutsgefaehrdetAenderungGesamt</v><w>1500</w></o><o><v>B011w</v><w>12,5</w></o></data></export>");
            var events = new EventAggregator();
            var meldungen = new List<Notification>();
            // Every call to the dialog service returns the prepared document. The event aggregator
            // passed to Dienste is the one notifications are published on.
            TestSupport.Dienste(events).Add(typeof(IDialogService), Attrappe.Von<IDialogService>((methode, args) => datei));
            events.GetEvent<NotificationEvent>().Subscribe(meldungen.Add);

            // Runs the import through the view model's command, which uses the dialog service
            // registered above.
            new Modules.Soziales.ViewModels.Mikrosimulation(simulation).ImportCommand.Execute();

            // The total keeps 1200 rather than taking the 1500 from the file.
            Assert.Equal("1200", simulation.GetQuestion("ArmutsgefaehrdetAenderungGesamt").Value);
            // Exactly one notification is raised, and its message is the module's resource text
            // for an unknown XML file.
            Assert.Equal(model.ResourceManager.GetString("Notification_UnknownXmlFile"), Assert.Single(meldungen).Message);
        }
    }
}
