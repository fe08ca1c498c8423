using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using CommonServiceLocator;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Modules.Makrooekonomie.Data;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.Events;
using Xunit;

namespace Lanvarex.Wfa.Tests
{
    public class MakrooekonomieTests : IDisposable
    {
        private readonly Projekt projekt = new Projekt();

        public void Dispose()
        {
            projekt.Dispose();
        }

        private string Speichern(MakrooekonomieModel model)
        {
            var file = new StringBuilder();
            using (var writer = XmlWriter.Create(file))
                new MakrooekonomieDataTransformer(projekt.Makro).Serialize(model, writer);
            var reader = XmlReader.Create(new StringReader(file.ToString()));
            reader.ReadToFollowing("Wirkungsdimension");
            reader.Read();
            // DataService drops the module element's namespace before it hands it to the transformer.
            return new Regex("xmlns=\".+\">").Replace(reader.ReadOuterXml(), ">", 1);
        }

        internal static string[][] Docx(IEnumerable<OpenXmlElement> elements)
        {
            var mem = new MemoryStream();
            using (var doc = WordprocessingDocument.Create(mem, WordprocessingDocumentType.Document))
            {
                doc.AddMainDocumentPart().Document = new Document(new Body(elements));
                doc.MainDocumentPart.Document.Save();
            }
            mem.Position = 0;
            using (var doc = WordprocessingDocument.Open(mem, false))
                return doc.MainDocumentPart.Document.Body.Elements()
                    .Select(e => e is Table ? e.Elements<TableRow>().Select(r => string.Join("|", r.Elements<TableCell>().Select(c => c.InnerText))).ToArray() : new[] { e.InnerText })
                    .ToArray();
        }

        [Fact]
        public void AnswersGoThroughTheDataTransformerToXmlAndBackEqual()
        {
            var model = projekt.BeantworteterMakro();
            var transformer = new MakrooekonomieDataTransformer(projekt.Makro);

            var loaded = (MakrooekonomieModel)transformer.GetIWfaModuleModelFromXmlModel(transformer.Deserialize(Speichern(model)));

            Assert.Equal(model.ExportId, loaded.ExportId);
            Assert.Equal(2015, loaded.AllgemeineDaten.LaufendesFinanzjahr);
            Assert.True(loaded.WesentlichkeitsKriterien["Nachfrage"].IsWesentlich);
            Assert.True(loaded.Konsum.IsPrivatRelevant);
            Assert.False(loaded.Konsum.IsOeffentlichRelevant);
            Assert.Equal("Höhere Pensionen stärken den Konsum", loaded.Konsum.GetQuestion("KON_PrivatText").Value);
            Assert.Equal(new[] { 10m, 20m, 0m, 0m, 0m }, loaded.Konsum.AusmassPrivat.Answer.Werte);
            Assert.Equal(2015, loaded.Konsum.AusmassPrivat.Answer.Jahr0);
            Assert.Equal("Die Effekte bleiben regional", loaded.GesamtwirtschaftlicheEffekte.GetQuestion("GE_Auswirkungen").Value);
            Assert.True(loaded.ArbeitsmarktExists);
        }

        [Fact]
        public void RenderingWritesTheAnswersAndTheComputedEffectsIntoTheDocument()
        {
            var model = projekt.BeantworteterMakro();

            var text = Docx(model.GetDocumentParts(RenderDocxCategory.FinalDocument)[0]).SelectMany(t => t).ToList();

            Assert.Contains("Höhere Pensionen stärken den Konsum", text);
            Assert.Contains("Konsum|Privat|10,0|20,0|0,0|0,0|0,0", text);
            Assert.Contains("Gesamtinduzierte Nachfrage|10,0|20,0|0,0|0,0|0,0", text);
            Assert.Contains("Die Effekte bleiben regional", text);
            Assert.Contains("GesamtwirtschaftlicheEffekteTabelleHeaderWertschoepfung|5,5|16,4|10,8|0,0|0,0", text);
            Assert.Contains("Auswirkungen auf den Arbeitsmarkt via Objekt Modell", text);
            Assert.Contains("Frauen|34|101|67|0|0", text);
        }

        [Fact]
        public void EffectsPerYearComeFromTheMultipliersAndTheGdpOfTheLatestYearWithData()
        {
            var effekte = projekt.BeantworteterMakro().GesamtwirtschaftlicheEffekte.Ausmass.Answer;

            // The value lists have multipliers only for 2013 (private consumption: 0.55, then 0.54
            // one year later): demand of a year keeps acting in the following years.
            Assert.Equal(10m * 0.55m, effekte.WertschoepfungWert0);
            Assert.Equal(20m * 0.55m + 10m * 0.54m, effekte.WertschoepfungWert1);
            Assert.Equal(20m * 0.54m, effekte.WertschoepfungWert2);
            Assert.Equal(0m, effekte.WertschoepfungWert3);
            Assert.Equal(20m * 8.20m + 10m * 8.04m, effekte.BeschaeftigungWert1);
            // The share of the GDP takes the 2013 GDP, the latest year before 2015 with a value.
            Assert.Equal(effekte.WertschoepfungWert1 / (322878.2m / 1000000m) * 100, effekte.WertschoepfungProzBIPWert1);
        }

        [Fact]
        public void LoadingRefusesADocumentTypeAndAnotherModulesXml()
        {
            var transformer = new MakrooekonomieDataTransformer(projekt.Makro);

            var error = Assert.Throws<InvalidOperationException>(() => transformer.Deserialize("<!DOCTYPE Gesamtwirtschaft [<!ENTITY x \"x\">]><Gesamtwirtschaft exportid=\"" + Guid.NewGuid() + "\" />"));
            Assert.IsType<XmlException>(error.InnerException);
            Assert.Null(transformer.GetIWfaModuleModelFromXmlModel(new DynamicXmlModel()));
        }

        /// <summary>
        /// The services a project's modules find through the service locator, the loaded models of
        /// the project and its base module, in the program's culture (decimal comma).
        /// </summary>
        internal class Projekt : IDisposable
        {
            private readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            public readonly List<IWfaModuleModel> Geladen = new List<IWfaModuleModel>();
            public readonly IWfaBaseModuleModel Basis = Attrappe.Von<IWfaBaseModuleModel>((methode, args) => methode == "get_Guid" ? (object)new Guid("3f9a1c52-7d4e-4b8a-9c1d-2e5f6a7b8c90") : null);
            // Under Mono the controller can't list its assembly's types (they include the WPF
            // views), so it hands out the module's model directly.
            public readonly IWfaModuleController Makro = Attrappe.Von<IWfaModuleController>((methode, args) => new MakrooekonomieModel());

            public Projekt()
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-AT");
                var services = new Dictionary<Type, object>
                {
                    { typeof(IEventAggregator), new EventAggregator() },
                    { typeof(LogService.LogService), new LogService.LogService() },
                    { typeof(IWfaModuleService), Attrappe.Von<IWfaModuleService>(Modulservice) }
                };
                ServiceLocator.SetLocatorProvider(() => new DictionaryServiceLocator(services));
            }

            public void Dispose()
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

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
                var model = (MakrooekonomieModel)Makro.CreateIWfaModuleModelInstance();
                model.InitializeModel(null);
                model.ActivateModelPropertyChangedEventHandler();
                model.BaseModule = Basis;
                model.ExportId = Guid.NewGuid();
                model.AllgemeineDaten.LaufendesFinanzjahr = 2015;
                ((EssentialCriterionSelectionQuestion)model.WesentlichkeitsKriterien["Nachfrage"].Children[0]).Answer = "wesentliche Auswirkungen";
                ((YesNoUnknownQuestion)model.Konsum.GetQuestion("KON_Entscheidung")).Answer = true;
                ((TextMultipleSelectionQuestionTextTop)model.Konsum.GetQuestion("KON_Art")).PossibleAnswers[1].IsSelected = true;
                ((TextQuestion)model.Konsum.GetQuestion("KON_PrivatText")).Answer = "Höhere Pensionen stärken den Konsum";
                model.Konsum.AusmassPrivat.Wert0 = 10m;
                model.Konsum.AusmassPrivat.Wert1 = 20m;
                ((TextQuestion)model.GesamtwirtschaftlicheEffekte.GetQuestion("GE_Auswirkungen")).Answer = "Die Effekte bleiben regional";
                return model;
            }
        }

        /// <summary>
        /// Stands in for an interface of the Shell's services: each call is answered by the given
        /// function from the member's name and arguments.
        /// </summary>
        internal class Attrappe : RealProxy
        {
            private readonly Func<string, object[], object> antwort;

            private Attrappe(Type typ, Func<string, object[], object> antwort) : base(typ)
            {
                this.antwort = antwort;
            }

            public static T Von<T>(Func<string, object[], object> antwort)
            {
                return (T)new Attrappe(typeof(T), antwort).GetTransparentProxy();
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(antwort(call.MethodName, call.Args), null, 0, call.LogicalCallContext, call);
            }
        }

        internal class DictionaryServiceLocator : ServiceLocatorImplBase
        {
            private readonly Dictionary<Type, object> services;

            public DictionaryServiceLocator(Dictionary<Type, object> services)
            {
                this.services = services;
            }

            protected override object DoGetInstance(Type serviceType, string key)
            {
                return services[serviceType];
            }

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
            {
                return new[] { services[serviceType] };
            }
        }
    }
}
