/*
 * Builds the KonsumentenschutzModel module. InitializeModel creates the tree of pages under the
 * root Data page, and InitializeBaseData copies three shared answers into the AllgemeineDaten
 * page. GetDocumentParts delegates DOCX output to RenderKonsumentenschutz. InitializeBaseData
 * dereferences the field that InitializeModel sets, so it must run after InitializeModel.
 */
using System.Collections.Generic;
using System.Resources;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Konsumentenschutz.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models;
using DocumentFormat.OpenXml;

namespace Lanvarex.Wfa.Modules.Konsumentenschutz.Models
{
    public class KonsumentenschutzModel : DynamicWfaModuleModel, IWfaModuleRenderDocx
    {
        /// <summary>
        /// Null until InitializeModel assigns it.
        /// </summary>
        public AllgemeineDaten AllgemeineDaten;

        public override string XmlSchemaName => "Konsumentenschutzpolitik";
        public override string Name => "Konsumentenschutzpolitik";
        public override string TypeId => "9000";

        public override ResourceManager ResourceManager
        {
            get { return Resources.ResourceManager; }
        }

        public override void InitializeModel(object initializationData)
        {
            base.InitializeModel(initializationData);
            // Data is read after the base initialization; the cast throws InvalidCastException if
            // it is not a Page.
            var page = (Page)Data;
            AllgemeineDaten = new AllgemeineDaten(this);
            page.SubPages.Add(AllgemeineDaten);
            var verhaelltnis = new Verhaeltnis();
            page.SubPages.Add(verhaelltnis);
            // Position, FinanzielleSituation and Gesundheit are nested one level down, so their
            // owning page's selection handler switches them on and off.
            verhaelltnis.SubPages.Add(new Position());
            var finAusw = new FinanzielleAuswirkungen();
            page.SubPages.Add(finAusw);
            finAusw.SubPages.Add(new FinanzielleSituation());
            var gesund = new GesundheitSicherheit();
            page.SubPages.Add(gesund);
            gesund.SubPages.Add(new Gesundheit());
            page.SubPages.Add(new SonstigeWesentlicheAuswirkungen());
            page.SubPages.Add(new Vorblatt(this));
        }

        public override void InitializeBaseData(IParentElement baseData)
        {
            AllgemeineDaten.Vorhabensbezeichnung = baseData.GetQuestion("Vorhabensbezeichnung").Value;
            AllgemeineDaten.Vorhabensart = baseData.GetQuestion("Vorhabensart").Value;
            // short.Parse accepts values such as "12" but throws on null, on non-numeric text like
            // "1x", and on values outside -32768 to 32767.
            AllgemeineDaten.LaufendesFinanzjahr = short.Parse(baseData.GetQuestion("Laufendes_Finanzjahr").Value);
        }

        public List<OpenXmlElement>[] GetDocumentParts(RenderDocxCategory Category)
        {
            return Rendering.RenderKonsumentenschutz.GetDocumentParts(Category, this);
        }

    }
}
