/*
 * Declares six row commands for copying, deleting and pasting invariant and year rows, set up once
 * by a static constructor. Their can-execute checks always return true, so bound controls stay
 * enabled. The execute handlers change no data: the copy-invariant handler only writes to debug
 * output and the rest return at once.
 */
using System.Diagnostics;
using Microsoft.Practices.Prism.Commands;
using Lanvarex.Wfa.Modules.Finanzen.Models;

namespace Lanvarex.Wfa.Modules.Finanzen.ViewModels
{
    public class AegMatrixCommands
    {
        public static StaticCommands Commands
        {
            get;
            set;
        }

        /// <summary>
        /// Assigning CopyInvariantRowCommand before Commands is harmless, since every command slot
        /// is static and independent of the instance.
        /// </summary>
        static AegMatrixCommands()
        {
            // Only this command takes a parameter, typed as object, so any binding value is
            // accepted.
            StaticCommands.CopyInvariantRowCommand = new DelegateCommand<object>(ExecuteCopyInvariantRow, CanExecuteCopyInvariantRow);
            Commands = new StaticCommands();
            StaticCommands.CopyYearRowCommand = new DelegateCommand(ExecuteCopyYearRow, CanExecuteCopyYearRow);
            StaticCommands.DeleteInvariantRowCommand = new DelegateCommand(ExecuteDeleteInvariantRow, CanExecuteDeleteInvariantRow);
            StaticCommands.DeleteYearRowCommand = new DelegateCommand(ExecuteDeleteYearRow, CanExecuteDeleteYearRow);
            StaticCommands.PasteInvariantRowCommand = new DelegateCommand(ExecutePasteInvariantRow, CanExecutePasteInvariantRow);
            StaticCommands.PasteYearRowCommand = new DelegateCommand(ExecutePasteYearRow, CanExecutePasteYearRow);
        }

        /// <summary>
        /// Every can-execute check here returns true unconditionally, so no command is ever
        /// disabled.
        /// </summary>
        public static bool CanExecuteCopyInvariantRow(object obj)
        {
            bool result = true;
            return result;
        }

        public static bool CanExecuteCopyYearRow()
        {
            bool result = true;
            return result;
        }

        public static bool CanExecuteDeleteInvariantRow()
        {
            bool result = true;
            return result;
        }

        public static bool CanExecuteDeleteYearRow()
        {
            bool result = true;
            return result;
        }

        public static bool CanExecutePasteInvariantRow()
        {
            bool result = true;
            return result;
        }

        public static bool CanExecutePasteYearRow()
        {
            bool result = true;
            return result;
        }

        /// <summary>
        /// Debug.Print is marked conditional on DEBUG, so in builds without that symbol this
        /// handler does nothing at all.
        /// </summary>
        public static void ExecuteCopyInvariantRow(object obj)
        {
            Debug.Print("...");
        }

        public static void ExecuteCopyYearRow()
        {
            // do nothing
        }

        public static void ExecuteDeleteInvariantRow()
        {
            // do nothing
        }

        public static void ExecuteDeleteYearRow()
        {
            // do nothing
        }

        public static void ExecutePasteInvariantRow()
        {
            // do nothing
        }

        public static void ExecutePasteYearRow()
        {
            // do nothing
        }

        /// <summary>
        /// All slots are static with public setters and stay null until the outer static
        /// constructor has run.
        /// </summary>
        public class StaticCommands
        {
            public static DelegateCommand<object> CopyInvariantRowCommand
            {
                get;
                set;
            }

            public static DelegateCommand CopyYearRowCommand
            {
                get;
                set;
            }

            public static DelegateCommand DeleteInvariantRowCommand
            {
                get;
                set;
            }

            public static DelegateCommand DeleteYearRowCommand
            {
                get;
                set;
            }

            public static DelegateCommand PasteInvariantRowCommand
            {
                get;
                set;
            }

            public static DelegateCommand PasteYearRowCommand
            {
                get;
                set;
            }
        }
    }
}
