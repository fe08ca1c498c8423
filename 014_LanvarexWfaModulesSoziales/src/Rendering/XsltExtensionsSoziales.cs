/*
 * Renders the Arbeitsmarkt part of the macroeconomics model that shares this module's base module
 * into a new Word body, and returns that body's markup as a string.
 */
using System.Linq;
using Lanvarex.Wfa.Interfaces.Services;
using Lanvarex.Wfa.WfaModuleBase.Util;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using Lanvarex.Wfa.WfaModuleBase.Models;
using Lanvarex.Wfa.Modules.Makrooekonomie.Models;
using Lanvarex.Wfa.Modules.Makrooekonomie.Rendering;

using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.Modules.Soziales.Rendering
{
	internal class XsltExtensionsSoziales : XsltExtensions
	{
		public XsltExtensionsSoziales(DynamicWfaModuleModel model) : base(model)
		{
		}

		public string RenderMakro()
		{
			IWfaModuleService svc = ServiceLocator.Current.GetInstance<IWfaModuleService>();
			// The first loaded model with the same base module GUID wins.
			MakrooekonomieModel makroModel = svc.LoadedIWfaModuleModels.OfType<MakrooekonomieModel>().Where(m => m.BaseModule.Guid == model.BaseModule.Guid).FirstOrDefault();
			// With no matching model, an empty string is returned instead of empty markup.
			if (makroModel == null) return string.Empty;
			Body body = new Body();
			RenderMakrooekonomieModel.RenderArbeitsmarkt(body, makroModel);
			// InnerXml leaves out the enclosing body element.
			return body.InnerXml;
		}
	}
}
