/*
 * Exercises DataService against real temporary files: saving and loading a project, migrating
 * older versions, refusing unknown versions and non-XML content, exporting and importing a module,
 * and the XML wrapper for module models. The constructor wires the shared services first, putting
 * the Dialoge fake in as dialog service and collecting every NotificationEvent into meldungen,
 * then builds the service and an initialized controller. Modul wraps a RoundTripModel with a title
 * and a count of 7 in minimal view and view-model classes. Datei and PruefeMeldung build on it,
 * the first to make files of other versions and the second to check the last error message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml;
using System.Xml.Serialization;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.DataStructures.Models;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Data;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.Interfaces.ViewModels.Questionnaire;
using Lanvarex.Wfa.Interfaces.Views;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Lanvarex.Wfa.WfaModuleBase.Util;
using Microsoft.Practices.Prism.Events;
using Xunit;

// The test classes share the one global ServiceLocator; run them one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lanvarex.Wfa.Tests
{
    public class DataServiceTests
    {
        /// <summary>
        /// A fixed, non-empty export id. Modules carrying it load back read-only, while Guid.Empty
        /// marks the editable project module, as the first test checks.
        /// </summary>
        private readonly Guid exportId = new Guid("0d7c4b1e-5a0f-4c39-8f51-7d1b6a2e9c44");
        private readonly Dialoge dialoge = new Dialoge();
        /// <summary>
        /// The constructor's subscription fills this with every NotificationEvent payload, in
        /// publishing order; PruefeMeldung reads only the last one.
        /// </summary>
        private readonly List<Notification> meldungen = new List<Notification>();
        private readonly DataService.DataService dataService;
        private readonly Steuerung controller;
        /// <summary>
        /// Reads the DataService assembly's own resource texts, so expected messages are built from
        /// the same keys and format strings rather than copied into the tests.
        /// </summary>
        private readonly ResourceManager texte = new ResourceManager("Lanvarex.Wfa.DataService.Properties.Resources", typeof(DataService.DataService).Assembly);

        public DataServiceTests()
        {
            var events = new EventAggregator();
            TestSupport.Dienste(events).Add(typeof(IDialogService), dialoge);
            events.GetEvent<NotificationEvent>().Subscribe(meldungen.Add);
            dataService = new DataService.DataService();
            controller = new Steuerung();
            controller.Initialize();
            // UIServices.SetBusyState sets the wait cursor and resets it through Application.Current's
            // dispatcher, which no test has; the tests start with the wait cursor already set.
            typeof(UIServices).GetField("IsBusy", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        }

        private Ansicht Modul(string titel, Guid id)
        {
            // The model is created through the test controller, then answered with the given title
            // and a count of 7, which the first test reads back.
            var model = TestSupport.NeuesModell<WfaModuleBaseTests.RoundTripModel>(controller);
            model.ExportId = id;
            model.Seite.Titel.Answer = titel;
            model.Seite.Anzahl.Answer = 7;
            // DisplayedModuleName mirrors the model's name; Ansicht.HasViewModelAndModel is true
            // because both the view model and the model are set.
            return new Ansicht { ViewModel = new AnsichtModell { Model = model, DisplayedModuleName = model.Name } };
        }

        private static WfaModuleBaseTests.RoundTripPage Seite(IWfaModuleModel model)
        {
            // Throws InvalidCastException for any model that is not a RoundTripModel.
            return ((WfaModuleBaseTests.RoundTripModel)model).Seite;
        }

        // A module saved through Save As into a new file and closed; the file's version is then set
        // as another program version wrote it.
        private string Datei(string version)
        {
            var ansicht = Modul("Änderung des Gebührengesetzes (€)", exportId);
            // GetTempFileName creates an empty file at once; the fake save dialog hands this path
            // back to SaveAs.
            dialoge.Datei = Path.GetTempFileName();
            Assert.True(dataService.SaveAs(new List<IWfaModuleView> { ansicht }));
            dataService.CloseWfaModule(ansicht);
            // Only the exact version element written with dataService.Version is replaced. With
            // Datei("5.10") the file then claims version 5.10; if the text differs, the file keeps
            // the current version.
            File.WriteAllText(dialoge.Datei, File.ReadAllText(dialoge.Datei).Replace("<version>" + dataService.Version + "</version>", "<version>" + version + "</version>"));
            return dialoge.Datei;
        }

        private void PruefeMeldung(string text, params object[] werte)
        {
            // Last throws InvalidOperationException if no notification was published at all.
            var meldung = meldungen.Last();
            Assert.Equal(NotificationType.Error, meldung.Type);
            // The resource text is formatted with the given values; for Notification_FileNotLoaded
            // these are the path and the invalid-version text.
            Assert.Equal(string.Format(texte.GetString(text), werte), meldung.Message);
        }

        [Fact]
        public void AProjectSavedWithAModuleReadsBackWithTheSameAnswersAndModuleIds()
        {
            var basis = Modul("Änderung des Gebührengesetzes (€)", Guid.Empty);
            var modul = Modul("Gebühren für Unternehmen", exportId);
            dialoge.Datei = Path.GetTempFileName();
            // Save writes both modules to the path the fake dialog returns, and Load below reads
            // that same file.
            Assert.True(dataService.Save(new List<IWfaModuleView> { basis, modul }));
            dataService.CloseWfaModule(basis);
            dataService.CloseWfaModule(modul);

            var models = dataService.Load(dialoge.Datei);

            Assert.Equal(new[] { "Änderung des Gebührengesetzes (€)", "Gebühren für Unternehmen" }, models.Select(m => Seite(m).Titel.Answer));
            Assert.Equal(new[] { 7, 7 }, models.Select(m => (int)Seite(m).Anzahl.Answer));
            Assert.Equal(new[] { Guid.Empty, exportId }, models.Select(m => m.ExportId));
            // Only the module with a non-empty export id comes back read-only.
            Assert.Equal(new[] { false, true }, models.Select(m => m.IsReadOnly));
            // LoadedWfaModules maps a loaded model's Guid to the file it came from.
            Assert.Equal(dialoge.Datei, dataService.LoadedWfaModules[models[1].Guid]);
            Assert.False(dataService.LastVorhabenWasUpdated);
            // Loading a file of the current version asks no yes/no question.
            Assert.Equal(0, dialoge.Fragen);
        }

        [Fact]
        public void AnOlderFileIsMigratedOnlyAfterTheUserAgrees()
        {
            // Antwort starts true, so the migration question for 5.10 is answered yes and the
            // model loads.
            var model = Assert.Single(dataService.Load(Datei("5.10")));
            Assert.Equal("Änderung des Gebührengesetzes (€)", Seite(model).Titel.Answer);
            Assert.Equal(exportId, model.ExportId);
            Assert.True(dataService.LastVorhabenWasUpdated);

            dialoge.Antwort = false;
            // With the answer now no, the 4.2 file gives no models; Fragen counts both questions,
            // one per older file.
            Assert.Empty(dataService.Load(Datei("4.2")));
            Assert.Equal(2, dialoge.Fragen);
            // UpdateVersionFail takes no format values.
            PruefeMeldung("UpdateVersionFail");
        }

        [Fact]
        public void AFileWithAnUnknownVersionOrWithoutXmlIsRefusedAndAnXmlFileKeepsItsName()
        {
            var datei = Datei("9.9");
            // A version the service does not know is refused, with the invalid-version text as the
            // reason.
            Assert.Empty(dataService.Load(datei));
            PruefeMeldung("Notification_FileNotLoaded", datei, texte.GetString("Notification_InvalidVersion"));

            datei = Path.GetTempFileName();
            // Plain text without XML is refused by Load with the same invalid-version reason as an
            // unknown version.
            File.WriteAllText(datei, "Vorhaben: Gebührengesetz");
            Assert.Empty(dataService.Load(datei));
            PruefeMeldung("Notification_FileNotLoaded", datei, texte.GetString("Notification_InvalidVersion"));

            // LoadXmlFile does not throw on non-XML content. It returns a document with no root
            // element and reports its own message.
            Assert.Null(dataService.LoadXmlFile(datei).DocumentElement);
            PruefeMeldung("Notification_FileContentIsNotXml", datei);

            File.WriteAllText(datei, "<data />");
            // Once the content is XML, the document's BaseURI is the very path passed in.
            Assert.Equal(datei, dataService.LoadXmlFile(datei).BaseURI);
        }

        [Fact]
        public void AnExportedModuleImportsWithItsAnswersIntoTheProject()
        {
            var basis = Modul("Änderung des Gebührengesetzes (€)", Guid.Empty);
            var modul = Modul("Gebühren für Unternehmen", exportId);
            // hauptdatei receives the project; the next temporary file then takes the exported
            // module.
            var hauptdatei = dialoge.Datei = Path.GetTempFileName();
            Assert.True(dataService.Save(new List<IWfaModuleView> { basis, modul }));
            dialoge.Datei = Path.GetTempFileName();
            Assert.True(dataService.ExportWfaModule(modul, false));
            // Blanking the title in memory shows that the import reads the answer back from the
            // file.
            Seite(modul.ViewModel.Model).Titel.Answer = "";

            var importiert = dataService.ImportWfaModule(modul, basis.ViewModel.Model);

            Assert.Equal("Gebühren für Unternehmen", Seite(importiert).Titel.Answer);
            Assert.Equal(exportId, importiert.ExportId);
            // The imported module is listed against the project file, not the export file.
            Assert.Equal(hauptdatei, dataService.LoadedWfaModules[importiert.Guid]);
        }

        [Fact]
        public void AnExportOfAProjectNeverSavedCanNeitherBeCancelledNorImportedAndTheUserIsTold()
        {
            var basis = Modul("Änderung des Gebührengesetzes (€)", Guid.Empty);
            var modul = Modul("Gebühren für Unternehmen", exportId);
            // No Save precedes the export, so the service knows no project file for these modules.
            dialoge.Datei = Path.GetTempFileName();
            Assert.True(dataService.ExportWfaModule(modul, false));
            var name = modul.ViewModel.Model.Name;

            // Cancelling returns null and an error naming the module and the missing file; the
            // import below fails the same way with its own message key.
            Assert.Null(dataService.CancelExport(modul, basis.ViewModel.Model));
            PruefeMeldung("Notification_ExportNotCancelled", name, texte.GetString("Notification_NoFileForThisWfaModule"));

            Assert.Null(dataService.ImportWfaModule(modul, basis.ViewModel.Model));
            PruefeMeldung("Notification_WfaModuleNotImported", name, texte.GetString("Notification_NoFileForThisWfaModule"));
        }

        [Fact]
        public void AModelOfAModulesAssemblyWrappedForXmlReadsBackAsItsOwnClass()
        {
            // XmlModelSerializer wraps an XmlModel for XmlSerializer; the casts below are its
            // conversions to and from the wrapped model.
            var serializer = new XmlSerializer(typeof(DataService.XmlSerialization.XmlModelSerializer));
            var text = new StringWriter();
            serializer.Serialize(text, (DataService.XmlSerialization.XmlModelSerializer)new WfaModuleBase.Models.DynamicXmlModel { Name = "Gleichstellung", TypeId = "4000" });

            WfaModuleBase.Models.XmlModel model = (DataService.XmlSerialization.XmlModelSerializer)serializer.Deserialize(new StringReader(text.ToString()));

            // The concrete DynamicXmlModel type comes back, not only the base XmlModel, with its
            // name and type id intact.
            Assert.IsType<WfaModuleBase.Models.DynamicXmlModel>(model);
            Assert.Equal(new[] { "Gleichstellung", "4000" }, new[] { model.Name, model.TypeId });
        }

        /// <summary>
        /// Dialog fake. Both file dialogs return Datei, which is null until a test sets it, and
        /// every yes/no question is counted and answered with Antwort.
        /// </summary>
        private class Dialoge : IDialogService
        {
            public string Datei;
            public bool Antwort = true;
            public int Fragen;

            public bool ShowYesNoDialog(string message, string windowTitle, string noButtonText, string yesButtonText)
            {
                Fragen++;
                return Antwort;
            }

            public XmlDocument ImportMikrosimulation()
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Information dialogs are swallowed and their text goes unchecked.
            /// </summary>
            public void ShowInformationDialog(string messageText, string confirmationButtonText, string windowTitle)
            {
            }

            public string ShowLoadDialog(string filter, string title, string initialDirectory)
            {
                return Datei;
            }

            public string ShowSaveAsDialog(string defaultExtension, string fileNameWithoutExtension, string filter, string title, bool addExtension, string initialDirectory, bool overwritePrompt)
            {
                return Datei;
            }
        }

        /// <summary>
        /// Bare view model that holds the model; the page members are plain properties or null, and
        /// both handlers do nothing.
        /// </summary>
        private class AnsichtModell : IWfaModuleViewModel
        {
            public IQuestionnairePage CurrentQuestionnairePage { get; set; }
            public string DisplayedModuleName { get; set; }
            public bool HasModel => Model != null;
            public bool IsActive { get; set; }
            public bool IsCloseable { get; set; }
            public IWfaModuleModel Model { get; set; }
            public ICollectionView QuestionnairePageViews => null;
            public WfaSiblingId SiblingId { get; set; }
            public void HandleBaseDataChanged(IBaseDataChangedEventPayload payload) { }
            public void PrepareForClose() { }
        }

        // The program's modules export their data transformer type, which the controller looks up;
        // the test module's is WfaModuleBase's own.
        private class Steuerung : WfaModuleBaseTests.RoundTripController, IWfaModuleController
        {
            /// <summary>
            /// Re-implementing the interface in this class maps only calls made through
            /// IWfaModuleController to this method; each transformer it returns is bound to this
            /// controller.
            /// </summary>
            IWfaModuleDataTransformer IWfaModuleController.CreateIWfaModuleDataTransformer()
            {
                return new DynamicWfaModuleDataTransformer(this);
            }
        }

        private class Ansicht : IWfaModuleView
        {
            /// <summary>
            /// False when either the view model or its model is missing.
            /// </summary>
            public bool HasViewModelAndModel => ViewModel != null && ViewModel.HasModel;
            public IWfaModuleViewModel ViewModel { get; set; }
        }
    }
}
