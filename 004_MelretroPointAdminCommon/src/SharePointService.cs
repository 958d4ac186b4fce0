using System;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Melretro.PointAdmin.Common
{
    /// <summary>
    /// Client of the IPSA management web service (Melretro.SharePoint.WebService.SharePointService,
    /// SharePointService.asmx). Each method returns the XML string the service builds; read it with
    /// <see cref="IpsaRelated.DeserializeObject{T}" />.
    /// </summary>
    [WebServiceBinding(Name = "SharePointServiceSoap", Namespace = SharePointService.IpsaNamespace)]
    public class SharePointService : SoapHttpClientProtocol
    {
        /// <summary>
        /// This value is both the binding namespace and the prefix of every SOAPAction below, so it
        /// must equal the namespace the service declares. Changing it here alone leaves the service
        /// unable to match any incoming action.
        /// </summary>
        public const string IpsaNamespace = "http://tempuri.org/";

        #region Connection

        [SoapDocumentMethod(IpsaNamespace + "CheckConnection")]
        public string CheckConnection()
        {
            // Invoke looks up the method to serialize by this string, so it must stay equal to the
            // C# method name. Element 0 of the returned array is the return value.
            return (string)this.Invoke("CheckConnection", new object[0])[0];
        }

        #endregion

        #region Enumeration

        [SoapDocumentMethod(IpsaNamespace + "EnumerateSiteCollection")]
        public string EnumerateSiteCollection(bool bSecurityTrim)
        {
            return (string)this.Invoke("EnumerateSiteCollection", new object[] { bSecurityTrim })[0];
        }

        [SoapDocumentMethod(IpsaNamespace + "EnumerateWebSites")]
        public string EnumerateWebSites(string spSiteUrl)
        {
            return (string)this.Invoke("EnumerateWebSites", new object[] { spSiteUrl })[0];
        }

        [SoapDocumentMethod(IpsaNamespace + "EnumerateWebSite")]
        public string EnumerateWebSite(string webSiteUrl, bool includeSubWebs, int maxRows)
        {
            return (string)this.Invoke("EnumerateWebSite", new object[] { webSiteUrl, includeSubWebs, maxRows })[0];
        }

        [SoapDocumentMethod(IpsaNamespace + "EnumerateLists")]
        public string EnumerateLists(string spWebSiteUrl)
        {
            return (string)this.Invoke("EnumerateLists", new object[] { spWebSiteUrl })[0];
        }

        #endregion

        #region Site collection properties and size

        [SoapDocumentMethod(IpsaNamespace + "GetSiteCollectionProperties")]
        public string GetSiteCollectionProperties(string siteUrl)
        {
            return (string)this.Invoke("GetSiteCollectionProperties", new object[] { siteUrl })[0];
        }

        [SoapDocumentMethod(IpsaNamespace + "GetSiteCollectionSize")]
        public long GetSiteCollectionSize(string siteUrl)
        {
            // This is the one call that yields a number instead of XML. The cast must match the
            // declared return type, or reading the result throws InvalidCastException.
            return (long)this.Invoke("GetSiteCollectionSize", new object[] { siteUrl })[0];
        }

        #endregion

        #region Security model

        [SoapDocumentMethod(IpsaNamespace + "GetSharePointRoleDefsForSite")]
        public string GetSharePointRoleDefsForSite(string sSiteUrl)
        {
            return (string)this.Invoke("GetSharePointRoleDefsForSite", new object[] { sSiteUrl })[0];
        }

        [SoapDocumentMethod(IpsaNamespace + "GetSharePointWebAppPolicyLevels")]
        public string GetSharePointWebAppPolicyLevels(string sSiteUrl)
        {
            return (string)this.Invoke("GetSharePointWebAppPolicyLevels", new object[] { sSiteUrl })[0];
        }

        [SoapDocumentMethod(IpsaNamespace + "GetSharePointWebAppPolicies")]
        public string GetSharePointWebAppPolicies(string sSiteUrl)
        {
            return (string)this.Invoke("GetSharePointWebAppPolicies", new object[] { sSiteUrl })[0];
        }

        [SoapDocumentMethod(IpsaNamespace + "GetSharePointSiteCollectionAdministrators")]
        public string GetSharePointSiteCollectionAdministrators(string sSiteUrl)
        {
            return (string)this.Invoke("GetSharePointSiteCollectionAdministrators", new object[] { sSiteUrl })[0];
        }

        [SoapDocumentMethod(IpsaNamespace + "GetSharePointSubsiteRoleAssignments")]
        public string GetSharePointSubsiteRoleAssignments(string sSubsiteUrl)
        {
            return (string)this.Invoke("GetSharePointSubsiteRoleAssignments", new object[] { sSubsiteUrl })[0];
        }

        [SoapDocumentMethod(IpsaNamespace + "GetSharePointListAndListItemsRoleAssignments")]
        public string GetSharePointListAndListItemsRoleAssignments(string sListUrl, bool bRecordListItemsWithInheritedPerms,
            bool bProcessListItems, int nMaxListItemsToProcess)
        {
            // The values in the array are matched to the signature's parameters by position.
            // Reordering either the parameters or the values without the other sends each value
            // under the wrong element name.
            return (string)this.Invoke("GetSharePointListAndListItemsRoleAssignments",
                new object[] { sListUrl, bRecordListItemsWithInheritedPerms, bProcessListItems, nMaxListItemsToProcess })[0];
        }

        #endregion

        #region Groups and domains

        [SoapDocumentMethod(IpsaNamespace + "NumberTrustedDomains")]
        public string NumberTrustedDomains()
        {
            return (string)this.Invoke("NumberTrustedDomains", new object[0])[0];
        }

        [SoapDocumentMethod(IpsaNamespace + "GetForeignDomainGroups")]
        public string GetForeignDomainGroups(string[] sSubsiteUrls, string[] sListUrls, bool bRecordListItemsWithInheritedPerms,
            bool bProcessListItems, int nMaxListItemsToProcess, string sCandidateLoginName)
        {
            // As in every call here, keep this array in step with the parameter list, including
            // the two string arrays at the front.
            return (string)this.Invoke("GetForeignDomainGroups", new object[] { sSubsiteUrls, sListUrls,
                bRecordListItemsWithInheritedPerms, bProcessListItems, nMaxListItemsToProcess, sCandidateLoginName })[0];
        }

        [SoapDocumentMethod(IpsaNamespace + "GetWindowsGroupsInSharePointGroupsAndWebAppPolicy")]
        public string GetWindowsGroupsInSharePointGroupsAndWebAppPolicy(string sSiteUrl)
        {
            return (string)this.Invoke("GetWindowsGroupsInSharePointGroupsAndWebAppPolicy", new object[] { sSiteUrl })[0];
        }

        [SoapDocumentMethod(IpsaNamespace + "GetWindowsGroupsForUser")]
        public string GetWindowsGroupsForUser(string sUserLoginName, string[] listAllRefdWinGroups)
        {
            return (string)this.Invoke("GetWindowsGroupsForUser", new object[] { sUserLoginName, listAllRefdWinGroups })[0];
        }

        [SoapDocumentMethod(IpsaNamespace + "GetSharePointGroupsForUser")]
        public string GetSharePointGroupsForUser(string sUserLoginName, string[] listUserGroups, string sSiteUrl)
        {
            return (string)this.Invoke("GetSharePointGroupsForUser", new object[] { sUserLoginName, listUserGroups, sSiteUrl })[0];
        }

        #endregion
    }
}
