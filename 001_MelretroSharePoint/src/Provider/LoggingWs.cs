using System;
using System.Diagnostics;
using System.Security.Principal;

namespace Melretro.SharePoint.Provider
{
    public class LoggingWs
    {
        /// <summary>
        /// Log information with the given value. Writes to the current TraceListener(s).
        /// </summary>
        /// <param name="s">The message and/or information that should be logged.</param>
        /// <param name="args">The arguments that will be passed with the string value.</param>
        public static void LogInfo(string s, params Object[] args)
        {
            // The format string and args go straight to String.Format, so stray braces in a
            // message without args still count as placeholders and throw a FormatException.
            String sOut = String.Format(s, args);

            Trace.WriteLine(sOut);
        }

        /// <summary>
        /// Logs an error message.
        /// </summary>
        /// <param name="s">The message and/or information the should be logged.</param>
        /// <param name="args">The arguments that will be passed with the string value.</param>
        public static void LogError(string s, params Object[] args)
        {
            String sOut = String.Format(s, args);

            // Errors go to the same trace output as LogInfo and carry no prefix, so the two can
            // only be told apart by their text.
            Trace.WriteLine(sOut);
        }

        /// <summary>
        /// Logs a message to the event log.
        /// </summary>
        /// <param name="s">The message and/or information that should be logged.</param>
        /// <param name="args">The arguments that will be passed with the string value.</param>
        public static void EventLog(string s, params Object[] args)
        {
            String sOut = String.Format(s, args);

            Trace.WriteLine("EVENTLOG: " + sOut);

            // WriteEntry needs this event source to exist, or be creatable under the calling
            // account, and it throws otherwise; the trace line above is written first, so it
            // survives that failure.
            System.Diagnostics.EventLog.WriteEntry("Melretro SharePoint admin toolset Administration", sOut);
        }

        /// <summary>
        /// Gets the current user identity in the current context.
        /// </summary>
        /// <param name="sContext"></param>
        public static void LogIdentity(String sContext)
        {
            // Any failure while reading the identity is traced rather than thrown, so a logging
            // call never breaks the caller.
            try
            {
                WindowsIdentity wi;

                wi = WindowsIdentity.GetCurrent();

                // The arguments are reversed, so the context is printed first and the user name
                // second.
                Trace.WriteLine(String.Format("{1} - The current identity is {0}", wi.Name, sContext));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(String.Format("Exception occurred LogIdentity: {0}", ex));
            }
        }
    }
}
