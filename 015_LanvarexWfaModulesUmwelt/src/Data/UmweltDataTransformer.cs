/*
 * Supplies the module's data transformer, which adds nothing to the dynamic base transformer and
 * only hands it the module controller.
 */
namespace Lanvarex.Wfa.Modules.Umwelt.Data
{
    using WfaModuleBase.Data;

    using Interfaces.Controller;

    public class UmweltDataTransformer : DynamicWfaModuleDataTransformer
    {
        /// <inheritdoc />
        public UmweltDataTransformer(IWfaModuleController moduleController)
            : base(moduleController)
        {
        }
    }
}
