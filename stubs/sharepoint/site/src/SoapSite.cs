// Stands in for SharePoint's own web services (/_vti_bin/*.asmx) over the stand-in object model
// (stubs/Microsoft.SharePoint): what the services share, i.e. which web was called, URLs, the
// WebDAV data dir that nginx serves the library files from, and writing the farm's files there.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Services.Protocols;
using Microsoft.SharePoint.Administration;

namespace Microsoft.SharePoint.SoapServer
{
    internal static class SoapSite
    {
        /// <summary>Namespace of SharePoint's SOAP services.</summary>
        public const string Namespace = "http://schemas.microsoft.com/sharepoint/soap/";

        /// <summary>
        /// The data dir of nginx's WebDAV location: MELRETRO_SITE_DATA, else
        /// ${MELRETRO_RUN_DIR:-/tmp/melretro-sharepoint}/data, as in stubs/sharepoint/start.
        /// </summary>
        public static string DataDirectory
        {
            get
            {
                string data = Environment.GetEnvironmentVariable("MELRETRO_SITE_DATA");
                if (string.IsNullOrEmpty(data))
                {
                    string run = Environment.GetEnvironmentVariable("MELRETRO_RUN_DIR");
                    data = Path.Combine(string.IsNullOrEmpty(run) ? "/tmp/melretro-sharepoint" : run, "data");
                }
                return Path.GetFullPath(data);
            }
        }

        /// <summary>
        /// Full URL of the web whose /_vti_bin/ was called: the web path that nginx passes in the
        /// header X-SharePoint-Web (empty for the root web), on the address of the farm's web
        /// application that listens on the request's port, else on the request's own address.
        /// </summary>
        public static string CurrentWebUrl()
        {
            HttpRequest request = HttpContext.Current.Request;
            string web = (request.Headers["X-SharePoint-Web"] ?? string.Empty).Trim().TrimEnd('/');
            if (web.Length > 0 && !web.StartsWith("/"))
            {
                web = "/" + web;
            }
            return ApplicationUrl(request.Url) + web;
        }

        private static string ApplicationUrl(Uri requestUrl)
        {
            foreach (SPWebApplication application in SPWebService.AdministrationService.WebApplications)
            {
                SPSite site = application.Sites.FirstOrDefault();
                if (site != null && application.IisSettings[SPUrlZone.Default].ServerBindings.Any(b => b.Port == requestUrl.Port))
                {
                    return new Uri(site.Url).GetLeftPart(UriPartial.Authority);
                }
            }
            return requestUrl.GetLeftPart(UriPartial.Authority);
        }

        /// <summary>The web whose /_vti_bin/ was called; a SOAP fault when the farm has no site there.</summary>
        public static SPWeb OpenCurrentWeb()
        {
            string url = CurrentWebUrl();
            try
            {
                return new SPSite(url).OpenWeb();
            }
            catch (FileNotFoundException ex)
            {
                throw Fault("There is no Web named \"" + url + "\". " + ex.Message);
            }
        }

        /// <summary>Server-relative path of a file or folder of a web, from its web-relative URL.</summary>
        public static string ServerRelative(SPWeb web, string webRelativeUrl) =>
            (web.ServerRelativeUrl == "/" ? "" : web.ServerRelativeUrl) + "/" + webRelativeUrl;

        /// <summary>The full URL of a server-relative path on the web's address, each segment escaped (spaces as %20).</summary>
        public static string EncodedAbsoluteUrl(SPWeb web, string serverRelativePath) =>
            new Uri(web.Url).GetLeftPart(UriPartial.Authority) + string.Join("/", serverRelativePath.Split('/').Select(Uri.EscapeDataString));

        /// <summary>A date as the services write it: ISO 8601 in UTC.</summary>
        public static string Date(DateTime utc) => utc.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", System.Globalization.CultureInfo.InvariantCulture);

        public static SoapException Fault(string message) => new SoapException(message, SoapException.ServerFaultCode);

        /// <summary>
        /// The file in the data dir for a server-relative path, or null when the path would leave
        /// the data dir.
        /// </summary>
        public static string DataFile(string serverRelativePath)
        {
            string root = DataDirectory;
            string file = Path.GetFullPath(Path.Combine(root, serverRelativePath.TrimStart('/')));
            return file.StartsWith(root.TrimEnd('/') + "/", StringComparison.Ordinal) ? file : null;
        }

        /// <summary>
        /// Writes every document-library file of the farm into the data dir, at its URL path, as
        /// Length zero bytes (sparse), so that a GET of a file URL answers with a body of the
        /// file's size. Files already there are written again; other files are left alone.
        /// </summary>
        public static void WriteFarmFiles()
        {
            foreach (SPWebApplication application in SPWebService.AdministrationService.WebApplications)
            {
                foreach (SPWeb web in application.Sites.SelectMany(s => s.AllWebs))
                {
                    foreach (SPList list in web.Lists.Where(l => l.BaseType == SPBaseType.DocumentLibrary))
                    {
                        foreach (SPFile file in list.Items.Select(i => i.File).Where(f => f != null))
                        {
                            string path = DataFile(file.ServerRelativeUrl);
                            if (path == null)
                            {
                                continue;
                            }
                            Directory.CreateDirectory(Path.GetDirectoryName(path));
                            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
                            {
                                stream.SetLength(file.Length);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>The application of /_vti_bin (Global.asax): writes the farm's files into the data dir on start.</summary>
    public class SiteApplication : HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            try
            {
                SoapSite.WriteFarmFiles();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("SharePoint stand-in: could not write the farm's files into " + SoapSite.DataDirectory + ": " + ex);
            }
        }
    }
}
