// Stand-in for BBS.TracerX (TracerX-Logger.dll), the logging library of the Melretro tools.
// It keeps only the members the suite calls and writes plain text lines to one log file per
// program: <ApplicationData>/Melretro/Logs/<program name>.log.

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

namespace BBS.TracerX
{
    /// <summary>
    /// A named logger. Every logger of a process writes to the same file. Logging never throws:
    /// a failure to write is dropped, so the caller is not disturbed by the log.
    /// </summary>
    public class Logger
    {
        #region Fields

        private static readonly object m_Lock = new object();
        private static readonly Dictionary<string, Logger> m_Loggers = new Dictionary<string, Logger>(StringComparer.Ordinal);
        private static StreamWriter m_Writer;
        private static bool m_bOpenFailed;

        private readonly string m_sName;

        #endregion

        #region Construction

        private Logger(string sName)
        {
            m_sName = sName ?? string.Empty;
        }

        /// <summary>
        /// Returns the logger of that name, creating it the first time it is asked for.
        /// </summary>
        public static Logger GetLogger(string sName)
        {
            string sKey = sName ?? string.Empty;
            lock (m_Lock)
            {
                Logger log;
                if (!m_Loggers.TryGetValue(sKey, out log))
                {
                    log = new Logger(sKey);
                    m_Loggers.Add(sKey, log);
                }
                return log;
            }
        }

        #endregion

        #region Call logging

        /// <summary>
        /// Logs the entry into the calling method and, when the returned object is disposed, its
        /// exit. Used as <c>using (Log.InfoCall()) { ... }</c>.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CallEnder InfoCall()
        {
            return new CallEnder(this, "INFO", GetCallerName());
        }

        /// <summary>
        /// Like <see cref="InfoCall"/>, at the verbose level.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CallEnder VerboseCall()
        {
            return new CallEnder(this, "VERBOSE", GetCallerName());
        }

        /// <summary>
        /// Logs the exit of the method whose entry was logged when this object was made.
        /// Disposing it twice logs the exit once.
        /// </summary>
        public class CallEnder : IDisposable
        {
            private readonly Logger m_Logger;
            private readonly string m_sLevel;
            private readonly string m_sMethod;
            private int m_nDisposed;

            internal CallEnder(Logger logger, string sLevel, string sMethod)
            {
                m_Logger = logger;
                m_sLevel = sLevel;
                m_sMethod = sMethod;
                m_Logger.Write(m_sLevel, "Entering " + m_sMethod);
            }

            public void Dispose()
            {
                if (Interlocked.Exchange(ref m_nDisposed, 1) == 0)
                {
                    m_Logger.Write(m_sLevel, "Leaving " + m_sMethod);
                }
            }
        }

        /// <summary>
        /// Name of the method that called InfoCall or VerboseCall, e.g. "GuiHelpers.Status".
        /// </summary>
        private static string GetCallerName()
        {
            try
            {
                // Frame 0 is this method, 1 is InfoCall/VerboseCall, 2 is their caller.
                MethodBase method = new StackFrame(2, false).GetMethod();
                if (method != null)
                {
                    return (method.DeclaringType != null ? method.DeclaringType.Name + "." : string.Empty) + method.Name;
                }
            }
            catch (Exception)
            {
            }
            return "(unknown method)";
        }

        #endregion

        #region Messages

        /// <summary>
        /// Logs the arguments joined into one line, without formatting: Info("a", 1) logs "a1".
        /// </summary>
        public void Info(params object[] args)
        {
            if (args == null)
            {
                return;
            }
            var sb = new StringBuilder();
            foreach (object arg in args)
            {
                sb.Append(arg);
            }
            Write("INFO", sb.ToString());
        }

        public void InfoFormat(string sFormat, params object[] args)
        {
            Write("INFO", Format(sFormat, args));
        }

        public void WarnFormat(string sFormat, params object[] args)
        {
            Write("WARN", Format(sFormat, args));
        }

        public void ErrorFormat(string sFormat, params object[] args)
        {
            Write("ERROR", Format(sFormat, args));
        }

        /// <summary>
        /// String.Format that does not throw: a format that does not match its arguments is logged
        /// as it is, followed by the arguments.
        /// </summary>
        private static string Format(string sFormat, object[] args)
        {
            if (sFormat == null)
            {
                return string.Empty;
            }
            if (args == null || args.Length == 0)
            {
                return sFormat;
            }
            try
            {
                return string.Format(sFormat, args);
            }
            catch (Exception)
            {
                return sFormat + " [" + string.Join(", ", Array.ConvertAll(args, a => Convert.ToString(a))) + "]";
            }
        }

        #endregion

        #region Log file

        /// <summary>
        /// Full path of the log file of this process.
        /// </summary>
        private static string LogFilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "Melretro", "Logs", GetProgramName() + ".log");
            }
        }

        /// <summary>
        /// The entry assembly's name (under Mono the process itself is "mono"), else the process name.
        /// </summary>
        private static string GetProgramName()
        {
            try
            {
                Assembly entry = Assembly.GetEntryAssembly();
                if (entry != null)
                {
                    return entry.GetName().Name;
                }
                return Process.GetCurrentProcess().ProcessName;
            }
            catch (Exception)
            {
                return "Melretro";
            }
        }

        private void Write(string sLevel, string sMessage)
        {
            try
            {
                string sLine = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2,-7} {3}: {4}",
                    DateTime.Now, Thread.CurrentThread.ManagedThreadId, sLevel, m_sName, sMessage);
                lock (m_Lock)
                {
                    if (m_Writer == null && !m_bOpenFailed)
                    {
                        OpenLogFile();
                    }
                    if (m_Writer != null)
                    {
                        m_Writer.WriteLine(sLine);
                    }
                }
            }
            catch (Exception)
            {
                // Logging must never break the caller.
            }
        }

        /// <summary>
        /// Opens the file for appending, shared so that other processes can read it. Called under
        /// m_Lock. If it fails once, the process logs nothing from then on.
        /// </summary>
        private static void OpenLogFile()
        {
            try
            {
                string sPath = LogFilePath;
                Directory.CreateDirectory(Path.GetDirectoryName(sPath));
                var stream = new FileStream(sPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
                m_Writer = new StreamWriter(stream, new UTF8Encoding(false));
                m_Writer.AutoFlush = true;
            }
            catch (Exception)
            {
                m_bOpenFailed = true;
            }
        }

        #endregion
    }
}
