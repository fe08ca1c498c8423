/*
 * Defines the Soziales module model, identified by type "7000", which builds its page tree, reacts
 * to base data and renders to Word. InitializeModel first lets the base set up Data and then
 * attaches AllgemeineDaten, four topic pages with their subpages, a further page and the Vorblatt.
 * InitializeBaseData and HandleBaseDataChanged read the yes/no estimate answers "Abschaetzung_*".
 * These answers turn the matching topic pages on or off. After such a change they refresh the
 * Vorblatt and raise OnModelComponentsAvailabilityChanged. EnableSubpage does the toggling and
 * tells callers whether anything changed. Rendering is handed to RenderSoziales and
 * RenderSozialesModel.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Soziales.Rendering;
using Lanvarex.Wfa.RenderDocx;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Pages;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using System.Resources;
using Lanvarex.Wfa.Modules.Soziales.Properties;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using System.ComponentModel;
using Vorblatt = Lanvarex.Wfa.WfaModuleBase.Models.Pages.Vorblatt;

namespace Lanvarex.Wfa.Modules.Soziales.Models
{
    public class SozialesModel : DynamicWfaModuleModel, IWfaModuleRenderDocx
    {
        /// <summary>
        /// Set in InitializeModel; the base-data methods below rely on it and must therefore run
        /// after initialization.
        /// </summary>
        public AllgemeineDatenSoziales AllgemeineDaten;

        public override string XmlSchemaName
        {
            get { return "Soziales"; }
        }

        public override string Name
        {
            get { return "Soziales"; }
        }

        public override string TypeId
        {
            get { return "7000"; }
        }

        public override ResourceManager ResourceManager
        {
            get { return Resources.ResourceManager; }
        }

        public override void InitializeModel(object initializationData)
        {
            base.InitializeModel(initializationData);

            // Data must already be a Page, which base.InitializeModel is expected to provide.
            var data = (Page) Data;
            AllgemeineDaten = new AllgemeineDatenSoziales(this);
            data.SubPages.Add(AllgemeineDaten);

            // The order of SubPages sets the page order, and every topic page carries exactly one
            // detail subpage.
            var subPage1 = new Arbeitsbedingungen();
            data.SubPages.Add(subPage1);
            subPage1.SubPages.Add(new Rechtsstellung());

            var subPage2 = new Europa2020();
            data.SubPages.Add(subPage2);
            subPage2.SubPages.Add(new Mikrosimulation());

            var subPage3 = new Behinderte();
            data.SubPages.Add(subPage3);
            subPage3.SubPages.Add(new Teilhabe());

            var subPage4 = new Pflegegeld();
            data.SubPages.Add(subPage4);
            subPage4.SubPages.Add(new Umfeld());

            data.SubPages.Add(new SonstigeWesentlicheAuswirkungen());

            data.SubPages.Add(new Vorblatt(this));
        }

        public override void InitializeBaseData(IParentElement baseData)
        {
            // Without outside base data, the values are read back from this model's own
            // AllgemeineDaten.
            if (baseData == null)
                baseData = (IParentElement)AllgemeineDaten;
            AllgemeineDaten.Vorhabensbezeichnung = baseData.GetQuestion("Vorhabensbezeichnung").Value;
            AllgemeineDaten.Vorhabensart = baseData.GetQuestion("Vorhabensart").Value;
            // short.Parse throws if the stored year text is not a valid short.
            AllgemeineDaten.LaufendesFinanzjahr = short.Parse(baseData.GetQuestion("Laufendes_Finanzjahr").Value);
            bool flag;
            var q = baseData.GetQuestion("Abschaetzung_Arbeitnehmer");
            // A missing question or a value that is not a boolean leaves the page's enablement
            // unchanged; bool.TryParse accepts "True" and "false" in any case.
            if (q != null && bool.TryParse(q.Value, out flag))
            {
                ((Page)Data).SubPages.OfType<Arbeitsbedingungen>().First().IsEnabled = flag;
                ((WfaModuleChoiceQuestion)AllgemeineDaten.GetQuestion("Abschaetzung_Arbeitnehmer")).Answer = flag;
            }
            q = baseData.GetQuestion("Abschaetzung_EU2020Sozialzielgruppe");
            if (q != null && bool.TryParse(q.Value, out flag))
                ((Page)Data).SubPages.OfType<Europa2020>().First().IsEnabled = flag;
            // One answer drives two pages, Behinderte and Pflegegeld.
            q = baseData.GetQuestion("Abschaetzung_Arme");
            if (q != null && bool.TryParse(q.Value, out flag))
            {
                ((Page)Data).SubPages.OfType<Behinderte>().First().IsEnabled = flag;
                ((Page)Data).SubPages.OfType<Pflegegeld>().First().IsEnabled = flag;
            }
            // The Vorblatt is refreshed with null sender and arguments so that it re-evaluates
            // after the pages have changed.
            var subPage = ((Page)Data).SubPages.OfType<Vorblatt>().FirstOrDefault();
            if (subPage != null)
                subPage.Wesentlichkeitsfragen_AnswerChanged(null, null);
            OnModelComponentsAvailabilityChanged(null);
        }

        public override void HandleBaseDataChanged(IBaseDataChangedEventPayload payload)
        {
            // Becomes true as soon as any page actually changes its enablement, and then triggers
            // the refresh below.
            var changesFriendlyEnough = false;

            foreach (var item in payload.BaseDataAnswers)
            {
                // Entries whose text is not a boolean are skipped, and keys not listed in the
                // switch are ignored.
                if (!bool.TryParse(item.Value.Text, out bool answer))
                    continue;
                switch (item.Key)
                {
                    case "Abschaetzung_Arbeitnehmer":
                        // EnableSubpage is called before the ||, so it always runs even when an
                        // earlier entry has already set the flag.
                        changesFriendlyEnough = EnableSubpage<Arbeitsbedingungen>(answer) || changesFriendlyEnough;
                        var q = AllgemeineDaten.Children.Where(x => ((IModelBase)x).ID == "Abschaetzung_Arbeitnehmer").FirstOrDefault() as WfaModuleChoiceQuestion;
                        if (q != null)
                            q.Answer = answer;
                        break;
                    case "Abschaetzung_EU2020Sozialzielgruppe":
                        changesFriendlyEnough = EnableSubpage<Europa2020>(answer) || changesFriendlyEnough;
                        q = AllgemeineDaten.Children.Where(x => ((IModelBase)x).ID == "Abschaetzung_EU2020Sozialzielgruppe").FirstOrDefault() as WfaModuleChoiceQuestion;
                        if (q != null)
                            q.Answer = answer;
                        break;
                    case "Abschaetzung_Arme":
                        changesFriendlyEnough = EnableSubpage<Behinderte>(answer) || changesFriendlyEnough;
                        changesFriendlyEnough = EnableSubpage<Pflegegeld>(answer) || changesFriendlyEnough;
                        q = AllgemeineDaten.Children.Where(x => ((IModelBase)x).ID == "Abschaetzung_Arme").FirstOrDefault() as WfaModuleChoiceQuestion;
                        if (q != null)
                            q.Answer = answer;
                        break;
                }
            }

            // Without any actual change, the Vorblatt refresh and the availability event are
            // skipped.
            if (changesFriendlyEnough)
            {
                var subPage = ((Page)Data).SubPages.OfType<Vorblatt>().FirstOrDefault();
                if (subPage != null)
                    subPage.Wesentlichkeitsfragen_AnswerChanged(null, null);
                OnModelComponentsAvailabilityChanged(null);
            }
        }

        /// <summary>
        /// Turns on or off the first subpage of type T and returns true only if its IsEnabled
        /// actually changed.
        /// </summary>
        bool EnableSubpage<T>(bool enable)
        {
            // First throws InvalidOperationException when Data has no subpage of type T.
            var data = ((Page)Data).SubPages.OfType<T>().First() as Page;
           
            if (data.IsEnabled == enable)
                return false;

            data.IsEnabled = enable;

            if (data.SubPages.Count > 0)
            {
                var wesentlichkeit = data.Questions.OfType<EssentialCriterionSelectionQuestion>().FirstOrDefault();
                if (wesentlichkeit != null)
                {
                    // Child pages are enabled only when the page is enabled and its first
                    // EssentialCriterionSelectionQuestion has AnswerIndex 2. Disabling the page
                    // therefore always disables every child page.
                    data.SubPages.ToList().ForEach(p => p.IsEnabled = wesentlichkeit.AnswerIndex == 2 & enable);
                }
            }
            return true;
        }

        public override void RenderModule(MainDocumentPart mainPart, Body body)
        {
            // A new renderer is created for each call and writes the module into the given body.
            var renderSoziales = new RenderSoziales();
            renderSoziales.RenderModule(body, this);
        }

        public List<OpenXmlElement>[] GetDocumentParts(RenderDocxCategory Category)
        {
            // The parts for the requested category come from RenderSozialesModel, which is given
            // this model.
            return RenderSozialesModel.GetDocumentParts(Category, this);
        }
    }
}
