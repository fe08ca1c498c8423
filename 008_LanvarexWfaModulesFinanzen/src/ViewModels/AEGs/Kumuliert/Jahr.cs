/*
 * View model for the cumulated AEG year page. It offers four help commands that each show a
 * different help text through one shared Hilfe instance, and it copies the model's IsEnabled onto
 * the page. The constructor subscribes to the model's PropertyChanged and then creates the
 * commands. It derives from QuestionnairePage, not AegJahrBase, so it exposes no AegItems.
 */
using System.ComponentModel.Composition;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows;
using Lanvarex.Wfa.DataStructures.CustomAttributes;
using Lanvarex.Wfa.DataStructures.Interfaces.Models;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs;
using Lanvarex.Wfa.Modules.Finanzen.Models.AEGs.Kumuliert;
using Lanvarex.Wfa.Modules.Finanzen.Util;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Lanvarex.Wfa.Modules.Finanzen.Properties;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels.AEGs.Kumuliert
{
    [CorrespondingModel(typeof(Models.AEGs.Kumuliert.Jahr))]
    public class Jahr : QuestionnairePage
    {
            #region Commands

            /// <summary>
            /// The constructor assigns these four commands; subclasses can reassign them through
            /// the protected setter.
            /// </summary>
            public DelegateCommand ErtragHelp
            {
                get;
                protected set;
            }

            public DelegateCommand PersonalaufwandHelp
            {
                get;
                protected set;
            }

            public DelegateCommand InvestitionenHelp
            {
                get;
                protected set;
            }
            public DelegateCommand AufwandHelp
            {
                get;
                protected set;
            }
            /// <summary>
            /// This always returns true, so none of the four help commands is ever disabled unless
            /// a subclass overrides it.
            /// </summary>
            protected virtual bool CanShowHelp()
            {
                return true;
            }

            /// <summary>
            /// Each Execute method passes its own resource text to the shared help field, so all
            /// four commands reuse one Hilfe object.
            /// </summary>
            protected virtual void ExecuteShowHelpErtrag()
            {
                help.ShowHelpText(Finanzen.Properties.Hilfe.Help10);
            }

            protected virtual void ExecuteShowHelpPersonalaufwand()
            {
                help.ShowHelpText(Finanzen.Properties.Hilfe.Help6u7);
            }

            protected virtual void ExecuteShowHelpInvestitionen()
            {
                help.ShowHelpText(Finanzen.Properties.Hilfe.Help8);
            }

            protected virtual void ExecuteShowHelpAufwand()
            {
                help.ShowHelpText(Finanzen.Properties.Hilfe.Help9);
            }
            public WfaModuleBase.ViewModels.Questionnaire.Hilfe gethelp
            {
                get{

                    // Every read sets buttonisvisible to true and clears HelpText on the shared
                    // instance before returning it, so reading this property again resets the text
                    // left there.
                    help.buttonisvisible = true;
                    help.HelpText = "";
                    return help;
                }
            }

            #endregion

            /// <summary>
            /// C# runs field initialisers before the base constructor, so help already exists when
            /// any command executes.
            /// </summary>
            private Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Hilfe help = new Lanvarex.Wfa.WfaModuleBase.ViewModels.Questionnaire.Hilfe();
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="model"></param>
            public Jahr(IModelBase model)
                : base(model)
            {
                ((Models.AEGs.Kumuliert.Jahr)Model).PropertyChanged += Jahr_PropertyChanged;
                // The commands are created after the PropertyChanged subscription, and each one
                // pairs one Execute method with CanShowHelp.
                ErtragHelp = new DelegateCommand(ExecuteShowHelpErtrag, CanShowHelp);
                InvestitionenHelp = new DelegateCommand(ExecuteShowHelpInvestitionen, CanShowHelp);
                AufwandHelp = new DelegateCommand(ExecuteShowHelpAufwand, CanShowHelp);
                PersonalaufwandHelp = new DelegateCommand(ExecuteShowHelpPersonalaufwand, CanShowHelp);
            }

            private void Jahr_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // The property name is matched as a literal string, so only IsEnabled changes are
                // mirrored; other model changes are ignored, and a renamed model property would
                // stop matching.
                if (e.PropertyName == "IsEnabled")
                    IsEnabled = ((Models.AEGs.Kumuliert.Jahr)Model).IsEnabled;
            }
        }
}
