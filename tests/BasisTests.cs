/*
 * Tests the Basis module against test doubles: each test gets a fresh BasisModel, a controller
 * double that answers any call with a new BasisModel, and a module service double that always
 * returns the shared geladen list, so models a test adds to that list are seen by Basis.
 * Beantworte fills one complete questionnaire that most tests start from. The tests then check the
 * XML round trip through BasisDataTransformer, consistency reporting, the year event sent through
 * the shared EventAggregator, choice-block locking, docx rendering and how the Vorblatt takes up a
 * Finanzen module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Infrastructure;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Modules.Basis.Data;
using Lanvarex.Wfa.Modules.Basis.Models;
using Lanvarex.Wfa.Modules.Basis.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Basis.Util;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.PersonalaufwandNeu;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.Events;
using Xunit;
using Attrappe = Lanvarex.Wfa.Tests.TestSupport.Attrappe;
using FinanzenModel = Lanvarex.Wfa.Modules.Finanzen.Models.FinanzenModel;

namespace Lanvarex.Wfa.Tests
{
    public class BasisTests : DeAtKultur
    {
        /// <summary>
        /// The aggregator handed to TestSupport.Dienste; tests subscribe to this same instance, so
        /// events the model publishes land in their lists.
        /// </summary>
        private readonly EventAggregator events = new EventAggregator();
        /// <summary>
        /// The service double returns this list object itself, so models added after construction,
        /// as in the Vorblatt tests, become visible to Basis without re-registering.
        /// </summary>
        private readonly List<IWfaModuleModel> geladen = new List<IWfaModuleModel>();
        private readonly IWfaModuleController controller = Attrappe.Von<IWfaModuleController>((methode, args) => new BasisModel());
        private readonly BasisDataTransformer transformer;
        private readonly BasisModel model;

        // WfaModuleService builds a requested module with its WPF view and busy cursor, which do not
        // load under Mono; Basis reads only the loaded models from it.
        public BasisTests()
        {
            // The lambda ignores the method name and arguments, so every call on the service
            // yields geladen.
            TestSupport.Dienste(events).Add(typeof(IWfaModuleService), Attrappe.Von<IWfaModuleService>((methode, args) => geladen));
            transformer = new BasisDataTransformer(controller);
            model = TestSupport.NeuesModell<BasisModel>(controller);
            // Basis finds itself among the loaded models only because it is added here.
            geladen.Add(model);
        }

        /// <summary>
        /// Builds one answer of each kind so that every part of the model has data: profile texts
        /// and year, four value-list Angaben, one Ziel with one Erfolg, and one Massnahme that
        /// refers to that Ziel.
        /// </summary>
        private void Beantworte()
        {
            var profil = model.ProfilDesVorhabens;
            ((TextQuestion)profil.GetQuestion("Vorhabensbezeichnung")).Answer = "Novelle des Gebührengesetzes";
            var art = (VorhabensartQuestion)profil.GetQuestion("Vorhabensart");
            // The first possible answer is the one the rendering test later expects to appear as
            // "Vorhabensart:Bundesgesetz".
            art.Answer = art.PossibleAnswers[0];
            ((TextQuestion)profil.GetQuestion("Einbringende_Stelle")).Answer = "BMF";
            ((YearQuestion)profil.GetQuestion("Laufendes_Finanzjahr")).Answer = 2024;
            profil.ArtWfa = ArtWfa.Wfa;
            // Single throws when the value list holds no entry or several entries with this
            // Bezeichnung, so a change in the lists fails here and not in a later assertion.
            Angabe(model, "Ressort").Answer = WertebereichslistenManager.Ressorts.Single(r => r.Bezeichnung == "Bundesministerium für Finanzen");
            Angabe(model, "Untergliederung").Answer = WertebereichslistenManager.Untergliederungen.Single(u => u.Bezeichnung == "UG 16 Öffentliche Abgaben");
            Angabe(model, "Wirkungsziel").Answer = WertebereichslistenManager.Wirkungsziele.Single(w => w.Bezeichnung == "Sicherung der Abgabeneinnahmen");
            Angabe(model, "Massnahme").Answer = WertebereichslistenManager.Massnahmen.Single(m => m.Bezeichnung == "Verstärkte Betrugsbekämpfung");

            // The Ziel takes the ID of its parent list and number 1, which the rendering test
            // expects as "Ziel 1".
            var ziel = new Ziel(model.Wfa.Ziele.ID, 1);
            ((TextQuestion)ziel.GetQuestion("Bezeichnung")).Answer = "Schnellere Verfahren";
            ((TextQuestion)ziel.GetQuestion("Beschreibung")).Answer = "Verfahren dauern zu lange";
            // The Ziel goes into the tree before its Erfolg is attached, and the Erfolg takes the
            // Ziel's ID as its parent.
            model.Wfa.Ziele.Children.Add(ziel);
            var erfolg = new Erfolg(ziel.ID, 1);
            ((TextQuestion)erfolg.GetQuestion("Ausgangswert")).Answer = "120 Tage";
            ((TextQuestion)erfolg.GetQuestion("Zielwert")).Answer = "60 Tage";
            ziel.Children.Add(erfolg);

            var massnahme = new Massnahme(model.Wfa.Massnahmen.ID, 1);
            massnahme.Bezeichnung = "Elektronische Einreichung";
            model.Wfa.Massnahmen.Children.Add(massnahme);
            // The link is set after the Massnahme is in the tree; the round-trip tests require it
            // to load as the very same Ziel instance, not as a copy.
            massnahme.ListeDerZiele.Add(ziel);
        }

        /// <summary>
        /// Casts without a check, so an id whose question is not a WertebereichslistenQuestion
        /// throws InvalidCastException.
        /// </summary>
        private static WertebereichslistenQuestion Angabe(BasisModel m, string id)
        {
            return (WertebereichslistenQuestion)m.ProfilDesVorhabens.GetQuestion(id);
        }

        [Fact]
        public void AnswersGoThroughTheDataTransformerToXmlAndBackEqual()
        {
            // A fresh Guid instead of the default Guid.Empty makes the equality check below show
            // that the id really went through the XML.
            model.ExportId = Guid.NewGuid();
            Beantworte();

            var loaded = TestSupport.SpeichernUndLaden<BasisModel>(transformer, model, true);

            // Each assertion covers one field written by Beantworte, so a field the transformer
            // drops fails on its own line.
            Assert.Equal(model.ExportId, loaded.ExportId);
            Assert.Equal("Novelle des Gebührengesetzes", loaded.ProfilDesVorhabens.Vorhabensbezeichnung);
            Assert.Equal(model.ProfilDesVorhabens.Vorhabensart, loaded.ProfilDesVorhabens.Vorhabensart);
            Assert.Equal(2024, loaded.ProfilDesVorhabens.LaufendesFinanzjahr);
            Assert.Equal("BMF", loaded.ProfilDesVorhabens.EinbringendeStelle);
            Assert.Equal(ArtWfa.Wfa, loaded.ProfilDesVorhabens.ArtWfa);
            Assert.Equal("Bundesministerium für Finanzen", Angabe(loaded, "Ressort").Value);
            Assert.Equal("UG 16 Öffentliche Abgaben", Angabe(loaded, "Untergliederung").Value);
            Assert.Equal("Sicherung der Abgabeneinnahmen", Angabe(loaded, "Wirkungsziel").Value);
            Assert.Equal("Verstärkte Betrugsbekämpfung", Angabe(loaded, "Massnahme").Value);
            // Assert.Single returns the only element and fails on none or several, so this also
            // checks that the load added no extra Ziel.
            var ziel = Assert.Single(loaded.Wfa.Ziele.ZielListe);
            Assert.Equal("Schnellere Verfahren", ziel.Bezeichnung);
            var erfolg = Assert.Single(ziel.Erfolge);
            Assert.Equal(new[] { "120 Tage", "60 Tage" }, new[] { erfolg.Ausgangswert, erfolg.Zielwert });
            var massnahme = Assert.Single(loaded.Wfa.Massnahmen.MassnahmenListe);
            Assert.Equal("Elektronische Einreichung", massnahme.Bezeichnung);
            // Assert.Same, not Equal: the Massnahme's reference must resolve to the loaded Ziel
            // object itself.
            Assert.Same(ziel, Assert.Single(massnahme.ListeDerZiele));
        }

        [Fact]
        public void AMassnahmeKeepsItsZielThroughSaveAndLoadWhenAZielBeforeItIsSwitchedOff()
        {
            Beantworte();
            var ziel = Assert.Single(model.Wfa.Ziele.ZielListe);
            // Inserting at the Ziel's index puts a disabled Ziel with number 1 in front of it, and
            // the real Ziel is renumbered to 2, so the Massnahme's reference must survive both the
            // renumbering and the switched-off sibling.
            model.Wfa.Ziele.Children.Insert(model.Wfa.Ziele.Children.IndexOf(ziel), new Ziel(model.Wfa.Ziele.ID, 1) { IsEnabled = false });
            ziel.Number = 2;

            var loaded = TestSupport.SpeichernUndLaden<BasisModel>(transformer, model, true);

            // Only the enabled Ziel is expected back, and it must still be the one the Massnahme
            // points to.
            var geladen = Assert.Single(loaded.Wfa.Ziele.ZielListe);
            Assert.Equal("Schnellere Verfahren", geladen.Bezeichnung);
            Assert.Same(geladen, Assert.Single(Assert.Single(loaded.Wfa.Massnahmen.MassnahmenListe).ListeDerZiele));
        }

        [Fact]
        public void AnAngabeWhoseUntergliederungTheListsLackLoadsTheRestAndIsReportedIncomplete()
        {
            Beantworte();
            // The search string must match the serialized element exactly; if it does not, Replace
            // changes nothing and the IsEmpty assertion below fails.
            var xml = TestSupport.ModulXml(transformer, model, true).Replace("<Untergliederung>12</Untergliederung>", "<Untergliederung>99</Untergliederung>");

            // Loads through Deserialize and GetIWfaModuleModelFromXmlModel directly, since the XML
            // was edited and cannot go through SpeichernUndLaden.
            var loaded = (BasisModel)transformer.GetIWfaModuleModelFromXmlModel(transformer.Deserialize(xml));

            Assert.Equal("Novelle des Gebührengesetzes", loaded.ProfilDesVorhabens.Vorhabensbezeichnung);
            Assert.Equal("Bundesministerium für Finanzen", Angabe(loaded, "Ressort").Value);
            // The unknown value leaves the Untergliederung empty, while the other answers still
            // load.
            Assert.True(Angabe(loaded, "Untergliederung").IsEmpty);
            var angabe = (AngabeZurWirkungsorientierung)Angabe(loaded, "Ressort").Parent;
            // EndsWith allows other messages in front; the required-field sentence must come last
            // and end with Environment.NewLine.
            Assert.EndsWith("Die Felder 'Ressort', 'Untergliederung' und 'Wirkungsziel' sind Pflichtfelder. " + Environment.NewLine, angabe.CheckConsistency());
            // Only the field that failed to load is flagged; Ressort, which loaded, is not.
            Assert.True(Angabe(loaded, "Untergliederung").DisplayConsistencyError);
            Assert.False(Angabe(loaded, "Ressort").DisplayConsistencyError);
        }

        [Fact]
        public void ChangingTheYearTellsTheOtherModulesTheNewYear()
        {
            var gesendet = new List<IBaseDataChangedEventPayload>();
            events.GetEvent<BaseDataChangedEvent>().Subscribe(gesendet.Add);
            Beantworte();
            // The handler is switched on after Beantworte, so setting 2024 sends nothing and
            // Assert.Single below sees only the change to 2025.
            model.ActivateModelPropertyChangedEventHandler();

            ((YearQuestion)model.ProfilDesVorhabens.GetQuestion("Laufendes_Finanzjahr")).Answer = 2025;

            // The payload holds answers by question id, and the year is carried as its text.
            Assert.Equal("2025", Assert.Single(gesendet).BaseDataAnswers["Laufendes_Finanzjahr"].Text);
        }

        /// <summary>
        /// The double answers get_TypeId with typeId and every other call with exportId, so a
        /// module counts as exported only when that id is not Guid.Empty.
        /// </summary>
        private static IWfaModuleModel Modul(string typeId, bool exportiert)
        {
            var exportId = exportiert ? Guid.NewGuid() : Guid.Empty;
            return Attrappe.Von<IWfaModuleModel>((methode, args) => methode == "get_TypeId" ? (object)typeId : exportId);
        }

        [Fact]
        public void CancellingOneExportKeepsAQuestionSharedWithAnotherExportedModuleLocked()
        {
            var gleichstellung = Modul("4000", true);
            var soziales = Modul("7000", true);
            model.LockWfaModuleChoiceBlock(gleichstellung);
            model.LockWfaModuleChoiceBlock(soziales);

            // The list passed here holds the modules that stay exported; a question shared with
            // one of them must stay disabled, while one used only by the cancelled module is
            // enabled again.
            model.UnlockWfaModuleChoiceBlock(soziales, new List<IWfaModuleModel> { gleichstellung });

            Assert.False(model.Abschaetzung.GetQuestion("Abschaetzung_Arbeitnehmer").IsEnabled);
            Assert.True(model.Abschaetzung.GetQuestion("Abschaetzung_Arme").IsEnabled);
        }

        [Fact]
        public void TheVorblattLabelsTheNormerzeugungsverfahrenQuestionAsTheWfaLightDoes()
        {
            var frage = (TextQuestionTextTopWithRemark)model.Wfa.Vorblatt.GetQuestion("Vorblatt_Normerzeugungsverfahren");

            // The Vorblatt's remark must equal the WfaLight query text itself, so a change to
            // either wording breaks this.
            Assert.Equal(((TextQuestionTextTop)model.WfaLight.GetQuestion("Normerzeugungsverfahren")).Query, frage.Remark);
        }

        private string[] RenderDocx()
        {
            // Takes the paragraph texts of the first part that the final document render returns.
            return TestSupport.Absaetze(model.GetDocumentParts(RenderDocxCategory.FinalDocument)[0]);
        }

        [Fact]
        public void RenderingGivesADocxHoldingTheAnswers()
        {
            Beantworte();

            var absaetze = RenderDocx();

            Assert.Equal("Vorblatt", absaetze[0]);
            Assert.Contains("-Schnellere Verfahren", absaetze);
            Assert.Contains("-Elektronische Einreichung", absaetze);
            Assert.Contains("Novelle des Gebührengesetzes", absaetze);
            Assert.Contains("Ziel 1: Schnellere Verfahren", absaetze);
            Assert.Contains("Verfahren dauern zu lange", absaetze);
            // The Ausgangswert and Zielwert texts appear next to each other at the end of a single
            // paragraph, with nothing between them.
            Assert.Contains(absaetze, a => a.EndsWith("120 Tage60 Tage"));
            Assert.Contains("Massnahme 1: Elektronische Einreichung", absaetze);
            Assert.Contains("Umsetzung von Ziel 1", absaetze);
            Assert.Contains("Das Vorhaben hat keine wesentlichen Auswirkungen auf die Wirkungsdimensionen gemäß § 17 Abs. 1 BHG 2013.", absaetze);
            Assert.Contains(absaetze, a => a.Contains("Vorhabensart:Bundesgesetz"));
        }

        [Fact]
        public void WithNonEuModulesHiddenTheVorblattTakesNoFinanzenModuleOfAnotherProject()
        {
            // A second project whose own Finanzen module is loaded next to the model under test.
            var anderes = TestSupport.NeuesModell<BasisModel>(controller);
            geladen.Add(anderes);
            var finanzen = new FinanzenModel { BaseModule = anderes };
            finanzen.InitializeModel(2024);
            geladen.Add(finanzen);
            var vorblatt = model.Wfa.Vorblatt;
            // Set after both models are in geladen, so the Vorblatt sees them when it looks for
            // candidates.
            vorblatt.NonEUModulesVisible = false;

            Assert.Empty(vorblatt.VorblattListe);
            // The only Finanzen module loaded belongs to the other BasisModel, so none may be
            // taken.
            Assert.Null(vorblatt.VorblattFinanzen.FinanzenModel);
        }

        [Fact]
        public void TheVorblattSummarisesTheFinanzenModuleTheAbschaetzungCreated()
        {
            var angefordert = new List<INewWfaModuleRequestedEventPayload>();
            events.GetEvent<NewWfaModuleRequestedEvent>().Subscribe(angefordert.Add);
            Beantworte();
            model.ActivateModelPropertyChangedEventHandler();
            ((WfaModuleChoiceQuestion)model.Abschaetzung.GetQuestion("Abschaetzung_ModulFinanz")).Answer = true;

            // As WfaModuleService.CreateNewWfaModule builds the requested module.
            var anforderung = angefordert.First(a => a.WfaModuleControllerGuid == WellKnownNames.FinanzenModulGuid);
            var finanzen = new FinanzenModel { BaseModule = anforderung.BaseModule };
            // Model data first, then base data, then the change handler, the same order as for the
            // requested module; the handler is switched on last, so the setup does not fire change
            // events.
            finanzen.InitializeModel(anforderung.InitializationData);
            finanzen.InitializeBaseData(anforderung.BaseData);
            finanzen.ActivateModelPropertyChangedEventHandler();
            // Added to geladen so that Basis finds the new module through the service double.
            geladen.Add(finanzen);

            ((GroessenordnungFrage)finanzen.ProfilDesVorhabens.GetQuestion("Groessenordnung")).Answer = false;
            // These answers give one project with Personalaufwand for three staff at 50000 each,
            // so the summary has a non-zero Nettofinanzierung.
            finanzen.ProjektLaufendeAuswirkungenExist.ProjektExistsQuestion.Answer = true;
            finanzen.Projekt.AuswirkungsdauerFrage.Answer = "3";
            ((YesNoQuestion)finanzen.Projekt.AegAuswahlListe.Children.First(item => item.ID == "AegPersonalaufwand")).Answer = true;
            var mitarbeiter = ((Jahr)finanzen.Projekt.Personalaufwand.Jahre[0]).PersonalaufwendungenMitarbeiter[0];
            ((PositiveIntegerQuestion)mitarbeiter.GetQuestion("Anzahl")).Answer = 3;
            ((DecimalQuestion)mitarbeiter.GetQuestion("Aufwand")).Answer = 50000m;
            // As the Vorblatt page does when it is shown.
            finanzen.BedeckungErlaeuterungen.UpdateCalculations();
            // Builds the Vorblatt from both models before the docx is rendered; the assertions
            // read its result.
            Lanvarex.Wfa.RenderDocx.Vorblatt.GenerateVorblatt(new List<IWfaModuleModel> { model, finanzen }, false);

            var absaetze = RenderDocx();
            var vorblatt = model.Wfa.Vorblatt;
            Assert.Empty(vorblatt.VorblattListe);
            Assert.Same(finanzen, vorblatt.VorblattFinanzen.FinanzenModel);
            Assert.True(vorblatt.VorblattFinanzen.IsVisible);
            Assert.Contains("Finanzielle Auswirkungen auf den Bundeshaushalt und andere öffentliche Haushalte:", absaetze);
            // Header and row cells are joined without separators, so any change in the year range,
            // the rounding or the amounts alters this whole string.
            Assert.Contains("in Tsd. €20242025202620272028Nettofinanzierung Bund-2030000", absaetze);
            Assert.Contains("In den weiteren Wirkungsdimensionen gemäß § 17 Abs. 1 BHG 2013 treten keine wesentlichen Auswirkungen auf.", absaetze);
        }
    }
}
