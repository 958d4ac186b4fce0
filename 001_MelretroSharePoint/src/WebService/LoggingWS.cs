using System;
using System.Security.Principal;

namespace Melretro.SharePoint.WebService
{
	/// <summary>
	/// Helper class for unified logging
	/// </summary>
	public class LoggingWs
	{
		/// <summary>
		/// Logs the info specified
		/// </summary>
		/// <param name="s">s</param>
		/// <param name="args">args</param>
		public static void LogInfo(string s, params object[] args)
		{
			// The arguments go through string.Format, so unmatched braces in s throw
			// FormatException.
			System.Diagnostics.Trace.WriteLine(string.Format(s,args));
		}

		/// <summary>
		/// Logs the error specified
		/// </summary>
		/// <param name="s">s</param>
		/// <param name="args">args</param>
		public static void LogError(string s, params object[] args)
		{
			System.Diagnostics.Trace.WriteLine(string.Format(s,args));
		}

		/// <summary>
		/// Logs the event specified
		/// </summary>
		/// <param name="s">s</param>
		/// <param name="args">args</param>
		public static void EventLog(string s, params object[] args)
		{
			string sLog = string.Format(s,args);
			System.Diagnostics.Trace.WriteLine("EVENTLOG: " + sLog );
			// Writes to the event log under this source name; a source that is not registered may
			// need rights the process lacks, and the call can throw.
			System.Diagnostics.EventLog.WriteEntry("Melretro SharePoint admin toolset Administration", sLog );
		}

		/// <summary>
		/// Logs the Identity used in the specified context
		/// </summary>
		/// <param name="sContext">The context string.</param>
		public static void LogIdentity(string sContext)
		{
			try
			{
				WindowsIdentity self = WindowsIdentity.GetCurrent();
				// Placeholder {1} is the context and {0} the name, so the context comes first in
				// the output.
				System.Diagnostics.Trace.WriteLine(string.Format("{1} - The current identity is {0}", self.Name, sContext ));
			}
			catch ( Exception e )
			{
				System.Diagnostics.Trace.WriteLine(string.Format("Exception occurred LogIdentity: {0}", e ));
			}
		}
	}
}
