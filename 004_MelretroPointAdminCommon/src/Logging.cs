using BBS.TracerX;

namespace Melretro.PointAdmin.Common
{
    /// <summary>
    /// Helpers for unified logging through the TracerX log.
    /// </summary>
    public static class Logging
    {
        private static readonly Logger Log = Logger.GetLogger("Logging");

        /// <summary>
        /// Records a condition that should never happen, as an error prefixed "ASSERT: " on the
        /// given logger (or this class's when null). It only logs; execution goes on.
        /// </summary>
        /// <param name="log">the caller's logger</param>
        /// <param name="s">format string</param>
        /// <param name="args">format arguments</param>
        public static void AssertLog(Logger log, string s, params object[] args)
        {
            (log ?? Log).ErrorFormat("ASSERT: " + s, args);
        }

        /// <summary>
        /// Like <see cref="AssertLog(Logger, string, object[])"/>, but only when bCondition is false.
        /// </summary>
        /// <param name="bCondition">the condition expected to hold</param>
        /// <param name="log">the caller's logger</param>
        /// <param name="s">format string</param>
        /// <param name="args">format arguments</param>
        public static void AssertLog(bool bCondition, Logger log, string s, params object[] args)
        {
            if (!bCondition)
            {
                AssertLog(log, s, args);
            }
        }

        /// <summary>
        /// Logs the error specified
        /// </summary>
        /// <param name="s">format string</param>
        /// <param name="args">format arguments</param>
        public static void LogError(string s, params object[] args)
        {
            Log.ErrorFormat(s, args);
        }

        /// <summary>
        /// Logs the info specified
        /// </summary>
        /// <param name="s">format string</param>
        /// <param name="args">format arguments</param>
        public static void LogInfo(string s, params object[] args)
        {
            Log.InfoFormat(s, args);
        }
    }
}
