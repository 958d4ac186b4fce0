using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml;

namespace Melretro.PointAdmin.Common.wsVersions
{
    /// <summary>
    /// Client of SharePoint's Versions web service (&lt;web&gt;/_vti_bin/Versions.asmx). Get one with
    /// <see cref="BuiltinWs.GetVersionsWs"/>.
    /// </summary>
    [WebServiceBinding(Name = "VersionsSoap", Namespace = XmlHelper.SharePointSoapNamespace)]
    public class Versions : SoapHttpClientProtocol
    {
        /// <summary>
        /// The versions of a file (by URL): a &lt;results&gt; element in the service's namespace with a
        /// &lt;result version=... size=... /&gt; element per version.
        /// </summary>
        [SoapDocumentMethod(XmlHelper.SharePointSoapNamespace + "GetVersions", RequestNamespace = XmlHelper.SharePointSoapNamespace,
            ResponseNamespace = XmlHelper.SharePointSoapNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetVersions(string fileName)
        {
            return (XmlNode)this.Invoke("GetVersions", new object[] { fileName })[0];
        }
    }
}
