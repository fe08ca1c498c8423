/*
 * Questionnaire page that offers a quick-scan command: it fetches an estimate from
 * QuickScanWrapper, copies the raw number to the clipboard and stores it as currency text in the
 * model.
 */
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Microsoft.Practices.Prism.Commands;
using Lanvarex.Wfa.Modules.Finanzen.Views.Dialogs;
using System.Windows;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels
{
    [CorrespondingModel(typeof(Lanvarex.Wfa.Modules.Finanzen.Models.ExterneFaktoren))]
    public class ExterneFaktoren : QuestionnairePage
    {
        public static StaticCommands Commands
        {
            get;
            set;
        }

        public ExterneFaktoren(IModelBase model)
            : base(model)
        {
            // Runs per construction, so the static command is replaced each time and always
            // targets the most recently created page's handlers.
            Commands = new StaticCommands();
            StaticCommands.QuickScanCommand = new DelegateCommand<Lanvarex.Wfa.Modules.Finanzen.Models.ExterneFaktoren>(ExecuteQuickScan, CanExecuteQuickScan);
        }

        protected virtual bool CanExecuteQuickScan(Lanvarex.Wfa.Modules.Finanzen.Models.ExterneFaktoren model)
        {
            return true;
        }

        /// <summary>
        /// The model comes from the command parameter, not from the page's own Model, so the
        /// binding must pass it.
        /// </summary>
        protected virtual void ExecuteQuickScan(Lanvarex.Wfa.Modules.Finanzen.Models.ExterneFaktoren model)
        {
            decimal result = default(decimal);

            result = QuickScanWrapper.GetQuickScanResult();

            // This constructor yields decimal.MinValue; when the wrapper returns that value the
            // method leaves both clipboard and model untouched.
            if (result != new decimal(-1, -1, -1, true, 0))
            {
            }
            else
            {
                return;
            }

            // Formatting uses the current culture, and the clipboard gets the number without
            // currency formatting.
            Clipboard.SetText(result.ToString(), TextDataFormat.Text);

            // Currency format follows the current culture; under de-DE, 1234.5 becomes "1.234,50
            // €".
            model.ErgebnisSchaetzung = string.Format("{0:C}", result);
        }

        public class StaticCommands
        {
            public static DelegateCommand<Lanvarex.Wfa.Modules.Finanzen.Models.ExterneFaktoren> QuickScanCommand
            {
                get;
                set;
            }
        }
    }
}
