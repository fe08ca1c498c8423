/*
 * View model for the EU budget page that provides two help commands, one for the AuswirkungenEU
 * text and one for the AuswirkungenOesterreich text. The commands are static properties of the
 * nested StaticCommands class; each read builds a new DelegateCommand whose CanExecute always
 * returns true. Their Execute methods are in the outer class and create a new Hilfe each time to
 * show one resource text. The nested class can call these protected methods because nested types
 * can reach their containing type's protected members.
 */
using System.ComponentModel.Composition;
using System.Security.Permissions;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.EU;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels.EU
{
    [CorrespondingModel(typeof(Models.EU.EUBudget))]
    public class EUBudget : QuestionnairePage
    {
        #region constructors and destructors

        public EUBudget(IModelBase model)
            : base(model)
        {
            // This replaces the shared static instance on every construction; the class has only
            // static members, so any instance works the same.
            Commands = new StaticCommands();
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
            #region *********************************** HELP COMMANDS *************************************
            /// <summary>
            /// Command executed when the user requests help for the "Auswirkungen" element
            /// </summary>
            public static DelegateCommand AuswirkungenEUHelp
            {
                get
                {
                    // A fresh command is built per read, and the lambda keeps it always
                    // executable.
                    return new DelegateCommand(ExecuteShowAuswirkungenEUHelp, () => true);
                }
            }
            /// <summary>
            /// Command executed when the user requests help for the "Auswirkungen" element
            /// </summary>
            public static DelegateCommand AuswirkungenOesterreichHelp
            {
                get
                {
                    // This works the same as AuswirkungenEUHelp, but with the
                    // AuswirkungenOesterreich resource text.
                    return new DelegateCommand(ExecuteShowAuswirkungenOesterreichHelp, () => true);
                }
            }
            #endregion

        }
        #endregion ************************************************* STATIC COMMANDS ******************************************************

        #region **************************************** PRIVATE COMMAND METHODS ***********************************

        /// <summary>
        /// The method is static and protected on the outer class, yet StaticCommands can reach it,
        /// because nested types can access their container's protected members.
        /// </summary>
        protected static void ExecuteShowAuswirkungenEUHelp()
        {
            var hilfe = new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Hilfe();
            hilfe.ShowHelpText(Finanzen.Properties.Hilfe.AuswirkungenEU);
        }

        /// <summary>
        /// A new Hilfe is created per call, so no help state carries over between executions.
        /// </summary>
        protected static void ExecuteShowAuswirkungenOesterreichHelp()
        {
            var hilfe = new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Hilfe();
            hilfe.ShowHelpText(Finanzen.Properties.Hilfe.AuswirkungenOesterreich);
        }

        #endregion
    }
}
