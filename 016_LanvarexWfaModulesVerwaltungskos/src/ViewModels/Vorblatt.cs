/*
 * Vorblatt page view model extending the shared base Vorblatt; Standardsatz_IsVisible is true only
 * when the model's Standardsatz is neither null nor empty.
 */
using System;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Pages;

namespace Lanvarex.Wfa.Modules.VerwaltungskostenBuerger.ViewModels
{
    public class Vorblatt : WfaModuleBase.ViewModels.Pages.Vorblatt
    {
        public bool Standardsatz_IsVisible {
            get {
                return !String.IsNullOrEmpty(((Models.Vorblatt)this.Model).Standardsatz);
            }
        }

        public Vorblatt(IModelBase model) : base(model) { }
    }
}
