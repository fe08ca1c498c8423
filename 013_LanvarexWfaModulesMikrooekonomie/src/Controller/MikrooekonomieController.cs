using System;
using System.ComponentModel.Composition;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.WfaModuleBase.Controller;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.ServiceLocation;
using System.Resources;

namespace Lanvarex.Wfa.Modules.Mikrooekonomie.Controller
{
  /// <summary>
  /// Exported through MEF so Prism discovers and loads this module.
  /// </summary>
  [ModuleExport(typeof(MikrooekonomieController))]
  public class MikrooekonomieController : WfaModuleController
  {
    /// <summary>
    /// Provides the GUID of this WFA module
    /// </summary>
    public override Guid Guid
    {
      get { return WellKnownNames.MikrooekonomieModulGuid; }
    }

    /// <summary>
    /// Provides the TypeId of this WFA module
    /// </summary>
    public override String TypeId
    {
      // Fixed type identifier of this module. Changing it can break how the module is identified.
      get { return "5000"; }
    }
  }
}
