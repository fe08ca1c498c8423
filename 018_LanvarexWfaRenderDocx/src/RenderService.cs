/*
 * Builds a results document as a WordprocessingML package in memory from a list of module models,
 * lets the user save it, and then opens the saved file with the program registered for
 * Winword.exe. PresentDocxDocument drives the flow. It scans the models to derive flags for EU,
 * calculator and Light cases, and collects each selected module's element lists through
 * IWfaModuleRenderDocx.GetDocumentParts. RenderModules appends the main lists, and the annex lists
 * follow with page or section breaks. The body is then post-processed by
 * TabellenzellenMinusJustieren and ParseBodyForBRElements, and the final section is completed. The
 * static flag DataStructures.Util.ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestellt is
 * shared state: it is reset at the start, switched by the annex steps and RenderModules, and
 * finally decides whether the last section is landscape.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Drawing.Wordprocessing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Vml;
using DocumentFormat.OpenXml.Vml.Office;
using A = DocumentFormat.OpenXml.Drawing;

using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;

using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.RenderDocx.Properties;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Models;
using Lanvarex.Wfa.Infrastructure.Events;
using Lanvarex.Wfa.DialogService;
using Lanvarex.Wfa.LogService;

namespace Lanvarex.Wfa.RenderDocx
{
    /// <summary>
    /// Service zum Rendern der VErgebnisdokumente als Docx
    /// </summary>
    public class RenderService
    {
        #region props

        /// <summary>
        /// Typ der Klasse (für Fehlertexte)
        /// </summary>
        private string classTypeName;
        /// <summary>
        /// Caches GetType().Name on first read, so a derived class reports its own type name. The
        /// value is the caller prefix of the log entries written in PresentSaveDialog.
        /// </summary>
        protected string ClassTypeName
        {
            get
            {
                if (string.IsNullOrEmpty(this.classTypeName))
                {
                    this.classTypeName = this.GetType().Name;
                }
                return this.classTypeName;
            }
        }
        /// <summary>
        /// Das EventAggregator-Objekt
        /// </summary>
        private IEventAggregator eventAggregator;
        /// <summary>
        /// Resolved from ServiceLocator.Current on first access rather than in the constructor, so
        /// an instance can be created before the container is ready. The locator must be configured
        /// by the time the first notification is published.
        /// </summary>
        protected IEventAggregator EventAggregator
        {
            get
            {
                if (this.eventAggregator == null)
                {
                    this.eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
                }
                return this.eventAggregator;
            }
        }
        /// <summary>
        /// das <see cref="LogService"/>-Objekt
        /// </summary>
        private LogService.LogService logService;
        /// <summary>
        /// Resolved lazily the same way as EventAggregator and then reused; every logging call in
        /// this class goes through this property.
        /// </summary>
        protected LogService.LogService LogService
        {
            get
            {
                if (logService == null)
                {
                    logService = ServiceLocator.Current.GetInstance<LogService.LogService>();
                }
                return this.logService;
            }
        }
        #endregion

        #region Konstruktoren

        /// <summary>
        /// Konstruktor
        /// </summary>
        public RenderService()
        {
        }
        #endregion

        #region Methoden

        /// <summary>
        /// Returns the stream of the embedded style resource whose full manifest name is written in
        /// the calls below. GetManifestResourceStream yields null when the assembly holds no
        /// resource of that name, and AddStyleFileToPackage checks for that before loading.
        /// </summary>
        private Stream GetEmbeddedResourceStream(string resourcePath)
        {
            // Get a reference to the currently executing assembly.
            Assembly executingAssembly = Assembly.GetExecutingAssembly();

            ManifestResourceInfo info = executingAssembly.GetManifestResourceInfo("Lanvarex.Wfa.RenderDocx.Ergebnisdok.Styles.BasisFinanz.xml");
            Stream stream =
                executingAssembly.GetManifestResourceStream("Lanvarex.Wfa.RenderDocx.Ergebnisdok.Styles.BasisFinanz.xml");
            return stream;
        }

        /// <summary>
        /// Kreiert den <see cref="Body"/>-Teil des Word-Ergebnisdokuments
        /// </summary>
        /// <returns>Body</returns>
        private Body GenerateBody()
        {
            // Für Section-properties
            Body body1 = new Body(new OpenXmlElement[]
                {
                    new SectionProperties(
                        new PageMargin() 
                        { 
                            Top = 1701, 
                            Bottom = 1701, 
                            Left = ((System.UInt32)(1701)), 
                            Right = ((System.UInt32)(1701)), 
                            Header = ((System.UInt32)(567)), 
                            Footer = ((UInt32Value)(1304U))
                        })
                }
            );
            // The body starts with this one SectionProperties, whose margins are given in
            // twentieths of a point as WordprocessingML defines them. Every later element is
            // appended after it, and PresentDocxDocument finally completes it and moves it to the
            // end of the body.
            return body1;
        }

        /// <summary>
        /// Copies the style XML from the embedded resource into a new StyleDefinitionsPart of the
        /// main part, so paragraph style IDs used throughout this class, such as 09Abstand or
        /// 81ErlUeberschrZ, resolve in the saved document. Any exception is swallowed: a missing or
        /// malformed resource leaves the package without a styles part while generation goes on.
        /// </summary>
        private void AddStyleFileToPackage(string resourcePath, DocumentFormat.OpenXml.Packaging.MainDocumentPart mainPart)
        {
            try
            {
                Stream resourceStream = this.GetEmbeddedResourceStream(resourcePath);
                // A null stream, returned when the resource is absent, skips the styles part
                // without any message.
                if (resourceStream != null)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // With no resolver, references to external DTDs or entities in the resource
                    // are not fetched while it is parsed.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(resourceStream);

                    // Each call adds another styles part; PresentDocxDocument calls this once per
                    // document, right after creating the main document part.
                    DocumentFormat.OpenXml.Packaging.StyleDefinitionsPart stylePart = mainPart.AddNewPart<DocumentFormat.OpenXml.Packaging.StyleDefinitionsPart>();
                    using (Stream s = stylePart.GetStream())
                    {
                        // Disposing the writer flushes the serialized XML into the part stream
                        // before the outer using closes that stream.
                        using (StreamWriter ss = new StreamWriter(s))
                        {
                            ss.Write(xmlDoc.InnerXml);
                        }
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Appends only the first element list the module returns for the given category. The later
        /// lists, which hold annex content elsewhere in this class, are not used here.
        /// ClearAllAttributes strips attributes from the body element itself, not from its
        /// children.
        /// </summary>
        private void RenderModulBasis(DocumentFormat.OpenXml.Wordprocessing.Body b, Interfaces.Models.IWfaModuleRenderDocx bla, RenderDocxCategory Category)
        {
            b.ClearAllAttributes();
            List<OpenXmlElement>[] parts = bla.GetDocumentParts(Category);
            foreach (OpenXmlElement e in parts[0])
            {
                b.Append(e);
            }
        }

        /// <summary>
        /// Builds a header that carries the page-number paragraph from Pagenumbers plus a VML
        /// text-path picture showing watermarktext, and installs it as the root element of
        /// headerPart1. The shape is linked to its shape type through Type, which must equal the
        /// shape type's Id with a leading '#'.
        /// </summary>
        void GenerateHeaderPartWatermark(HeaderPart headerPart1, string watermarktext)
        {
            Header header1 = Pagenumbers();
            // The cast relies on Pagenumbers returning a header whose first child is the paragraph
            // it builds. The watermark run is appended to that same paragraph, after the
            // page-number fields.
            DocumentFormat.OpenXml.Wordprocessing.Paragraph paragraph1 = (DocumentFormat.OpenXml.Wordprocessing.Paragraph)header1.FirstChild;
            DocumentFormat.OpenXml.Wordprocessing.Run run = new DocumentFormat.OpenXml.Wordprocessing.Run();
            RunProperties runProperties = new RunProperties();
            NoProof noProof = new NoProof();
            runProperties.Append(noProof);

            Picture picture = new Picture();
            Shapetype shapetype1 = new Shapetype() { Id = "_x0000_t136", CoordinateSize = "21600,21600", OptionalNumber = 136, Adjustment = "10800", EdgePath = "m@7,l@8,m@5,21600l@6,21600e" };

            // In VML, 'sum a b c' yields a+b−c, 'prod a b c' yields a·b/c, 'if v a b' yields a
            // when v is positive and b otherwise, and 'mid a b' is the average. Guides are
            // numbered @0 onward in append order, and the connection points and the handle refer
            // to them by number, so the Append order below must stay as it is. With the adjustment
            // 10800, @0 = 10800 + 0 − 10800 = 0, so each 'if @0' guide takes its third argument.
            Formulas formulas1 = new Formulas();
            Formula formula1 = new Formula() { Equation = "sum #0 0 10800" };
            Formula formula2 = new Formula() { Equation = "prod #0 2 1" };
            Formula formula3 = new Formula() { Equation = "sum 21600 0 @1" };
            Formula formula4 = new Formula() { Equation = "sum 0 0 @2" };
            Formula formula5 = new Formula() { Equation = "sum 21600 0 @3" };
            Formula formula6 = new Formula() { Equation = "if @0 @3 0" };
            Formula formula7 = new Formula() { Equation = "if @0 21600 @1" };
            Formula formula8 = new Formula() { Equation = "if @0 0 @2" };
            Formula formula9 = new Formula() { Equation = "if @0 @4 21600" };
            Formula formula10 = new Formula() { Equation = "mid @5 @6" };
            Formula formula11 = new Formula() { Equation = "mid @8 @5" };
            Formula formula12 = new Formula() { Equation = "mid @7 @8" };
            Formula formula13 = new Formula() { Equation = "mid @6 @7" };
            Formula formula14 = new Formula() { Equation = "sum @6 0 @5" };

            formulas1.Append(formula1);
            formulas1.Append(formula2);
            formulas1.Append(formula3);
            formulas1.Append(formula4);
            formulas1.Append(formula5);
            formulas1.Append(formula6);
            formulas1.Append(formula7);
            formulas1.Append(formula8);
            formulas1.Append(formula9);
            formulas1.Append(formula10);
            formulas1.Append(formula11);
            formulas1.Append(formula12);
            formulas1.Append(formula13);
            formulas1.Append(formula14);
            // ConnectAngles pairs with ConnectionPoints in order: four guide-based points, four
            // angles.
            DocumentFormat.OpenXml.Vml.Path path1 = new DocumentFormat.OpenXml.Vml.Path() { AllowTextPath = true, ConnectionPointType = ConnectValues.Custom, ConnectionPoints = "@9,0;@10,10800;@11,21600;@12,10800", ConnectAngles = "270,180,90,0" };
            // On enables the text path, and FitShape stretches the text to the shape's size, which
            // is why the nominal font size on the shape can stay tiny.
            TextPath textPath1 = new TextPath() { On = true, FitShape = true };
            ShapeHandles shapeHandles1 = new ShapeHandles();
            // The handle drives the adjustment #0 horizontally, limited to the XRange bounds, and
            // sits at the bottom edge vertically.
            ShapeHandle shapeHandle1 = new ShapeHandle() { Position = "#0,bottomRight", XRange = "6629,14971" };

            shapeHandles1.Append(shapeHandle1);
            // The lock keeps the text and the shape type from being edited in the saved document.
            DocumentFormat.OpenXml.Vml.Office.Lock lock1 = new DocumentFormat.OpenXml.Vml.Office.Lock() { Extension = ExtensionHandlingBehaviorValues.Edit, TextLock = true, ShapeType = true };

            shapetype1.Append(formulas1);
            shapetype1.Append(path1);
            shapetype1.Append(textPath1);
            shapetype1.Append(shapeHandles1);
            shapetype1.Append(lock1);

            // The style centres the shape on the page margins both ways and rotates it by 315
            // degrees. Its negative z-index places it behind the text. The silver fill, made half
            // transparent below, and the missing stroke keep it faint.
            DocumentFormat.OpenXml.Vml.Shape shape1 = new DocumentFormat.OpenXml.Vml.Shape() { Id = "PowerPlusWaterMarkObject27038939", Style = "position:absolute;left:0;text-align:left;margin-left:0;margin-top:0;width:501.8pt;height:83.6pt;rotation:315;z-index:-251653120;mso-position-horizontal:center;mso-position-horizontal-relative:margin;mso-position-vertical:center;mso-position-vertical-relative:margin", OptionalString = "_x0000_s2052", AllowInCell = false, FillColor = "silver", Stroked = false, Type = "#_x0000_t136" };
            Fill fill1 = new Fill() { Opacity = ".5" };
            // The 1pt font size is nominal; the shape type's text path has FitShape set, so the
            // text is scaled to the shape.
            TextPath textPath2 = new TextPath() { Style = "font-family:\"Times New Roman\";font-size:1pt", String = watermarktext };

            shape1.Append(fill1);
            shape1.Append(textPath2);
            picture.Append(shapetype1);
            picture.Append(shape1);
            run.Append(runProperties);
            run.Append(picture);
            paragraph1.Append(run);

            // The header shows only through a HeaderReference whose Id matches this part's
            // relationship id. PresentDocxDocument creates the part as rId7 and adds that
            // reference to the final section.
            headerPart1.Header = header1;
        }


        /// <summary>
        /// Builds the header's single paragraph from literal XML: style 62Kopfzeile, right aligned,
        /// holding a PAGE field, the text ' von ' and a NUMPAGES field. Every prefix used in the
        /// markup is declared on the paragraph itself, so the string parses on its own when
        /// assigned through InnerXml.
        /// </summary>
        internal static Header Pagenumbers()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            Header wfa_header = new Header();

            sb.Append("<w:p   xmlns:wpc=\"http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas\" ");
            sb.Append("       xmlns:mc=\"http://schemas.openxmlformats.org/markup-compatibility/2006\" ");
            sb.Append("       xmlns:o=\"urn:schemas-microsoft-com:office:office\" ");
            sb.Append("       xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" ");
            sb.Append("       xmlns:m=\"http://schemas.openxmlformats.org/officeDocument/2006/math\" ");
            sb.Append("       xmlns:v=\"urn:schemas-microsoft-com:vml\" ");
            sb.Append("       xmlns:wp14=\"http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing\" ");
            sb.Append("       xmlns:wp=\"http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing\" ");
            sb.Append("       xmlns:w10=\"urn:schemas-microsoft-com:office:word\" ");
            sb.Append("       xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\" ");
            sb.Append("       xmlns:w14=\"http://schemas.microsoft.com/office/word/2010/wordml\" ");
            sb.Append("       xmlns:wpg=\"http://schemas.microsoft.com/office/word/2010/wordprocessingGroup\" ");
            sb.Append("       xmlns:wpi=\"http://schemas.microsoft.com/office/word/2010/wordprocessingInk\" ");
            sb.Append("       xmlns:wne=\"http://schemas.microsoft.com/office/word/2006/wordml\" ");
            sb.Append("       xmlns:wps=\"http://schemas.microsoft.com/office/word/2010/wordprocessingShape\" ");
            sb.Append("       w:rsidR=\"00F0149C\" w:rsidRPr=\"00BF5638\" w:rsidRDefault=\"00AE2BC9\" w:rsidP=\"00EF1205\">");
            sb.Append("\t<w:pPr>");
            sb.Append("\t\t<w:pStyle w:val=\"62Kopfzeile\"/>");
            sb.Append("      <w:jc w:val=\"right\"/>");
            sb.Append("\t</w:pPr>");
            sb.Append("\t<w:r w:rsidRPr=\"00BF5638\">");
            // Each field consists of a begin marker, a run with the instruction text, a separate
            // marker, a run with the cached result and an end marker. The cached results '1' and
            // '2' are what shows until the fields are updated.
            sb.Append("\t\t<w:fldChar w:fldCharType=\"begin\"/>");
            sb.Append("\t</w:r>");
            sb.Append("\t<w:r w:rsidRPr=\"00BF5638\">");
            sb.Append("\t\t<w:instrText xml:space=\"preserve\"> PAGE  \\* Arabic  \\* MERGEFORMAT </w:instrText>");
            sb.Append("\t</w:r>");
            sb.Append("\t<w:r w:rsidRPr=\"00BF5638\">");
            sb.Append("\t\t<w:fldChar w:fldCharType=\"separate\"/>");
            sb.Append("\t</w:r>");
            sb.Append("\t<w:r w:rsidR=\"00FD12D3\">");
            sb.Append("\t\t<w:rPr>");
            sb.Append("\t\t\t<w:noProof/>");
            sb.Append("\t\t</w:rPr>");
            sb.Append("\t\t<w:t>1</w:t>");
            sb.Append("\t</w:r>");
            sb.Append("\t<w:r w:rsidRPr=\"00BF5638\">");
            sb.Append("\t\t<w:fldChar w:fldCharType=\"end\"/>");
            sb.Append("\t</w:r>");
            sb.Append("\t<w:r w:rsidRPr=\"00BF5638\">");
            sb.Append("\t\t<w:t xml:space=\"preserve\"> von </w:t>");
            sb.Append("\t</w:r>");
            sb.Append("\t<w:r w:rsidRPr=\"00BF5638\">");
            sb.Append("\t\t<w:fldChar w:fldCharType=\"begin\"/>");
            sb.Append("\t</w:r>");
            sb.Append("\t<w:r w:rsidRPr=\"00BF5638\">");
            sb.Append("\t\t<w:instrText xml:space=\"preserve\"> NUMPAGES  \\* Arabic  \\* MERGEFORMAT </w:instrText>");
            sb.Append("\t</w:r>");
            sb.Append("\t<w:r w:rsidRPr=\"00BF5638\">");
            sb.Append("\t\t<w:fldChar w:fldCharType=\"separate\"/>");
            sb.Append("\t</w:r>");
            sb.Append("\t<w:r w:rsidR=\"00FD12D3\">");
            sb.Append("\t\t<w:rPr>");
            sb.Append("\t\t\t<w:noProof/>");
            sb.Append("\t\t</w:rPr>");
            sb.Append("\t\t<w:t>2</w:t>");
            sb.Append("\t</w:r>");
            sb.Append("\t<w:r w:rsidRPr=\"00BF5638\">");
            sb.Append("\t\t<w:fldChar w:fldCharType=\"end\"/>");
            sb.Append("\t</w:r>");
            sb.Append("</w:p>");

            // Setting InnerXml parses the string into child elements of the new header; malformed
            // markup would throw here.
            wfa_header.InnerXml = sb.ToString();

            return wfa_header;
        }



        /// <summary>
        /// Asks the user for a target path and writes the whole in-memory package there. It then
        /// logs, publishes a shell notification and starts the program registered in the registry
        /// for Winword.exe with the file. An empty path only logs. On every path that returns
        /// normally, ms is closed at the end.
        /// </summary>
        private void PresentSaveDialog(MemoryStream ms, int modCount)
        {
            FileStream file = null;
            DialogService.DialogService dialogService = new DialogService.DialogService();

            // ShowSaveAsDialog

            string fileName = dialogService.ShowSaveAsDialog(".docx", "",
                            "Docx files (*.docx)|*.docx", "Speichern des Open Xml Dokuments", true, "", true);

            if (!string.IsNullOrEmpty(fileName))
            {
                // Öffne das Dokument mit einer neuen Instanz (klappt nicht mit bestehender Instanz, z. B. gerade in Word geöffnet)
                try
                {
                    file = new FileStream(fileName, FileMode.Create);
                }
                catch(Exception ex)
                {
                    // The type is compared exactly, so only a plain IOException, such as a file
                    // held open by another program, gets the information dialog. Derived types
                    // like FileNotFoundException and any other exception are rethrown to the
                    // caller.
                    if (ex.GetType() == typeof(IOException))
                    {
                        dialogService.ShowInformationDialog(
                            "Das Dokument konnte nicht generiert werden. Ist eine Instanz davon gerade in Word geöffnet ?",
                            "OK",
                            "Dokument generieren");
                    }
                    else
                    {
                        throw ex;
                    }
                }
                // file stays null after the handled IOException, so nothing is written and the
                // method falls through to closing ms.
                if (file != null)
                {
                    using (file)
                    {
                        // WriteTo copies the entire buffer of the memory stream regardless of its
                        // current Position, so the stream need not be rewound after the package
                        // was saved into it.
                        ms.WriteTo(file);
                        file.Close();

                        this.LogService.LogMessage(this.LogService.GetCallerInfoString(ClassTypeName, MethodBase.GetCurrentMethod().Name) + "Das Ergebnisdokument (" + fileName + ") wurde generiert.");

                        NotificationEvent notificationEvent = this.EventAggregator.GetEvent<NotificationEvent>();
                        Notification n = new Notification();
                        n.Category = NotificationCategory.Shell;
                        // string.Format with no arguments returns the resource text unchanged,
                        // provided it holds no unescaped braces; a brace there would raise a
                        // FormatException.
                        n.Message = string.Format(Resource.Notification_OutputDocumentGenerated);
                        notificationEvent.Publish(n);

                        // OpenOffice hat keinen Event für Aktualisierung der Felder beim Laden


                        // Word hat den Event für den Start von Name.exe im Schlüssel unter
                        // HKEY_CLASSES_ROOT\Applications\Winword.exe\shell\edit\command

                        try
                        {
                            // Reads the command of the registered Winword.exe edit verb from
                            // HKEY_CLASSES_ROOT. If the key is missing, OpenSubKey returns null
                            // and GetValue throws. That exception and any start failure are logged
                            // and rethrown, after the file was already written and the
                            // notification sent.
                            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"Applications\Winword.exe\shell\edit\command");
                            string Path = key.GetValue("").ToString();
                            key.Close();

                            // A quoted command is cut to its first quoted piece: for the value
                            // "app.exe" /n "%1", splitting at '"' without empty entries gives
                            // app.exe first. An unquoted value is used whole.
                            if (Path.Contains("\""))
                            {
                                Path = Path.Split(new char[] { '"' }, StringSplitOptions.RemoveEmptyEntries)[0];
                            }

                            System.Diagnostics.Process proc = new System.Diagnostics.Process();
                            proc.StartInfo.FileName = Path;
                            // The file name is wrapped in quotes so that a path with spaces
                            // reaches the started program as a single argument.
                            proc.StartInfo.Arguments = "\"" + fileName + "\"";
                            proc.Start();

                        }
                        catch (Exception ex)
                        {
                            this.LogService.LogErrorMessage(ClassTypeName, MethodBase.GetCurrentMethod().Name, "Beim Öffnen von Word ist ein Fehler aufgetreten, oder es ist OpenOffice installiert:", ex);
                            throw ex;
                        }

                    }
                }

            }
            else
            {
                this.LogService.LogMessage(this.LogService.GetCallerInfoString(ClassTypeName, MethodBase.GetCurrentMethod().Name) + "Der Aufruf von IDialogService.ShowSaveAsDialog() hat keinen Dateinamen zurückgeliefert.");
            }

            // ms is closed here after being written; the caller's using block disposes it again,
            // which a MemoryStream tolerates.
            if (ms != null) ms.Close();

        }



        /// <summary>
        /// Generiert einzelne Word Dokumente (OpenXml)
        /// </summary>
        /// <param name="model">Modelle; Einträge im Navigationsbaum</param>
        /// <param name="Category">Vorblatt, Kabinettsvorlage oder nur Entwurfsbegründung</param>
        /// <param name="IsWfaLight">ausgewählter Vorhabentyp ist die Version "<see cref="WfaVariation.Light"/>" (für Bund, nicht der Standard für Länder und Kommunen)</param>
        public void PresentDocxDocument(List<IWfaModuleModel> model, RenderDocxCategory Category, bool IsWfaLight)
        {
            // The steps run in this order. First the watermark text is chosen; it decides at the
            // end between a watermark header and page numbering. Then the model loop selects
            // modules and derives the flags, the main lists are rendered, and the annex lists are
            // appended with breaks. Finally the body is post-processed, the final section
            // completed, and the package handed to PresentSaveDialog. The Begruendung category
            // clears the watermark.
            string Wasserzeichentext = Resource.WasserzeichenText;
            bool besondereAuswirkungenVorhanden = false;
            bool besondereAuswirkungenVorhandenQuervormat = false;
            // -1 means no HashID was found; only another value is appended to the closing version
            // sentence.
            int HashId = -1;
            // This static flag is shared with other code and keeps its value between calls, so it
            // is reset here. During rendering it tracks whether the final section should be
            // landscape, and its value after all annex steps decides the PageSize of the last
            // SectionProperties.
            DataStructures.Util.ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestellt = false;

            if (Category != RenderDocxCategory.Full1)// nur beim Gesamtdokument kann das Vorblatt leer bleiben!
            {
                // The Vorblatt is generated for every category other than Full1, before any
                // document part is requested from the modules.
                Vorblatt.GenerateVorblatt(model, IsWfaLight);
            }

            if (Category == RenderDocxCategory.Begruendung)
            {
                Wasserzeichentext = "";
            }

            //https://msdn.microsoft.com/en-us/library/cc850836%28v=office.14%29.aspx
            //https://msdn.microsoft.com/en-us/library/office/bb497430.aspx
            //https://msdn.microsoft.com/en-us/library/office/gg278325.aspx
            // Zugrif aif Servive
            IWfaModuleService WfaModuleService = ServiceLocator.Current.GetInstance<IWfaModuleService>();

            // in Memory erzeugen
            using (System.IO.MemoryStream mem = new System.IO.MemoryStream())
            {
                // The package is written into mem, which stays open after the document is
                // disposed. Only the disposal at the end of the inner using block completes the
                // package in mem.
                using (WordprocessingDocument wordDoc = WordprocessingDocument.Create(mem,
                    WordprocessingDocumentType.Document))
                {
                    MainDocumentPart mainPart = wordDoc.AddMainDocumentPart();
                    // parts is indexed in parallel with model through i: a module that is not
                    // selected leaves a null entry, and every later loop over parts skips nulls.
                    // parts[0] is therefore non-null only when the first model was selected.
                    DocumentBodyParts[] parts = new DocumentBodyParts[model.Count];
                    Document document = new Document();
                    // Holds the project type of the latest 1000 module, or in Full1 of the latest
                    // 2000 module. The check before the 2000 restructuring reads the value it has
                    // in the current iteration.
                    string VorhabenArtFuerBerechnung = "";

                    // Document-Body
                    mainPart.Document = document;
                    // Den Body kreiren

                    // Das Seiten-Design
                    Body body = this.GenerateBody();

                    // jetzt den Style-File laden
                    AddStyleFileToPackage("Lanvarex.Wfa.RenderDocx.Ergebnisdok.Styles.BasisFinanz.xml", mainPart);
                    // i counts every model, selected or not, so it always equals the index of mod1
                    // and ends as model.Count; the check before RenderModules therefore just means
                    // the list was not empty.
                    int i = 0;
                    bool Vorhaben_gemaess_59_80 = false;

                    foreach (var mod1 in model)
                    {
                        // TypeId is a numeric string, and int.Parse throws a FormatException for a
                        // non-numeric id. A 1000 module supplies the project type. Its first
                        // direct ParentElement child named 'Profil des Vorhabens' supplies the
                        // hash id.
                        string typeID = mod1.TypeId;

                        // VorhabenArtFeststellen
                        if (int.Parse(typeID) == 1000)
                        {
                            VorhabenArtFuerBerechnung = mod1.Data.GetQuestion("Vorhabensart").ToString();
                            foreach (var item in mod1.Data.Children)
                            {
                                // The comparison uses the immediate base class: only children of a
                                // type derived directly from ParentElement are checked, not
                                // ParentElement itself or deeper subclasses.
                                if (item.GetType().BaseType == typeof(ParentElement))
                                {
                                    ParentElement pag = (ParentElement)item;
                                    if (pag.Name == "Profil des Vorhabens")
                                    {
                                        // HashID is read through reflection because it is not a
                                        // member of ParentElement. The unboxing cast throws if the
                                        // property holds a type other than int, and the loop stops
                                        // at the first match.
                                        if (pag.GetType().GetProperty("HashID") != null)
                                        {
                                            HashId = (int)pag.GetType().GetProperty("HashID").GetValue(pag, null);
                                            break;
                                        }
                                    }
                                }
                            }
                            // An EU-Beschluss is handled as an EU-Verordnung, so it also sets the
                            // EU flag below.
                            if (VorhabenArtFuerBerechnung == "EU-Beschluss")
                            {
                                VorhabenArtFuerBerechnung = "EU-Verordnung";
                            }
                            // EU-Vorhaben
                            if (VorhabenArtFuerBerechnung == "EU-Richtlinie"
                                || VorhabenArtFuerBerechnung == "EU-Verordnung"
                                || VorhabenArtFuerBerechnung == "EU, sonstiges Vorhaben")
                            {
                                // The EU flag drops the 1000 module and the long list of modules
                                // from the selection below, while 2000 stays in. It also
                                // suppresses the 3000 and 3500 annexes and leads to a landscape
                                // final section.
                                besondereAuswirkungenVorhandenQuervormat = true;
                            }

                            // Vorhaben gemäß § 59 Abs. 2 bzw. Vorbelastungen gemäß § 60 BHG 2013
                            if (VorhabenArtFuerBerechnung == "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner"
                                || VorhabenArtFuerBerechnung == "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner")
                            {
                                // The two calculator project types drop the long list of modules
                                // from the selection and suppress the 3000 and 3500 annexes and
                                // the Wesentlichkeit blocks.
                                Vorhaben_gemaess_59_80 = true;
                            }
                        }

                        // vorhabenart ist "Kabinettvorlage"
                        if (Category == RenderDocxCategory.Full1)
                        {
                            // In Full1 a 2000 module can also set the EU flag, with the same
                            // mapping of EU-Beschluss.
                            if (int.Parse(typeID) == 2000)
                            {
                                VorhabenArtFuerBerechnung = mod1.Data.GetQuestion("Vorhabensart").ToString();
                                if (VorhabenArtFuerBerechnung == "EU-Beschluss")
                                {
                                    VorhabenArtFuerBerechnung = "EU-Verordnung";
                                }
                                if (VorhabenArtFuerBerechnung == "EU-Verordnung"
                                    || VorhabenArtFuerBerechnung == "EU, sonstiges Vorhaben"
                                    || VorhabenArtFuerBerechnung == "EU-Richtlinie")
                                {
                                    besondereAuswirkungenVorhandenQuervormat = true;
                                }
                            }
                        }

                        // Any type id above 1000 marks that impact modules exist, which adds the
                        // heading 'Abschätzung der Auswirkungen' to the first module's list below.
                        // In the Light variant only 2000 counts, not for example 7000.
                        if (int.Parse(typeID) > 1000)
                        {
                            if (!IsWfaLight)
                            {
                                besondereAuswirkungenVorhanden = true;
                            }
                            else // Light-Version
                            {
                                // Checks nicht aktiv für "7000 - Vorhabenbeschreibung - Light"
                                // nur für "2000 - Vorhabenbeschreibung"
                                if (int.Parse(typeID) == 2000)
                                {
                                    besondereAuswirkungenVorhanden = true;
                                }
                            }
                        }

                        // In the Light variant both flags are cleared on every iteration, so they
                        // are false whenever the selection below is evaluated and after the loop.
                        if (IsWfaLight) 
                        {
                            besondereAuswirkungenVorhandenQuervormat = false;
                            Vorhaben_gemaess_59_80 = false;
                        }

                        // welche Module in das Dokument übernommen werden
                        bool modulDarstellen = (typeID == "1000" && !besondereAuswirkungenVorhandenQuervormat)
                            || typeID == "2000"
                            || (!besondereAuswirkungenVorhandenQuervormat && !Vorhaben_gemaess_59_80 && !IsWfaLight
                                && (typeID == "7000" || typeID == "6500" || typeID == "4000" || typeID == "3000" || typeID == "3500"
                                    || typeID == "6000" || typeID == "8000" || typeID == "9000" || typeID == "5000"));

                        // A flag set while processing one model affects only that model and later
                        // ones. Take the full variant, the order 1000, 2000, 3000 and an EU
                        // project. The EU flag is set in the 1000 iteration before that model's
                        // own selection, so 1000 is dropped, 2000 is kept and 3000 is dropped.
                        // Without an EU or calculator type, all three are kept. In the Light
                        // variant only 1000 and 2000 can be kept.
                        if (modulDarstellen)
                        {
                            parts[i] = new DocumentBodyParts();
                            parts[i].typeid = typeID;
                            // model[i] is mod1 itself; the cast throws InvalidCastException for a
                            // model that does not implement IWfaModuleRenderDocx.
                            Interfaces.Models.IWfaModuleRenderDocx plugin = (Interfaces.Models.IWfaModuleRenderDocx)model[i];
                            if (IsWfaLight)
                            {
                                // The Light variant always asks for the FinalWfaLightDocument
                                // parts, whatever Category was requested.
                                parts[i].Parts = plugin.GetDocumentParts(RenderDocxCategory.FinalWfaLightDocument);
                            }
                            else
                            {
                                parts[i].Parts = plugin.GetDocumentParts(Category);
                            }

                            if (VorhabenArtFuerBerechnung != "Vorhaben gemäß § 59 Abs. 2 BHG 2013; Finanzielle-Auswirkungen-Rechner"
                               && VorhabenArtFuerBerechnung != "Vorbelastungen gemäß § 60 BHG 2013; Finanzielle-Auswirkungen-Rechner")
                            {
                                // ueberschrift von Besondere Betroffenheit ausbessern, für Vertikale Darstellung
                                if (besondereAuswirkungenVorhandenQuervormat && int.Parse(typeID) == 2000)
                                {
                                    // For an EU project the 2000 module's lists are reduced to
                                    // two. List [0] gets copies of the original list 0, the
                                    // project type, and list [1] gets copies of the original list
                                    // 2, the description. The annex step below then places list
                                    // [1] as the 2000 annex. The module must return at least three
                                    // lists here, or index 2 throws.
                                    parts[i].Parts[1] = parts[i].Parts[2];

                                    List<OpenXmlElement>[] OriginalVorhabenbeschreibung;
                                    OriginalVorhabenbeschreibung = new List<OpenXmlElement>[3];

                                    parts[i].Parts.CopyTo(OriginalVorhabenbeschreibung, 0);

                                    parts[i].Parts = new List<OpenXmlElement>[2];
                                    parts[i].Parts[0] = new List<OpenXmlElement>();
                                    parts[i].Parts[1] = new List<OpenXmlElement>();

                                    foreach (var part in OriginalVorhabenbeschreibung[0])  // Vorhabenart
                                    {
                                        // Clones have no parent, so they can be appended to the
                                        // body even while the originals still belong to another
                                        // element; the Open XML SDK refuses to append an element
                                        // that already has a parent.
                                        parts[i].Parts[0].Add((OpenXmlElement)part.Clone());
                                    }
                                    // vorhabenbeschreibung
                                    foreach (var part in OriginalVorhabenbeschreibung[2])
                                    {
                                        parts[i].Parts[1].Add((OpenXmlElement)part.Clone());
                                    }
                                }
                            }
                        }
                        i++;
                    }

                    // The heading is added to the end of the first module's main list, so it
                    // appears after that module's content and before the next one. If the first
                    // model was not selected, nothing is added.
                    if (besondereAuswirkungenVorhanden && model.Count() > 1
                       && !besondereAuswirkungenVorhandenQuervormat && !IsWfaLight)
                    {
                        if (parts[0] != null)
                        {
                            parts[0].Parts[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                            parts[0].Parts[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Abschätzung der Auswirkungen"));
                            parts[0].Parts[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        }
                    }

                    // Finale 2 einbinden 
                    var dsd = model.FirstOrDefault();
                    if (dsd != null)
                    {
                        string typeID = dsd.TypeId;

                        // This applies to a calculator type, or to the project type named in the
                        // second comparison, when no model in the list has type 2000. The first
                        // module's main list then ends with the heading and a fixed sentence
                        // stating that no financial impacts arise.
                        if (int.Parse(typeID) == 1000)
                        {
                            string vorhabenArtErstesModul = dsd.Data.GetQuestion("Vorhabensart").ToString();
                            if (Vorhaben_gemaess_59_80 || vorhabenArtErstesModul == "Vorhaben gemäß § 58 Abs. 2 BHG 2013")
                            {
                                if (model.Count(xx => xx.TypeId == "2000") == 0)
                                {
                                    if (parts[0] != null)
                                    {
                                        parts[0].Parts[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                        parts[0].Parts[0].Add(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Abschätzung der Auswirkungen"));
                                        parts[0].Parts[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                        parts[0].Parts[0].Add(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                        parts[0].Parts[0].Add(DocxBodyElements.ErlText("Aus der gegenständlichen Maßnahme ergeben sich keine finanziellen Auswirkungen auf den Bund, die Länder, die Gemeinden oder auf die Sozialversicherungsträger"));
                                    }
                                }
                            }
                        }
                    }

                    // Rendern
                    if (i > 0)
                    {
                        // Appends the main lists of the selected modules; the annex lists are
                        // placed by the code that follows, not by this call.
                        this.RenderModules(body, parts, Category, false, IsWfaLight);
                    }


                    // Anhangteil
                    List<OpenXmlElement> AnhangHochformatInDerGleichenSeiteWieLetzerHauptteil = new List<OpenXmlElement>();
                    // These flags and lists record which annex contents exist. The list variables
                    // hold references to the modules' own lists, so the elements appended later
                    // are the same objects, not copies.
                    bool AnhangHocHFormatVorhanden = false;
                    bool vorabdarabschnittBereitsMitErgText = false;
                    bool KabinettvorlagePartVorhanden = false;
                    List<OpenXmlElement> AnhangQuervormat = new List<OpenXmlElement>();
                    bool ergDokAbschnittBereitsMitErg = false;
                    List<OpenXmlElement> AnhangErfuellungsaufwand = new List<OpenXmlElement>();
                    bool erfuellungsaufwandBereitsMitErg = false;

                    foreach (var part in parts)
                    {
                        if (part != null)
                        {
                            if (part.typeid == "2000")// Kabinettsvorlage
                            {
                                KabinettvorlagePartVorhanden = true;
                                // The annex of module 2000 is Parts[1]. Its second element is
                                // checked for a leading marker text, which is then removed and
                                // used as the flag vorabdarabschnittBereitsMitErgText. This
                                // check runs only when the annex holds at least two elements.
                                if (part.Parts[1].Count > 0) // make sure that Anhangteil not empty
                                {
                                    AnhangHocHFormatVorhanden = true;

                                    // The annex is the list stored in the part. Changing the
                                    // element at index 1 through ToArray changes that list's
                                    // element, because ToArray copies references only.
                                    AnhangHochformatInDerGleichenSeiteWieLetzerHauptteil = part.Parts[1];
                                    string startNachhalitgText = AnhangHochformatInDerGleichenSeiteWieLetzerHauptteil.Count > 1 ? AnhangHochformatInDerGleichenSeiteWieLetzerHauptteil.ToArray()[1].InnerXml : "";
                                    // In the XML the marker appears escaped. When the second
                                    // element's text begins with '<100Detaillierte Darstellung der
                                    // finanziellen Auswirkungen', the '<100' is removed and the
                                    // flag is set. The flag later chooses a page break instead of
                                    // a section break for the annex.
                                    if (startNachhalitgText.Contains("&lt;100Detaillierte Darstellung der finanziellen Auswirkungen"))
                                    {
                                        AnhangHochformatInDerGleichenSeiteWieLetzerHauptteil.ToArray()[1].InnerXml
                                            = AnhangHochformatInDerGleichenSeiteWieLetzerHauptteil.ToArray()[1].
                                                InnerXml.Replace("&lt;100Detaillierte Darstellung der finanziellen Auswirkungen",
                                                "Detaillierte Darstellung der finanziellen Auswirkungen");
                                        vorabdarabschnittBereitsMitErgText = true;
                                    }
                                }
                            }
                            if (part.typeid == "3000")// Vorhabenbeschreibung
                            {
                                if (!besondereAuswirkungenVorhandenQuervormat && !Vorhaben_gemaess_59_80 && !IsWfaLight)
                                {
                                    // The 3000 annex is kept only for a full-variant document
                                    // without EU or calculator type, and only when its list 1
                                    // holds elements; the 3500 annex below follows the same rule.
                                    if (part.Parts.Count() > 1)
                                    {
                                        if (part.Parts[1] != null && part.Parts[1].Count > 0)
                                        {
                                            ergDokAbschnittBereitsMitErg = true;
                                            AnhangQuervormat = part.Parts[1];
                                        }
                                    }
                                }
                            }

                            if (part.typeid == "3500")// Erlabuterungen_zum_Erfuellungsaufwand
                            {
                                if (!besondereAuswirkungenVorhandenQuervormat && !Vorhaben_gemaess_59_80 && !IsWfaLight)
                                {
                                    if (part.Parts.Count() > 1)
                                    {
                                        if (part.Parts[1] != null && part.Parts[1].Count > 0)
                                        {
                                            erfuellungsaufwandBereitsMitErg = true;
                                            AnhangErfuellungsaufwand = part.Parts[1];
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // ************************************ Kabinettsvorlage *********************
                    if (Category == RenderDocxCategory.Full1) // Kabinettsvorlage
                    {
                        // With a 2000 module, its annex is placed after a page break for an EU
                        // project or a marked annex, and after a portrait section break otherwise.
                        // Without a 2000 module, the 3000 and 3500 annexes follow one page break
                        // and one 'Anhang' heading.
                        if (KabinettvorlagePartVorhanden)
                        {
                            if (AnhangHocHFormatVorhanden)
                            {
                                if (besondereAuswirkungenVorhandenQuervormat || vorabdarabschnittBereitsMitErgText)
                                {
                                    body.Append(DocxBodyElements.WFAParagraphPageBreak());
                                }
                                else
                                {
                                    // Abschnittswechsel: der vorhergehende Abschnitt bleibt im Hochformat
                                    System.Text.StringBuilder sbAbschnitt = new System.Text.StringBuilder();
                                    // A sectPr inside a paragraph's properties ends a section at
                                    // that paragraph. The page size given here applies to
                                    // everything since the previous break, and the content after
                                    // it belongs to the next section, up to the final
                                    // SectionProperties. Sizes are in twentieths of a point: 11906
                                    // by 16838 is portrait A4, and the landscape breaks below swap
                                    // the two values.
                                    sbAbschnitt.Append("      <w:pPr ");
                                    sbAbschnitt.Append("         xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" >");
                                    sbAbschnitt.Append("        <w:pStyle w:val=\"09Abstand\"/>");
                                    sbAbschnitt.Append("        <w:sectPr>");
                                    sbAbschnitt.Append("          <w:pgSz w:w=\"11906\" w:h=\"16838\" w:code=\"9\"/>");
                                    sbAbschnitt.Append("          <w:cols w:space=\"708\"/>");
                                    sbAbschnitt.Append("          <w:docGrid w:linePitch=\"360\"/>");
                                    sbAbschnitt.Append("        </w:sectPr>");
                                    sbAbschnitt.Append("      </w:pPr>");
                                    Paragraph abschnittsWechsel = new Paragraph();
                                    abschnittsWechsel.InnerXml = sbAbschnitt.ToString();
                                    sbAbschnitt.Clear();
                                    body.Append(abschnittsWechsel);
                                }
                                body.Append(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Anhang"));
                                foreach (var item in AnhangHochformatInDerGleichenSeiteWieLetzerHauptteil)
                                {
                                    body.Append(item);
                                }
                            }
                        }
                        else
                        {
                            if (ergDokAbschnittBereitsMitErg || erfuellungsaufwandBereitsMitErg)
                            {
                                body.Append(DocxBodyElements.WFAParagraphPageBreak());
                                body.Append(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Anhang"));
                                if (ergDokAbschnittBereitsMitErg)
                                {
                                    foreach (var item in AnhangQuervormat)
                                    {
                                        body.Append(item);
                                    }
                                }
                                if (erfuellungsaufwandBereitsMitErg)
                                {
                                    foreach (var item in AnhangErfuellungsaufwand)
                                    {
                                        body.Append(item);
                                    }
                                }
                            }
                        }
                    }
                    else // Quervorlage
                    {
                        if (besondereAuswirkungenVorhandenQuervormat)
                        {
                            // For an EU project the flag is set here, and nothing later in this
                            // method clears it, so the final section ends landscape.
                            DataStructures.Util.ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestellt = true;
                        }

                        if (ergDokAbschnittBereitsMitErg || erfuellungsaufwandBereitsMitErg || AnhangHocHFormatVorhanden)
                        {
                            // For an EU project only the 2000 annex is placed; the 3000 and 3500
                            // annexes are not collected in that case.
                            if (besondereAuswirkungenVorhandenQuervormat)
                            {
                                if (AnhangHocHFormatVorhanden)
                                {
                                    body.Append(DocxBodyElements.WFAParagraphPageBreak());
                                    body.Append(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Anhang"));
                                    foreach (var item in AnhangHochformatInDerGleichenSeiteWieLetzerHauptteil)
                                    {
                                        body.Append(item);
                                    }
                                }
                            }
                            else
                            {
                                // Makes sure the page break and the 'Anhang' heading are written
                                // only once across the 2000, 3000 and 3500 annex blocks.
                                bool anhangUeberschriftEingefuegt = false;
                                if (AnhangHocHFormatVorhanden) // Anhang im Hochformat --> Datenblatt 
                                {
                                    if (vorabdarabschnittBereitsMitErgText)
                                    {
                                        body.Append(DocxBodyElements.WFAParagraphPageBreak());
                                        body.Append(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Anhang"));
                                        anhangUeberschriftEingefuegt = true;
                                        foreach (var item in AnhangHochformatInDerGleichenSeiteWieLetzerHauptteil)
                                        {
                                            body.Append(item);
                                        }
                                    }
                                    else
                                    {
                                        // The main part is closed as a portrait section and the
                                        // flag is set. The 2000 annex appended next therefore ends
                                        // up landscape, either through the landscape break of a
                                        // following 3000 or 3500 annex or as the final section.
                                        // When the flag is already set, a page break is enough.
                                        if (!DataStructures.Util.ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestellt)
                                        {
                                            DataStructures.Util.ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestellt = true;
                                            // Abschnittswechsel: der vorhergehende Abschnitt bleibt im Hochformat
                                            System.Text.StringBuilder sbAbschnitt = new System.Text.StringBuilder();
                                            sbAbschnitt.Append("      <w:pPr ");
                                            sbAbschnitt.Append("         xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" >");
                                            sbAbschnitt.Append("        <w:pStyle w:val=\"09Abstand\"/>");
                                            sbAbschnitt.Append("        <w:sectPr>");
                                            sbAbschnitt.Append("          <w:pgSz w:w=\"11906\" w:h=\"16838\" w:code=\"9\"/>");
                                            sbAbschnitt.Append("          <w:cols w:space=\"708\"/>");
                                            sbAbschnitt.Append("          <w:docGrid w:linePitch=\"360\"/>");
                                            sbAbschnitt.Append("        </w:sectPr>");
                                            sbAbschnitt.Append("      </w:pPr>");
                                            Paragraph abschnittsWechsel = new Paragraph();
                                            abschnittsWechsel.InnerXml = sbAbschnitt.ToString();
                                            sbAbschnitt.Clear();
                                            body.Append(abschnittsWechsel);
                                        }
                                        else
                                        {
                                            body.Append(DocxBodyElements.WFAParagraphPageBreak());
                                        }
                                        body.Append(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Anhang"));
                                        anhangUeberschriftEingefuegt = true;
                                        foreach (var item in AnhangHochformatInDerGleichenSeiteWieLetzerHauptteil)
                                        {
                                            body.Append(item);
                                        }
                                    }
                                }
                                if (ergDokAbschnittBereitsMitErg)
                                {
                                    // If a landscape section is pending, a landscape break closes
                                    // it, so the content since the last break is laid out
                                    // landscape. The flag is then cleared, so the following
                                    // content ends in a portrait final section unless something
                                    // sets the flag again.
                                    if (DataStructures.Util.ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestellt)
                                    {
                                        // Abschnittswechsel: der vorhergehende Abschnitt bleibt im Querformat
                                        System.Text.StringBuilder sbAbschnitt = new System.Text.StringBuilder();
                                        sbAbschnitt.Append("      <w:pPr ");
                                        sbAbschnitt.Append("         xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" >");
                                        sbAbschnitt.Append("        <w:pStyle w:val=\"09Abstand\"/>");
                                        sbAbschnitt.Append("        <w:sectPr>");
                                        sbAbschnitt.Append("          <w:pgSz w:w=\"16838\" w:h=\"11906\" w:orient=\"landscape\" w:code=\"9\"/>");
                                        sbAbschnitt.Append("          <w:cols w:space=\"708\"/>");
                                        sbAbschnitt.Append("          <w:docGrid w:linePitch=\"360\"/>");
                                        sbAbschnitt.Append("        </w:sectPr>");
                                        sbAbschnitt.Append("      </w:pPr>");
                                        Paragraph abschnittsWechsel = new Paragraph();
                                        abschnittsWechsel.InnerXml = sbAbschnitt.ToString();
                                        sbAbschnitt.Clear();
                                        body.Append(abschnittsWechsel);
                                        // The heading is written after the section break only if
                                        // no earlier annex block wrote it.
                                        if (!anhangUeberschriftEingefuegt)
                                        {
                                            body.Append(DocxBodyElements.WFAParagraphPageBreak());
                                            body.Append(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Anhang"));
                                        }
                                        anhangUeberschriftEingefuegt = true;
                                        DataStructures.Util.ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestellt = false;
                                    }
                                    // Without a pending landscape section, the 3000 annex starts
                                    // on a new page with the heading, unless the heading is
                                    // already there.
                                    if (!anhangUeberschriftEingefuegt)
                                    {
                                        anhangUeberschriftEingefuegt = true;
                                        body.Append(DocxBodyElements.WFAParagraphPageBreak());
                                        body.Append(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Anhang"));
                                    }
                                    foreach (var item in AnhangQuervormat)
                                    {
                                        body.Append(item);
                                    }
                                }
                                if (erfuellungsaufwandBereitsMitErg)
                                {
                                    // Same pattern as for the 3000 annex: close a pending
                                    // landscape section, write the heading once, then append the
                                    // 3500 annex.
                                    if (DataStructures.Util.ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestellt)
                                    {
                                        // Abschnittswechsel: der vorhergehende Abschnitt bleibt im Querformat
                                        System.Text.StringBuilder sbAbschnitt = new System.Text.StringBuilder();
                                        sbAbschnitt.Append("      <w:pPr ");
                                        sbAbschnitt.Append("         xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" >");
                                        sbAbschnitt.Append("        <w:pStyle w:val=\"09Abstand\"/>");
                                        sbAbschnitt.Append("        <w:sectPr>");
                                        sbAbschnitt.Append("          <w:pgSz w:w=\"16838\" w:h=\"11906\" w:orient=\"landscape\" w:code=\"9\"/>");
                                        sbAbschnitt.Append("          <w:cols w:space=\"708\"/>");
                                        sbAbschnitt.Append("          <w:docGrid w:linePitch=\"360\"/>");
                                        sbAbschnitt.Append("        </w:sectPr>");
                                        sbAbschnitt.Append("      </w:pPr>");
                                        Paragraph abschnittsWechsel = new Paragraph();
                                        abschnittsWechsel.InnerXml = sbAbschnitt.ToString();
                                        sbAbschnitt.Clear();
                                        body.Append(abschnittsWechsel);
                                        if (!anhangUeberschriftEingefuegt)
                                        {
                                            body.Append(DocxBodyElements.WFAParagraphPageBreak());
                                            body.Append(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Anhang"));
                                        }
                                        anhangUeberschriftEingefuegt = true;
                                        DataStructures.Util.ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestellt = false;
                                    }
                                    if (!anhangUeberschriftEingefuegt)
                                    {
                                        anhangUeberschriftEingefuegt = true;
                                        body.Append(DocxBodyElements.WFAParagraphPageBreak());
                                        body.Append(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Anhang"));
                                    }
                                    foreach (var item in AnhangErfuellungsaufwand)
                                    {
                                        body.Append(item);
                                    }
                                }
                            }
                        }
                    }

                    // Flattens nested table markup and replaces minus signs in marked table cells
                    // before the closing paragraphs and the final section are added.
                    TabellenzellenMinusJustieren(body);
                    // Wenn das Letzte BodyElement kein Paragraph ist, wird ein Sonder-Paragraph angehängt
                    if (body.LastChild != null)
                    {
                        // A body ending in a table or another non-paragraph element gets a bold
                        // spacing paragraph, so the last block before the closing section is a
                        // paragraph.
                        if (body.LastChild.GetType() != typeof(Paragraph))
                        {
                            body.Append(DocxBodyElements.WFAParagraphClearanceBold("09Abstand", "993Fett"));// Sonder-Paragraph, damit das alte Dokument mit einem Leerabsatz auslässt 
                        }
                    }

                    // With a watermark, the header is the watermark part created under the fixed
                    // relationship id rId7, the same id the HeaderReference on the final section
                    // uses. Without one, page numbering is added through AddSeitenNummerierung.
                    if (!string.IsNullOrEmpty(Wasserzeichentext))
                    {
                        HeaderPart hp1 = ((OpenXmlPartContainer)wordDoc.MainDocumentPart).AddNewPart<HeaderPart>("rId7");
                        wordDoc.MainDocumentPart.Document.Body = body;
                        GenerateHeaderPartWatermark(hp1, Wasserzeichentext);
                    }
                    else
                    {
                        wordDoc.MainDocumentPart.Document.Body = body;
                        DocxBodyElements.AddSeitenNummerierung(wordDoc.MainDocumentPart.Document);
                    }

                    // This is the first SectionProperties in the body, the one from GenerateBody.
                    // The header reference and the page size are added to it, and it is then
                    // moved to the end of the body as the final section.
                    SectionProperties sectionProperties = body.Descendants<SectionProperties>().FirstOrDefault();
                    // In Full1, the landscape flag is set for an EU project, or when a 2000 annex
                    // exists without the marker; otherwise the flag keeps the value left by the
                    // annex code.
                    if (Category == RenderDocxCategory.Full1)
                    {
                        if (KabinettvorlagePartVorhanden)
                        {
                            if (besondereAuswirkungenVorhandenQuervormat)
                            {
                                DataStructures.Util.ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestellt = true;
                            }
                            else
                            {
                                if (AnhangHocHFormatVorhanden)
                                {
                                    if (!vorabdarabschnittBereitsMitErgText)
                                    {
                                        DataStructures.Util.ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestellt = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Outside Full1, the Wesentlichkeit blocks are collected only for
                        // full-variant documents without EU or calculator type. When any exist,
                        // the preceding part is closed as a portrait section if the flag is not
                        // set, or gets only a page break otherwise. The flag is then set, so the
                        // blocks end in a landscape final section.
                        List<OpenXmlElement> WesentlichkeitsBloecke = new List<OpenXmlElement>();
                        if (!Vorhaben_gemaess_59_80 && !besondereAuswirkungenVorhandenQuervormat && !IsWfaLight)
                        {
                            AngabenWesentlichkeit.AddWesentlichkeitErlaeuterung(model, WesentlichkeitsBloecke);
                        }
                        if (WesentlichkeitsBloecke.Count > 0)
                        {
                            if (!DataStructures.Util.ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestellt)
                            {
                                // Abschnittswechsel: der vorhergehende Abschnitt bleibt im Hochformat
                                System.Text.StringBuilder sbAbschnitt = new System.Text.StringBuilder();
                                sbAbschnitt.Append("      <w:pPr ");
                                sbAbschnitt.Append("         xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" >");
                                sbAbschnitt.Append("        <w:pStyle w:val=\"09Abstand\"/>");
                                sbAbschnitt.Append("        <w:sectPr>");
                                sbAbschnitt.Append("          <w:pgSz w:w=\"11906\" w:h=\"16838\" w:code=\"9\"/>");
                                sbAbschnitt.Append("          <w:cols w:space=\"708\"/>");
                                sbAbschnitt.Append("          <w:docGrid w:linePitch=\"360\"/>");
                                sbAbschnitt.Append("        </w:sectPr>");
                                sbAbschnitt.Append("      </w:pPr>");
                                Paragraph abschnittsWechsel = new Paragraph();
                                abschnittsWechsel.InnerXml = sbAbschnitt.ToString();
                                sbAbschnitt.Clear();
                                body.Append(abschnittsWechsel);
                            }
                            else
                            {
                                body.Append(DocxBodyElements.WFAParagraphPageBreak());
                            }
                            foreach (var part in WesentlichkeitsBloecke)
                            {
                                body.Append(part);
                            }
                            DataStructures.Util.ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestellt = true;
                        }
                    }


                    if (body.HasChildren)
                    {
                        // The spacing paragraph is skipped only when the body has more than one
                        // element and the last one is a paragraph whose properties XML mentions
                        // 09Abstand, so two spacing paragraphs do not follow each other.
                        bool hinzufuegen = true;

                        if (body.Elements().Count() > 1)
                        {
                            if (body.Elements().ElementAt(body.Elements().Count() - 1).GetType() ==
                                typeof(Paragraph))
                            {
                                Paragraph para =
                                    (Paragraph)
                                        body.Elements().ElementAt(body.Elements().Count() - 1);
                                if (
                                    ((OpenXmlElement)(para.ParagraphProperties)).InnerXml.Contains(
                                        "09Abstand"))
                                {
                                    hinzufuegen = false;
                                }
                            }
                        }

                        if (hinzufuegen == true)
                        {
                            body.Append(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                        }
                        // With HashId 42 the sentence ends in ' (Hash-ID: 42).'; with the default
                        // -1 it ends directly after 'erstellt' with the period.
                        string text = "Diese Folgenabschätzung wurde mit der Version " + Lanvarex.Wfa.DialogService.Properties.Resources.HelpAbout_VersionName + " des WFA – Tools erstellt";

                        // Setze Hash-ID nur wenn Kettendokument vorhanden ist
                        if (HashId != -1)
                        {
                            text += " (Hash-ID: " + HashId.ToString() + ")";
                        }

                        text += ".";

                        body.Append(DocxBodyElements.ErlText(text));
                        body.Append(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                    }


                    // The final section gets the header reference rId7 as its first child and the
                    // page size right after it. The flag chooses between landscape, 16839 by
                    // 11907, and portrait, 11907 by 16839.
                    if (Lanvarex.Wfa.DataStructures.Util.ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestellt)
                    {
                        HeaderReference hedref = new HeaderReference()
                        {
                            Id = "rId7"
                        };
                        sectionProperties.PrependChild(hedref);

                        PageSize pageSize2 = new PageSize()
                        {
                            // Querformat A4
                            Width = 16839,
                            Height = 11907,
                            Orient = PageOrientationValues.Landscape,
                            Code = 9,
                        };
                        sectionProperties.InsertAfter(pageSize2, hedref);
                    }
                    else
                    {
                        HeaderReference hedref = new HeaderReference()
                        {
                            Id = "rId7"
                        };
                        sectionProperties.PrependChild(hedref);

                        PageSize pageSize2 = new PageSize()
                        {
                            Width = 11907,
                            Height = 16839,
                            Code = 9,
                        };
                        sectionProperties.InsertAfter(pageSize2, hedref);
                    }
                    // WordprocessingML expects the body's own SectionProperties as its last child,
                    // so it is moved from the start of the body to the end once all content is in
                    // place; anything appended later would land after it.
                    sectionProperties.Remove();
                    // ParseBodyForBRElements runs after this move; it recurses into the
                    // SectionProperties like any non-paragraph element and leaves it unchanged,
                    // since that holds no paragraphs.
                    body.Append(sectionProperties);


                    // PostProcessing - Formate
                    this.ParseBodyForBRElements(body);

                    // save the part
                    wordDoc.MainDocumentPart.Document.Save();
                }


                // Called after the inner using has disposed the package, so mem holds the finished
                // file; PresentSaveDialog writes it out and closes it.
                this.PresentSaveDialog(mem, model.Count());
            }
        }


        /// <summary>
        /// Prozedur rendert den aktuellen Content, der übergeben wurde
        /// </summary>
        /// <param name="b">Body-Field</param>
        /// <param name="parts">Teile des Dokuments</param>
        /// <param name="Category"></param>
        /// <param name="anhang">true, ist der Anhang des Dokuments</param>
        private void RenderModules(DocumentFormat.OpenXml.Wordprocessing.Body b, DocumentBodyParts[] parts, RenderDocxCategory Category, bool anhang, bool IsWfaLight, bool anhangeu = false)
        {
            // parts1 holds the lists of the part being handled: list [0] is the main content,
            // lists [1] onward are annex content.
            List<OpenXmlElement>[] parts1;
            bool UeberschriftDesVertikalenTeilesGebraucht = false;

            b.ClearAllAttributes();
            // In Full1 only parts[0], the entry of the first model, is rendered. With anhang false
            // its main list is appended, preceded by the administrative-cost heading when that
            // entry is a 3000 or 3500 module.
            if (Category == RenderDocxCategory.Full1)
            {
                if (parts[0] != null)
                {
                    parts1 = parts[0].Parts;
                    if (parts1 != null)
                    {
                        if (anhang == false)
                        {
                            // Bei Nachhaltigkeitsnachweis sowie bei besondere Betroffenheit kommt immer eine Überschrift hinzu
                            if (parts[0].typeid == "3000"
                                || parts[0].typeid == "3500")
                            {
                                if (!UeberschriftDesVertikalenTeilesGebraucht)
                                {
                                    UeberschriftDesVertikalenTeilesGebraucht = true;
                                    b.Append(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Auswirkungen auf die Verwaltungskosten für Bürger/innen und für Unternehmen"));
                                    b.Append(DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                }
                            }
                            foreach (var item in parts1[0])
                            {
                                // An element that already has a parent cannot be appended again,
                                // so it is replaced by an error paragraph instead of being moved.
                                if (item.Parent == null)
                                {
                                    b.Append(item);
                                }
                                else
                                {
                                    b.Append(DocxBodyElements.ErlText("Fehler !!!!"));
                                }
                            }
                        }
                        else
                        {
                            // Annex mode: list 1 follows a page break and the 'Anhang' heading,
                            // and each further list is preceded by a spacing paragraph.
                            if (parts1.Count() > 1)
                            {
                                b.Append(DocxBodyElements.WFAParagraphPageBreak());
                                b.Append(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Anhang"));
                                if (parts1[1] != null)
                                {
                                    foreach (var item in parts1[1])
                                    {
                                        b.Append(item);
                                    }
                                }
                            }
                            if (parts1.Count() > 2)
                            {
                                for (int counterPart = 2; counterPart < parts1.Count(); counterPart++)
                                {
                                    b.Append(DocxBodyElements.WFAParagraphClearance("09Abstand"));//Anstelle von der veilornennen Seitenumbrüche
                                    foreach (var item in parts1[counterPart])
                                    {
                                        b.Append(item);
                                    }
                                }
                            }
                        }

                    }
                }
            }
            else
            {
                // count becomes the largest number of lists held by any non-null part, or stays -1
                // when none has lists. Annex mode uses it to decide whether list 1 and lists from
                // index 2 exist.
                int count = -1;
                foreach (var part in parts)
                {
                    if (part != null)
                    {
                        if (part.Parts != null)
                        {
                            if (part.Parts.Count() > count)
                            {
                                count = part.Parts.Count();
                            }
                        }
                    }
                }
                if (anhang == false)
                {
                    // firstqv is set by a 7000 module. While the landscape flag is set, the next
                    // part with a non-empty main list gets a ParaQuerformat paragraph first, and
                    // both flags are cleared.
                    bool firstqv = false;
                    foreach (var part in parts)
                    {
                        if (part != null)
                        {
                            parts1 = part.Parts;
                            if (parts1 != null)
                            {
                                // In the Light variant only the 1000 module's main list is
                                // rendered; in the full variant every non-null part is rendered.
                                if ((IsWfaLight == false) || (IsWfaLight == true && int.Parse(part.typeid) == 1000))
                                {
                                    if (DataStructures.Util.ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestellt == true)
                                    {
                                        if (part.Parts[0].Count > 0 && firstqv == true)
                                        {
                                            firstqv = false;
                                            DataStructures.Util.ErgebnisDokumentAbschnittIstMomentanAufQuervormatGestellt = false;
                                            b.Append(DocxBodyElements.ParaQuerformat());
                                        }
                                    }

                                    if (part.typeid == "7000")
                                    {
                                        firstqv = true;
                                    }

                                    // Bei Nachhaltigkeitsnachweis sowie bei besondere Betroffenheit kommt immer eine Überschrift hinzu
                                    if (part.typeid == "3000"
                                        || part.typeid == "3500")
                                    {
                                        // The administrative-cost heading is written once, before
                                        // the first 3000 or 3500 part whose main list is not
                                        // empty.
                                        if (!UeberschriftDesVertikalenTeilesGebraucht)
                                        {
                                            if (part.Parts[0].Count > 0)
                                            {
                                                UeberschriftDesVertikalenTeilesGebraucht = true;
                                                b.Append(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Auswirkungen auf die Verwaltungskosten für Bürger/innen und für Unternehmen"));
                                                b.Append(DocxBodyElements.WFAParagraphClearance("09Abstand"));//Abstand in Enwurfsbegruendung
                                            }
                                        }
                                    }
                                    foreach (var item in parts1[0])
                                    {
                                        b.Append(item);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Annex mode with count > 1 writes one page break, the 'Anhang' heading and a
                    // spacing paragraph, then list 1 of every part in part order.
                    if (count > 1)
                    {
                        b.Append(DocxBodyElements.WFAParagraphPageBreak());
                        b.Append(DocxBodyElements.WFAParagraph("81ErlUeberschrZ", "Anhang"));
                        b.Append(DocxBodyElements.WFAParagraphClearance("09Abstand"));//Anstelle von der velornennen Seitenumbrüche
                        foreach (var part in parts)
                        {
                            if (part != null)
                            {
                                parts1 = part.Parts;
                                if (parts1 != null)
                                {
                                    if (parts1.Count() > 1)
                                    {
                                        if (parts1[1] != null)
                                        {
                                            foreach (var item in parts1[1])
                                            {
                                                b.Append(item);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Lists from index 2 are placed by index first, then by part. For parts A and
                    // B with three lists each, the order over both blocks is A[1], B[1], A[2],
                    // B[2]; parts with fewer lists are skipped at that index.
                    if (count > 2)
                    {
                        for (int counterPart = 2; counterPart < count; counterPart++)
                        {

                            foreach (var part in parts)
                            {
                                if (part != null)
                                {
                                    parts1 = part.Parts;
                                    if (parts1.Count() > counterPart)
                                    {

                                        foreach (var item in parts1[counterPart])
                                        {
                                            b.Append(item);
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// ersetzt Standardparagraphen in denem Textumbrüche (Textbreaks) enthalten.
        /// </summary>
        /// <param name="part">OpenXml-Body Paragraph</param>
        private void ParseBodyForBRElements(OpenXmlElement part)
        {
            // Splits each paragraph that contains a Break into several paragraphs, one per line,
            // and recurses into other elements such as tables and cells, but not into paragraphs.
            // Replacements are collected first and applied after the loop, because the child
            // collection is being enumerated.
            if (part.HasChildren)
            {
                List<ParagraphReplace> repls = new List<ParagraphReplace>();

                foreach (OpenXmlElement ele in part.ChildElements)
                {
                    // if the item is a paragraph process it, otherwise process it's children for paragraphs:
                    if (ele.GetType() == typeof(Paragraph))
                    {
                        Paragraph par = (Paragraph)ele;
                        ParagraphProperties parProps = null;
                        ParagraphBorders parBorders = null;
                        bool hasBreak = false;
                        List<Run> newRunList = new List<Run>();

                        if (par.HasChildren)
                        {
                            parProps = null;
                            parBorders = null;

                            // Only direct ParagraphProperties, ParagraphBorders and Run children
                            // are examined; other paragraph children, such as hyperlinks, are not
                            // carried into the replacement paragraphs.
                            foreach (OpenXmlElement sele in par.ChildElements)
                            {
                                // check looking for paragraph properties:
                                if (sele.GetType() == typeof(ParagraphProperties))
                                {
                                    parProps = (ParagraphProperties)sele;
                                }
                                // check looking for paragraph borders:
                                else if (sele.GetType() == typeof(ParagraphBorders))
                                {
                                    parBorders = (ParagraphBorders)sele;
                                }
                                else if (sele.GetType() == typeof(Run))
                                {
                                    // cast sele to a Run element
                                    Run run = (Run)sele;

                                    // create a new run that will hold the new format
                                    Run newRun = new Run();

                                    // loop through the elements of the run
                                    // looking for the break element and copying  
                                    // each text element.
                                    foreach (OpenXmlElement rele in run.ChildElements)
                                    {
                                        // newRun gathers the run's other children, such as its
                                        // RunProperties, in order. Each Text gets a copy of what
                                        // has been gathered so far plus a copy of the text, so
                                        // formatting placed before the text carries over to its
                                        // piece.
                                        if (rele.GetType() != typeof(Text) & rele.GetType() != typeof(Break))
                                        {
                                            newRun.Append((OpenXmlElement)rele.Clone());
                                        }

                                        if (rele.GetType() == typeof(Text))
                                        {
                                            Text txt = (Text)rele;
                                            Run clone = (Run)newRun.Clone();
                                            clone.Append((Text)txt.Clone());
                                            newRunList.Add(clone);
                                        }

                                        // A break is recorded as null: it ends the line that the
                                        // runs before it, back to the previous null, make up.
                                        if (rele.GetType() == typeof(Break)) //if it is a break, flag for processing later
                                        {
                                            hasBreak = true;
                                            newRunList.Add(null);
                                        }
                                    }
                                }
                            }
                        }

                        // if the paragraph has a break, copy all the parts and create new
                        // paragraphs and replace the run with a break with 
                        // runs of text with the same the formatting.
                        if (hasBreak == true)
                        {
                            ParagraphReplace pr = new ParagraphReplace();
                            pr.parrem = (Paragraph)ele;
                            pr.paradd = new List<Paragraph>();

                            // Each line becomes a separate paragraph with copies of the
                            // original paragraph and border properties, holding the text pieces
                            // of that line in their order. Example: "a<br/>b" in one run becomes
                            // two paragraphs, "a" and "b", and the Break elements themselves are
                            // dropped. A line of only whitespace becomes an empty spacing
                            // paragraph; a line without any text piece is left out.
                            Paragraph np = null;
                            // This extra null ends the last line, which has no Break after it.
                            newRunList.Add(null);
                            foreach (Run r in newRunList)
                            {
                                if (r != null)
                                {
                                    if (np == null)
                                    {
                                        np = new Paragraph();
                                        if (parProps != null)
                                        {
                                            np.Append((ParagraphProperties)parProps.Clone());
                                        }

                                        if (parBorders != null)
                                        {
                                            np.Append((ParagraphBorders)parBorders.Clone());
                                        }
                                    }

                                    // r is a fresh clone without a parent, so it can be appended
                                    // directly.
                                    np.Append(r);
                                }
                                else if (np != null)
                                {
                                    pr.paradd.Add(np.InnerText.Trim() != "" ? np : DocxBodyElements.WFAParagraphClearance("09Abstand"));
                                    np = null;
                                }
                            }

                            repls.Add(pr);
                        }
                    }
                    else
                    {
                        ParseBodyForBRElements(ele);
                    }
                }



                // process any replacements 
                if (repls.Count > 0)
                {
                    foreach (ParagraphReplace rep in repls)
                    {
                        int countmax1 = rep.paradd.Count();
                        // Inserting from last to first, each directly after the original, keeps
                        // the order. For new paragraphs p1 and p2 after X, p2 goes in first (X,
                        // p2), then p1 (X, p1, p2), and X is removed afterwards.
                        for (int i = countmax1 - 1; i >= 0; i--)
                        {
                            part.InsertAfter(rep.paradd.ToArray()[i], rep.parrem);
                        }

                        // remove the target element
                        rep.parrem.Remove();
                    }
                }
            }
        }

        /// <summary>
        /// Übernimmt verschachtelt abgelegte Tabellen in das übergeordnete Element und ersetzt in markierten
        /// Tabellenzellen das Minuszeichen negativer Zahlen durch einen geschützten Bindestrich.
        /// </summary>
        /// <param name="b">zu bearbeitendes OpenXml-Element</param>
        public void TabellenzellenMinusJustieren(OpenXmlElement b)
        {

            string testTabellen;
            // First pass: a Table child whose inner XML itself begins with a '<w:tbl ' element is
            // replaced by the elements parsed from that XML, inserted in order after it. Unknown
            // elements from the parse are dropped. The originals are removed after the loop, and
            // then each known child is processed recursively, which reaches tables inside cells.
            if (b.HasChildren)
            {
                List<OpenXmlElement> ListKorrTabellen = new List<OpenXmlElement>();
                foreach (OpenXmlElement ele in b.ChildElements)
                {
                    if (ele.GetType() == typeof(Table))
                    {
                        testTabellen = ele.InnerXml;
                        if (testTabellen.Trim().StartsWith("<w:tbl "))
                        {
                            ListKorrTabellen.Add(ele);
                            Body d = new Body();
                            // The temporary Body only parses the markup; its children are cloned
                            // before insertion because they still belong to it.
                            d.InnerXml = testTabellen.Trim();
                            OpenXmlElement lastele = ele;
                            foreach (OpenXmlElement ele1 in d)
                            {
                                if (ele1.GetType() != typeof(OpenXmlUnknownElement))
                                {
                                    OpenXmlElement insertEle = (OpenXmlElement)ele1.Clone();
                                    b.InsertAfter(insertEle, lastele);
                                    lastele = insertEle;
                                }
                            }
                        }
                    }
                }
                foreach (OpenXmlElement ele in ListKorrTabellen)
                {
                    ele.Remove();
                }

                foreach (OpenXmlElement ele in b.ChildElements)
                {
                    if (ele.GetType() != typeof(OpenXmlUnknownElement))
                    {
                        TabellenzellenMinusJustieren(ele);
                    }
                }
            }
            // Second step, for a table: consider cell paragraphs styled 61ATABTEXTRECHTSB or
            // 61TABTEXT, compared trimmed and case-insensitive, that hold exactly one run with
            // exactly one Text. In these, a negative number loses its leading minus and gets a
            // non-breaking hyphen in front instead.
            if (b.GetType() == typeof(Table))
            {
                IEnumerable<TableRow> rows = b.Elements<TableRow>();
                foreach (TableRow row in rows)
                {
                    IEnumerable<TableCell> cells = row.Elements<TableCell>();
                    foreach (TableCell cell in cells)
                    {
                        IEnumerable<Paragraph> paragraphs = cell.Elements<Paragraph>();
                        foreach (Paragraph paragraph in paragraphs)
                        {
                            ParagraphProperties paragraphProperties = paragraph.Elements<ParagraphProperties>().FirstOrDefault();

                            if (!(paragraphProperties == null))
                            {
                                if (paragraphProperties.ParagraphStyleId != null)
                                {
                                    // condition for two Table's Styles
                                    // 61ATABTEXTRECHTSB for the table where the positiv, negativ details are shownn
                                    string check1 = paragraphProperties.ParagraphStyleId.Val;

                                    if ((check1.ToUpper().Trim() == "61ATABTEXTRECHTSB" ||
                                         check1.ToUpper().Trim() == "61TABTEXT"))
                                    {
                                        // nur Absätze mit genau einem Run und einem Text
                                        if (paragraph.Elements<Run>().Count() == 1)
                                        {

                                            Run run = paragraph.Elements<Run>().FirstOrDefault();

                                            if (!(run == null))
                                            {
                                                if (run.Elements<Text>().Count() == 1)
                                                {
                                                    Text text = run.Elements<Text>().FirstOrDefault();
                                                    if (!(text == null))
                                                    {
                                                        double num;
                                                        // Checkt ob double Value
                                                        bool ParseErfolgreich = double.TryParse(text.Text, out num);
                                                        // TryParse uses the current culture. For '-1250' the
                                                        // result is negative, so the text becomes '1250'
                                                        // with a NoBreakHyphen before it. '-0' parses to 0,
                                                        // which is not below zero, so it stays unchanged,
                                                        // and non-numeric text is left alone.
                                                        if (ParseErfolgreich == true)
                                                        {
                                                            if (num < 0)
                                                            {
                                                                text.Text = text.Text.Trim().Substring(1);
                                                                // The hyphen is inserted as a sibling before the
                                                                // Text in the same run, so both share the run's
                                                                // formatting.
                                                                run.InsertBefore(new NoBreakHyphen(), text);
                                                            }
                                                        }

                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
