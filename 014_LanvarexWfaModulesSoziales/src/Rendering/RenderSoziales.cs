/*
 * Plugs module-specific XSLT extensions into the shared dynamic model renderer by overriding its
 * extension hook.
 */
namespace Lanvarex.Wfa.Modules.Soziales.Rendering
{
    class RenderSoziales : Lanvarex.Wfa.WfaModuleBase.Util.RenderDynamicWfaModuleModels
    {
        protected override object GetXsltExtensions(Lanvarex.Wfa.WfaModuleBase.Models.DynamicWfaModuleModel model)
        {
            // Each call creates a new extension object bound to the model passed in.
            var xsltExtensions = new XsltExtensionsSoziales(model);
            return xsltExtensions;
        }
    }
}
