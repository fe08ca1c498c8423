/*
 * View model for the LangfristigeAuswirkungen page that runs a quick scan and writes the estimate
 * into a model. The constructor binds the static QuickScanCommand to this instance, so the page
 * constructed last handles it. The command receives the model as its parameter instead of using
 * this page's own Model. ExecuteQuickScan treats decimal.MinValue as no result; otherwise it puts
 * the plain number on the clipboard and a currency-formatted string into ErgebnisSchaetzung.
 */
using System.ComponentModel.Composition;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Views.Dialogs;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels
{
    [CorrespondingModel(typeof(Models.LangfristigeAuswirkungen))]
    public class LangfristigeAuswirkungen : QuestionnairePage
    {
        #region **************************************************** STATIC COMMANDS ******************************************************

        /// <summary>
        /// Collect commands in an extra class
        /// </summary>
        public class StaticCommands
        {
            /// <summary>
            /// Starts the Quick Scan
            /// </summary>
            public static DelegateCommand<Models.LangfristigeAuswirkungen> QuickScanCommand { get; set; }

            public StaticCommands()
            {
            }
        }

        /// <summary>
        /// The static commands of this viewmodel
        /// </summary>
        public static StaticCommands Commands { get; set; }
        #endregion ************************************************* STATIC COMMANDS ******************************************************

        public LangfristigeAuswirkungen(IModelBase model)
            : base(model)
        {
            // Commands and the static QuickScanCommand are both overwritten on every construction.
            Commands = new StaticCommands();
            // The command parameter is the model to update, which need not be the same object as
            // this page's Model.
            StaticCommands.QuickScanCommand = new DelegateCommand<Models.LangfristigeAuswirkungen>(ExecuteQuickScan, CanExecuteQuickScan);
        }

        /// <summary>
        /// This returns true even for a null model, which ExecuteQuickScan would then dereference
        /// at the last step.
        /// </summary>
        protected virtual bool CanExecuteQuickScan(Models.LangfristigeAuswirkungen model) { return true; }
        protected virtual void ExecuteQuickScan(Models.LangfristigeAuswirkungen model)
        {
            var result = default(decimal);
            result = QuickScanWrapper.GetQuickScanResult();

            // decimal.MinValue means no result, so the clipboard and ErgebnisSchaetzung stay
            // unchanged.
            if (result == decimal.MinValue)
            {
                return;
            }
            // The clipboard gets the plain number and the model gets currency text; for 1234.5
            // under en-US these are "1234.5" and "$1,234.50".
            Clipboard.SetText(result.ToString(), TextDataFormat.Text);
            model.ErgebnisSchaetzung = string.Format("{0:C}", result);
        }
    }
}
