/*
 * Declares the module's data transformer, which adds nothing of its own and hands the module
 * controller to DynamicWfaModuleDataTransformer, where all transforming behaviour lives.
 */
using System.ComponentModel.Composition;

using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.WfaModuleBase.Data;

using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.Modules.Konsumentenschutz.Data
{
    public class KonsumentenschutzDataTransformer : DynamicWfaModuleDataTransformer
    {
        public KonsumentenschutzDataTransformer(IWfaModuleController moduleController)
            : base(moduleController)
        {
        }
    }
}
