using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Xml;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Models;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Microsoft.Practices.Prism.Events;
using Xunit;

// The test classes share the one global ServiceLocator; run them one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lanvarex.Wfa.Tests
{
    // DataService.Load, Save and ImportWfaModule reach Application, UIElement and Mouse, which do
    // not load under Mono; the tests call the steps below them: the version update of the read
    // file (UpdateFileVersion) and LoadXmlFile.
    public class DataServiceTests
    {
        private readonly Dialoge dialoge = new Dialoge();
        private readonly List<Notification> meldungen = new List<Notification>();
        private readonly DataService.DataService dataService;
        private readonly WfaModuleBaseTests.RoundTripController controller;

        public DataServiceTests()
        {
            var events = new EventAggregator();
            TestSupport.Dienste(events).Add(typeof(IDialogService), dialoge);
            events.GetEvent<NotificationEvent>().Subscribe(meldungen.Add);
            dataService = new DataService.DataService();
            controller = new WfaModuleBaseTests.RoundTripController();
        }

        // As Save writes the main file: the version, then each module through its data transformer.
        private string Speichere(string version)
        {
            var model = TestSupport.NeuesModell<WfaModuleBaseTests.RoundTripModel>(controller);
            model.ExportId = new Guid("0d7c4b1e-5a0f-4c39-8f51-7d1b6a2e9c44");
            model.Seite.Titel.Answer = "Änderung des Gebührengesetzes (€)";
            model.Seite.Anzahl.Answer = 7;
            var datei = Path.GetTempFileName();
            using (var writer = XmlWriter.Create(datei, new XmlWriterSettings { Encoding = Encoding.UTF8 }))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("wf1");
                writer.WriteElementString("version", version);
                new DynamicWfaModuleDataTransformer(controller).Serialize(model, writer);
            }
            return datei;
        }

        private XmlDocument Aktualisiere(string version, string datei)
        {
            try
            {
                return (XmlDocument)typeof(DataService.DataService).GetMethod("UpdateFileVersion", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dataService, new object[] { version, datei });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        // As Load reads the updated document: ISO-8859-15 bytes, the module below Wirkungsdimension.
        private void PruefeModul(XmlDocument doc)
        {
            var reader = XmlReader.Create(new MemoryStream(Encoding.GetEncoding("ISO-8859-15").GetBytes(doc.OuterXml)));
            reader.ReadToFollowing("Modul");
            reader.ReadToFollowing("Wirkungsdimension");
            reader.Read();
            Assert.Equal("900", reader.GetAttribute("typeid"));
            var transformer = new DynamicWfaModuleDataTransformer(controller);
            var model = (WfaModuleBaseTests.RoundTripModel)transformer.GetIWfaModuleModelFromXmlModel(transformer.Deserialize(reader.ReadOuterXml()));
            Assert.Equal(new Guid("0d7c4b1e-5a0f-4c39-8f51-7d1b6a2e9c44"), model.ExportId);
            Assert.Equal("Änderung des Gebührengesetzes (€)", model.Seite.Titel.Answer);
            Assert.Equal(7, model.Seite.Anzahl.Answer);
        }

        [Fact]
        public void AFileOfTheCurrentVersionReadsBackWithTheSameAnswersAndModuleIds()
        {
            var doc = Aktualisiere(dataService.Version, Speichere(dataService.Version));

            PruefeModul(doc);
            Assert.False(dataService.LastVorhabenWasUpdated);
            Assert.Equal(0, dialoge.Fragen);
        }

        [Fact]
        public void AnOlderFileIsMigratedStepByStepOnlyAfterTheUserAgrees()
        {
            PruefeModul(Aktualisiere("5.10", Speichere("5.10")));
            Assert.True(dataService.LastVorhabenWasUpdated);

            dialoge.Antwort = false;
            Assert.Null(Aktualisiere("4.2", Speichere("4.2")));
            Assert.Equal(2, dialoge.Fragen);
        }

        [Fact]
        public void AFileWithAnUnknownVersionOrWithoutXmlIsRefused()
        {
            Assert.Throws<InvalidOperationException>(() => Aktualisiere("9.9", Speichere("9.9")));

            var datei = Path.GetTempFileName();
            File.WriteAllText(datei, "Vorhaben: Gebührengesetz");
            var doc = dataService.LoadXmlFile(datei);

            Assert.Null(doc.DocumentElement);
            var meldung = Assert.Single(meldungen);
            Assert.Equal(NotificationType.Error, meldung.Type);
            var texte = new ResourceManager("Lanvarex.Wfa.DataService.Properties.Resources", typeof(DataService.DataService).Assembly);
            Assert.Equal(string.Format(texte.GetString("Notification_FileContentIsNotXml"), datei), meldung.Message);
        }

        private class Dialoge : IDialogService
        {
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

            public void ShowInformationDialog(string messageText, string confirmationButtonText, string windowTitle)
            {
            }

            public string ShowLoadDialog(string filter, string title, string initialDirectory)
            {
                throw new NotSupportedException();
            }

            public string ShowSaveAsDialog(string defaultExtension, string fileNameWithoutExtension, string filter, string title, bool addExtension, string initialDirectory, bool overwritePrompt)
            {
                throw new NotSupportedException();
            }
        }
    }
}
