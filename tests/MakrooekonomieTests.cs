/*
 * Tests the macroeconomics module from answers through XML, rendering and the computed effects.
 * Each test gets a fresh Projekt fixture, because xUnit builds a new instance of the class for
 * every test and calls Dispose after it. Projekt registers a module service over its Geladen list
 * and builds an answered model with private consumption of 10 and 20 Mio. Euro for 2015 and 2016.
 * The tests then check four things: the data transformer's XML round trip, the rows of the
 * rendered Word document, the yearly effects derived from multipliers and GDP, and the schema
 * validity of one demand table. A last test checks that loading refuses a DTD and XML of another
 * module.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Validation;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Modules.Makrooekonomie.Data;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models;
using Lanvarex.Wfa.Modules.Makrooekonomie.Rendering;
using Lanvarex.Wfa.RenderDocx;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Xunit;
using Attrappe = Lanvarex.Wfa.Tests.TestSupport.Attrappe;

namespace Lanvarex.Wfa.Tests
{
    public class MakrooekonomieTests : IDisposable
    {
        /// <summary>
        /// Created per test and released in Dispose, so models added to Geladen in one test never
        /// reach another.
        /// </summary>
        private readonly Projekt projekt = new Projekt();

        public void Dispose()
        {
            projekt.Dispose();
        }

        [Fact]
        public void AnswersGoThroughTheDataTransformerToXmlAndBackEqual()
        {
            var model = projekt.BeantworteterMakro();
            var transformer = new MakrooekonomieDataTransformer(projekt.Makro);

            // The model is written with a second transformer, then deserialized and converted back
            // with the first one. The cast holds because the Makro controller attrappe hands out a
            // MakrooekonomieModel for any call.
            var loaded = (MakrooekonomieModel)transformer.GetIWfaModuleModelFromXmlModel(transformer.Deserialize(TestSupport.ModulXml(new MakrooekonomieDataTransformer(projekt.Makro), model, true)));

            Assert.Equal(model.ExportId, loaded.ExportId);
            Assert.Equal(2015, loaded.AllgemeineDaten.LaufendesFinanzjahr);
            Assert.True(loaded.WesentlichkeitsKriterien["Nachfrage"].IsWesentlich);
            Assert.True(loaded.Konsum.IsPrivatRelevant);
            Assert.False(loaded.Konsum.IsOeffentlichRelevant);
            Assert.Equal("Höhere Pensionen stärken den Konsum", loaded.Konsum.GetQuestion("KON_PrivatText").Value);
            // AusmassPrivat holds five yearly values starting at Jahr0, which is 2015. Only Wert0
            // and Wert1 were answered, so the last three come back as 0.
            Assert.Equal(new[] { 10m, 20m, 0m, 0m, 0m }, loaded.Konsum.AusmassPrivat.Answer.Werte);
            Assert.Equal(2015, loaded.Konsum.AusmassPrivat.Answer.Jahr0);
            Assert.Equal("Die Effekte bleiben regional", loaded.GesamtwirtschaftlicheEffekte.GetQuestion("GE_Auswirkungen").Value);
            Assert.True(loaded.ArbeitsmarktExists);
        }

        [Fact]
        public void RenderingWritesTheAnswersAndTheComputedEffectsIntoTheDocument()
        {
            var model = projekt.BeantworteterMakro();
            ((EssentialCriterionSelectionQuestion)model.WesentlichkeitsKriterien["Angebot"].Children[0]).Answer = "keine wesentlichen Auswirkungen";

            // Renders the first part of the final document. TestSupport.Docx yields lines per
            // table, which SelectMany flattens into one list. A line joins its cells with "|", and
            // numbers use the decimal comma of the de-AT culture.
            var text = TestSupport.Docx(model.GetDocumentParts(RenderDocxCategory.FinalDocument)[0]).SelectMany(t => t).ToList();

            Assert.Contains("Höhere Pensionen stärken den Konsum", text);
            Assert.Contains("Konsum|Privat|10,0|20,0|0,0|0,0|0,0", text);
            Assert.Contains("Gesamtinduzierte Nachfrage|10,0|20,0|0,0|0,0|0,0", text);
            Assert.Contains("Die Effekte bleiben regional", text);
            Assert.Contains("Gesamtwirtschaftliche Effekte|2015|2016|2017|2018|2019", text);
            // Shown with one decimal: 10 × 0,55 = 5,5; 20 × 0,55 + 10 × 0,54 = 11 + 5,4 = 16,4; 20
            // × 0,54 = 10,8. These are the same values the effects test checks exactly.
            Assert.Contains("Wertschöpfung in Mio. Euro|5,5|16,4|10,8|0,0|0,0", text);
            // Each value is a percentage of the 2013 GDP of 322.878,2 with two decimals. For
            // example, 16,4 / 322.878,2 × 100 ≈ 0,00508, which is shown as 0,01, while 5,5 and
            // 10,8 round to 0,00.
            Assert.Contains("Wertschöpfung in % des BIP|0,00|0,01|0,00|0,00|0,00", text);
            Assert.Contains("Auswirkungen auf den Arbeitsmarkt via Objekt Modell", text);
            // Geladen is empty here, so no Soziales model claims the labour market chapter, and
            // the Makro document renders it itself.
            Assert.Contains("Frauen|34|101|67|0|0", text);
            // The supply side answered without significant effects is a row of the Angaben zur
            // Wesentlichkeit.
            Assert.Contains(TestSupport.AngabenZurWesentlichkeit(model), z => z.Contains("Gesamt- wirtschaft | Angebot und gesamtwirtschaftliche Rahmenbedingungen |"));
            // The stand-in base module has no Vorhabensart; without a base module the Vorblatt is shown.
            model.BaseModule = null;
            ((TextQuestionTextTop)model.Data.Children.OfType<WfaModuleBase.Models.Pages.Vorblatt>().Single().GetQuestion("Vorblatt_Txt")).Answer = "Der Konsum steigt leicht";
            Assert.Contains("Der Konsum steigt leicht", TestSupport.Vorblatt(model));
        }

        [Fact]
        public void EffectsPerYearComeFromTheMultipliersAndTheGdpOfTheLatestYearWithData()
        {
            // The effects are derived from the answered demand and are not set anywhere in the
            // helper.
            var effekte = projekt.BeantworteterMakro().GesamtwirtschaftlicheEffekte.Ausmass.Answer;

            // The value lists have multipliers only for 2013 (private consumption: 0.55, then 0.54
            // one year later): demand of a year keeps acting in the following years.
            Assert.Equal(10m * 0.55m, effekte.WertschoepfungWert0);
            // Year 1 adds its own demand at the first-year multiplier to year 0's demand at the
            // following-year multiplier: 11 + 5,4 = 16,4.
            Assert.Equal(20m * 0.55m + 10m * 0.54m, effekte.WertschoepfungWert1);
            Assert.Equal(20m * 0.54m, effekte.WertschoepfungWert2);
            // Demand exists only in years 0 and 1 and acts for one following year, so nothing
            // reaches year 3.
            Assert.Equal(0m, effekte.WertschoepfungWert3);
            // Employment follows the same lag pattern with 8,20 and 8,04: 20 × 8,20 + 10 × 8,04 =
            // 164 + 80,4 = 244,4.
            Assert.Equal(20m * 8.20m + 10m * 8.04m, effekte.BeschaeftigungWert1);
            // The share of the GDP takes the 2013 GDP, the latest year before 2015 with a value:
            // 16,4 Mio. Euro of 322.878,2 Mio. Euro.
            Assert.Equal(0.00508m, Math.Round(effekte.WertschoepfungProzBIPWert1, 5));
        }

        [Fact]
        public void TheDemandTableWithPublicInvestmentsIsValidWordprocessingMl()
        {
            var tab = new DataTable();
            tab.Columns.Add("bereich");
            // The columns are named "1" to "6", giving seven in all. That matches the seven values
            // of the row: the area, its kind and five yearly amounts.
            for (int i = 1; i < 7; i++)
                tab.Columns.Add(i.ToString());
            tab.Rows.Add("Investitionen öffentlich", "Bau", "10", "20", "0", "0", "0");

            // Validate returns every schema error it finds, so an empty result means each element
            // of the table stands where the schema allows it.
            Assert.Empty(new OpenXmlValidator().Validate(RenderMakrooekonomieModel.RenderTableVeraenderungDerNachfrage(tab, 2015)));
        }

        [Fact]
        public void LoadingRefusesADocumentTypeAndAnotherModulesXml()
        {
            var transformer = new MakrooekonomieDataTransformer(projekt.Makro);

            // The DOCTYPE declares an internal entity. Deserialize must not load it: the
            // XmlException from reading the DTD has to come out wrapped in an
            // InvalidOperationException.
            var error = Assert.Throws<InvalidOperationException>(() => transformer.Deserialize("<!DOCTYPE Gesamtwirtschaft [<!ENTITY x \"x\">]><Gesamtwirtschaft exportid=\"" + Guid.NewGuid() + "\" />"));
            Assert.IsType<XmlException>(error.InnerException);
            // An empty DynamicXmlModel carries no Gesamtwirtschaft data, and the conversion gives
            // null rather than a model.
            Assert.Null(transformer.GetIWfaModuleModelFromXmlModel(new DynamicXmlModel()));
        }

        /// <summary>
        /// The services a project's modules find through the service locator, the loaded models of
        /// the project and its base module, in the program's culture (decimal comma).
        /// </summary>
        internal class Projekt : DeAtKultur
        {
            /// <summary>
            /// This is the list the module service reports as the project's loaded models. Tests
            /// add models to it so that modules of the same project can find each other.
            /// </summary>
            public readonly List<IWfaModuleModel> Geladen = new List<IWfaModuleModel>();
            /// <summary>
            /// The base module answers only its Guid getter, with a fixed value; every other member
            /// returns null.
            /// </summary>
            public readonly IWfaBaseModuleModel Basis = Attrappe.Von<IWfaBaseModuleModel>((methode, args) => methode == "get_Guid" ? (object)new Guid("3f9a1c52-7d4e-4b8a-9c1d-2e5f6a7b8c90") : null);
            // Under Mono the controller can't list its assembly's types (they include the WPF
            // views), so it hands out the module's model directly.
            public readonly IWfaModuleController Makro = Attrappe.Von<IWfaModuleController>((methode, args) => new MakrooekonomieModel());

            public Projekt()
            {
                // Registered with the service locator before any model is built, so that models
                // find the service when they ask for it.
                TestSupport.Dienste().Add(typeof(IWfaModuleService), Attrappe.Von<IWfaModuleService>(Modulservice));
            }

            /// <summary>
            /// Dispatches on the called member's name. GetInformationFromWfaModule takes the first
            /// loaded model whose TypeId equals args[1] and asks it for the information named
            /// args[2], giving null when none is loaded. Any other call throws, so a test fails on
            /// a use the fixture does not cover.
            /// </summary>
            private object Modulservice(string methode, object[] args)
            {
                if (methode == "get_LoadedIWfaModuleModels")
                    return Geladen;
                if (methode == "GetInformationFromWfaModule")
                    return Geladen.Where(m => m.TypeId == (string)args[1]).Select(m => m.GetInformation((string)args[2])).FirstOrDefault();
                throw new NotSupportedException(methode);
            }

            /// <summary>
            /// Demand with significant effects: private consumption grows by 10 and 20 Mio. Euro in
            /// the first two years from 2015.
            /// </summary>
            public MakrooekonomieModel BeantworteterMakro()
            {
                var model = TestSupport.NeuesModell<MakrooekonomieModel>(Makro);
                // Activated before any answer is set, so the answers below go through the model's
                // property-changed handling.
                model.ActivateModelPropertyChangedEventHandler();
                model.BaseModule = Basis;
                model.ExportId = Guid.NewGuid();
                model.AllgemeineDaten.LaufendesFinanzjahr = 2015;
                ((EssentialCriterionSelectionQuestion)model.WesentlichkeitsKriterien["Nachfrage"].Children[0]).Answer = "wesentliche Auswirkungen";
                ((YesNoUnknownQuestion)model.Konsum.GetQuestion("KON_Entscheidung")).Answer = true;
                ((TextMultipleSelectionQuestionTextTop)model.Konsum.GetQuestion("KON_Art")).PossibleAnswers[1].IsSelected = true;
                ((TextQuestion)model.Konsum.GetQuestion("KON_PrivatText")).Answer = "Höhere Pensionen stärken den Konsum";
                // Wert0 belongs to the current financial year, 2015, and Wert1 to the year after.
                model.Konsum.AusmassPrivat.Wert0 = 10m;
                model.Konsum.AusmassPrivat.Wert1 = 20m;
                ((TextQuestion)model.GesamtwirtschaftlicheEffekte.GetQuestion("GE_Auswirkungen")).Answer = "Die Effekte bleiben regional";
                return model;
            }
        }
    }
}
