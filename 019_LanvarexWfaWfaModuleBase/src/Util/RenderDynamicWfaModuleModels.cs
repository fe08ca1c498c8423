using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using System.Xml.Xsl;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;
using Lanvarex.Wfa.WfaModuleBase.Models;

namespace Lanvarex.Wfa.WfaModuleBase.Util
{
    /// <summary>
    /// Adds the contents of one or more DynamicWfaModuleModels to an OpenXML Word Document Body
    /// </summary>
    public class RenderDynamicWfaModuleModels
    {
        /// <summary>
        /// Renders a DynamicWfaModuleModel to an OpenXML Word Document body
        /// </summary>
        /// <param name="body">Word Document body to append Rendered Module to</param>
        /// <param name="model">DynamicWfaModuleModel to render</param>
        public virtual void RenderModule(Body body, DynamicWfaModuleModel model)
        {
            string xml = GetModelXml(model);
            var xDoc = new XmlDocument();
            xDoc.LoadXml(xml);

            var nav = xDoc.CreateNavigator();

            // The stylesheet is the embedded resource one namespace level above the model's
            // namespace. For example, a model in A.B.Models loads "A.B.Rendering.RenderDocx.xslt".
            var stream = GetXslStream(model);

            var reader = XmlReader.Create(stream);

            var myXslTransform = new XslCompiledTransform();

            myXslTransform.Load(reader);

            var args = new XsltArgumentList();

            // The stylesheet reaches the extension methods through this namespace URI, so the URI
            // here and the one declared in the stylesheet must match.
            args.AddExtensionObject("urn:actl-xslt", GetXsltExtensions(model));

            // The transform output becomes the main document part, so it must be a complete
            // WordprocessingML document with a body.
            AppendXmlToOpenXmlBody(body, stream1 => 
                myXslTransform.Transform(nav, args, stream1));

            stream.Close();
        }

        /// <summary>
        /// gets an object containing methods that are used in the xslt for this model
        /// </summary>
        /// <param name="model">The DynamicWfaModuleModel for which to retrieve the xsl extension bject</param>
        protected virtual object GetXsltExtensions(DynamicWfaModuleModel model)
        {
            return new XsltExtensions(model);
        }

        /// <summary>
        /// Gets the string of Xml from a model
        /// </summary>
        /// <param name="model">model to retrieve the xml from</param>
        /// <returns>Xml string for the provided model</returns>
        protected virtual string GetModelXml(DynamicWfaModuleModel model)
        {
            var sWriter = new StringWriter();
            var xWriter = XmlWriter.Create(sWriter);
            model.WriteXml(xWriter);
            // Flush before reading the StringWriter; otherwise buffered XML is missing from the
            // string.
            xWriter.Flush();
            var xml = sWriter.ToString();
            xWriter.Close();
            return xml;
        }

        /// <summary>
        /// Gets a stream containing the embedded XSLT Transformation for a specific module model
        /// </summary>
        /// <param name="model">Model to retrieve the XSLT Transformation for</param>
        /// <returns>Stream of the XSLT Transformation</returns>
        protected virtual Stream GetXslStream(DynamicWfaModuleModel model)
        {
            var rootNamespace = model.GetType().Namespace;
            // A namespace without a dot makes LastIndexOf return -1 and Substring throw. A
            // resource that does not exist yields a null stream.
            rootNamespace = rootNamespace.Substring(0, rootNamespace.LastIndexOf('.'));
            rootNamespace += ".Rendering.RenderDocx.xslt";
            return model.GetType().Assembly.GetManifestResourceStream(rootNamespace);
        }

        /// <summary>
        /// Appends the output of a writeMethod to an OpenXmlPart body
        /// </summary>
        /// <param name="body">the OpenXML body to append to</param>
        /// <param name="writeMethod">a method that writes to a stream; The stream is the ContentPartStream of a dummy OpenXmlPart</param>
        protected virtual void AppendXmlToOpenXmlBody(Body body, Action<Stream> writeMethod)
        {
            //OpenXmlParts seem to require a backing stream in which to hold their contents
            var memoryStream = new MemoryStream();

            using (var wordProcessingDoc = WordprocessingDocument.Create(memoryStream, WordprocessingDocumentType.Document))
            {
                var mainPart = wordProcessingDoc.AddMainDocumentPart();
                writeMethod(mainPart.GetStream());
                //all children of the body are cloned immediately so that the body can
                //be appended to the body of the new document and so also outlive the dummy mainPart of the dummy document that created it
                var clonedBodyChildren = mainPart.Document.Body.ChildElements.Select(e => e.CloneNode(true));
                // Select is lazy, and Append enumerates it here inside the using, so the clones
                // are taken while the dummy document is still open. Moving the Append outside the
                // using would read a disposed part.
                body.Append(clonedBodyChildren);
            }

            //this must happen after the doc has been disposed of because the document creation/saving bit messes with the memoryStream 
            //thus calls are moved outside of the using(){}
            memoryStream.Close();
        }
    }
}
