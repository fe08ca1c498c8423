using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;

namespace Lanvarex.Wfa.LogService
{
	/// <summary>
	/// Provides logging to all registered loggers
	/// </summary>
	[Export(typeof(LogService))]
	public class LogService
	{
		/// <summary>
		/// the registered loggers
		/// </summary>
		public List<ILogger> Loggers { get; set; }

		/// <summary>
		/// Constructor
		/// </summary>
		[ImportingConstructor]
		public LogService()
		{
			Loggers = new List<ILogger>();
		}

		/// <summary>
		/// Sets the active flag before registering, so the logger is switched on or off from its
		/// first message.
		/// </summary>
		public void AddLogger(ILogger logger, bool isActive = true)
		{
			logger.IsActive = isActive;
			Loggers.Add(logger);
		}

		//
		// Summary:
		//     Helper function that is used by the log service user
		//
		// Parameters:
		//   callingTypeName:
		//     The name of the class the function is being logged from
		//
		//   callingMethodName:
		//     The name of the function that is being logged
		//
		//   message:
		//     Optional: Additional Infos you want to provide within the same log entry
		//
		//   exception (Optional):
		//     The exception that should be logged
		//
		public void LogErrorMessage(string callingTypeName, string callingMethodName, string message = "", Exception exception = null)
		{
			// Builds and writes the report separately for each registered logger.
			foreach (var logger in Loggers)
			{
				LogErrorMessage(logger, callingTypeName, callingMethodName, message, exception);
			}
		}

		/// <summary>
		/// Output example with message "x" and exception "e": "FEHLER: T::M: " newline, tab "x",
		/// newline, tab "e", newline, stack trace.
		/// </summary>
		public void LogErrorMessage(ILogger logger, string callingTypeName, string callingMethodName, string message = "", Exception exception = null)
		{
			String output = "FEHLER: "+GetCallerInfoString(callingTypeName, callingMethodName) + Environment.NewLine;
			Exception innerException;
			String ExceptionsToString = "";
			if (!string.IsNullOrEmpty(message))
			{
				output = output+"\t" + message;
			}

			if (exception != null)
			{
				// The line break is only needed when a message line precedes the exception text.
				if (!string.IsNullOrEmpty(message))
				{
					output = output + Environment.NewLine;
				}
				ExceptionsToString = "\t" + exception.Message
				+ Environment.NewLine + exception.StackTrace;
				innerException = exception.InnerException;
				// Walks the whole InnerException chain, adding the message and stack trace of each
				// level.
				while (innerException != null)
				{
					ExceptionsToString = (ExceptionsToString + Environment.NewLine + "\t" + innerException.Message)
					+ Environment.NewLine + innerException.StackTrace;
					innerException = innerException.InnerException;
				}
				output += ExceptionsToString;
			}
			logger.Log(output);
		}

		//
		// Summary:
		//     Helper function that is used by the log service user
		//
		// Parameters:
		//   callingTypeName:
		//     The name of the class the function is being logged from
		//
		//   callingMethodName:
		//     The name of the function that is being logged
		//
		//   optionalMessage:
		//     Optional: Additional Infos you want to provide within the same log entry
		public void LogMessageMethodExecutionHasStarted(string callingTypeName, string callingMethodName, String optionalMessage = "")
		{
			foreach (var logger in Loggers)
			{
				LogMessageMethodExecutionHasStarted(logger, callingTypeName, callingMethodName, optionalMessage);
			}
		}
		public void LogMessageMethodExecutionHasStarted(ILogger logger, string callingTypeName, string callingMethodName, String optionalMessage)
		{
			// Example: type "A", method "B", message "c" gives "A: führe B() aus (c)".
			String output = callingTypeName + ": führe " + callingMethodName + "() aus";
			if (!string.IsNullOrEmpty(optionalMessage))
			{
				output = output + " (" + optionalMessage + ")";
			}
			logger.Log(output);
		}
		//
		// Summary:
		//     The logging delegate function that is used to log specific messages
		//
		// Parameters:
		//    message:
		//     The message that should logged
		//
		public void LogMessage(string message)
		{
			foreach (var logger in Loggers)
			{
				logger.Log(message);
			}
		}

		public void LogMessage(string message, ILogger logger)
		{
			logger.Log(message);
		}

		/// <summary>
		/// Returns whatever the logger's own Dump returns.
		/// </summary>
		public String DumpLogger(ILogger logger)
		{
			return logger.Dump();
		}
		//
		// Summary:
		//     Helper function that is used to create log strings for better and faster reading
		//     later on
		//
		// Parameters:
		//   callingTypeName:
		//     The name of the class the function is being logged from
		//
		//   callingMethodName:
		//     The name of the function that is being logged
		//
		// Returns:
		//     A LogString (e.g. to be used in a exception message) that provides the neccessary
		//     information about the source the exception occured in
		public string GetCallerInfoString(String callingTypeName, String callingMethodName)
		{
			// Example: "A" and "B" give "A::B: ", with a trailing space for the text that follows.
			return callingTypeName + "::" + callingMethodName + ": ";
		}

		/// <summary>
		/// Removes from the end so that each logger's resources are released before it leaves the
		/// list.
		/// </summary>
		public void RemoveAllLoggers()
		{
			while (this.Loggers.Count > 0)
				this.RemoveLogger(this.Loggers.Last<ILogger>());
		}

		public void RemoveLogger(ILogger logger)
		{
			// Resources are released before removal; a logger not in the list is still released.
			logger.ReleaseResources();
			Loggers.Remove(logger);
		}
	}
}
