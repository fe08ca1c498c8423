/*
 * Umwelt module's Vorblatt page view model, which only hands its model to the shared base
 * Vorblatt.
 */
using Lanvarex.Wfa.DataStructures.Interfaces.Models;

namespace Lanvarex.Wfa.Modules.Umwelt.ViewModels.Pages
{
    public class Vorblatt : Lanvarex.Wfa.WfaModuleBase.ViewModels.Pages.Vorblatt
    {

        public Vorblatt(IModelBase model)
            : base(model)
        {
        }

    }
}
