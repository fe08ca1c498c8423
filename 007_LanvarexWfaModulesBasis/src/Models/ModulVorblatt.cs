/*
 * Wraps one loaded module for listing on a Vorblatt. It finds that module's Vorblatt page, picks a
 * header text for it, and exposes the page's text answer and visibility. The module's ExportId
 * decides the export state, and the answer is blanked once the module is exported. Changes to the
 * page's TextQuestion_IsEnabled or TextQuestion_Answer are raised again as changes of
 * Vorblatt_Answer and IsVisible, which the owning Vorblatt listens to.
 */
using Lanvarex.Wfa.Interfaces.Models;
using Lanvarex.Wfa.Interfaces.Models.Pages;
using Lanvarex.Wfa.Interfaces.ViewModels;
using Lanvarex.Wfa.Modules.Basis.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Linq;
using System.Text;

namespace Lanvarex.Wfa.Modules.Basis.Models
{
    public class ModulVorblatt : NotificationObject
    {
        public IWfaModuleModel Module { get; private set; }
        public IVorblatt Vorblatt { get; private set; }
        public string ModuleHeader { get; private set; }
        public string Vorblatt_Answer
        {
            get
            {
                // Null means no page was found or reading it threw. An empty string means the
                // module is exported, the question is disabled or it has no answer.
                try
                {
                    if (Vorblatt == null)
                    {
                        return null;
                    }
                    else
                        return IsNotExported && Vorblatt.TextQuestion_IsEnabled && Vorblatt.TextQuestion_Answer != null ? Vorblatt.TextQuestion_Answer : String.Empty;
                }
                catch
                {
                    return null;
                }
            }
        }
        public bool IsVisible
        {
            get
            {
                // A module without a Vorblatt page is visible only when it is already exported.
                return IsExported || (Vorblatt != null && Vorblatt.TextQuestion_IsEnabled);
            }
        }

        public bool IsExported
        {
            get
            {
                // An ExportId left at default(Guid) counts as not exported.
                return Module.ExportId != default(Guid);
            }
        }

        public bool IsNotExported
        {
            get
            {
                return !IsExported;
            }
        }
        public ModulVorblatt(IWfaModuleModel module)
        {
            this.Module = module;

            // For TypeId "2000" the key is "Vorblatt_Modul_2000_Header". When no such resource
            // exists, GetString returns null and the module name is used.
            var key = String.Format("Vorblatt_Modul_{0}_Header", module.TypeId);

            ModuleHeader = Resources.ResourceManager.GetString(key) ?? module.Name;
            // The type searched is the WfaModuleBase Vorblatt page, not the Basis Vorblatt model.
            // Child elements are searched first, then sub pages when Data is a Page.
            Vorblatt = module.Data.ChildIParentElements.OfType<Lanvarex.Wfa.WfaModuleBase.Models.Pages.Vorblatt>().FirstOrDefault();

            if (Vorblatt == null && module.Data is Page)
                Vorblatt = ((Page)module.Data).SubPages.OfType<Lanvarex.Wfa.WfaModuleBase.Models.Pages.Vorblatt>().FirstOrDefault();

            if (Vorblatt != null)
            {
                // Without this forwarding, a bound view would keep a stale answer and visibility
                // after the page's question is edited.
                Vorblatt.PropertyChanged += (s,e) =>
                {
                    if (e.PropertyName == "TextQuestion_IsEnabled" || e.PropertyName == "TextQuestion_Answer")
                    {
                        RaisePropertyChanged(() => Vorblatt_Answer);
                        RaisePropertyChanged(() => IsVisible);
                    }
                };
            }
        }
    }
}
