/*
 * Defines the environmental module model: its fixed names and type id, its resources, its page
 * tree and its document rendering. InitializeModel builds the page tree and creates the
 * general-data page. InitializeBaseData then copies three base-data values into that page, so it
 * must run after InitializeModel.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.ComponentModel;
using System.ComponentModel.Composition;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Umwelt.Models.Pages;
using Lanvarex.Wfa.Modules.Umwelt.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Umwelt.Rendering;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using DocumentFormat.OpenXml;
using System.Windows.Markup;

namespace Lanvarex.Wfa.Modules.Umwelt.Models
{
    public class UmweltModel : DynamicWfaModuleModel, IWfaModuleRenderDocx
    {
        public override string XmlSchemaName
        {
            get { return "Umwelt"; }
        }
        public override string Name
        {
            get { return "Umwelt"; }
        }
        public override string TypeId
        {
            get { return "6500"; }
        }

        /// <summary>
        /// Null until InitializeModel runs.
        /// </summary>
        public AllgemeineDaten AllgemeineDaten;

        public override ResourceManager ResourceManager
        {
            get { return Properties.Resources.ResourceManager; }
        }

        /// <summary>
        /// The base call comes first because it supplies Data, which is cast to the root Page.
        /// </summary>
        public override void InitializeModel(object initializationData)
        {
            base.InitializeModel(initializationData);
            Page questionnaire = (Page)Data;

            AllgemeineDaten = new AllgemeineDaten(this);
            // Insertion order sets the page order. Each gate page receives exactly one content
            // page, which its answer handler enables or disables.
            questionnaire.SubPages.Add(AllgemeineDaten);

            var Emissionen = new Emissionen();
            questionnaire.SubPages.Add(Emissionen);
            Emissionen.SubPages.Add(new LuftKlima());

            var WasserWes = new WasserWes();
            questionnaire.SubPages.Add(WasserWes);
            WasserWes.SubPages.Add(new Wasser());

            var Oekosysteme = new Oekosysteme();
            questionnaire.SubPages.Add(Oekosysteme);
            Oekosysteme.SubPages.Add(new Flaechen());

            var EnergieAbfallWes = new EnergieAbfallWes();
            questionnaire.SubPages.Add(EnergieAbfallWes);
            EnergieAbfallWes.SubPages.Add(new EnergieAbfall());

            questionnaire.SubPages.Add(new SonstigeUmweltauswirkungen());
            questionnaire.SubPages.Add(new Pages.Vorblatt(this));
        }

        public override void InitializeBaseData(IParentElement baseData)
        {
            AllgemeineDaten.Vorhabensbezeichnung = baseData.GetQuestion("Vorhabensbezeichnung").Value;
            AllgemeineDaten.Vorhabensart = baseData.GetQuestion("Vorhabensart").Value;
            // Int16.Parse throws if the value is not an integer or lies outside -32768 to 32767.
            AllgemeineDaten.LaufendesFinanzjahr = Int16.Parse(baseData.GetQuestion("Laufendes_Finanzjahr").Value);
        }

        public List<DocumentFormat.OpenXml.OpenXmlElement>[] GetDocumentParts(DataStructures.RenderDocxCategory Category)
        {
            // Rendering of each category is delegated to RenderUmweltModel, which receives this
            // model.
            return RenderUmweltModel.GetDocumentParts(Category, this);
        }
    }
}
