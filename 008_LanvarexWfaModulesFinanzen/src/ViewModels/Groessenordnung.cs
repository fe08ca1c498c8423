/*
 * View model for the Groessenordnung page that runs a quick scan for a question and stores its
 * result. The constructor points the static QuickScanCommand at this instance's ExecuteQuickScan,
 * so code reading that property afterwards gets the page built last. ExecuteQuickScan asks
 * QuickScanWrapper for a value and treats decimal.MinValue as no result. For any other value, it
 * copies the plain number to the clipboard and writes it as currency text into the question's
 * QuickScanResult.
 */
using System.ComponentModel.Composition;
using System.Security.Permissions;
using System.Windows;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Views.Dialogs;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;


namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels
{
    [CorrespondingModel(typeof(Models.Groessenordnung))]
    public class Groessenordnung : QuestionnairePage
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
            public static DelegateCommand<GroessenordnungFrage> QuickScanCommand { get; set; }

            public StaticCommands()
            {
            }
        }

        /// <summary>
        /// The static commands of this viewmodel
        /// </summary>
        public static StaticCommands Commands { get; set; }

        #endregion ************************************************* STATIC COMMANDS ******************************************************

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model"></param>
        public Groessenordnung(IModelBase model)
            : base(model)
        {
            // Both Commands and the static QuickScanCommand are replaced on each construction, and
            // the new command is bound to this instance's virtual methods.
            Commands = new StaticCommands();
            StaticCommands.QuickScanCommand = new DelegateCommand<GroessenordnungFrage>(ExecuteQuickScan, CanExecuteQuickScan);

        }

        /// <summary>
        /// This returns true even for a null argument, so ExecuteQuickScan needs callers to pass a
        /// non-null frage.
        /// </summary>
        protected virtual bool CanExecuteQuickScan(GroessenordnungFrage frage) { return true; }
        protected virtual void ExecuteQuickScan(GroessenordnungFrage frage)
        {
            // The default(decimal) value is overwritten at once by the wrapper's result.
            var result = default(decimal);
            result = QuickScanWrapper.GetQuickScanResult();

            // decimal.MinValue is the no-result case: nothing goes to the clipboard, and
            // QuickScanResult keeps its old value.
            if (result == decimal.MinValue)
            {
                return;
            }
            // The clipboard gets ToString() in the current culture without currency formatting,
            // while QuickScanResult gets the {0:C} text; for 1234.5 under en-US these are "1234.5"
            // and "$1,234.50".
            Clipboard.SetText(result.ToString(), TextDataFormat.Text);
            frage.QuickScanResult = string.Format("{0:C}", result);
        }
    }
}
