/*
 * Tests the Finanzen module end to end: the XML round trip through FinanzenDataTransformer,
 * reading of reallocations, Word rendering of AEG and investment tables, the short form, and
 * refusal of another module's XML. The constructor builds one model per test: a three-year project
 * with 4 laptops at 2,500 € in year 0 and 2 expert reports at 30,000 € in year 1. Investiere adds
 * a purchase of 2 servers. Frage finds a child question by id, and Eintrag fills an AEG entry
 * through it. Docx renders the model and turns each table into rows of cells joined by |, with
 * amounts in thousands.
 */
using System;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Modules.Finanzen.Controller;
using Lanvarex.Wfa.Modules.Finanzen.Data;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Investitionen;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models.Xml;
using Lanvarex.Wfa.RenderDocx;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Xunit;

namespace Lanvarex.Wfa.Tests
{
    public class FinanzenTests : DeAtKultur
    {
        private readonly Steuerung controller;
        private readonly FinanzenModel model;

        // As the Basis module creates the module: the budget year as initialization data and in
        // the copied base data; then an over-100,000 € project of three years whose AEG years
        // are switched on in the matrix, as the view does.
        public FinanzenTests()
        {
            TestSupport.Dienste();
            controller = new Steuerung();
            model = (FinanzenModel)((IWfaModuleController)controller).CreateIWfaModuleModelInstance();
            // The budget year goes in both as initialization data and as the Laufendes_Finanzjahr
            // answer, which is given as a short.
            model.InitializeModel(2020);
            model.ProfilDesVorhabens.GetQuestionNonRecursive("Laufendes_Finanzjahr").SetAnswer((short)2020);
            model.ActivateModelPropertyChangedEventHandler();
            model.ExportId = Guid.NewGuid();
            ((GroessenordnungFrage)model.ProfilDesVorhabens.GetQuestion("Groessenordnung")).Answer = false;
            model.ProjektLaufendeAuswirkungenExist.ProjektExistsQuestion.Answer = true;
            var projekt = model.Projekt;
            // Three years of effect, answered as text.
            projekt.AuswirkungsdauerFrage.Answer = "3";
            // No representative year, so the model keeps year-by-year figures; a later rendering
            // test turns it on.
            projekt.RepraesentativesJahrFrage.Answer = false;
            ((YesNoQuestion)projekt.AegAuswahlListe.Children.First(item => item.ID == "AegInvestitionen")).Answer = true;
            // Each entry's year is switched on for its category first: year 0 for Sachaufwand and
            // year 1 for Werkleistungen, matching where Eintrag writes below.
            projekt.AegMatrix2.Jahre[0].IsBetrieblicherSachaufwandAvailable = true;
            projekt.AegMatrix2.Jahre[1].IsWerkleistungenAvailable = true;
            Eintrag(projekt.BetrieblicherSachaufwand.Jahre[0].AegItems[0], "Laptops", 4, 2500m);
            Eintrag(projekt.Werkleistungen.Jahre[1].AegItems[0], "Gutachten", 2, 30000m);
        }

        private static T Frage<T>(ParentElement element, string id)
        {
            // First throws InvalidOperationException if no child has the id; the cast through
            // object throws InvalidCastException for a question of another type.
            return (T)(object)element.Children.First(item => item.ID == id);
        }

        private static void Eintrag(AegItemBase aegItem, string bezeichnung, int einheiten, decimal betragProEinheit)
        {
            Frage<TextQuestion>(aegItem, "Bezeichnung").Answer = bezeichnung;
            Frage<PositiveIntegerQuestion>(aegItem, "Einheiten").Answer = einheiten;
            Frage<DecimalQuestion>(aegItem, "Betrag_Pro_Einheit").Answer = betragProEinheit;
        }

        private void Investiere()
        {
            var investitionen = model.Projekt.Investitionen;
            var investition = new Investition(1, investitionen.LaufendesFinanzjahr, investitionen.Dauer, true, false);
            investitionen.Children.Add(investition);
            // The investment is put into Children, given its Parent and flagged to raise model
            // change events, all before any of its answers are set.
            investition.Parent = investitionen;
            investition.ReadyToRaiseModelPropertyChangedEvent = true;
            Frage<TextQuestion>(investition, "Bezeichnung").Answer = "Server";
            Frage<PositiveIntegerQuestion>(investition, "Einheiten").Answer = 2;
            // 2 units at 60,000 € give the 120,000 € purchase cost that the round trip checks.
            Frage<DecimalQuestion>(investition, "Kauf_Betrag_Pro_Einheit").Answer = 60000m;
            Frage<DateQuestion>(investition, "Kaufdatum").Answer = new DateTime(2020, 7, 1);
            // The round trip expects 12,000 for 2020 and 24,000 in each following year, a fifth of
            // 120,000 for each of the 5 years of use.
            Frage<PositiveIntegerQuestion>(investition, "Nutzungsjahre").Answer = 5;
        }

        // As the output document command prepares the model, takes its parts and unwraps their tables.
        private string[] Docx(RenderDocxCategory category = RenderDocxCategory.FinalDocument)
        {
            model.PrepareForRender();
            // Every part's elements are flattened into one Body for the chosen category.
            var body = new Body(((IWfaModuleRenderDocx)model).GetDocumentParts(category).SelectMany(part => part));
            new RenderService().TabellenzellenMinusJustieren(body);
            // Deep clones are passed on, so the body's own elements stay where they are.
            return TestSupport.Docx(body.ChildElements.Select(element => element.CloneNode(true))).SelectMany(zeilen => zeilen).ToArray();
        }

        [Fact]
        public void AegEntriesGoThroughTheDataTransformerToXmlAndBackEqual()
        {
            Investiere();

            // The model goes through the transformer to XML and back; only its Projekt is checked.
            var projekt = TestSupport.SpeichernUndLaden<FinanzenModel>(new FinanzenDataTransformer(controller), model, true).Projekt;

            var aufwand = projekt.BetrieblicherSachaufwand.Jahre[0].AegItems[0];
            Assert.Equal(new[] { "Laptops", "4", "2500" }, new[] { "Bezeichnung", "Einheiten", "Betrag_Pro_Einheit" }.Select(id => aufwand.Children.First(item => item.ID == id).Value));
            Assert.Equal("Gutachten", Frage<TextQuestion>(projekt.Werkleistungen.Jahre[1].AegItems[0], "Bezeichnung").Answer);
            // Per year the two categories sum to 4 × 2,500 = 10,000, then 2 × 30,000 = 60,000,
            // then nothing.
            Assert.Equal(new[] { 10000m, 60000m, 0m }, projekt.AegMatrix2.Jahre.Take(3).Select(jahr => jahr.BetrieblicherSachaufwand + jahr.Werkleistungen));
            var investition = Assert.Single(projekt.Investitionen.GetaetigteInvestitionen);
            Assert.Equal(new DateTime(2020, 7, 1), investition.Anschaffungsdatum);
            Assert.Equal(120000m, investition.Anschaffungskosten);
            Assert.Equal(new[] { 12000m, 24000m, 24000m }, projekt.Investitionen.Ergebnishaushalt.Data.Take(3).Select(jahr => jahr.VerringerungsBetrag));
            // The whole 120,000 € is paid out in the purchase year 2020.
            Assert.Equal(120000m, projekt.Investitionen.Finanzierungshaushalt.Data.Single(jahr => jahr.Jahr == 2020).VerringerungsBetrag);
        }

        [Fact]
        public void RenderingGivesADocxWhoseTablesShowTheEntriesAndTheirYearTotals()
        {
            var zeilen = Docx();

            // Rows list the five year columns in thousands, so 10,000 shows as 10 and 60,000 as
            // 60.
            Assert.Contains("Betrieblicher Sachaufwand|10|0|0|0|0", zeilen);
            Assert.Contains("Werkleistungen|0|60|0|0|0", zeilen);
            Assert.Contains("Aufwendungen gesamt|10|60|0|0|0", zeilen);
            // The payout row leaves the last three year cells empty rather than showing 0.
            Assert.Contains("Auszahlungen/ zu bedeckender Betrag|10|60|||", zeilen);
            // Entry rows show the level, the units and the amount per unit in their own year's
            // columns, in German number format; the Gutachten row's figures sit two cells later,
            // in year 1.
            Assert.Contains("Laptops|Bund|4|2.500,00||||||||", zeilen);
            Assert.Contains("Gutachten|Bund|||2|30.000,00||||||", zeilen);
        }

        [Fact]
        public void ReallocationsSavedForFewerYearsThanTheModelHoldsAreReadForThoseYears()
        {
            var transformer = new FinanzenDataTransformer(controller);
            var xmlModel = (FinanzenXmlModel)transformer.GetXmlModelFromIWfaModuleModel(model);
            // One Länder reallocation of 5 is appended to the XML model only; reading back must
            // put it into the first year of the first Länder row.
            xmlModel.BedeckungErlaeuterung.BedeckungProjektLaender.Add(5m);

            var geladen = (FinanzenModel)transformer.GetIWfaModuleModelFromXmlModel(xmlModel);

            Assert.Equal(5m, geladen.BedeckungErlaeuterungen.BedeckungLGSProjekt[0].Jahre[0].Umschichtungen);
        }

        [Fact]
        public void TheDetailedInvestmentsShowTheBookValueOfASaleAndAreLeftOutForARepresentativeYear()
        {
            Investiere();
            var investition = model.Projekt.Investitionen.GetaetigteInvestitionen.Single();
            // Sold on 2022-06-30 at 40,000 € per unit.
            Frage<DateQuestion>(investition, "Verkaufdatum").Answer = new DateTime(2022, 6, 30);
            Frage<DecimalQuestion>(investition, "Verkauf_Betrag_Pro_Einheit").Answer = 40000m;

            var zeilen = Docx();
            // Depreciation stops in 2022 with 10 thousand, and the book value row agrees: 120 less
            // 12, 24 and 10 leaves 74.
            Assert.Contains("Abschreibung|12|24|10||", zeilen);
            Assert.Contains("Buchwert|||74||", zeilen);

            // With a representative year, the detailed investment section is not rendered at all.
            model.Projekt.RepraesentativesJahrFrage.Answer = true;
            Assert.DoesNotContain("Projekt – Investitionen", Docx());
        }

        [Fact]
        public void TheShortFormNamesTheLevelOfThePayoutsOnlyWhenThereIsOneLevel()
        {
            // All entries are at the Bund level, so the payout row names that level.
            Assert.Contains("Auszahlungen, nur Bund|10|60|0|0|0", Docx(RenderDocxCategory.Kurzfassung));

            // Moving one entry to Länder makes two levels, and the row drops the level name.
            Frage<TextSingularSelectionQuestion>(model.Projekt.Werkleistungen.Jahre[1].AegItems[0], "Oe_Id").Answer = "Länder";

            Assert.Contains("Auszahlungen|10|60|0|0|0", Docx(RenderDocxCategory.Kurzfassung));
        }

        [Fact]
        public void ThePartOfAnotherModuleIsRefused()
        {
            var transformer = new FinanzenDataTransformer(controller);

            // The root element and type id belong to another module, so the transformer throws
            // instead of reading it.
            Assert.Throws<InvalidOperationException>(() => transformer.Deserialize("<Gleichstellung exportid=\"" + Guid.NewGuid() + "\" typeid=\"4000\"><Vorhabensbezeichnung>Ausbau</Vorhabensbezeichnung></Gleichstellung>"));
        }

        // The controller finds its model type by scanning the module's exported types, which loads
        // its WPF views; under Mono only the model is created directly.
        private class Steuerung : FinanzenController, IWfaModuleController
        {
            IWfaModuleModel IWfaModuleController.CreateIWfaModuleModelInstance()
            {
                return new FinanzenModel();
            }
        }
    }
}
