/*
 * Wires the matrix's per-year and per-section actions to static Prism commands that XAML can bind
 * to. A static constructor resolves the shared event aggregator and fills the command slots of the
 * nested StaticCommands class once. Copy, clear and paste hand the year back to the matrix it
 * belongs to. The navigation handlers publish a NavigateToPageRequested event whose payload
 * carries a section code, a year and the ProjektOrLaufendeAuswirkungen value. The year-actions
 * handler opens a popup resource scaled by the application's zoom factor, and the help commands
 * show fixed help texts.
 */
using Lanvarex.Wfa.Modules.Finanzen.Models;
using Lanvarex.Wfa.WfaModuleBase.Models.Questionnaire;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels
{
    public class AegMatrix2 : ParentElement
    {
        /// <summary>
        /// Resolved once in the static constructor and shared by every navigation handler, so all
        /// published requests go through the same aggregator.
        /// </summary>
        protected static IEventAggregator StaticEventAggregator;

        /// <summary>
        /// Every member of StaticCommands is static, so this instance carries no state of its own;
        /// it only gives a reachable object of that type.
        /// </summary>
        public static StaticCommands Commands
        {
            get;
            set;
        }

        /// <summary>
        /// Runs once, before the first static member access or instance creation, so
        /// ServiceLocator.Current must already be configured by then, or the type initializer
        /// throws and the class stays unusable.
        /// </summary>
        static AegMatrix2()
        {
            StaticEventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            Commands = new StaticCommands();

            // Every command here has a can-execute predicate that returns true, so bound controls
            // stay enabled whatever parameter they pass.
            StaticCommands.ClearJahrCommand = new DelegateCommand<AegMatrix2Jahr>(ExecuteClearJahr, jahr => true);
            StaticCommands.CopyJahrCommand = new DelegateCommand<AegMatrix2Jahr>(ExecuteCopyJahr, jahr => true);
            StaticCommands.NavigateToBetrieblicherSachaufwandCommand = new DelegateCommand<AegMatrix2Jahr>(ExecuteNavigateToBetrieblicherSachaufwand, jahr => true);
            StaticCommands.NavigateToEoVTCommand = new DelegateCommand<AegMatrix2Jahr>(ExecuteNavigateToErtraege, jahr => true);
            // Investitionen and Sonstige take the whole model matrix as parameter rather than a
            // single year, matching their handlers further down.
            StaticCommands.NavigateToInvestitionenCommand = new DelegateCommand<Models.AegMatrix2>(ExecuteNavigateToInvestitionen, matrix => true);
            StaticCommands.NavigateToPersonalaufwandCommand = new DelegateCommand<AegMatrix2Jahr>(ExecuteNavigateToPersonalaufwand, jahr => true);
            StaticCommands.NavigateToSonstigeCommand = new DelegateCommand<Models.AegMatrix2>(ExecuteNavigateToSonstige, matrix => true);
            StaticCommands.NavigateToTransferaufwandCommand = new DelegateCommand<AegMatrix2Jahr>(ExecuteNavigateToTransferaufwand, jahr => true);
            StaticCommands.NavigateToWerkleistungenCommand = new DelegateCommand<AegMatrix2Jahr>(ExecuteNavigateToWerkleistungen, jahr => true);
            StaticCommands.PasteJahrCommand = new DelegateCommand<AegMatrix2Jahr>(ExecutePasteJahr, jahr => true);
            StaticCommands.ShowJahrActionsCommand = new DelegateCommand<FrameworkElement>(ExecuteShowJahrActions, frameworkElement => true);
        }

        /// <summary>
        /// Copy, clear and paste all hand the year to the matrix reached through jahr.AegMatrix2,
        /// which does the work; a null parameter throws here.
        /// </summary>
        protected static void ExecuteClearJahr(AegMatrix2Jahr jahr)
        {
            jahr.AegMatrix2.ClearJahr(jahr);
        }

        protected static void ExecuteCopyJahr(AegMatrix2Jahr jahr)
        {
            jahr.AegMatrix2.CopyJahr(jahr);
        }

        /// <summary>
        /// Each year-bound navigation handler differs only in its section code; year and
        /// ProjektOrLaufendeAuswirkungen are copied from the clicked year into the payload before
        /// publishing.
        /// </summary>
        internal static void ExecuteNavigateToBetrieblicherSachaufwand(AegMatrix2Jahr jahr)
        {
            Events.NavigateToPageRequestedPayload payload = new Events.NavigateToPageRequestedPayload
            {
                AegID = "bSA",
                Jahr = jahr.Jahr,
                ProjektOrLaufendeAuswirkungen = jahr.ProjektOrLaufendeAuswirkungen
            };

            StaticEventAggregator.GetEvent<Events.NavigateToPageRequested>().Publish(payload);
        }

        internal static void ExecuteNavigateToErtraege(AegMatrix2Jahr jahr)
        {
            Events.NavigateToPageRequestedPayload payload = new Events.NavigateToPageRequestedPayload
            {
                AegID = "EoVT",
                Jahr = jahr.Jahr,
                ProjektOrLaufendeAuswirkungen = jahr.ProjektOrLaufendeAuswirkungen
            };

            StaticEventAggregator.GetEvent<Events.NavigateToPageRequested>().Publish(payload);
        }

        /// <summary>
        /// The matrix-bound handlers take ProjektOrLaufendeAuswirkungen from the matrix itself and
        /// always send Jahr as 0, since no single year is involved.
        /// </summary>
        internal static void ExecuteNavigateToInvestitionen(Models.AegMatrix2 matrix)
        {
            Events.NavigateToPageRequestedPayload payload = new Events.NavigateToPageRequestedPayload
            {
                AegID = "Inv",
                Jahr = 0,
                ProjektOrLaufendeAuswirkungen = matrix.ProjektOrLaufendeAuswirkungen
            };

            StaticEventAggregator.GetEvent<Events.NavigateToPageRequested>().Publish(payload);
        }

        internal static void ExecuteNavigateToPersonalaufwand(AegMatrix2Jahr jahr)
        {
            Events.NavigateToPageRequestedPayload payload = new Events.NavigateToPageRequestedPayload
            {
                AegID = "Per",
                Jahr = jahr.Jahr,
                ProjektOrLaufendeAuswirkungen = jahr.ProjektOrLaufendeAuswirkungen
            };

            StaticEventAggregator.GetEvent<Events.NavigateToPageRequested>().Publish(payload);
        }

        internal static void ExecuteNavigateToSonstige(Models.AegMatrix2 matrix)
        {
            Events.NavigateToPageRequestedPayload payload = new Events.NavigateToPageRequestedPayload
            {
                AegID = "Son",
                Jahr = 0,
                ProjektOrLaufendeAuswirkungen = matrix.ProjektOrLaufendeAuswirkungen
            };

            StaticEventAggregator.GetEvent<Events.NavigateToPageRequested>().Publish(payload);
        }

        internal static void ExecuteNavigateToTransferaufwand(AegMatrix2Jahr jahr)
        {
            Events.NavigateToPageRequestedPayload payload = new Events.NavigateToPageRequestedPayload
            {
                AegID = "Tfa",
                Jahr = jahr.Jahr,
                ProjektOrLaufendeAuswirkungen = jahr.ProjektOrLaufendeAuswirkungen
            };

            StaticEventAggregator.GetEvent<Events.NavigateToPageRequested>().Publish(payload);
        }

        internal static void ExecuteNavigateToWerkleistungen(AegMatrix2Jahr jahr)
        {
            Events.NavigateToPageRequestedPayload payload = new Events.NavigateToPageRequestedPayload
            {
                AegID = "Wkl",
                Jahr = jahr.Jahr,
                ProjektOrLaufendeAuswirkungen = jahr.ProjektOrLaufendeAuswirkungen
            };

            StaticEventAggregator.GetEvent<Events.NavigateToPageRequested>().Publish(payload);
        }

        protected static void ExecutePasteJahr(AegMatrix2Jahr jahr)
        {
            jahr.AegMatrix2.PasteJahr(jahr);
        }

        /// <summary>
        /// The popup comes from resources, so the same popup object is reused and repositioned on
        /// each call rather than created anew.
        /// </summary>
        protected static void ExecuteShowJahrActions(FrameworkElement frameworkElement)
        {
            // FindResource searches the element's resource tree and the application resources and
            // throws when the key is missing; the null check only covers a resource of another
            // type.
            Popup popup = frameworkElement.FindResource("PopupShowJahrActions") as Popup;
            if (popup != null)
            {
                // The zoom factor must be stored in Application.Current.Properties as a boxed
                // double, or the unboxing cast throws; with 1.25 the popup is scaled to 125
                // percent in both directions around its top-left corner.
                ScaleTransform st = new ScaleTransform(
                    (double)Application.Current.Properties["ZoomFactor"],
                    (double)Application.Current.Properties["ZoomFactor"], 0, 0);

                popup.LayoutTransform = st;
                // Placement target is set before IsOpen so the popup opens next to the element
                // that raised the command.
                popup.PlacementTarget = frameworkElement;
                popup.IsOpen = true;
            }
        }

        /// <summary>
        /// Holds the command slots filled by the outer static constructor, plus help commands built
        /// on demand.
        /// </summary>
        public class StaticCommands
        {
            /// <summary>
            /// Each read of a help property builds a new DelegateCommand, so bindings that read
            /// twice get two different command objects.
            /// </summary>
            public static DelegateCommand PersonalaufwandHelp
            {
                get
                {
                    return new DelegateCommand(ExecuteShowPersonalaufwandHelp, CanShowHelp);
                }
            }

            public static DelegateCommand PersSachaufwandHelp
            {
                get
                {
                    return new DelegateCommand(ExecuteShowPersSachaufwandHelp, CanShowHelp);
                }
            }

            public static DelegateCommand AOSachaufwandHelp
            {
                get
                {
                    return new DelegateCommand(ExecuteShowAOSachaufwandHelp, CanShowHelp);
                }
            }

            public static DelegateCommand WerkleistungenHelp
            {
                get
                {
                    return new DelegateCommand(ExecuteShowWerkleistungenHelp, CanShowHelp);
                }
            }

            public static DelegateCommand TransferaufwandHelp
            {
                get
                {
                    return new DelegateCommand(ExecuteShowTransferaufwandHelp, CanShowHelp);
                }
            }

            public static DelegateCommand InvestitionenHelp 
            {
                get 
                {
                    return new DelegateCommand(ExecuteShowInvestitionenHelp, CanShowHelp);
                }
            }

            public static DelegateCommand SonstigeHelp 
            {
                get
                {
                    return new DelegateCommand(ExecuteShowSonstigeHelp, CanShowHelp);
                }
            }

            public static DelegateCommand ErtraegeHelp
            {
                get
                {
                    return new DelegateCommand(ExecuteShowErtraegeHelp, CanShowHelp);
                }
            }

            /// <summary>
            /// Shared by all help commands, so help is always available.
            /// </summary>
            protected static bool CanShowHelp()
            {
                return true;
            }

            /// <summary>
            /// Each help handler creates a fresh Hilfe view model and passes it one text from the
            /// module's Hilfe resources.
            /// </summary>
            protected static void ExecuteShowPersonalaufwandHelp()
            {
                WfaModuleBase.ViewModels.Questionnaire.Hilfe hilfe = new WfaModuleBase.ViewModels.Questionnaire.Hilfe();
                hilfe.ShowHelpText(Finanzen.Properties.Hilfe.Help15);
            }

            protected static void ExecuteShowPersSachaufwandHelp()
            {
                WfaModuleBase.ViewModels.Questionnaire.Hilfe hilfe = new WfaModuleBase.ViewModels.Questionnaire.Hilfe();
                hilfe.ShowHelpText(Finanzen.Properties.Hilfe.Help16);
            }

            protected static void ExecuteShowAOSachaufwandHelp()
            {
                WfaModuleBase.ViewModels.Questionnaire.Hilfe hilfe = new WfaModuleBase.ViewModels.Questionnaire.Hilfe();
                hilfe.ShowHelpText(Finanzen.Properties.Hilfe.Help16);
            }

            protected static void ExecuteShowWerkleistungenHelp()
            {
                WfaModuleBase.ViewModels.Questionnaire.Hilfe hilfe = new WfaModuleBase.ViewModels.Questionnaire.Hilfe();
                hilfe.ShowHelpText(Finanzen.Properties.Hilfe.Help17);
            }

            protected static void ExecuteShowTransferaufwandHelp()
            {
                WfaModuleBase.ViewModels.Questionnaire.Hilfe hilfe = new WfaModuleBase.ViewModels.Questionnaire.Hilfe();
                hilfe.ShowHelpText(Finanzen.Properties.Hilfe.Help18);
            }

            protected static void ExecuteShowInvestitionenHelp()
            {
                WfaModuleBase.ViewModels.Questionnaire.Hilfe hilfe = new WfaModuleBase.ViewModels.Questionnaire.Hilfe();
                hilfe.ShowHelpText(Finanzen.Properties.Hilfe.Help19);
            }

            protected static void ExecuteShowSonstigeHelp()
            {
                WfaModuleBase.ViewModels.Questionnaire.Hilfe hilfe = new WfaModuleBase.ViewModels.Questionnaire.Hilfe();
                hilfe.ShowHelpText(Finanzen.Properties.Hilfe.Help20);
            }

            protected static void ExecuteShowErtraegeHelp()
            {
                WfaModuleBase.ViewModels.Questionnaire.Hilfe hilfe = new WfaModuleBase.ViewModels.Questionnaire.Hilfe();
                hilfe.ShowHelpText(Finanzen.Properties.Hilfe.Help22);
            }

            /// <summary>
            /// Plain static slots with public setters; they stay null until the outer class's
            /// static constructor has run.
            /// </summary>
            public static DelegateCommand<AegMatrix2Jahr> CopyJahrCommand
            {
                get;
                set;
            }

            public static DelegateCommand<AegMatrix2Jahr> ClearJahrCommand
            {
                get;
                set;
            }

            public static DelegateCommand<AegMatrix2Jahr> NavigateToBetrieblicherSachaufwandCommand
            {
                get;
                set;
            }

            public static DelegateCommand<AegMatrix2Jahr> NavigateToEoVTCommand
            {
                get;
                set;
            }

            public static DelegateCommand<Models.AegMatrix2> NavigateToInvestitionenCommand
            {
                get;
                set;
            }

            public static DelegateCommand<AegMatrix2Jahr> NavigateToPersonalaufwandCommand
            {
                get;
                set;
            }

            public static DelegateCommand<Models.AegMatrix2> NavigateToSonstigeCommand
            {
                get;
                set;
            }

            public static DelegateCommand<AegMatrix2Jahr> NavigateToTransferaufwandCommand
            {
                get;
                set;
            }

            public static DelegateCommand<AegMatrix2Jahr> NavigateToWerkleistungenCommand
            {
                get;
                set;
            }

            public static DelegateCommand<AegMatrix2Jahr> PasteJahrCommand
            {
                get;
                set;
            }
            public static DelegateCommand<FrameworkElement> ShowJahrActionsCommand
            {
                get;
                set;
            }
        }
    }
}
