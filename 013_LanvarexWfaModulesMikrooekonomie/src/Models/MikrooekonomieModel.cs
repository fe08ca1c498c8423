/*
 * Builds this module's questionnaire page tree and renders its Word output. InitializeModel adds
 * the pages under the root page supplied by the base class and keeps the general-data page in a
 * field. InitializeBaseData then fills that page from shared questions, so InitializeModel must
 * run first. RenderModule lets the base class render the document and then adds a footnote.
 * GetDocumentParts hands the per-category element lists over to the renderer class.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using System.Resources;
using Lanvarex.Wfa.Modules.Mikrooekonomie.Properties;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Modules.Mikrooekonomie.Rendering;

namespace Lanvarex.Wfa.Modules.Mikrooekonomie.Models
{
    public class MikrooekonomieModel : DynamicWfaModuleModel, IWfaModuleRenderDocx
    {
        #region Properties

        /// <summary>
        /// Set only in InitializeModel and null until then, so calling InitializeBaseData earlier
        /// throws a NullReferenceException.
        /// </summary>
        public AllgemeineDaten AllgemeineDaten; 

        public override string XmlSchemaName
        {
            get
            {
                return "Unternehmen";
            }
        }
        
        public override string Name
        {
            get
            {
                return "Unternehmen";
            }
        }
        
        public override string TypeId
        {
            get
            {
                return "5000";
            }
        }

        public override ResourceManager ResourceManager
        {
            get { return Resources.ResourceManager; }
        }
        #endregion

        #region Methods
        
        public override void InitializeModel(object initializationData)
        {
            base.InitializeModel(initializationData);

            // The cast needs base.InitializeModel to have left a Page in Data; any other type
            // throws InvalidCastException.
            Page root = (Page)Data;

            // Pages appear in SubPages in the order added here. Finanzen and
            // PhasenUnternehmenszyklus each get their child page before the next top-level page is
            // added.
            root.SubPages.Add((AllgemeineDaten = new AllgemeineDaten(this)));

            Finanzen financials;
            root.SubPages.Add(financials = new Finanzen());
            financials.SubPages.Add(new FinanzielleAuswirkungen());

            PhasenUnternehmenszyklus phases;
            root.SubPages.Add(phases = new PhasenUnternehmenszyklus());
            phases.SubPages.Add(new Unternehmenszyklus());

            root.SubPages.Add(new SonstigeWesentlicheAuswirkungen());

            root.SubPages.Add(new Vorblatt(this));
        }
        
        /// <summary>
        /// Initialise the module model data (questionnaire data) with the given baseData
        /// </summary>
        /// <param name="baseData"></param>
        public override void InitializeBaseData(IParentElement baseData)
        {
            this.AllgemeineDaten.Vorhabensbezeichnung = baseData.GetQuestion("Vorhabensbezeichnung").Value;
            this.AllgemeineDaten.Vorhabensart = baseData.GetQuestion("Vorhabensart").Value;
            // short.Parse throws on a missing, empty or non-numeric value, or on one outside
            // -32768 to 32767; for example "1500" parses, but "70000" throws OverflowException.
            this.AllgemeineDaten.LaufendesFinanzjahr = short.Parse(baseData.GetQuestion("Laufendes_Finanzjahr").Value);
        }

        /// <summary>
        /// Adds module-containing footnote
        /// </summary>
        /// <param name="mainPart">document container</param>
        /// <param name="body">main document body</param>
        public override void RenderModule(MainDocumentPart mainPart, Body body)
        {
            base.RenderModule(mainPart, body);

            // Runs after the base rendering, so the footnote lands in whatever footnotes part that
            // rendering created or left in place.
            AddFootnote(mainPart);
        }

        /// <summary>
        /// Adds Footnote
        /// </summary>
        /// <param name="mainPart">document container</param>
        private void AddFootnote(MainDocumentPart mainPart)
        {
            // Reuses an existing footnotes part or adds a new one; a new part has no Footnotes
            // root yet, and the check below handles that.
            FootnotesPart footnotesPart = mainPart.FootnotesPart ?? mainPart.AddNewPart<FootnotesPart>();

            Footnotes footnotes = footnotesPart.Footnotes;
            if (footnotes == null)
                footnotes = footnotesPart.Footnotes = new Footnotes();


            // The Id is fixed at 2, so each call appends another footnote with this same Id.
            Footnote footnote = new Footnote() { Id = 2 };

            // Builds a single paragraph holding two runs: one with the footnote reference mark,
            // then one with the resource text. Preserve keeps any leading or trailing spaces of
            // that text.
            footnote.Append(
                new Paragraph(
                    new ParagraphProperties(
                        new ParagraphStyleId() { Val = "65FNText" }),
                    new Run(
                        new RunProperties(
                            new RunStyle() { Val = "Funotenzeichen" }),
                        new FootnoteReferenceMark()),
                    new Run(
                        new Text(Properties.Resources.DocxFootnote2) { Space = SpaceProcessingModeValues.Preserve })
                ));

            footnotes.Append(footnote);
        }

        /// <summary>
        /// Returns Document Parts for Rendering
        /// </summary>
        /// <param name="Category">Category of elements</param>
        /// <returns>Generated List of Elements</returns>
        public List<OpenXmlElement>[] GetDocumentParts(RenderDocxCategory Category)
        {
            // The whole array of element lists comes from the renderer, which is given this model
            // so it can read its data.
            return RenderMikrooekonomie.GetDocumentParts(Category, this);
        }
        #endregion
    }
}
