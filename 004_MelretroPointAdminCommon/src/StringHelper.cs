/*
 * Helpers for '/'-separated paths and for shortening text. The path methods split on every '/', so
 * leading, doubled or trailing slashes yield empty components that are counted like any other,
 * then rebuild with '/' and trim trailing slashes. The truncation methods catch any exception, log
 * it and return the input unchanged.
 */
using BBS.TracerX;
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace Melretro.PointAdmin.Common
{
    public class StringHelper
    {
        /// <summary>
        /// Shared TracerX logger; only Truncate writes to it, while TruncateMiddle writes to
        /// System.Diagnostics.Trace.
        /// </summary>
        protected static readonly Logger Log = Logger.GetLogger("StringHelper");

        /// <summary>
        /// Yields an empty string for empty input, so callers can compare against "/" without
        /// checking the length.
        /// </summary>
        public static string GetLastChar(string s)
        {
            string lastChar = String.Empty;
            if (s.Length > 0)
                lastChar = s.Substring(s.Length - 1, 1);
            return lastChar;
        }
        public static string ChopLastChar(string s)
        {
            string chopped = String.Empty;
            if (s.Length > 0)
                chopped = s.Substring(0, s.Length - 1);
            return chopped;
        }

        /// <summary>
        /// Joins with exactly one slash when neither or both sides have it: "a"+"b" and "a/"+"/b"
        /// both give "a/b". When only one side has it, the two are simply concatenated. An empty
        /// sEnd counts as slash-less, so "a"+"" gives "a/".
        /// </summary>
        public static string PathCombine(string sBase, string sEnd)
        {
            string merged;
            if (GetLastChar(sBase) != "/" && GetFirstChar(sEnd) != "/")
                merged = String.Format("{0}/{1}", sBase, sEnd);
            else
            {
                if (GetLastChar(sBase) == "/" && GetFirstChar(sEnd) == "/")
                    sBase = ChopLastChar(sBase);
                merged = String.Format("{0}{1}", sBase, sEnd);
            }

            return merged;
        }

        private static string GetFirstChar(string sEnd)
        {
            string firstChar = String.Empty;
            if (sEnd.Length > 0)
                firstChar = sEnd.Substring(0, 1);
            return firstChar;
        }
        public static string ChopLastPathComponents(string sURL, int nAllButLastN)
        {
            string[] parts = Regex.Split(sURL, "/");
            return ChopLastPathComponents(parts, nAllButLastN);
        }
        /// <summary>
        /// Keeps all but the last nAllButLastN parts: "a/b/c" with 1 gives "a/b". A count at or
        /// above the part count gives an empty string.
        /// </summary>
        public static string ChopLastPathComponents(string[] parts, int nAllButLastN)
        {
            string chopped = String.Empty;
            for (int loop = 0; loop < parts.Length - nAllButLastN; ++loop)
            {
                chopped += parts[loop] + "/";
            }
            chopped = chopped.TrimEnd('/');
            return chopped;
        }

        /// <summary>
        /// Skips the first nChopFirstN parts, so "/a/b" with 1 drops the empty leading part and
        /// gives "a/b".
        /// </summary>
        public static string ChopFirstPathComponents(string sURL, int nChopFirstN)
        {
            string[] parts = Regex.Split(sURL, "/");
            string chopped = String.Empty;
            for (int loop = nChopFirstN; loop < parts.Length; ++loop)
            {
                chopped += parts[loop] + "/";
            }
            chopped = chopped.TrimEnd('/');
            return chopped;
        }

        /// <summary>
        /// Return the rightmost path components, segregated with / chars.
        /// </summary>
        /// <param name="sURL"> The path to work on.</param>
        /// <param name="nGetLastN"> The number of path segments to get.</param>
        /// <returns> zero or more path segments from the end, separated by '/'.</returns>
        /// <remarks> URLs are the list of words separated by '/' (forward slash).  
        /// Ex, if nGetLastN is 1, and sURL is "a/path", we should return just "path"
        /// </remarks>
        public static string GetLastPathComponents(string sURL, int nGetLastN)
        {
            string[] parts = Regex.Split(sURL, "/");
            string getting = String.Empty;
            // Clamps the count so that asking for more parts than exist returns the whole path
            // instead of starting before index zero.
            if (parts.Length < nGetLastN)
                nGetLastN = parts.Length;

            for (int loop = parts.Length - nGetLastN; loop < parts.Length; ++loop)
            {
                getting += parts[loop] + "/";
            }
            getting = getting.TrimEnd('/');
            return getting;
        }

        public static string TruncateMiddle(string sIn, int nMaxLength)
        {
            string sOut = sIn;
            try
            {
                if (sIn.Length > nMaxLength)
                {
                    // Keeps nMaxLength/2 characters from each end with nothing between them:
                    // "abcdefghij" with 5 gives "ab"+"ij" = "abij". An odd limit therefore yields
                    // one character fewer.
                    int nLength = nMaxLength / 2;
                    int nStartOfRight = sIn.Length - nLength;
                    sOut = sIn.Substring(0, nLength) + sIn.Substring(nStartOfRight);
                }
            }
            catch (Exception ex)
            {
                // A failure, such as one caused by a negative limit, is written to Trace and the
                // input is returned unchanged.
                Trace.WriteLine("Exception occurred TruncateMiddle: " + ex);
            }
            return sOut;
        }

        public static string Truncate(string sIn, int nMaxLength)
        {
            string sOut = sIn;
            try
            {
                if (sIn.Length > nMaxLength)
                {
                    sOut = sIn.Substring(0, nMaxLength);
                }
            }
            catch (Exception ex)
            {
                // Failures go to Log and the input is returned unchanged.
                Log.ErrorFormat("Exception occurred TruncateMiddle: {0}", ex);
            }
            return sOut;
        }

        internal static string CapitalizeWords(string sPhrase)
        {
            // Splitting on single spaces keeps empty parts, so runs of inner spaces survive the
            // rejoin. Leading spaces are lost because a separator is only added once Merged is
            // non-empty. Only first letters change, using culture-sensitive ToUpper.
            string[] parts = Regex.Split(sPhrase, " ");
            string Merged = String.Empty;
            foreach (string subword in parts)
            {
                string newsubword = subword;
                if (subword.Length > 0)
                    newsubword = subword.Substring(0, 1).ToUpper();
                if (subword.Length > 1)
                    newsubword += subword.Substring(1);

                if (Merged.Length > 0)
                    Merged += " ";
                Merged += newsubword;
            }

            return Merged;
        }
    } // StringHelper
}
