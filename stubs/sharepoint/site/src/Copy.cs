// Stands in for SharePoint's own Copy web service (<web>/_vti_bin/Copy.asmx) over the stand-in
// object model (stubs/Microsoft.SharePoint): CopyIntoItems, with the wire shape of 007's client
// (007_MelretroPointAdminSiteMonitor/src/SpCopy.cs).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Web.Services;
using System.Xml.Serialization;

namespace Microsoft.SharePoint.SoapServer
{
    [WebService(Namespace = SoapSite.Namespace)]
    [WebServiceBinding(Name = "CopySoap", Namespace = SoapSite.Namespace)]
    public class Copy : WebService
    {
        /// <summary>
        /// Writes the bytes as the file at each destination URL, which must lie in a document library
        /// (root or existing folder) of the farm: the file is added to (or replaces the one in) the
        /// library in memory, and written into the WebDAV data dir at its URL path so that a GET of
        /// the URL returns it. One result per destination; always returns 0. Fields are not applied.
        /// </summary>
        [WebMethod]
        public uint CopyIntoItems(string SourceUrl, string[] DestinationUrls, FieldInformation[] Fields, byte[] Stream,
            out CopyResult[] Results)
        {
            List<CopyResult> results = new List<CopyResult>();
            foreach (string destination in DestinationUrls ?? new string[0])
            {
                results.Add(CopyInto(destination, Stream ?? new byte[0]));
            }
            Results = results.ToArray();
            return 0;
        }

        private static CopyResult CopyInto(string destination, byte[] bytes)
        {
            CopyResult result = new CopyResult { DestinationUrl = destination, ErrorCode = CopyErrorCode.Success };
            if (!Uri.TryCreate(destination, UriKind.Absolute, out Uri uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
            {
                return Failed(result, CopyErrorCode.InvalidUrl, "The URL " + destination + " is not a full http URL.");
            }

            SPFile file;
            string path;
            try
            {
                SPWeb web = new SPSite(destination).OpenWeb(destination);
                file = web.Files.Add(destination, bytes, true);
                path = SoapSite.DataFile(file.ServerRelativeUrl) ?? throw new SPException("The URL " + destination + " leaves the site.");
            }
            catch (Exception ex) when (ex is FileNotFoundException || ex is SPException)
            {
                return Failed(result, CopyErrorCode.DestinationInvalid, ex.Message);
            }

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, bytes);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Copy.asmx: could not write " + path + ": " + ex);
                return Failed(result, CopyErrorCode.Unknown, ex.Message);
            }
            return result;
        }

        private static CopyResult Failed(CopyResult result, CopyErrorCode code, string message)
        {
            result.ErrorCode = code;
            result.ErrorMessage = message;
            return result;
        }
    }

    /// <summary>A field value to set on the copied item (not applied by the stand-in).</summary>
    [XmlType(Namespace = SoapSite.Namespace)]
    public class FieldInformation
    {
        [XmlAttribute]
        public string Type;

        [XmlAttribute]
        public string DisplayName;

        [XmlAttribute]
        public string InternalName;

        [XmlAttribute]
        public string Value;
    }

    /// <summary>The outcome of the copy to one destination.</summary>
    [XmlType(Namespace = SoapSite.Namespace)]
    public class CopyResult
    {
        [XmlAttribute]
        public CopyErrorCode ErrorCode;

        [XmlAttribute]
        public string ErrorMessage;

        [XmlAttribute]
        public string DestinationUrl;
    }

    [XmlType(Namespace = SoapSite.Namespace)]
    public enum CopyErrorCode
    {
        Success,
        DestinationInvalid,
        DestinationMWS,
        SourceInvalid,
        DestinationCheckedOut,
        InvalidUrl,
        Unknown
    }
}
