// Stand-in for the Majestic-12 HTML parser (Majestic12.dll): a small tokenizer that splits HTML
// into text, tags, comments and script bodies, with only the members QuickLink calls.

using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;

namespace Majestic12
{
    public enum HTMLchunkType
    {
        Text,
        OpenTag,
        CloseTag,
        Comment,
        Script
    }

    /// <summary>
    /// One piece of the HTML: a tag (sTag in lower case, with its parameters) or text (oHTML).
    /// </summary>
    public class HTMLchunk
    {
        public HTMLchunkType oType;
        public string sTag = string.Empty;
        public string oHTML = string.Empty;

        internal readonly Dictionary<string, string> m_Params = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The value of the tag's parameter (name in any case); null when the tag has none.
        /// </summary>
        public string GetParamValue(string sParam)
        {
            string sValue;
            return m_Params.TryGetValue(sParam, out sValue) ? sValue : null;
        }
    }

    /// <summary>
    /// Init gives the HTML, each ParseNext the next chunk, null at the end. Comments and
    /// doctypes are Comment chunks (dropped unless bAutoKeepComments), the body of a script
    /// element one Script chunk (dropped unless bAutoKeepScripts). bDecodeEntities decodes
    /// entities in text and parameter values; bCompressWhiteSpaceBeforeTag shrinks the whitespace
    /// at the end of a text, before a tag, to one space. The other options are kept only.
    /// </summary>
    public class HTMLparser
    {
        private static readonly Regex m_Param = new Regex(@"([^\s=/>""']+)(?:\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+)))?");
        private static readonly Regex m_TrailingSpace = new Regex(@"\s+$");

        public bool bKeepRawHTML;
        public bool bDecodeEntities;
        public bool bAutoExtractBetweenTagsOnly;
        public bool bAutoKeepComments;
        public bool bAutoKeepScripts;
        public bool bCompressWhiteSpaceBeforeTag;
        public bool bAutoMarkClosedTagsWithParamsAsOpen;

        private string m_sHtml = string.Empty;
        private int m_nPos;
        private bool m_bInScript;

        public void Init(string sHtml)
        {
            m_sHtml = sHtml ?? string.Empty;
            m_nPos = 0;
            m_bInScript = false;
        }

        public HTMLchunk ParseNext()
        {
            while (m_nPos < m_sHtml.Length)
            {
                HTMLchunk chunk = m_bInScript ? ReadScript() : (m_sHtml[m_nPos] == '<' && m_nPos + 1 < m_sHtml.Length) ? ReadTag() : ReadText();
                if (chunk != null && (chunk.oType != HTMLchunkType.Comment || bAutoKeepComments) && (chunk.oType != HTMLchunkType.Script || bAutoKeepScripts))
                {
                    return chunk;
                }
            }
            return null;
        }

        private HTMLchunk ReadText()
        {
            int nEnd = m_sHtml.IndexOf('<', m_nPos + 1);
            nEnd = (nEnd < 0) ? m_sHtml.Length : nEnd;
            string sText = m_sHtml.Substring(m_nPos, nEnd - m_nPos);
            m_nPos = nEnd;
            if (bCompressWhiteSpaceBeforeTag && nEnd < m_sHtml.Length)
            {
                sText = m_TrailingSpace.Replace(sText, " ");
            }
            return new HTMLchunk { oType = HTMLchunkType.Text, oHTML = Decode(sText) };
        }

        private HTMLchunk ReadScript()
        {
            m_bInScript = false;
            int nEnd = m_sHtml.IndexOf("</script", m_nPos, StringComparison.OrdinalIgnoreCase);
            nEnd = (nEnd < 0) ? m_sHtml.Length : nEnd;
            HTMLchunk chunk = new HTMLchunk { oType = HTMLchunkType.Script, sTag = "script", oHTML = m_sHtml.Substring(m_nPos, nEnd - m_nPos) };
            m_nPos = nEnd;
            return (chunk.oHTML.Length > 0) ? chunk : null;
        }

        private HTMLchunk ReadTag()
        {
            if (string.CompareOrdinal(m_sHtml, m_nPos, "<!--", 0, 4) == 0)
            {
                return ReadUntil("-->", HTMLchunkType.Comment);
            }
            char c = m_sHtml[m_nPos + 1];
            if (c == '!' || c == '?')
            {
                return ReadUntil(">", HTMLchunkType.Comment);
            }
            if (c != '/' && !char.IsLetter(c))
            {
                return ReadText();
            }

            int nEnd = m_sHtml.IndexOf('>', m_nPos);
            nEnd = (nEnd < 0) ? m_sHtml.Length : nEnd;
            string sInside = m_sHtml.Substring(m_nPos + 1, nEnd - m_nPos - 1);
            m_nPos = Math.Min(nEnd + 1, m_sHtml.Length);

            HTMLchunk chunk = new HTMLchunk { oType = (c == '/') ? HTMLchunkType.CloseTag : HTMLchunkType.OpenTag };
            Match name = Regex.Match(sInside, @"^/?\s*([^\s/>]+)");
            chunk.sTag = name.Groups[1].Value.ToLowerInvariant();
            foreach (Match m in m_Param.Matches(sInside.Substring(name.Length)))
            {
                string sValue = m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value;
                chunk.m_Params[m.Groups[1].Value] = Decode(sValue);
            }
            m_bInScript = chunk.oType == HTMLchunkType.OpenTag && chunk.sTag == "script" && !sInside.EndsWith("/");
            return chunk;
        }

        private HTMLchunk ReadUntil(string sEnd, HTMLchunkType type)
        {
            int nEnd = m_sHtml.IndexOf(sEnd, m_nPos + 2, StringComparison.Ordinal);
            nEnd = (nEnd < 0) ? m_sHtml.Length : nEnd + sEnd.Length;
            HTMLchunk chunk = new HTMLchunk { oType = type, oHTML = m_sHtml.Substring(m_nPos, nEnd - m_nPos) };
            m_nPos = nEnd;
            return chunk;
        }

        private string Decode(string s)
        {
            return bDecodeEntities ? WebUtility.HtmlDecode(s) : s;
        }
    }
}
