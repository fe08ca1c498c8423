/*
 * View model for the long-term financial effects page. It forwards the Verschuldung and
 * Finanzierungshaushalte calculations to its model and offers one help command.
 * CalculateVerschuldung and UpdateFinanzierungshaushalte each cast the page's model and call the
 * model method of the same name, so the logic lives in the model. BerechnungsartHelp is a static
 * property of the view model itself that builds a new command on each read. StaticCommands here
 * has only a constructor, yet Commands is still replaced on each construction.
 */
using System.ComponentModel.Composition;
using System.Security.Permissions;
using System.Windows.Controls;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.LFinA;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.Modules.Finanzen.ViewModels;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels.LFinA
{
    [CorrespondingModel(typeof(Models.LFinA.LangfristigeFinanzielleAuswirkungen))]
    public class LangfristigeFinanzielleAuswirkungen : QuestionnairePage
    {
        #region constructors and destructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model"></param>
        public LangfristigeFinanzielleAuswirkungen(IModelBase model)
            : base(model)
        {
            // This replaces the shared static Commands; the nested class carries no members
            // besides its constructor, so the assignment holds no state.
            Commands = new StaticCommands();
        }

        #endregion

        public void CalculateVerschuldung()
        {
            // The direct cast throws InvalidCastException for a model of another type, before any
            // calculation runs.
            var Model = (Models.LFinA.LangfristigeFinanzielleAuswirkungen)base.Model;
            Model.CalculateVerschuldung();
        }

        /// <summary>
        /// recalculateBedeckung defaults to true and is passed on unchanged, so what false skips is
        /// decided by the model's method.
        /// </summary>
        public void UpdateFinanzierungshaushalte(bool recalculateBedeckung = true)
        {
            var Model = (Models.LFinA.LangfristigeFinanzielleAuswirkungen)base.Model;
            Model.UpdateFinanzierungshaushalte(recalculateBedeckung);
        }

        #region *************************************** PUBLIC COMMANDS ****************************************
        /// <summary>
        /// Command executed when the user requests help for the Berechnungsart element
        /// </summary>
        public static DelegateCommand BerechnungsartHelp
        {
            get
            {
                // A new command is built per read and enabled through CanShowHelp, which always
                // returns true.
                return new DelegateCommand(ExecuteShowBerechnungsartHelp, CanShowHelp);
            }
        }

        #endregion

        #region **************************************** PUBLIC COMMAND METHODS ***********************************

        protected static bool CanShowHelp()
        {
            return true;
        }

        protected static void ExecuteShowBerechnungsartHelp()
        {
            // A fresh Hilfe is created each time, so nothing is kept after the text is shown.
            var hilfe = new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Hilfe();
            hilfe.ShowHelpText(Finanzen.Properties.Hilfe.Berechnungsart);
        }

        #endregion

        #region **************************************************** STATIC COMMANDS ******************************************************

        /// <summary>
        /// The static commands of this viewmodel
        /// </summary>
        public static StaticCommands Commands { get; set; }

        /// <summary>
        /// Collect commands in an extra class
        /// </summary>
        public class StaticCommands
        {
            #region constructors and destructors
            /// <summary>
            /// The constructor is empty; the outer constructor only needs an instance to assign to
            /// Commands.
            /// </summary>
            public StaticCommands()
            {
            }
            #endregion
        }

        #endregion ************************************************* STATIC COMMANDS ******************************************************

    }
}
