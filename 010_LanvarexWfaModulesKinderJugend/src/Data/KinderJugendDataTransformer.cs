/*
 * Adds nothing of its own: the constructor hands the module controller to
 * DynamicWfaModuleDataTransformer, so all behaviour is inherited.
 */
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.DataStructures;
using Lanvarex.Wfa.Interfaces;
using Lanvarex.Wfa.WfaModuleBase.Data;
using Lanvarex.Wfa.Interfaces.Controller;

namespace Lanvarex.Wfa.Modules.KinderJugend.Data
{
    public class KinderJugendDataTransformer : DynamicWfaModuleDataTransformer
    {
        public KinderJugendDataTransformer(IWfaModuleController moduleController)
            : base(moduleController)
        {
        }
    }
}
