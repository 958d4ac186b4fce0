// Stands in for SharePoint's own Versions web service (<web>/_vti_bin/Versions.asmx) over the
// stand-in object model (stubs/Microsoft.SharePoint): GetVersions, in the shape 008 reads.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web.Services;
using System.Xml;

namespace Microsoft.SharePoint.SoapServer
{
    [WebService(Namespace = SoapSite.Namespace)]
    [WebServiceBinding(Name = "VersionsSoap", Namespace = SoapSite.Namespace)]
    public class Versions : WebService
    {
        /// <summary>
        /// The versions of a file (full, server-relative or web-relative URL): &lt;results&gt; with
        /// &lt;list id/&gt;, &lt;versioning enabled/&gt;, &lt;settings url/&gt; and one &lt;result version
        /// url created size comments/&gt; per version, the current one first (its label marked with
        /// "@"), then the older ones newest first. All in the service's namespace.
        /// </summary>
        [WebMethod]
        public XmlNode GetVersions(string fileName)
        {
            SPWeb web = SoapSite.OpenCurrentWeb();
            string url = (fileName ?? string.Empty).Trim();
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || uri.IsFile)
            {
                url = url.StartsWith("/") ? new Uri(web.Url).GetLeftPart(UriPartial.Authority) + url : web.Url + "/" + url;
            }
            SPFile file = FindFile(url) ?? throw SoapSite.Fault("The file " + fileName + " does not exist.");
            SPWeb fileWeb = file.Item.Web;
            SPList list = file.Item.ParentList;

            XmlDocument doc = new XmlDocument();
            XmlElement results = doc.CreateElement("results", SoapSite.Namespace);
            Add(results, "list", "id", "{" + list.ID.ToString().ToUpperInvariant() + "}");
            Add(results, "versioning", "enabled", list.EnableVersioning ? "1" : "0");
            Add(results, "settings", "url", fileWeb.Url + "/_layouts/LstSetng.aspx?List=" + Uri.EscapeDataString("{" + list.ID.ToString().ToUpperInvariant() + "}"));

            XmlElement current = Add(results, "result", "version", "@" + file.UIVersionLabel);
            current.SetAttribute("url", SoapSite.EncodedAbsoluteUrl(fileWeb, file.ServerRelativeUrl));
            Details(current, file.TimeLastModified, file.Length);
            foreach (SPFileVersion version in file.Versions.Reverse())
            {
                XmlElement e = Add(results, "result", "version", version.VersionLabel);
                e.SetAttribute("url", SoapSite.EncodedAbsoluteUrl(fileWeb, SoapSite.ServerRelative(fileWeb, version.Url)));
                Details(e, version.Created, version.Size);
            }
            doc.AppendChild(results);
            return results;
        }

        /// <summary>The file of a document library at this full URL, or null.</summary>
        private static SPFile FindFile(string url)
        {
            try
            {
                SPWeb web = new SPSite(url).OpenWeb(url);
                SPList list = web.GetList(url);
                string path = Uri.UnescapeDataString(new Uri(url).AbsolutePath).TrimEnd('/');
                return list.Items.Select(i => i.File)
                    .FirstOrDefault(f => f != null && string.Equals(f.ServerRelativeUrl, path, StringComparison.OrdinalIgnoreCase));
            }
            catch (FileNotFoundException)
            {
                return null;
            }
        }

        private static XmlElement Add(XmlElement parent, string name, string attribute, string value)
        {
            XmlElement e = parent.OwnerDocument.CreateElement(name, SoapSite.Namespace);
            e.SetAttribute(attribute, value);
            parent.AppendChild(e);
            return e;
        }

        private static void Details(XmlElement result, DateTime created, long size)
        {
            if (created != DateTime.MinValue)
            {
                result.SetAttribute("created", SoapSite.Date(created));
            }
            result.SetAttribute("size", size.ToString(CultureInfo.InvariantCulture));
            result.SetAttribute("comments", string.Empty);
        }
    }
}
