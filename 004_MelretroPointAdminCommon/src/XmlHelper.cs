using System.Xml;

namespace Melretro.PointAdmin.Common
{
    /// <summary>
    /// Reading the XML that SharePoint's own web services (Lists.asmx, Versions.asmx) answer.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// The namespace of SharePoint's web services; XPath queries name it with the prefix "sp".
        /// </summary>
        public const string SharePointSoapNamespace = "http://schemas.microsoft.com/sharepoint/soap/";

        /// <summary>
        /// The value of the attribute, or "" when there is no such attribute (or no attributes).
        /// </summary>
        public static string GetPropertySafe(XmlAttributeCollection attributes, string sName)
        {
            XmlAttribute attribute = (attributes == null) ? null : attributes[sName];
            return (attribute == null) ? string.Empty : attribute.Value;
        }

        /// <summary>
        /// The attribute's value as a whole number, or 0 when it is missing or not a number.
        /// </summary>
        public static int GetPropertySafeInt32(XmlAttributeCollection attributes, string sName)
        {
            int nValue;
            return int.TryParse(GetPropertySafe(attributes, sName), out nValue) ? nValue : 0;
        }

        /// <summary>
        /// Runs the XPath query from the node, e.g. "//sp:result"; the prefix "sp" stands for
        /// SharePoint's web service namespace.
        /// </summary>
        public static XmlNodeList RunXPathQuery(XmlNode node, string sXPath)
        {
            XmlNamespaceManager nsm = new XmlNamespaceManager((node.OwnerDocument ?? (XmlDocument)node).NameTable);
            nsm.AddNamespace("sp", SharePointSoapNamespace);
            return node.SelectNodes(sXPath, nsm);
        }
    }
}
