using Lanvarex.Wfa.WfaModuleBase.Models;

namespace Lanvarex.Wfa.WfaModuleBase.Util
{
    /// <summary>
    /// Extension object handed to a module's rendering stylesheet; modules derive from it to offer
    /// their own functions for the model being rendered.
    /// </summary>
    public class XsltExtensions
    {
        protected DynamicWfaModuleModel model;

        public XsltExtensions(DynamicWfaModuleModel model)
        {
            this.model = model;
        }
    }
}
