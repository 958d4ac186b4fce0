using System;
using System.Text.RegularExpressions;
using System.Web.Services.Protocols;

namespace Melretro.SharePoint.WebService
{
    /// <summary>
    /// Helper functions for dealing with strings
    /// </summary>
    public class StringHelper
    {
        /// <summary>
        /// Gets the last character in a string.
        /// </summary>
        /// <param name="s">The string to get the last character from.</param>
        /// <returns>A sting containing the last character in s.</returns>
        public static string GetLastChar(string s)
        {
            string sLast=string.Empty;

            // Empty input returns an empty string; null input throws NullReferenceException.
            if (s.Length>0)
            {
                // Example: "abc" gives "c".
                sLast= s.Substring(s.Length-1,1);
            }

            return sLast;
        }

        /// <summary>
        /// Chops the last character from a string.
        /// chop("abc") returns "ab"
        /// </summary>
        /// <param name="s">The string to chop the last character from.</param>
        /// <returns>A sting with the last character removed from s.</returns>
        public static string ChopLastChar(string s)
        {
            string sChopped=string.Empty;

            // Empty input returns empty; null input throws.
            if (s.Length>0)
            {
                sChopped= s.Substring(0,s.Length-1);
            }

            return sChopped;
        }

        /// <summary>
        /// Efficient way to combine base and end paths only inserting a / if necessary.
        /// </summary>
        /// <param name="sBase">Base path</param>
        /// <param name="sEnd">End path</param>
        /// <returns>A combined path</returns>
        public static string PathCombine(string sBase, string sEnd)
        {

            // Neither side has a slash, so one is inserted: "a" and "b" give "a/b".
            if( GetLastChar(sBase) != "/" && GetFirstChar(sEnd) != "/" )
            {
                return string.Format("{0}/{1}", sBase, sEnd);
            }

            // Both sides have a slash, so one is dropped: "a/" and "/b" give "a/b"; a single slash
            // on one side is kept as it is.
            if( GetLastChar(sBase) == "/" && GetFirstChar(sEnd) == "/" )
            {
                sBase = ChopLastChar(sBase);
            }
            return string.Format("{0}{1}", sBase, sEnd);
        }

        /// <summary>
        /// Gets the first character from the selected string.
        /// </summary>
        /// <param name="sEnd"></param>
        /// <returns></returns>
        private static string GetFirstChar(string sEnd)
        {
            string sFirst = string.Empty;

            // Null input throws NullReferenceException.
            if (sEnd.Length>0)
            {
                sFirst=sEnd.Substring(0,1);
            }
            return sFirst;
        }

        /// <summary>
        /// splits a URL along the forward slashes into parts
        /// http://host1/sites/share1
        /// ChopLastPathComponents("http://host1/sites/share1", 1) returns "http://host1/sites"
        /// </summary>
        /// <param name="sURL"></param>
        /// <param name="nAllButLastN"></param>
        /// <returns></returns>
        public static string ChopLastPathComponents(string sURL, int nAllButLastN)
        {
            string[] parts = Regex.Split(sURL, "/");

            return ChopLastPathComponents(parts,nAllButLastN);
        }

        /// <summary>
        /// Chops last number of parts from a URL.
        /// </summary>
        /// <param name="parts">The string parts to chop</param>
        /// <param name="nAllButLastN">The count of last parts to remove .</param>
        /// <returns>The chopped URL.</returns>
        public static string ChopLastPathComponents(string[] parts, int nAllButLastN)
        {

            // A count greater than the number of parts joins nothing and returns empty; a negative
            // count throws IndexOutOfRangeException.
            string result= string.Empty;

            // join back together
            for( int ind=0; ind<parts.Length-nAllButLastN; ind++ )
            {
                result += parts[ind] + "/";
            }

            // trim / right
            result = result.TrimEnd('/');
            return result;
        }


        /// <summary>
        /// ChopFirstPathComponents("http://host1/sites/share1", 3) returns "sites/share1"
        /// </summary>
        /// <param name="sURL">The path to operate on.</param>
        /// <param name="nChopFirstN">N elements to chop off the front.</param>
        /// <returns>A URI with count N parts removed from the front.</returns>
        public static string ChopFirstPathComponents(string sURL, int nChopFirstN)
        {
            string[] parts = Regex.Split(sURL, "/");

            string sResult = string.Empty;

            // join back together
            for (int ind = nChopFirstN; ind < parts.Length; ind++)
            {
                sResult += parts[ind] + "/";
            }

            // trim / right
            sResult = sResult.TrimEnd('/');

            // A count at or past the number of parts returns empty; a negative count throws
            // IndexOutOfRangeException.
            return sResult;
        }

        /// <summary>
        /// GetLastPathComponents("http://host1/sites/share1", 1) returns "share1"
        /// </summary>
        /// <param name="sURL">The base URI to use.</param>
        /// <param name="nGetLastN">N elements to keep from the end.</param>
        /// <returns>The last N parts of the URI.</returns>
        public static string GetLastPathComponents(string sURL, int nGetLastN)
        {
            string[] parts = Regex.Split(sURL, "/");

            string sResult = string.Empty;

            // Clamped so that asking for more parts than exist returns the whole input.
            if (parts.Length<nGetLastN)
            {
                nGetLastN=parts.Length;
            }

            // join back together
            for(int ind = parts.Length - nGetLastN; ind<parts.Length; ind++)
            {
                sResult +=  parts[ind] + "/";
            }

            // trim / right
            sResult = sResult.TrimEnd('/');

            // A trailing slash in the input yields an empty last part, so "a/b/" with a count of 1
            // returns empty.
            return sResult;
        }

        /// <summary>
        /// Remove characters from the middle of the input string
        /// </summary>
        /// <param name="sIn">The string in.</param>
        /// <param name="nMaxLength">The maximum length of the output.</param>
        /// <returns>Input string with characters removed.</returns>
        public static string TruncateMiddle(string sIn, int nMaxLength)
        {
            // truncate words
            string sTruncated = sIn;

            try
            {
                // Null input or a negative length is caught below, and the input is returned
                // unchanged.
                if (sIn.Length > nMaxLength)
                {
                    // For an odd maximum the result is one shorter: "abcdefgh" with a maximum of 5
                    // keeps 2 and 2, giving "abgh".
                    int nHalfMaxLength = nMaxLength / 2;
                    int nBeginSub2 = sIn.Length - nHalfMaxLength;
                    sTruncated = sIn.Substring(0, nHalfMaxLength) + sIn.Substring(nBeginSub2);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("Exception occurred TruncateMiddle: " + e);
            }
            return sTruncated;
        }

        /// <summary>
        /// Remove characters from the end of the input string
        /// </summary>
        /// <param name="sIn">The string in</param>
        /// <param name="nMaxLength">The maximum length</param>
        /// <returns>Input string truncated to nMaxLenth in length</returns>
        public static string Truncate(string sIn, int nMaxLength)
        {
            // truncate words
            string sTruncated = sIn;
            // A negative maximum throws inside Substring and is caught, so the input is returned
            // whole.
            try
            {
                if (sIn.Length > nMaxLength)
                {
                    sTruncated = sIn.Substring(0, nMaxLength);
                }
            }
            catch (Exception e)
            {
                LoggingWs.LogError("Exception occurred TruncateMiddle: {0}", e);
            }

            return sTruncated;
        }

        /// <summary>
        /// Capitalizes the first character of each word in a phrase.
        /// </summary>
        /// <param name="sPhrase">The phrase to capitalize.</param>
        /// <returns>The phrase with each word capitalized.</returns>
        internal static string CapitalizeWords(string sPhrase)
        {
            // use reg exp to split words
            string[] words = Regex.Split(sPhrase, " ");
            // Split on single spaces, so repeated spaces give empty words, and each one is
            // rejoined with a single space.
            string sCapitalized = string.Empty;
            string sCapWord;

            // just capitalize the first character in each word
            foreach (string sWord in words)
            {
                sCapWord = sWord;
                if (sWord.Length > 0)
                {
                    // Uses the current culture's upper casing.
                    sCapWord = sWord.Substring(0, 1).ToUpper();
                }
                if (sWord.Length > 1)
                {
                    sCapWord += sWord.Substring(1);
                }

                if (sCapitalized.Length > 0)
                {
                    sCapitalized += " ";
                }
                sCapitalized += sCapWord;
            }

            // pass it back
            return sCapitalized;
        }

        /// <summary>
        /// Removes carriage return and line feed characters from a string.
        /// </summary>
        /// <param name="sIn">The string in.</param>
        /// <returns>The string without carriage returns and line feeds.</returns>
        public static string StripCrLf(string sIn)
        {
            // Null input throws NullReferenceException.
            sIn = sIn.Replace("\r", string.Empty);
            sIn = sIn.Replace("\n", string.Empty);
            return sIn;
        }
    }
}
