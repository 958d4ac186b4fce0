using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml;

namespace Melretro.PointAdmin.Common.wsLists
{
    /// <summary>
    /// Client of SharePoint's Lists web service (&lt;web&gt;/_vti_bin/Lists.asmx), with the methods the
    /// tools call. Get one with <see cref="BuiltinWs.GetListsWs"/>.
    /// </summary>
    [WebServiceBinding(Name = "ListsSoap", Namespace = XmlHelper.SharePointSoapNamespace)]
    public class Lists : SoapHttpClientProtocol
    {
        /// <summary>
        /// The web's lists: a &lt;Lists&gt; element with a &lt;List&gt; element per list, whose
        /// attributes include Title, ID, BaseType (1 = document library) and EnableVersioning.
        /// </summary>
        [SoapDocumentMethod(XmlHelper.SharePointSoapNamespace + "GetListCollection", RequestNamespace = XmlHelper.SharePointSoapNamespace,
            ResponseNamespace = XmlHelper.SharePointSoapNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetListCollection()
        {
            return (XmlNode)this.Invoke("GetListCollection", new object[0])[0];
        }

        /// <summary>
        /// The items of a list (by title or ID): a &lt;listitems&gt; element holding
        /// &lt;rs:data&gt;&lt;z:row ows_.../&gt;...&lt;/rs:data&gt;. Null arguments are left out of the request.
        /// </summary>
        [SoapDocumentMethod(XmlHelper.SharePointSoapNamespace + "GetListItems", RequestNamespace = XmlHelper.SharePointSoapNamespace,
            ResponseNamespace = XmlHelper.SharePointSoapNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode GetListItems(string listName, string viewName, XmlNode query, XmlNode viewFields, string rowLimit,
            XmlNode queryOptions, string webID)
        {
            return (XmlNode)this.Invoke("GetListItems", new object[] { listName, viewName, query, viewFields, rowLimit, queryOptions, webID })[0];
        }
    }
}
