/*
 * Moves files between the local disk and a remote document library over HTTP: uploads either
 * through the SpCopy Copy proxy or a WebClient PUT, deletes with an HTTP DELETE, and checks
 * retrievability by downloading. Every target URL is the library URL plus "/" plus the local
 * file's name. Each operation gets its credentials from GetCredentials, which reads the shared
 * public Credentials field, so that field must be configured before any call. Exceptions are
 * caught and traced, then reported through return values and out messages rather than thrown.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Net;
using System.Web.Services;

using Melretro.PointAdmin.Common;

namespace Melretro.PointAdmin.SiteMonitor
{
    class CopyHelper
    {
        /// <summary>
        /// Read only by DeleteFile as the request timeout; 10000 ms is 10 seconds.
        /// </summary>
        public int TIMEOUT_MSECS = 10000;
        /// <summary>
        /// Returns the error code of the single copy result. It returns Unknown when an exception
        /// occurs or when the result array does not hold exactly one entry.
        /// </summary>
        public SpCopy.CopyErrorCode UploadFile(string sSpDocLibrary, string sLocalFile)
        {
            try
            {
                //
                // open file
                //
                FileInfo fiFileInfo = new FileInfo(sLocalFile);
                FileStream fiDataStream = fiFileInfo.OpenRead();
                byte[] fileBuffer = new byte[fiFileInfo.Length];
                fiDataStream.Read(fileBuffer, 0, (int)fiDataStream.Length);
                fiDataStream.Close();

                //
                // set up parameters
                //
                SpCopy.FieldInformation[] fields = new SpCopy.FieldInformation[0];
                // Only the file name is kept from the local path, e.g. library "lib" and
                // "C:\tmp\a.txt" give "lib/a.txt".
                string sSpTargetFile = sSpDocLibrary + "/" + fiFileInfo.Name;
                string[] sDestinations = new string[] { sSpTargetFile };
                SpCopy.CopyResult[] pResults;

                SpCopy.Copy copy = new SpCopy.Copy();
                copy.Url = "http://spserver.example/_vti_bin/Copy.asmx";
                // Credentials are keyed by the web service URL here, while the other methods key
                // them by the library URL.
                copy.Credentials = GetCredentials(copy.Url);
                
                // Passes a single-space source URL and no field values; pResults holds one result
                // per destination, so one is expected.
                copy.CopyIntoItems(" ", sDestinations, fields, fileBuffer, out pResults);
                if (pResults.Length == 1)
                {
                    return pResults[0].ErrorCode;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Exception occurred: " + e);
            }
            return SpCopy.CopyErrorCode.Unknown;
        }

        /// <summary>
        /// When alternate credentials are enabled, an NTLM entry for this URL is added to the
        /// shared cache only if none exists yet. Adding a duplicate key to a CredentialCache
        /// throws. Otherwise the process's default credentials are used.
        /// </summary>
        private ICredentials GetCredentials(string sUrl)
        {
            if (Credentials.Enabled)
            {
                NetworkCredential c = Credentials.Cache.GetCredential(new Uri(sUrl), "NTLM");
                if (c == null)
                    Credentials.Cache.Add(new Uri(sUrl), "NTLM", new NetworkCredential(Credentials.UserName, Credentials.Password, Credentials.Domain));
                return Credentials.Cache;
            }
            else
                return CredentialCache.DefaultCredentials;
        }

        /// <summary>
        /// Success means UploadData returned without throwing. The whole file is sent in memory as
        /// a PUT to the target URL.
        /// </summary>
        public bool UploadFileWebClient(string sSpDocLibrary, string sLocalFile, out string sErrorMessage)
        {
            sErrorMessage = string.Empty;

            try
            {
                //
                // open file
                //
                FileInfo fiFileInfo = new FileInfo(sLocalFile);
                FileStream fiDataStream = fiFileInfo.OpenRead();
                byte[] bytebuffer = new byte[fiFileInfo.Length];
                fiDataStream.Read(bytebuffer, 0, (int)fiDataStream.Length);
                fiDataStream.Close();


                //
                // set up parameters
                //
                string sSpTargetFile = sSpDocLibrary + "/" + fiFileInfo.Name;
                System.Net.WebClient wc = new System.Net.WebClient();
                // The credential is registered under the library URL; CredentialCache lookups
                // match by URI prefix, so it also serves the file URL beneath it.
                wc.Credentials = GetCredentials(sSpDocLibrary);
                wc.UploadData(sSpTargetFile, "PUT", bytebuffer);
                return true;
            }
            catch (Exception e)
            {
                Trace.WriteLine("Exception occurred: " + e);
                sErrorMessage = e.Message;
            }
            return false;
        }

        /// <summary>
        /// Only the name of sLocalFile is used; constructing FileInfo does not require the local
        /// file to exist.
        /// </summary>
        public bool DeleteFile(string sSpDocLibrary, string sLocalFile, out string sErrorMsg)
        {
            sErrorMsg = string.Empty;
            try
            {
                //
                // open file
                //
                FileInfo fiFileInfo = new FileInfo(sLocalFile);
                //
                // set up parameters
                //
                string sSpTargetFile = sSpDocLibrary + "/" + fiFileInfo.Name;

                System.Net.HttpWebRequest rq =
                    (System.Net.HttpWebRequest)HttpWebRequest.CreateDefault(new Uri(sSpTargetFile));
                rq.Credentials = GetCredentials(sSpDocLibrary);
                rq.UserAgent = "Melretro Site Monitor";
                rq.Method = "DELETE";
                rq.Timeout = TIMEOUT_MSECS;
                // This WebDAV header asks the server to act on the stored file itself rather than
                // on a processed rendering of it.
                rq.Headers.Add("Translate", "F");

                using (HttpWebResponse rp = (HttpWebResponse)rq.GetResponse())
                {
                    // GetResponse throws for error statuses, which the catch turns into the
                    // message. Other non-error codes such as 202 fall through to the failure
                    // message built from the status code and description.
                    if (rp.StatusCode == HttpStatusCode.OK || rp.StatusCode == HttpStatusCode.NoContent)
                    {
                        Trace.WriteLine("Deleted file " + sSpTargetFile);
                        return true;
                    }
                    Trace.WriteLine("Failed delete");
                    sErrorMsg = string.Format("{0} - {1}",rp.StatusCode, rp.StatusDescription);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("Exception occurred: " + e);
                sErrorMsg = e.Message;
            }
            return false;
        }

        /// <summary>
        /// Uses WebClient to fetch the whole file into memory and reports its byte count. An empty
        /// body counts as failure but leaves the error message empty.
        /// </summary>
        public bool DownloadFileWebRequest(string sSpDocLibrary, string sLocalFile, out int nBytesDownloaded, out string sErrorMessage)
        {
            sErrorMessage = string.Empty;
            nBytesDownloaded = 0;
            try
            {
                FileInfo fiFileInfo = new FileInfo(sLocalFile);
                string sSpTargetFile = sSpDocLibrary + "/" + fiFileInfo.Name;
                
                System.Net.WebClient wc = new System.Net.WebClient();
                wc.Credentials = GetCredentials(sSpDocLibrary);
                byte[] respdata = wc.DownloadData(sSpTargetFile);
                nBytesDownloaded = respdata.Length;
                if (respdata.Length == 0)
                    return false;
                return true;
            }
            catch (Exception e)
            {
                Trace.WriteLine("Exception occurred: " + e);
                sErrorMessage = e.Message;
            }
            return false;
        }

        /// <summary>
        /// Shared by all operations through GetCredentials, so changes here affect later calls; its
        /// cache accumulates one entry per URL.
        /// </summary>
        public AlternateCredentials Credentials = new AlternateCredentials();
    }

}
