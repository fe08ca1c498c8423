/*
 * Adds nothing of its own; every transformation comes from DynamicWfaModuleDataTransformer, bound
 * to the given module controller.
 */
using Lanvarex.Wfa.Interfaces.Controller;
using Lanvarex.Wfa.WfaModuleBase.Data;

namespace Lanvarex.Wfa.Modules.Mikrooekonomie.Data
{
  public class MikrooekonomieDataTransformer : DynamicWfaModuleDataTransformer
  {
    public MikrooekonomieDataTransformer(IWfaModuleController moduleController) : base(moduleController) { }
  }
}
