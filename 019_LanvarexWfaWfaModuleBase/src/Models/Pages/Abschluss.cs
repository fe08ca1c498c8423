/*
 * Defines the Abschluss page: it fixes its ID and user-friendly name and keeps the module's main
 * model. Its WriteXml is overridden with an empty body, so the page adds nothing to the written
 * XML.
 */
using System.Xml;
using System.Xml.Schema;
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.Properties;
using Microsoft.Practices.ServiceLocation;
using System.Xml.Serialization;
using Lanvarex.Wfa.WfaModuleBase.Util;

namespace Lanvarex.Wfa.WfaModuleBase.Models.Pages
{
	public class Abschluss : Page
    {
        /// <summary>
        /// Calls the parameterless base constructor, so Page receives no model here; the model is
        /// kept in ModuleMainModel instead.
        /// </summary>
        public Abschluss(IWfaModuleModel mainModel)            : base()
        { 
            ID = "Abschluss";
            UserFriendlyName = "Abschluss";
            ModuleMainModel = mainModel; 
        } 
       
        public override void WriteXml(XmlWriter writer)
        {
        }

        public override string Name
        {
            get { return Resources.Abschluss; }
        }

        public IWfaModuleModel ModuleMainModel { get; set; }
	}
}
