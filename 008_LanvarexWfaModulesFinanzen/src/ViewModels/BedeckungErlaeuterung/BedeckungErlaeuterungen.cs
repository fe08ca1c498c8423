/*
 * View model for the Bedeckung explanation page: it hands recalculation to its model and offers
 * two help commands through a nested StaticCommands class. UpdateCalculations casts the page's
 * model and calls the model's own UpdateCalculations, so the work happens in the model. The help
 * commands are static properties that build a new DelegateCommand on each read. Each execution
 * creates a fresh Hilfe and shows one resource text, so no help state is kept between calls. The
 * static Commands property is replaced with a new StaticCommands on every construction and is
 * shared by all instances.
 */
using System.ComponentModel.Composition;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.BedeckungErlaeuterung;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels.BedeckungErlaeuterung
{
    [CorrespondingModelAttribute(typeof(Models.BedeckungErlaeuterung.BedeckungErlaeuterungen))]
    public class BedeckungErlaeuterungen : QuestionnairePage
    {
        #region constructors and destructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model"></param>
        public BedeckungErlaeuterungen(IModelBase model)
            : base(model)
        {
            // Each new page overwrites this static property; StaticCommands holds no instance
            // state, so the replacement does not change how earlier pages behave.
            Commands = new StaticCommands();
        }


        #endregion

        #region public properties

        /// <summary>
        /// Reads and writes pass straight to the base property; the override adds no behaviour of
        /// its own.
        /// </summary>
        public override bool IsSelected
        {
            
            get { return base.IsSelected; }
            set
            {
                base.IsSelected = value;
            }
        }

        #endregion

        public void UpdateCalculations()
        {
            // The direct cast throws InvalidCastException if the model is of another type; the
            // local variable named Model hides the inherited property only inside this method.
            var Model = (Models.BedeckungErlaeuterung.BedeckungErlaeuterungen)base.Model;
            Model.UpdateCalculations();
        }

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
            #region ************************************** PUBLIC COMMANDS ***********************************

            /// <summary>
            /// Command executed when the user requests help for the Tabelle 'Bedarf und Annahmen'
            /// </summary>
            public static DelegateCommand ShowBedeckungHelp23
            {
                // Each read builds a new command object, so two reads of the property give two
                // instances; CanShowHelp always returns true.
                get { return new DelegateCommand(ExecuteShowBedeckungHelp23, CanShowHelp); }
            }
            /// <summary>
            /// Command executed when the user requests help for the Tabelle Erläuterung zur Aufwendung 24
            /// </summary>
            public static DelegateCommand ShowBedeckungHelp24
            {
                get { return new DelegateCommand(ExecuteShowBedeckungHelp24, CanShowHelp); }
            }
            
            #endregion

            #region  **************************************** PRIVATE COMMAND METHODS ***********************************

            protected static void ExecuteShowBedeckungHelp23()
            {
                // A new Hilfe is created on every execution, so nothing set on it survives the
                // call.
                var hilfe = new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Hilfe();
                hilfe.ShowHelpText(Finanzen.Properties.Hilfe.Help23);
            }

            protected static void ExecuteShowBedeckungHelp24()
            {
                var hilfe = new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Hilfe();
                hilfe.ShowHelpText(Finanzen.Properties.Hilfe.Help24);
            }

            protected static bool CanShowHelp()
            {
                return true;
            }

            #endregion

            #region constructors and destructors
            /// <summary>
            /// The constructor is empty; it lets the outer constructor create the instance that it
            /// stores in Commands.
            /// </summary>
            public StaticCommands()
            {
            }
            #endregion
        }

        #endregion ************************************************* END STATIC COMMANDS ******************************************************
    }
}
