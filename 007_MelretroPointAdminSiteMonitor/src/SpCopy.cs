using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Melretro.PointAdmin.SiteMonitor.SpCopy
{
    /// <summary>
    /// Client of SharePoint's Copy web service (/_vti_bin/Copy.asmx).
    /// </summary>
    [WebServiceBinding(Name = "CopySoap", Namespace = Copy.SoapNamespace)]
    public class Copy : SoapHttpClientProtocol
    {
        public const string SoapNamespace = "http://schemas.microsoft.com/sharepoint/soap/";

        /// <summary>
        /// Copies the stream into each destination URL; one result per destination.
        /// </summary>
        [SoapDocumentMethod(SoapNamespace + "CopyIntoItems", RequestNamespace = SoapNamespace, ResponseNamespace = SoapNamespace,
            Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("CopyIntoItemsResult")]
        public uint CopyIntoItems(string SourceUrl, string[] DestinationUrls, FieldInformation[] Fields,
            [XmlElement(DataType = "base64Binary")] byte[] Stream, out CopyResult[] Results)
        {
            object[] results = this.Invoke("CopyIntoItems", new object[] { SourceUrl, DestinationUrls, Fields, Stream });
            Results = (CopyResult[])results[1];
            return (uint)results[0];
        }
    }

    /// <summary>
    /// A field value to set on the copied item.
    /// </summary>
    [XmlType(Namespace = Copy.SoapNamespace)]
    public class FieldInformation
    {
    }

    /// <summary>
    /// The outcome of the copy to one destination.
    /// </summary>
    [XmlType(Namespace = Copy.SoapNamespace)]
    public class CopyResult
    {
        [XmlAttribute]
        public CopyErrorCode ErrorCode;

        [XmlAttribute]
        public string ErrorMessage;

        [XmlAttribute]
        public string DestinationUrl;
    }

    [XmlType(Namespace = Copy.SoapNamespace)]
    public enum CopyErrorCode
    {
        Success,
        DestinationInvalid,
        DestinationMWS,
        SourceInvalid,
        DestinationCheckedOut,
        InvalidUrl,
        Unknown,
    }
}
