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
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Microsoft.Practices.Prism.Events;

namespace Lanvarex.Wfa.Tests
{
    /// <summary>
    /// A test in the program's culture (decimal comma): the value lists are read in it and cached
    /// on first use. The culture before is restored afterwards.
    /// </summary>
    public abstract class DeAtKultur : IDisposable
    {
        private readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;

        protected DeAtKultur()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-AT");
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    internal static class TestSupport
    {
        /// <summary>
        /// The services the parts find through the global service locator: the event aggregator and
        /// a LogService; a service added to the returned list is found as well.
        /// </summary>
        public static Dictionary<Type, object> Dienste(IEventAggregator events = null)
        {
            var services = new Dictionary<Type, object>
            {
                { typeof(IEventAggregator), events ?? new EventAggregator() },
                { typeof(LogService.LogService), new LogService.LogService() }
            };
            ServiceLocator.SetLocatorProvider(() => new DictionaryServiceLocator(services));
            return services;
        }

        public static T NeuesModell<T>(IWfaModuleController controller) where T : IWfaModuleModel
        {
            var model = (T)controller.CreateIWfaModuleModelInstance();
            model.InitializeModel(null);
            return model;
        }

        /// <summary>
        /// The module as the data transformer writes it into the file, read as DataService reads it:
        /// the element below Wirkungsdimension.
        /// </summary>
        public static string ModulXml(WfaModuleDataTransformer transformer, IWfaModuleModel model, bool ohneNamespace = false)
        {
            var file = new StringBuilder();
            using (var writer = XmlWriter.Create(file))
                transformer.Serialize(model, writer);
            var reader = XmlReader.Create(new StringReader(file.ToString()));
            reader.ReadToFollowing("Wirkungsdimension");
            reader.Read();
            // DataService drops the module element's namespace before it hands it to the transformer.
            return ohneNamespace ? new Regex("xmlns=\".+\">").Replace(reader.ReadOuterXml(), ">", 1) : reader.ReadOuterXml();
        }

        public static T SpeichernUndLaden<T>(WfaModuleDataTransformer transformer, IWfaModuleModel model, bool ohneNamespace = false)
        {
            return (T)transformer.GetIWfaModuleModelFromXmlModel(transformer.Deserialize(ModulXml(transformer, model, ohneNamespace)));
        }

        /// <summary>
        /// The result document's Vorblatt for these modules.
        /// </summary>
        public static string[] Vorblatt(params IWfaModuleModel[] module)
        {
            Lanvarex.Wfa.RenderDocx.Vorblatt.GenerateVorblatt(module.ToList(), false);
            return Absaetze(Lanvarex.Wfa.RenderDocx.Vorblatt.VorblattData);
        }

        /// <summary>
        /// The rows of the result document's "Angaben zur Wesentlichkeit" for these modules (the
        /// renderer's class is internal).
        /// </summary>
        public static string[] AngabenZurWesentlichkeit(params IWfaModuleModel[] module)
        {
            var elemente = new List<OpenXmlElement>();
            typeof(Lanvarex.Wfa.RenderDocx.Vorblatt).Assembly.GetType("Lanvarex.Wfa.RenderDocx.AngabenWesentlichkeit").GetMethod("AddWesentlichkeitErlaeuterung")
                .Invoke(null, new object[] { module.ToList(), elemente });
            return Docx(elemente).SelectMany(zeilen => zeilen).ToArray();
        }

        /// <summary>
        /// The text of each element of the document's body.
        /// </summary>
        public static string[] Absaetze(IEnumerable<OpenXmlElement> elements)
        {
            return Lesen(elements, e => e.InnerText);
        }

        /// <summary>
        /// The document's paragraphs, and a table as its rows with the cells joined by '|'.
        /// </summary>
        public static string[][] Docx(IEnumerable<OpenXmlElement> elements)
        {
            return Lesen(elements, e => e is Table ? e.Elements<TableRow>().Select(r => string.Join("|", r.Elements<TableCell>().Select(c => c.InnerText))).ToArray() : new[] { e.InnerText });
        }

        private static T[] Lesen<T>(IEnumerable<OpenXmlElement> elements, Func<OpenXmlElement, T> text)
        {
            var mem = new MemoryStream();
            using (var doc = WordprocessingDocument.Create(mem, WordprocessingDocumentType.Document))
            {
                doc.AddMainDocumentPart().Document = new Document(new Body(elements));
                doc.MainDocumentPart.Document.Save();
            }
            mem.Position = 0;
            using (var doc = WordprocessingDocument.Open(mem, false))
                return doc.MainDocumentPart.Document.Body.Elements().Select(text).ToArray();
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

        private class DictionaryServiceLocator : ServiceLocatorImplBase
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
