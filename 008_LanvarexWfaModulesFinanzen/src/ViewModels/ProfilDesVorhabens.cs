/*
 * View model for the project profile page, with a help command for the OesterreichischeZiele text
 * and a quick scan command for a question. The quick scan works as on the Groessenordnung page:
 * the constructor binds the static QuickScanCommand to this instance, and a decimal.MinValue
 * result is ignored. Any other result goes to the clipboard as a plain number and to the
 * question's QuickScanResult as currency text. The help command is built anew on each read and
 * shows its resource text through a new Hilfe.
 */
using System.ComponentModel.Composition;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.LogService;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.Views.Dialogs;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels
{
    [CorrespondingModel(typeof(Models.ProfilDesVorhabens))]
    public class ProfilDesVorhabens : QuestionnairePage
    {
        /// <summary>
        /// Collect commands in an extra class
        /// </summary>
        public class StaticCommands
        {
            public static DelegateCommand OesterreichischeZieleHelp
            {
                get
                {
                    // A new command is built on each read, and the lambda keeps it always enabled.
                    return new DelegateCommand(ExecuteShowOesterreichischeZieleHelp, () => true);
                }
            }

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

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model"></param>
        public ProfilDesVorhabens(IModelBase model)
            : base(model)
        {
            Commands = new StaticCommands();
            // This QuickScanCommand is a separate static property from the one on
            // Groessenordnung.StaticCommands, so this assignment affects only this page type, and
            // each new instance takes it over.
            StaticCommands.QuickScanCommand = new DelegateCommand<GroessenordnungFrage>(ExecuteQuickScan, CanExecuteQuickScan);

        }

        /// <summary>
        /// This returns true even for a null frage, which ExecuteQuickScan needs to be non-null.
        /// </summary>
        protected virtual bool CanExecuteQuickScan(GroessenordnungFrage frage) { return true; }
        protected virtual void ExecuteQuickScan(GroessenordnungFrage frage)
        {
            var result = default(decimal);
            result = QuickScanWrapper.GetQuickScanResult();

            // For decimal.MinValue, nothing is changed: no clipboard text is set and
            // QuickScanResult keeps its value.
            if (result == decimal.MinValue)
            {
                return;
            }
            // The clipboard text uses ToString() in the current culture, while QuickScanResult
            // uses the currency format; for 1234.5 under en-US these are "1234.5" and "$1,234.50".
            Clipboard.SetText(result.ToString(), TextDataFormat.Text);
            frage.QuickScanResult = string.Format("{0:C}", result);
        }

        /// <summary>
        /// Because this method is static, the nested StaticCommands getter can reference it without
        /// an instance.
        /// </summary>
        protected static void ExecuteShowOesterreichischeZieleHelp()
        {
            var hilfe = new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Hilfe();
            hilfe.ShowHelpText(Finanzen.Properties.Hilfe.OesterreichischeZiele);
        }
    }
}
