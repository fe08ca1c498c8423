using System;

namespace Lanvarex.Wfa.LogService
{
    //
    // Summary:
    //     Base class for all kinds of Loggers
    //
    public abstract class Logger : ILogger
    {
        /// <summary>
        /// When false, Log drops messages without calling Write.
        /// </summary>
        public bool IsActive {get;set;}
        /// <summary>
        /// Passed in as the name at construction; FileLogger uses it as the file path.
        /// </summary>
        public string WriteLocationToken { get; set; }
        //
        // Summary:
        //     Reads a string from a Log
        //
        // Returns:
        //     A string representing the log content
        public abstract string Dump();

        //
        // Summary:
        //     Main writer function that delegates every call down to the log-type specific
        //     Write function
        //
        // Parameters:
        //   message:
        //     The message write into the log
        public void Log(string message)
        {
            // Inactive loggers ignore messages here, so derived classes never see them.
            if (IsActive)
            {
               Write(message);
            }
        }
        //
        // Summary:
        //     Write function that exclusively handles the write operations on a specified
        //     log.
        //
        // Parameters:
        //   message:
        //     The message that will be written into the specified log.
        protected abstract void Write(string message);

        //
        // Constructors:
        //
        public Logger(String name)
        {
            WriteLocationToken = name;
        }

        public virtual void ReleaseResources()
        {
        }
    }
}
