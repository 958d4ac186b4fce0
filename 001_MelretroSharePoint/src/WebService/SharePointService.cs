using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Services;
using System.DirectoryServices.ActiveDirectory;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using System.DirectoryServices;
using System.Web.Services.Protocols;
using System.Web.SessionState;
using Microsoft.SharePoint.WebPartPages;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.Utilities;
using Microsoft.VisualBasic;
using System.Xml;

using System.Xml.Serialization;
using System.Diagnostics;
using Melretro.SharePoint.WebService.Security;
using System.IO;

using Melretro.SharePoint.Shared;
using Melretro.SharePoint.Provider;
using Microsoft.SharePoint.Deployment;
using System.Security.Principal;
using System.Security.AccessControl;


namespace Melretro.SharePoint.WebService
{
    /// <summary>
    /// Summary description for SharePointService
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class SharePointService : System.Web.Services.WebService
    {
        public static SPBasePermissions SP_MIN_PERMISSIONS_REQUIRED = SPBasePermissions.ViewListItems;

        private const int _FileRetention = 24;
        private const string _ExportStarting = "Starting";
        private const string _ExportComplete = "Complete";
        private const string _ExportJobNotFound = "Job status not found.";

        private string m_AuthorFieldName = string.Empty;
        private string m_sWfeDomain = string.Empty;
        private string m_sCandidateLogin = string.Empty;
        private string m_sCandidateDomain = string.Empty;
        private string _ExportBaseFolder = Path.GetTempPath() + "MelretroExport\\";
        

        /// <summary>
        /// Returns Windows security groups for a user if the user is found in any of the windows security groups provided.
        /// The function optimizes for performance by doing a single pass of information gathering against active directory.
        /// This is done by first enumerating all users in all domains before processing membership in any group. This
        /// allows for faster processing since most of the activity in finding and retrieving user information  
        /// is avoided. 
        /// </summary>
        /// <param name="sUserLoginName">User login name</param>
        /// <param name="listAllRefdWinGroups">Array of all windows groups referenced in a site collection</param>
        /// <returns>The union of any windows security groups that user is a member of and the groups referenced param.</returns>
        [WebMethod]
        public string GetWindowsGroupsForUser(string sUserLoginName, string[] listAllRefdWinGroups)
        {
            SpSecGroups _Groups = new SpSecGroups();
            SpSecGroup g;
            try
            {
                LoggingWs.LogIdentity("GetWindowsGroupsForUser");

                Dictionary<string, GroupInfo> GroupsForUser = new Dictionary<string, GroupInfo>(StringComparer.CurrentCultureIgnoreCase);

                bool bFoundUser = false;

                // Instance an ADHelper object (note, Windows NT group resolution is not supported)
                ActiveDirectoryHelper oAdHelper = new ActiveDirectoryHelper();

                // Elevated local machine privileges to query security information
                SPSecurity.RunWithElevatedPrivileges(delegate()
                {
                    LoggingWs.LogIdentity("GetWindowsGroupsForUser - elevated");
                    GroupsForUser = oAdHelper.GetGroupsForUser(
                        sUserLoginName, 
                        listAllRefdWinGroups,
                        out bFoundUser );
                } );

                if (bFoundUser)
                {
                    foreach (GroupInfo gi in GroupsForUser.Values)
                    {
                        g = new SpSecGroup();
                        g.LoginName = gi.Name;
                        g.DirectMember = gi.DirectMember;
                        g.ParentGroups.AddRange(gi.ParentGroups);
                        _Groups.Groups.Add(g);
                    }
                }
                else
                {
                    _Groups.Success = false;
                    _Groups.ErrorMessage = string.Format("Could not find user {0} in any domains.", sUserLoginName);
                    _Groups.ErrorFull = _Groups.ErrorMessage;
                }
            }
            catch (Exception exc)
            {
                _Groups.Success = false;
                _Groups.ErrorMessage = exc.Message;
                _Groups.ErrorFull = exc.ToString();
            }

            return CollectionToXml(_Groups);
        }

        /// <summary>
        /// This function, given the user login name, a list of user groups needing evaluation, and the url
        /// for the site, will look to determine which if any of the site collection's SharePoint 
        /// groups refer, either directly, or through a nested group store the user groups given in the param.
        /// </summary>
        /// <param name="sUserLoginName">Login for the user being analyzed</param>
        /// <param name="listUserGroups">groups needing analysis</param>
        /// <param name="sSiteUrl">url of the root web for the site collection being evaluated</param>
        /// <returns>xml for a list of SpSecGroups</returns>
        [WebMethod]
        public string GetSharePointGroupsForUser(string sUserLoginName, string[] listUserGroups, string sSiteUrl )
        {
            SpSecGroups _Groups = new SpSecGroups();
            // dictionary key is group name we'll track the groups in the site collection
            Dictionary<string, SpSecGroup> gm = new Dictionary<string, SpSecGroup>(StringComparer.CurrentCultureIgnoreCase);
            // save original catch access denied value
            bool bCatchAccessDeniedException = SPSecurity.CatchAccessDeniedException;


            try
            {
                // must turn off access denied catch to extern
                SPSecurity.CatchAccessDeniedException = false;

                ActiveDirectoryHelper _ActiveDirectoryHelper = new ActiveDirectoryHelper();

                LoggingWs.LogIdentity("GetSharePointGroupsForUser");

                Dictionary<string, GroupInfo> win = new Dictionary<string, GroupInfo>(StringComparer.CurrentCultureIgnoreCase);

                // Use a dictionary to prevent group duplication
                Dictionary<string, string> GroupsForUser = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);

                foreach (string s in listUserGroups)
                {
                    GroupsForUser.Add(s, string.Empty);
                }

                using (SPSite spSite = new SPSite(sSiteUrl))
                using (SPWeb sPWeb = spSite.OpenWeb())
                {                                         
                    foreach(SPGroup p in sPWeb.SiteGroups)
                    {
                        LoggingWs.LogInfo("\r\n\r\n********** BEGIN {0}****", p.Name);

                        // go over all SPusers in the group to see if the group is directly or indirectly referenced
                        foreach (SPUser us in p.Users)
                        {
                            if (us.LoginName == null)
                            {
                                LoggingWs.LogInfo("Null login name found in group {0}", p.Name);
                            }
                            else if ( GroupsForUser.ContainsKey( us.LoginName ) )
                            {
                                LoggingWs.LogInfo("Found a group that matches {0}", us.LoginName );

                                // this is the indirect case, the login andname would be equal only in the direct case
                                if (!gm.ContainsKey(p.Name))
                                {
                                    SpSecGroup g = new SpSecGroup();
                                    g.LoginName = p.Name;
                                    g.IsSpGroup = true;
                                    g.ParentGroups = new List<string>();
                                    g.ParentGroups.Add( us.LoginName );
                                    LoggingWs.LogInfo("  Adding new SP group {0} for user {1}. Matching group in SP group was {2}",
                                        p.Name, 
                                        sUserLoginName,
                                        us.LoginName );
                                   
                                    gm.Add(p.Name, g);
                                }
                                else
                                {
                                    // adding a nested group to an existing collection
                                    SpSecGroup g = gm[p.Name];
                                    g.ParentGroups.Add(us.LoginName);
                                    LoggingWs.LogInfo("  Adding parent group {0} to SPGroup {1} for user {2}",
                                        us.LoginName, p.Name, sUserLoginName);
                                }
                            }
                            else
                            {
                                LoggingWs.LogInfo("  Comparing exact match for SPGroup evaluation ->{0}<- and ->{1}<-", us.LoginName.ToLower(), sUserLoginName.ToLower());
                                if (us.LoginName.ToLower() == sUserLoginName.ToLower())
                                {
                                    // the direct case, the user is directly referenced by an SPGroup
                                    if (!gm.ContainsKey(p.Name))
                                    {
                                        SpSecGroup g = new SpSecGroup();
                                        g.LoginName = p.Name;
                                        g.DirectMember = true;
                                        g.IsSpGroup = true;
                                        g.ParentGroups = new List<string>();                                            
                                        LoggingWs.LogInfo("  Adding SPGroup {0} to {1} due to user's direct membership in this SPGroup",
                                            p.Name, sUserLoginName );
                                        gm.Add(p.Name, g);
                                    }
                                    else
                                    {
                                        // adding a direct membership to an existing collection
                                        SpSecGroup g = gm[p.Name];
                                        g.DirectMember = true;
                                        LoggingWs.LogInfo("  Setting SPGroup {0} as direct member for {1}",
                                             p.Name, sUserLoginName );
                                    }

                                }
                            }

                            LoggingWs.LogInfo("G:{0,-20} U:{1}", p.Name, us.LoginName);
                        }

                        if (!gm.ContainsKey(p.Name))
                        {
                            SpSecGroup g = new SpSecGroup();
                            g.LoginName = p.Name;
                            g.DirectMember = false;
                            g.IsSpGroup = true;
                            g.ParentGroups = new List<string>();                                            
                            g.IsMember = false;
                            gm.Add(p.Name, g);
                            LoggingWs.LogInfo("  Adding SPGroup {0} to list as a a group that {1} is not a member of.", p.Name, sUserLoginName );

                        }

                        LoggingWs.LogInfo("********** END****\r\n\r\n");
                    }

                    LoggingWs.LogInfo("Adding {0} groups to return list", gm.Count);

                    foreach (SpSecGroup g in gm.Values)
                    {
                        _Groups.Groups.Add(g);
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingWs.LogInfo(" Exception in GetSharePointGroupsForUser {0}", exc.ToString() );
                _Groups.Success = false;
                _Groups.ErrorMessage = exc.Message;
                _Groups.ErrorFull = exc.ToString();
            }
            finally
            {
                // Reset original catch access denied value
                SPSecurity.CatchAccessDeniedException = bCatchAccessDeniedException;
            }

            return CollectionToXml(_Groups);
        }


        /// <summary>
        /// Gets a collection of Windows groups referenced by the site collection and gives information as
        /// to whether or not the group being reference is an FDLG
        /// </summary>
        /// <param name="sSiteUrl">Site collection URL to evaluate</param>
        /// <returns>A SpSecGroups collection.</returns>
        [WebMethod]
        public string GetWindowsGroupsInSharePointGroupsAndWebAppPolicy(string sSiteUrl)
        {
            SpSecGroups _Groups = new SpSecGroups();
            // save original catch access denied value
            bool bCatchAccessDeniedException = SPSecurity.CatchAccessDeniedException;

            try
            {
                LoggingWs.LogIdentity("GetWindowsGroupsInSharePointGroupsAndWebAppPolicy");

                // must turn off access denied catch to extern
                SPSecurity.CatchAccessDeniedException = false;
                                
                Dictionary<string, SpSecGroup> GroupsRefd = new Dictionary<string, SpSecGroup>(StringComparer.CurrentCultureIgnoreCase);
                                
                GetSpGroupRefdForeignDomainGroups(sSiteUrl, GroupsRefd);
                GetWebAppPolRefdForeignDomainGroups(sSiteUrl, GroupsRefd);
      
                LoggingWs.LogInfo("Adding {0} groups to return list", GroupsRefd.Count);      

                foreach (SpSecGroup g in GroupsRefd.Values)
                {
                    _Groups.Groups.Add(g);
                }
            }
            catch (Exception exc)
            {
                LoggingWs.LogInfo(" Exception in GetWindowsGroupsInSharePointGroupsAndWebAppPolicy {0}", exc.ToString());
                _Groups.Success = false;
                _Groups.ErrorMessage = exc.Message;
                _Groups.ErrorFull = exc.ToString();
            }
            finally
            {
                // Reset original catch access denied value
                SPSecurity.CatchAccessDeniedException = bCatchAccessDeniedException;
            }

            return CollectionToXml(_Groups);
        }

        /// <summary>
        /// This method updates the list of foreign domain groups that are 
        /// referenced by the site collection.
        /// </summary>
        /// <param name="sSiteUrl"></param>
        /// <param name="GroupsRefd"></param>
        private void GetWebAppPolRefdForeignDomainGroups(string sSiteUrl, Dictionary<string, SpSecGroup> GroupsRefd)
        {
            try
            {
                LoggingWs.LogInfo("GetWebAppPolRefdForeignDomainGroups params: {0}", sSiteUrl);

                using (SPSite site = new SPSite(sSiteUrl))
                {
                    using (SPWeb sPWeb = site.OpenWeb())
                    {

                        foreach (SPPolicy sp in site.WebApplication.Policies)
                        {
                            LoggingWs.LogInfo("GetWebAppPolRefdForeignDomainGroups policy  {0}", sp.DisplayName);

                            if (sp.UserName == null)
                            {
                                LoggingWs.LogInfo("GetWebAppPolRefdForeignDomainGroups Null login name found {0}", sp.DisplayName);
                            }
                            else
                            {
                                SPPrincipalInfo pri = null;

                                if(GetPrincipalFromLogin( sPWeb, sp.UserName, out pri ) )
                                {
                                    if (pri.PrincipalType == SPPrincipalType.SecurityGroup)
                                    {
                                        // found a web application policy that is a windows group.                                    
                                        LoggingWs.LogInfo("Found a W.A.P. assignment that is a Wingroup: {0} -- {1}", sp.UserName, sp.DisplayName );
                                        if (!GroupsRefd.ContainsKey(sp.UserName))
                                        {
                                            SpSecGroup g = new SpSecGroup();
                                            g.LoginName = sp.UserName;
                                            GroupsRefd.Add(sp.UserName, g);
                                        }
                                    }
                                }
                            }

                            LoggingWs.LogInfo("GetWebAppPolRefdForeignDomainGroups G:{0,-20} U:{1}", sp.DisplayName, sp.UserName);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred in GetWebAppPolRefdForeignDomainGroups: {0}", exc);
            }
        }

        /// <summary>
        /// This method updates the list of foreign domain groups that are 
        /// referenced by the site collection. It is provided the site collection's URL, an array
        /// of windows groups in the DOM\Group format to evaluate.
        /// </summary>
        /// <param name="sSiteUrl">URL of site collection to evaluate</param>
        /// <param name="GroupsRefd">Current list of groups referenced</param>
        private static void GetSpGroupRefdForeignDomainGroups(string sSiteUrl, Dictionary<string, SpSecGroup> GroupsRefd)
        {
            try
            {
                LoggingWs.LogInfo("GetSpGroupRefdForeignDomainGroups params: {0}", sSiteUrl);
                
                using (SPWeb sPWeb = new SPSite(sSiteUrl).OpenWeb())
                {

                    foreach (SPGroup p in sPWeb.SiteGroups)
                    {
                        LoggingWs.LogInfo("\r\n\r\n********** GetSpGroupRefdForeignDomainGroups BEGIN {0}****", p.Name);

                        foreach (SPUser us in p.Users)
                        {
                            if (us.LoginName == null)
                            {
                                LoggingWs.LogInfo("Null login name found {0}", p.Name); 
                            }
                            else
                            {
                                RoleAssignmentType type = RoleAssignmentType.SharePointGroup;

                                GetLoginName(sPWeb, us, out type);

                                if (type == RoleAssignmentType.WindowsGroup || type == RoleAssignmentType.WindowsGroupNA)
                                {
                                    // found an assignment that is a windows group.
                                    LoggingWs.LogInfo("Found an assignment in SPG:{1} that is a Wingroup: {0}", us.LoginName, p.Name );
                                    if (!GroupsRefd.ContainsKey(us.LoginName))
                                    {
                                        SpSecGroup g = new SpSecGroup();
                                        g.LoginName = us.LoginName;
                                        GroupsRefd.Add(us.LoginName, g);
                                    }
                                }
                            }

                            LoggingWs.LogInfo("G:{0,-20} U:{1}", p.Name, us.LoginName);
                        }

                        LoggingWs.LogInfo("********** END****\r\n\r\n");

                    }
                  
                }
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred in GetSpGroupRefdForeignDomainGroups: {0}", exc);
            }
        }

        /// <summary>
        /// Gets the role definitions in use for a site as a collection of SpSecRoleDefinition.
        /// These definitions include the role definition name, the description, and the 
        /// permissions that they grant.
        /// </summary>
        /// <param name="sSiteUrl">Url of site collection being evaluated</param>
        /// <returns>XML of all role definitions for site.</returns>
        [WebMethod]
        public string GetSharePointRoleDefsForSite(string sSiteUrl)
        {
            SpSecRoleDefinitions _RoleDefinitions = new SpSecRoleDefinitions();
            // save original catch access denied value
            bool bCatchAccessDeniedException = SPSecurity.CatchAccessDeniedException;

            try
            {
                // must turn off access denied catch to extern
                SPSecurity.CatchAccessDeniedException = false;

                LoggingWs.LogIdentity("GetSharePointRoleDefsForSite");
                
                using (SPWeb sPWeb = new SPSite(sSiteUrl).OpenWeb() )
                {

                    LoggingWs.LogInfo("The subsite is {0}", sPWeb.Title );

                    string SpGuid = sPWeb.ID.ToString();

                    _RoleDefinitions.Unique = sPWeb.HasUniqueRoleDefinitions;

                    foreach (SPRoleDefinition rd in sPWeb.RoleDefinitions)
                    {
                        LoggingWs.LogInfo("Adding role def {0}", rd.Name);
                        SpSecRoleDefinition _RoleDefinition = new SpSecRoleDefinition();
                        _RoleDefinition.Name = rd.Name;
                        _RoleDefinition.Id= rd.Id.ToString();
                        _RoleDefinition.BasePermissions.Value = (ulong)rd.BasePermissions;
                        _RoleDefinition.RoleType = rd.Type.ToString();
                        
                        if (rd.Description != null)
                        {
                            _RoleDefinition.Description = rd.Description;
                        }

                        _RoleDefinitions.RoleDefinitions.Add(_RoleDefinition);
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingWs.LogInfo(" Exception in GetSharePointRoleDefsForSite {0}", exc.ToString());
                _RoleDefinitions.Success = false;
                _RoleDefinitions.ErrorMessage = exc.Message;
                _RoleDefinitions.ErrorFull = exc.ToString();
            }
            finally
            {
                // Reset original catch access denied value
                SPSecurity.CatchAccessDeniedException = bCatchAccessDeniedException;
            }

            return CollectionToXml(_RoleDefinitions);
        }

        /// <summary>
        /// This function pulls the list of web application policy levels for a site as
        /// a SpSecPolicyRoles object.
        /// </summary>
        /// <param name="sSiteUrl">Site collection URL to evaluate</param>
        /// <returns>SpSecPolicyRoles object containing all the web application policy levels for a site</returns>
        [WebMethod]
        public string GetSharePointWebAppPolicyLevels(string sSiteUrl)
        {
            SpSecPolicyRoles _PolicyLevels = new SpSecPolicyRoles();
            // save original catch access denied value
            bool bCatchAccessDeniedException = SPSecurity.CatchAccessDeniedException;
            
            try
            {
                // must turn off access denied catch to extern
                SPSecurity.CatchAccessDeniedException = false;

                LoggingWs.LogIdentity("GetSharePointWebAppPolicyLevels");

                using (SPSite site = new SPSite(sSiteUrl))
                {
                    foreach (SPPolicyRole rd in site.WebApplication.PolicyRoles )
                    {
                        LoggingWs.LogInfo("Adding policy role def {0}", rd.Name);
                        SpSecPolicyRole _PolicyLevel = new SpSecPolicyRole();
                        _PolicyLevel.Name = rd.Name;
                        LoggingWs.LogInfo("Deny Mask is {0}", rd.DenyRightsMask.ToString() );
                        _PolicyLevel.DenyMask.Value = (ulong)rd.DenyRightsMask;
                        _PolicyLevel.GrantMask.Value = (ulong)rd.GrantRightsMask;
                        LoggingWs.LogInfo("Grant Mask is {0}", rd.GrantRightsMask.ToString());
                        _PolicyLevel.RoleType = rd.Type.ToString();
                        _PolicyLevel.IsSiteAdmin = rd.IsSiteAdmin;
                        _PolicyLevel.IsSiteAuditor = rd.IsSiteAuditor;
                        _PolicyLevel.Id = rd.Id.ToString();
                        
                        if (rd.Description != null)
                        {
                            _PolicyLevel.Description = rd.Description;
                        }

                        _PolicyLevels.PolicyRoles.Add(_PolicyLevel);
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingWs.LogInfo(" Exception in GetSharePointWebAppPolicyLevels {0}", exc.ToString());
                _PolicyLevels.Success = false;
                _PolicyLevels.ErrorMessage = exc.Message;
                _PolicyLevels.ErrorFull = exc.ToString();
            }
            finally
            {
                // Reset original catch access denied value
                SPSecurity.CatchAccessDeniedException = bCatchAccessDeniedException;
            }

            return CollectionToXml(_PolicyLevels);
        }

        /// <summary>
        /// This function get all web application policies and zone policies as an instance of the
        /// SpSecPolicies object.
        /// </summary>
        /// <param name="sSiteUrl">Site collection URL to evaluate</param>
        /// <returns>An instance of the SpSecPolicies object containing all web application and zone policies for the
        /// supplied site collection</returns>
        [WebMethod]
        public string GetSharePointWebAppPolicies(string sSiteUrl)
        {
            SpSecPolicies pols = new SpSecPolicies();
            // save original catch access denied value
            bool bCatchAccessDeniedException = SPSecurity.CatchAccessDeniedException;
            
            try
            {
                // must turn off access denied catch to extern
                SPSecurity.CatchAccessDeniedException = false;

                LoggingWs.LogIdentity("GetSharePointWebAppPolicies");

                using (SPSite site = new SPSite(sSiteUrl))
                {

                    // Examine the policies
                    foreach (SPPolicy sp in site.WebApplication.Policies)
                    {
                        LoggingWs.LogInfo("Adding policy  {0}", sp.DisplayName);

                        SpSecPolicy spol = new SpSecPolicy();
                        spol.DisplayName = sp.DisplayName;
                        spol.UserName = sp.UserName;
                        spol.IsSystemUser = sp.IsSystemUser;
                        spol.IsWebAppPolicy = true;
                        spol.Zone = SpSecUrlZone.AllZones;

                        foreach (SPPolicyRole psr in sp.PolicyRoleBindings )
                        {
                            spol.PolicyRoleBindings.Add(psr.Id.ToString());
                        }

                        pols.Policies.Add(spol);
                    }

                    // Examine the zone policies
                    SPUrlZone[] zones = new SPUrlZone[] { SPUrlZone.Default, SPUrlZone.Custom, SPUrlZone.Extranet, SPUrlZone.Internet, SPUrlZone.Intranet };

                    foreach (SPUrlZone z in zones)
                    {
                        foreach (SPPolicy sp in site.WebApplication.ZonePolicies(z)) 
                        {
                            LoggingWs.LogInfo("Adding policy  {0}", sp.DisplayName);

                            SpSecPolicy spol = new SpSecPolicy();
                            spol.DisplayName = sp.DisplayName;
                            spol.UserName = sp.UserName;
                            spol.IsSystemUser = sp.IsSystemUser;
                            spol.IsWebAppPolicy = false;
                            spol.Zone = (SpSecUrlZone)z;

                            foreach (SPPolicyRole psr in sp.PolicyRoleBindings)
                            {
                                spol.PolicyRoleBindings.Add(psr.Id.ToString());
                            }

                            pols.Policies.Add(spol);
                        }
                    }

                }
            }
            catch (Exception exc)
            {
                LoggingWs.LogInfo(" Exception in GetSharePointWebAppPolicies {0}", exc.ToString());
                pols.Success = false;
                pols.ErrorMessage = exc.Message;
                pols.ErrorFull = exc.ToString();
            }
            finally
            {
                // Reset original catch access denied value
                SPSecurity.CatchAccessDeniedException = bCatchAccessDeniedException;
            }

            return CollectionToXml(pols);
        }

        /// <summary>
        /// This function gets all the site collection administrators for a site collection.
        /// </summary>
        /// <param name="sSiteUrl">Site collection URL to evaluate</param>
        /// <returns>An instance of the SpSecSiteAdministrators object serialized containing a list of site collection administrators for specified site collection</returns>
        [WebMethod]
        public string GetSharePointSiteCollectionAdministrators(string sSiteUrl)
        {

            SpSecSiteAdministrators _Administrators = new SpSecSiteAdministrators();
            // save original catch access denied value
            bool bCatchAccessDeniedException = SPSecurity.CatchAccessDeniedException;

            try
            {
                // must turn off access denied catch to extern
                SPSecurity.CatchAccessDeniedException = false;

                LoggingWs.LogIdentity("GetSiteCollectionAdministrators");


                using (SPSite site = new SPSite(sSiteUrl))
                {
                    using (SPWeb sPWeb = site.RootWeb)
                    {
                        LoggingWs.LogInfo("SpSite ID is {0}, RootWeb is {1}", site.ID.ToString(), sPWeb.ID.ToString() );
                        foreach (SPUser us in sPWeb.SiteAdministrators)
                        {
                            LoggingWs.LogInfo("Adding site coll admin {0} for site collection {1}", us.LoginName, sPWeb.ID.ToString() );
                            _Administrators.SiteCollAdmins.Add(us.LoginName);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingWs.LogInfo(" Exception in GetSharePointSiteCollectionAdministrators {0}", exc.ToString());
                _Administrators.Success = false;
                _Administrators.ErrorMessage = exc.Message;
                _Administrators.ErrorFull = exc.ToString();
            }
            finally
            {
                // Reset original catch access denied value
                SPSecurity.CatchAccessDeniedException = bCatchAccessDeniedException;
            }

            return CollectionToXml(_Administrators);
        }

        /// <summary>
        /// This function returns an instance of a SpSecRoleAssignments object serialized into XML.
        /// The SpSecRoleAssignments object contains a set of user and group role assignments
        /// for the supplied parameter url. The URL supplied is for a sub webs only. Supplying a
        /// site collection URL will result in inaccurate or no information being returned.
        /// </summary>
        /// <param name="sSubsiteUrl">Subweb URL to evaluate</param>
        /// <returns>An instance of the SpSecRoleAssignments object serialized containing a list of role assignments for subweb</returns>
        [WebMethod]
        public string GetSharePointSubsiteRoleAssignments(string sSubsiteUrl)
        {
            SpSecRoleAssignments _RoleAssignments = new SpSecRoleAssignments();
            // save original catch access denied value
            bool bCatchAccessDeniedException = SPSecurity.CatchAccessDeniedException;
            
            try
            {
                // must turn off access denied catch to extern
                SPSecurity.CatchAccessDeniedException = false;

                LoggingWs.LogIdentity("GetSharePointSubsiteRoleAssignments");

                using (SPSite spSite = new SPSite(sSubsiteUrl))
                using (SPWeb sPWeb = spSite.OpenWeb())
                {

                    LoggingWs.LogInfo("The subsite is {0}", sPWeb.Title);

                    GetISecurableRoleAssignments(_RoleAssignments, sPWeb, sPWeb);
                    _RoleAssignments.Title = sPWeb.Title;
                    _RoleAssignments.Id = sPWeb.ID.ToString();
                    // This is the parent web guid for this web, BUT it's not so easy to get
                    // at that value here. We have to store the parent web ID so that we can look up the
                    // foreign key ID of that web in the target database. 
                    _RoleAssignments.ParentWebSpGuid = sPWeb.ID.ToString();
                    _RoleAssignments.ParentURL = GetParentUrl(sPWeb);
                    _RoleAssignments.Url = sPWeb.Url;
                    _RoleAssignments.Creator = GetAuthorSafe(sPWeb);


                    LoggingWs.LogInfo("Added ParentWebSpGuid for subweb {0} as {1}",
                        _RoleAssignments.Title, _RoleAssignments.Id);
                }
            }
            catch (Exception exc)
            {
                LoggingWs.LogInfo(" Exception in GetSharePointSubsiteRoleAssignments {0}", exc.ToString());
                _RoleAssignments.Success = false;
                _RoleAssignments.ErrorMessage = exc.Message;
                _RoleAssignments.ErrorFull = exc.ToString();
            }
            finally
            {
                // Reset original catch access denied value
                SPSecurity.CatchAccessDeniedException = bCatchAccessDeniedException;
            }

            return CollectionToXml(_RoleAssignments);
        }

        /// <summary>
        /// Determines the parent URL for a subweb. Root webs have no parent and
        /// return an empty string.
        /// </summary>
        /// <param name="_SPWeb"> The subweb to analyze.</param>
        /// <returns>The string containing the parent's URL.</returns>
        private string GetParentUrl(SPWeb _SPWeb)
        {
            string sParentUrl = string.Empty;
            try
            {
                LoggingWs.LogInfo("GetParentUrl: {0}", _SPWeb.Title);

                if (!_SPWeb.IsRootWeb)
                {
                    sParentUrl = _SPWeb.ParentWeb.Url; 
                }

                LoggingWs.LogInfo("GetParentUrl returning {0}", sParentUrl);

            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred in GetParentUrl: {0}", exc);
            }

            return sParentUrl;
        }

        /// <summary>
        /// Checks if a given RoleAssignment is a foreign domain local group. This method is provided
        /// the RoleAssignment as an SpSecRoleAssignment with type set in order for it to be processed.
        /// The type is changed on the object prior to returning it in the affirmative case.
        /// </summary>
        /// <param name="ra">SpSecRoleAssignment which is to be checked</param>
        private static void CheckIsForeignDomainLocalGroup(SpSecRoleAssignment ra)
        {
            if (ra.Type == RoleAssignmentType.WindowsGroup)
            {
                bool bIsFDLG = false;
                string sPrincipalCommonName = string.Empty;

                ResolveGroupNameAndFDLGStatus( ra.Member, out sPrincipalCommonName, out bIsFDLG );

                if (bIsFDLG)
                {
                    ra.Type = RoleAssignmentType.WindowsGroupNA;
                }

                ra.PrincipalCommonName = sPrincipalCommonName;
                LoggingWs.LogInfo("CheckIsForeignDomainLocalGroup completed, {0} ({2}) => {1}",
                    ra.Member, bIsFDLG, sPrincipalCommonName);

            }
        }

        /// <summary>
        /// Does the work of determining whether or not a given group is part of the AD directory being evaluated.
        /// The method requires a <paramref name="sGroupSam"/> parameter that is the SAM account name of the group being evaluated.
        /// The method sets two out parameters, the <paramref name="bIsFDLG"/> bool is set to true in the affirmative case, along with the 
        /// <paramref name="sGroupCN"/> parameter. The group CN parameter returns the group's common name. 
        /// By default the actual SAM account is placed in the group CN field, in the negative cases. 
        /// </summary>
        /// <param name="sGroupSam">SAM account of group in DOM\GROUP format</param>
        /// <param name="sGroupCN">Out param: Common name of group</param>
        /// <param name="bIsFDLG">Out param: Whether or not the group is a FDLG</param>
        public static void ResolveGroupNameAndFDLGStatus(string sGroupSam, out string sGroupCN, out bool bIsFDLG)
        {
            string sIsFDLGCacheKey = string.Format("IsFDLG_{0}", sGroupSam);
            string sGroupNameCacheKey = string.Format("GroupName_{0}", sGroupSam );

            sGroupCN = sGroupSam;
            bIsFDLG = false;
            
            try
            {
                LoggingWs.LogInfo("ResolveGroupName: {0}", sGroupSam);

                if ((HttpRuntime.Cache.Get(sIsFDLGCacheKey) != null) &&
                    (HttpRuntime.Cache.Get(sGroupNameCacheKey) != null ) )
                {
                    LoggingWs.LogInfo("ResolveGroupName - Using cached FDLG information for {0}", sGroupSam);
                    bIsFDLG = (bool)HttpRuntime.Cache.Get(sIsFDLGCacheKey);
                    sGroupCN = (string)HttpRuntime.Cache.Get(sGroupNameCacheKey);
                    LoggingWs.LogInfo("ResolveGroupName retr. cached values {0} CN:{1} ISFDLG:{2}", sGroupSam, sGroupCN, bIsFDLG );
                }
                else
                {

                    LoggingWs.LogInfo("ResolveGroupName - No cached information for {0}, going to Active Directory", sGroupSam);

                    bool bFDLG = false;
                    string sGroupCN_FOR_ANONYMOUS_METHOD = string.Empty;
                    SPSecurity.RunWithElevatedPrivileges(delegate()
                    {
                        LoggingWs.LogIdentity("ResolveGroupName - elevated");
                        ActiveDirectoryHelper h = new ActiveDirectoryHelper();
                        h.InitDomainInfo();
                        bFDLG = h.IsForeignDomainLocalGroup(sGroupSam, out sGroupCN_FOR_ANONYMOUS_METHOD);
                    });
                    bIsFDLG = bFDLG;
                    sGroupCN = sGroupCN_FOR_ANONYMOUS_METHOD;

                    LoggingWs.LogInfo("ResolveGroupName Caching results for {0} CN:{1}  ISFDLG:{2}", sGroupSam, sGroupCN, bIsFDLG.ToString() );

                    HttpRuntime.Cache.Insert(sIsFDLGCacheKey, 
                        bIsFDLG, null,
                        System.Web.Caching.Cache.NoAbsoluteExpiration,
                        new TimeSpan(0, ActiveDirectoryHelper.AD_CACHE_AGE_MINUTES, 0));
                    HttpRuntime.Cache.Insert(sGroupNameCacheKey,
                        sGroupCN, null,
                        System.Web.Caching.Cache.NoAbsoluteExpiration,
                        new TimeSpan(0, ActiveDirectoryHelper.AD_CACHE_AGE_MINUTES, 0));
                    

                    LoggingWs.LogInfo("ResolveGroupName Done caching group results for SAM:{0} CN:{1}", sGroupSam, sGroupCN );

                    if (sGroupCN.Length == 0)
                    {
                        sGroupCN = sGroupSam;
                    }

                    LoggingWs.LogInfo("ResolveGroupName completed, {0} ({1}) IsFDLG => {2}", sGroupSam, sGroupCN, bIsFDLG);
                } 
            }
            catch (Exception exc)
            {
                LoggingWs.LogError(" Exception in ResolveGroupName {0}", exc.ToString());
                ClearCachedGroupInfo(sIsFDLGCacheKey);
                ClearCachedGroupInfo(sGroupNameCacheKey);
            }
        }

        /// <summary>
        /// Checks if a given RoleAssignment is a Windows user. This method is provided
        /// the RoleAssignment as an SpSecRoleAssignment with type set in order for it to be processed.
        /// The type is changed on the object prior to returning it in the affirmative case.
        /// </summary>
        /// <param name="ra">SpSecRoleAssignment which is to be checked</param>
        private static void ResolveUserName(SpSecRoleAssignment ra)
        {            
            LoggingWs.LogInfo("ResolveUserName: {0}", ra.Member);
            string sCacheKey = string.Format("WUCN_{0}", ra.Member);

            try
            {
                string sCommonName = ra.Member;

                if (ra.Type == RoleAssignmentType.User )
                {
                    LoggingWs.LogInfo("ResolveUserName: {0}", ra.Member);
                    string[] sTemp = Regex.Split(ra.Member, @"\\");

                    // Since this is intended to only resolve windows (NetBios) login names, bailout
                    // if it's not in the correct format.
                    if (sTemp.Length != 2)
                    {
                        LoggingWs.LogError("ResolveUserName Exception - a non Windows format name was passed in ==>{0}", ra.Member );
                        return;
                    }

                    if (HttpRuntime.Cache.Get(sCacheKey) != null)
                    {
                        sCommonName = (string)HttpRuntime.Cache.Get(sCacheKey);
                        LoggingWs.LogInfo("ResolveUserName retr. cached values {0} CN:{1}", ra.Member, sCommonName);
                    }
                    else
                    {
                        LoggingWs.LogInfo("ResolveUserName - No cached information for {0}, going to Active Directory", ra.Member);
                        SPSecurity.RunWithElevatedPrivileges(delegate()
                        {
                            LoggingWs.LogIdentity("ResolveUserName - elevated");
                            ActiveDirectoryHelper h = new ActiveDirectoryHelper();
                            h.InitDomainInfo();
                            h.UserResolve(ra.Member, out sCommonName );
                        });
                        
                        LoggingWs.LogInfo("ResolveUserName Caching results for {0} CN:{1}", ra.Member, sCommonName);

                        HttpRuntime.Cache.Insert(sCacheKey, sCommonName, null,
                            System.Web.Caching.Cache.NoAbsoluteExpiration,
                            new TimeSpan(0, ActiveDirectoryHelper.AD_CACHE_AGE_MINUTES, 0));
                    }

                    if (sCommonName.Length == 0)
                    {
                        sCommonName = ra.Member;
                    }

                    ra.PrincipalCommonName = sCommonName;
                }

            }
            catch (Exception exc)
            {
                LoggingWs.LogError(" Exception in ResolveUserName {0}", exc.ToString());
                ClearCachedGroupInfo(sCacheKey); 
            }
        }



        /// <summary>
        /// This method uses SharePoint API methods to determine the collection of role assignments for a securable object. It does NOT
        /// perform any resolution of said role assignments, with the exception of the identification of FDLGs.
        /// </summary>
        /// <param name="_RoleAssignments">A collection of SharePoint security assignments</param>
        /// <param name="securableObject">The securable (SharePoint object) being evaluated</param>
        /// <param name="web">The parent web of securable being evaluated.</param>
        private static void GetISecurableRoleAssignments(SpSecRoleAssignments _RoleAssignments,
                                                         ISecurableObject securableObject, SPWeb web)
        {
            
            LoggingWs.LogInfo("GetISecurableRoleAssignments");

            bool bCatchAccessDeniedException = SPSecurity.CatchAccessDeniedException;

            try
            {
                // must turn off access denied catch to extern
                SPSecurity.CatchAccessDeniedException = false;

                _RoleAssignments.Inherited = !securableObject.HasUniqueRoleAssignments;

                foreach (SPRoleAssignment _SPRoleAssignment in securableObject.RoleAssignments)
                {

                    SpSecRoleAssignment ra = new SpSecRoleAssignment();

                    // Initial type surmise -- should be a SharePoint entity
                    // or a Windows User.
                    RoleAssignmentType sType = RoleAssignmentType.SharePointGroup;
                    ra.Member = GetLoginName(web, _SPRoleAssignment.Member, out sType );
                    ra.Type = sType;
 
                    CheckIsForeignDomainLocalGroup(ra);
                    ResolveUserName(ra);

                    List<string> sBindings = new List<string>();

                    foreach (SPRoleDefinition rd in _SPRoleAssignment.RoleDefinitionBindings)
                    {
                        ra.RoleDefBindings.Add(rd.Id.ToString());
                        sBindings.Add(rd.Name);
                    }

                    ra.RoleDefBindingsString = String.Join(",", sBindings.ToArray() );
 
                    _RoleAssignments.RoleAssignments.Add(ra);
                } // end foreach loop

                _RoleAssignments.Success = true;
            }
            catch (Exception exc)
            {
                _RoleAssignments.ErrorMessage = exc.Message;
                _RoleAssignments.ErrorFull = exc.ToString();
                _RoleAssignments.Success = false;
                LoggingWs.LogError("Exception occurred GetISecurableRoleAssignments: {0}", exc);
            }
            finally
            {
                // Reset original catch access denied value
                SPSecurity.CatchAccessDeniedException = bCatchAccessDeniedException;
            }

        }// end GetISecurableRoleAssignments  

        /// <summary>
        /// Gets the SharePoint login name for a provided SharePoint principal object and web object.
        /// The method attempts to resolve the provided principal and thus requires a web object to resolve it on.
        /// The RoleAssignmentType is pulled during analysis of the member and set in the out parameter.        
        /// </summary>
        /// <param name="web">Web where the principal exists</param>
        /// <param name="principal">SharePoint principal being analyzed</param>
        /// <param name="type">Out parameter for RoleAssignment type.</param>
        /// <returns>A string containing the SharePoint login name.</returns>
        private static string GetLoginName(SPWeb web, SPPrincipal principal, out RoleAssignmentType type)
        {
            type = RoleAssignmentType.User;
            string sLogin = principal.Name;
            try
            {
                if (principal is SPUser)
                {
                    SPUser _SPUser = principal as SPUser;
                    sLogin = _SPUser.LoginName;
                    // Determine if user or foreign domain group
                    if (_SPUser.IsDomainGroup)
                    {
                        LoggingWs.LogInfo("Principal is an SPUSer domain group - {0}", principal.Name);
                        type = RoleAssignmentType.WindowsGroup;
                    }
                    else
                    {
                        type = RoleAssignmentType.User;
                    }
                }
                else if (principal is SPGroup )
                {
                    type = RoleAssignmentType.SharePointGroup;
                }
                else
                {
                    // Principals that are neither users nor groups are resolved through SPUtility.ResolvePrincipal.
                    LoggingWs.LogInfo("Principal was not SPUSer or SPGroup - attempting ResolvePrincipal: {0}", principal.Name);

                    SPPrincipalInfo _SPPrincipalInfo = SPUtility.ResolvePrincipal(web, principal.Name,
                        SPPrincipalType.All, SPPrincipalSource.All, null, false);

                    if (_SPPrincipalInfo == null)
                    {
                        LoggingWs.LogInfo("principalInfo was null for {0}", principal.Name );
                    }
                    else
                    {

                        switch (_SPPrincipalInfo.PrincipalType)
                        {
                            case SPPrincipalType.SecurityGroup:
                                type = RoleAssignmentType.WindowsGroup;
                                break;
                            case SPPrincipalType.User:
                                type = RoleAssignmentType.User;
                                break;
                            case SPPrincipalType.SharePointGroup:
                                type = RoleAssignmentType.SharePointGroup;
                                break;
                            default:
                                LoggingWs.LogError("Unexpected principal type: {0}", _SPPrincipalInfo.PrincipalType.ToString() );
                                break;
                        }
                    }
                }

                LoggingWs.LogInfo("GetLoginName for {0} is {1}, type {2}", principal.Name, sLogin, type.ToString() );
                
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred GetLoginName: {0}", exc);
            }
            
            return sLogin;
        }

        private static bool GetPrincipalFromLogin( SPWeb web, string sLoginName, out SPPrincipalInfo principalInfo)
        {
            bool bFound = false;
            principalInfo = null;
            try
            {
                principalInfo = SPUtility.ResolvePrincipal(web, sLoginName,
                        SPPrincipalType.All, SPPrincipalSource.All, null, false);

                if (principalInfo != null )
                {
                    bFound = true;
                    LoggingWs.LogInfo("GetPrincipalFromLogin for {0}, type {1}", sLoginName, principalInfo.PrincipalType.ToString());
                }
                else
                {
                    LoggingWs.LogInfo("GetPrincipalFromLogin principalInfo was null for {0}", sLoginName);
                }
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred GetPrincipalFromLogin: {0}", exc);
            }

            return bFound;
        }



        /// <summary>
        /// Gets all the role assignments for a list in the site collection. Optionally gets
        /// all the listitems and role assignments as well. This can be a time consuming operation-would
        /// obviously be better performant with an SQL Server query, but we don't have access
        /// to the SQL Farm database, and don't want to burden users with having to install any code in SQL directly.
        /// </summary>
        /// <param name="sListUrl">URL of list to evaluate</param>
        /// <param name="bRecordListItemsWithInheritedPerms">Record a list item even if it's not unique</param>
        /// <param name="bProcessListItems">Flag dictating whether or not to process anything aside from the base list</param>
        /// <param name="nMaxListItemsToProcess">Maximum # of list items to process if provided with bProcessListItems</param>
        /// <returns>XML for an SpSecListRoleAssignments object containing security assignments belonging to the list.</returns>
        [WebMethod]
        public string GetSharePointListAndListItemsRoleAssignments(string sListUrl, bool bRecordListItemsWithInheritedPerms, bool bProcessListItems, int nMaxListItemsToProcess)
        {
            SpSecListRoleAssignments _SpSecListRoleAssignments = new SpSecListRoleAssignments();
            // save original catch access denied value
            bool bCatchAccessDeniedException = SPSecurity.CatchAccessDeniedException;

            string sXml;
            try
            {
                // must turn off access denied catch to extern
                SPSecurity.CatchAccessDeniedException = false;

                LoggingWs.LogIdentity("GetSharePointListAndListItemsRoleAssignments");

                using (SPSite spSite = new SPSite(sListUrl))
                using (SPWeb sPWeb = spSite.OpenWeb())
                {

                    LoggingWs.LogInfo("The subsite is {0}", sPWeb.Title );
                    Dictionary<int, string> lookupUserID = new Dictionary<int, string>();
                    m_AuthorFieldName = string.Empty;


                    SPList _List = sPWeb.GetList(sListUrl);
                    SpSecRoleAssignments _ThisListsRoleAssignments = new SpSecRoleAssignments { Success=false };

                    _ThisListsRoleAssignments.Title = _List.Title;
                    _ThisListsRoleAssignments.Id = _List.ID.ToString();
                    _ThisListsRoleAssignments.ParentWebSpGuid = sPWeb.ID.ToString();

                    // We have to store the parent web ID so that we can look up the
                    // foreign key ID of that web in the target database. 
                    _ThisListsRoleAssignments.ParentURL = sPWeb.Url;

                    _ThisListsRoleAssignments.RootFolderUrl = _List.RootFolder.Url;
                    _ThisListsRoleAssignments.WriteSecurity = _List.WriteSecurity;
                    _ThisListsRoleAssignments.ReadSecurity = _List.ReadSecurity;
                    _ThisListsRoleAssignments.BaseType = (int)_List.BaseType;

                    _ThisListsRoleAssignments.Creator = GetAuthorSafe(_List, lookupUserID);

                    _ThisListsRoleAssignments.Url = sListUrl;
                    LoggingWs.LogInfo("Added ParentWebSpGuid for list {0} as {1}",
                        _ThisListsRoleAssignments.Title, _ThisListsRoleAssignments.ParentWebSpGuid);

                    GetISecurableRoleAssignments(_ThisListsRoleAssignments, _List, sPWeb);

                    _SpSecListRoleAssignments.ListRoleAssignments = _ThisListsRoleAssignments;


                    if (bProcessListItems)
                    {

                        List<SpSecRoleAssignments> listItemsAndRoleAss = _SpSecListRoleAssignments.ListItemRoleAssignments;  // reference the new list in the object 
                        
                        GetListFolderInformation(sPWeb, _List, _ThisListsRoleAssignments, listItemsAndRoleAss, lookupUserID);

                        nMaxListItemsToProcess += listItemsAndRoleAss.Count; 

                        foreach (SPListItem _ListItem in _List.Items)
                        {
                            if ( _ListItem.HasUniqueRoleAssignments || bRecordListItemsWithInheritedPerms )
                            {
                                SpSecRoleAssignments _ListItemRoleAssignments = new SpSecRoleAssignments();
                                _ListItemRoleAssignments.Inherited = !_ListItem.HasUniqueRoleAssignments ;
                                _ListItemRoleAssignments.Title = GetListItemCaption(_ListItem);
                                _ListItemRoleAssignments.Id = _ListItem.UniqueId.ToString();
                                _ListItemRoleAssignments.ListItemId = _ListItem.ID.ToString();

                                _ListItemRoleAssignments.ParentListId = _List.ID.ToString();
                                _ListItemRoleAssignments.ParentURL = sListUrl;
                                _ListItemRoleAssignments.ParentWebSpGuid = sPWeb.ID.ToString();

                                _ListItemRoleAssignments.Url = _ListItem.Url;
                                _ListItemRoleAssignments.Creator = GetAuthorSafe(_ListItem , lookupUserID);
                                
                                // Folder path, read/write security, and base type for propagating purposes.
                                _ListItemRoleAssignments.FolderPath = _ListItem.Url.Substring(_ThisListsRoleAssignments.RootFolderUrl.Length + 1); 
                                _ListItemRoleAssignments.ReadSecurity = _ThisListsRoleAssignments.ReadSecurity;
                                _ListItemRoleAssignments.WriteSecurity = _ThisListsRoleAssignments.WriteSecurity;
                                _ListItemRoleAssignments.BaseType = _ThisListsRoleAssignments.BaseType;

                                LoggingWs.LogInfo("Added ParentWebSpGuid for listitem {0} as {1}  FolderPath -> {2}",
                                    _ListItemRoleAssignments.Title, _ListItemRoleAssignments.ParentWebSpGuid, 
                                    _ListItemRoleAssignments.FolderPath );

                                if (!_ListItemRoleAssignments.Inherited)
                                {
                                    LoggingWs.LogInfo("The item {0} has unique perms", _ListItemRoleAssignments.Title );
                                    GetISecurableRoleAssignments(_ListItemRoleAssignments, _ListItem, sPWeb);
                                }

                                listItemsAndRoleAss.Add(_ListItemRoleAssignments);
                            }


                            if (listItemsAndRoleAss.Count >= nMaxListItemsToProcess)
                            {
                                LoggingWs.LogInfo("The maximum # of listitems {0} has been exceeded. No more items will be processed.", listItemsAndRoleAss.Count.ToString() );
                                break;
                            }


                        } // end listitem for loop
                    } // end bProcessListItems
                }
            }
            catch (Exception exc)
            {
                LoggingWs.LogInfo(" Exception in GetSharePointListAndListItemsRoleAssignments {0}", exc.ToString());
                _SpSecListRoleAssignments.Success = false;
                _SpSecListRoleAssignments.ErrorMessage = exc.Message;
                _SpSecListRoleAssignments.ErrorFull = exc.ToString();
            }
            finally
            {    
                // Reset original catch access denied value
                SPSecurity.CatchAccessDeniedException = bCatchAccessDeniedException;
            }

            LoggingWs.LogInfo("GetSharePointListAndListItemsRoleAssignments about to convert to XML" );
            sXml = CollectionToXml(_SpSecListRoleAssignments);
            LoggingWs.LogInfo("GetSharePointListAndListItemsRoleAssignments XML convert done");

            return sXml;
        }


        /// <summary>
        /// Gets the author of a SharePoint list item. The author is the person who created
        /// the list item in the first place. Usually this is the login name, but if the looked up
        /// value does not exist, it returns "(unknown)" as the login name.
        /// </summary>
        /// <param name="spListItem">SharePoint list item to analyze</param>
        /// <returns>The author of the list item or "(unknown)" if the original author has been deleted</returns>
        private string GetAuthorSafe(SPListItem spListItem, Dictionary<int, string> lookupUserID)
        {
            string sAuthor = string.Empty;

            try
            {
                if (m_AuthorFieldName.Length == 0)
                {
                    SPField _SPField = spListItem.Fields.GetFieldByInternalName("Author");
                    m_AuthorFieldName = _SPField.Title;
                }


                // this section was necessary due to some 
                // async issues that were arising when querying work within the SPUser object
                // for the SPListItem.
                string sTemp = spListItem[m_AuthorFieldName].ToString();
                int nAuthorID = Convert.ToInt32(sTemp.Substring(0, sTemp.IndexOf(";#")));

                if (lookupUserID.ContainsKey(nAuthorID))
                {
                    sAuthor = lookupUserID[nAuthorID];
                }
                else
                {
                    SPUser _SPUser = spListItem.Web.AllUsers.GetByID(nAuthorID);
                    sAuthor = _SPUser.LoginName;
                    lookupUserID.Add(nAuthorID, sAuthor);
                }
            }
            catch (Exception exc)
            {
                if (exc is SPException && exc.Message.Contains("cannot be found"))
                {
                    LoggingWs.LogInfo("GetAuthorSafe was unable to find the user ID: {0}", exc.Message );
                }
                else
                {
                    LoggingWs.LogError("Unexpected exception occurred GetAuthorSafe: {0}", exc);
                }
                sAuthor = "(unknown)";
            }

            return sAuthor;
        }

        /// <summary>
        /// Gets the author of a SharePoint list. The author is the person who created
        /// the list in the first place. Usually this is the login name, but if the looked up
        /// value does not exist, it returns "(unknown)" as the login name.
        /// </summary>
        /// <param name="spList">SharePoint list to analyze</param>
        /// <returns>The author of the list or "(unknown)" if the original author has been deleted</returns>
        private string GetAuthorSafe(SPList spList, Dictionary<int, string> lookupUserID)
        {
            string sAuthor = string.Empty;

            try
            {
                SPUser _SPUser = spList.Author;
                sAuthor = _SPUser.LoginName;
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred GetAuthorSafe: {0}", exc);
                sAuthor = "(unknown)";
            }

            return sAuthor;
        }

        /// <summary>
        /// Gets the author of a SharePoint web site collection. The author is the person who created
        /// the web in the first place. Usually this is the login name, but if the looked up
        /// value does not exist, it returns an empty string.
        /// </summary>
        /// <param name="spWeb">SharePoint web to analyze</param>
        /// <returns>The author of the web or an empty string if the original author has been deleted</returns>
        private string GetAuthorSafe(SPWeb spWeb )
        {
            string sAuthor = string.Empty;

            try
            {
                SPUser _SPUser = spWeb.Author;
                sAuthor = _SPUser.LoginName;
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred GetAuthorSafe: {0}", exc);                
                sAuthor = "";
            }

            return sAuthor;
        }

        /// <summary>
        /// Gets the folder information for a list. Used in GetSharePointListAndListItemsRoleAssignments.
        /// This function actually pulls all the folder details, security info (which can be tricky, more so than you realize)
        /// and stores it into the provided generic list of SpSecRoleAssignments.
        /// </summary>
        /// <param name="_SPWeb">SharePoint web object</param>
        /// <param name="_List">SharePoint list object</param>
        /// <param name="_thisListsRoleAssignments">SpSecRoleAssignments object belonging to the list.</param>
        /// <param name="listItemsAndRoleAss">Generic list of list items and role assignments.</param>
        /// <param name="lookupUserID">Used to lookup a user's identity based on ID instead of querying multiple times.</param>
        private void GetListFolderInformation(SPWeb _SPWeb, SPList _List, SpSecRoleAssignments _thisListsRoleAssignments,
            List<SpSecRoleAssignments> listItemsAndRoleAss, Dictionary<int, string> lookupUserID)
        {
            try
            {
                LoggingWs.LogInfo("About to get list folders information for: {0}", _List.Title);

                foreach (SPListItem _Folder in _List.Folders)
                {

                    SpSecRoleAssignments _ListItemRoleAssignments = new SpSecRoleAssignments();
                    _ListItemRoleAssignments.Inherited = !_Folder.HasUniqueRoleAssignments;
                    _ListItemRoleAssignments.Title = GetListItemCaption(_Folder);
                    _ListItemRoleAssignments.Id = _Folder.UniqueId.ToString();
                    
                    _ListItemRoleAssignments.IsFolder = true;

                    _ListItemRoleAssignments.ListItemId = _Folder.ID.ToString();
                    _ListItemRoleAssignments.ParentListId = _List.ID.ToString();                    
                    _ListItemRoleAssignments.ReadSecurity = _thisListsRoleAssignments.ReadSecurity;
                    _ListItemRoleAssignments.WriteSecurity = _thisListsRoleAssignments.WriteSecurity;
                    _ListItemRoleAssignments.BaseType = _thisListsRoleAssignments.BaseType;

                    SPFolder _SPFolder = _Folder.Folder;
                    _ListItemRoleAssignments.Url = _SPFolder.Url;

                    _ListItemRoleAssignments.Creator = GetAuthorSafe(_Folder, lookupUserID);
                    _ListItemRoleAssignments.FolderPath = _SPFolder.Url.Substring(_thisListsRoleAssignments.RootFolderUrl.Length + 1); 

                    LoggingWs.LogInfo("SPFolder listitem {0} has URL --> {1}  FolderPath -->{2}",
                           _SPFolder.Name, _SPFolder.Url, _ListItemRoleAssignments.FolderPath );


                    _ListItemRoleAssignments.ParentWebSpGuid = _SPWeb.ID.ToString();
                    // We have to store the parent web ID so that we can look up the
                    // foreign key ID of that web in the target database.                 
                    LoggingWs.LogInfo("Added ParentWebSpGuid for listitem {0} as {1}",
                        _ListItemRoleAssignments.Title, _ListItemRoleAssignments.ParentWebSpGuid);

                    GetISecurableRoleAssignments(_ListItemRoleAssignments, _Folder, _SPWeb);

                    listItemsAndRoleAss.Add(_ListItemRoleAssignments);
                }
                LoggingWs.LogInfo("Done getting list folders information for: {0}", _List.Title);
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred GetListFolderInformation: {0}", exc);
            }
        }

        private void GetListFolderForeignDomainGroups(SPWeb _SPWeb, SPList _List, SpSecListDomainGroups _ListDomainGroups, out int nFolderCount )
        {
            nFolderCount = 0;
            try
            {
                LoggingWs.LogInfo("About to get list folders foreign domain group information for: {0}", _List.Title );

                foreach (SPListItem _Folder in _List.Folders)
                {
                    SPFolder f = _Folder.Folder;
                    ForeignDomainGroupProcessISecurableObject(_SPWeb, _ListDomainGroups, _Folder);
                    nFolderCount++;
                }

                LoggingWs.LogInfo("Done getting list folders foreign domain group information for: {0}", _List.Title);
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred GetListFolderForeignDomainGroups: {0}", exc);
            }
        }


        /// <summary>
        /// Gets a caption for a list item. This is useful during the process described in GetSharePointListAndListItemsRoleAssignments
        /// as you need to be able to differentiate the item in a manner readable by humans. It's a fallback sequence test as you could
        /// have multiple list presentations that exhibit the behavior expected of one of these if elided.
        /// </summary>
        /// <param name="l">SPListItem to analyze</param>
        /// <returns></returns>
        private string GetListItemCaption(SPListItem l)
        {
            string sCaption = string.Empty;

            try
            {
                sCaption = l.ID.ToString();

                if (l.Name != null && l.Name.Length > 0)
                {
                    sCaption = l.Name;
                }
                else if (l.Title != null && l.Title.Length > 0)
                {
                    sCaption = l.Title;
                }
                else if (l.DisplayName != null && l.DisplayName.Length > 0)
                {
                    sCaption = l.DisplayName;
                }
                else if (l.Url != null && l.Url.Length > 0)
                {
                    sCaption = l.Url;
                }

            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred GetListItemCaption: {0}", exc );
            }

            return sCaption;
        }

        /// <summary>
        /// Gets SharePoint security assignments for provided sub webs and lists. This function is
        /// useful when you only need to process FDLG information and not the entire presentation of role
        /// assignments for the SharePoint objects.
        /// </summary>
        /// <param name="sSubsiteUrls">Array of SharePoint subsite URLs to evaluate</param>
        /// <param name="sListUrls">Array of SharePoint list URLs to evaluate</param>
        /// <param name="bRecordListItemsWithInheritedPerms">Flag indicating whether or not to consider a list item with inherited, versus unique
        /// role assignment information in the results.</param>
        /// <param name="bProcessListItems">Flag instructing method to normalize extraction with respect to the number of list items processed</param>
        /// <param name="nMaxListItemsToProcess">Normalizing figure for maximum # of listitems to process per list.</param>
        /// <param name="sCandidateLoginName">Initial login candidate</param>
        /// <returns></returns>
        [WebMethod]
        public string GetForeignDomainGroups(string[] sSubsiteUrls, string[] sListUrls,
            bool bRecordListItemsWithInheritedPerms, 
            bool bProcessListItems, int nMaxListItemsToProcess,
            string sCandidateLoginName )
        {
            SpSecListDomainGroups _SpSecListDomainGroups = new SpSecListDomainGroups();
            // save original catch access denied value
            bool bCatchAccessDeniedException = SPSecurity.CatchAccessDeniedException;

            string sXml;
            try
            {
                // must turn off access denied catch to extern
                SPSecurity.CatchAccessDeniedException = false;

                LoggingWs.LogIdentity("GetForeignDomainGroups");

                GetWfeDomain(); 
                m_sCandidateLogin = sCandidateLoginName;

                string sTemp = string.Empty;


                ActiveDirectoryHelper.SplitNetBiosAccount(m_sCandidateLogin,
                     out m_sCandidateDomain, out sTemp );


                foreach (string sSubsiteUrl in sSubsiteUrls)
                {
                    GetForeignDomainGroupsForSubsite(sSubsiteUrl, _SpSecListDomainGroups);
                }

                foreach (string sListUrl in sListUrls)
                {
                    GetForeignDomainGroupsForList(sListUrl, bProcessListItems, nMaxListItemsToProcess, _SpSecListDomainGroups);
                }

                int i = 1;
                foreach (string sName in _SpSecListDomainGroups.DomainGroups)
                {
                    LoggingWs.LogInfo("Foreign Domain Group #{1} ===> {0}",sName,i++); 
                }

            }
            catch (Exception exc)
            {
                LoggingWs.LogInfo(" Exception in GetForeignDomainGroups {0}", exc.ToString());
                _SpSecListDomainGroups.Success = false;
                _SpSecListDomainGroups.ErrorMessage = exc.Message;
                _SpSecListDomainGroups.ErrorFull = exc.ToString();
            }
            finally
            {   
                // Reset original catch access denied value
                SPSecurity.CatchAccessDeniedException = bCatchAccessDeniedException;
            }

            LoggingWs.LogInfo("GetForeignDomainGroups about to convert to XML");
            sXml = CollectionToXml(_SpSecListDomainGroups);
            LoggingWs.LogInfo("GetForeignDomainGroups XML convert done");

            return sXml;
        }

        private void GetWfeDomain()
        {
            try
            {
                LoggingWs.LogInfo("GetWfeDomain");

                ActiveDirectoryHelper oAdHelper = new ActiveDirectoryHelper();

                m_sWfeDomain = string.Empty;
                SPSecurity.RunWithElevatedPrivileges(delegate()
                {
                    LoggingWs.LogIdentity("GetWfeDomain - elevated");
                    SPSecurity.RunWithElevatedPrivileges(delegate() { m_sWfeDomain = oAdHelper.WfeDomain; });
                });
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred in GetWfeDomain: {0}", exc);
            }
        }

        private void GetForeignDomainGroupsForList(string sListUrl, bool bProcessListItems, int nMaxListItemsToProcess, SpSecListDomainGroups _ListDomainGroups)
        {
            try
            {
                LoggingWs.LogInfo("GetForeignDomainGroupsForList params: {0}", sListUrl);

           
                using (SPWeb sPWeb = new SPSite(sListUrl).OpenWeb())
                {
                    LoggingWs.LogInfo("The subsite is {0}", sPWeb.Title);

                    SPList _List = sPWeb.GetList(sListUrl);


                    ForeignDomainGroupProcessISecurableObject(sPWeb, _ListDomainGroups, _List);

                    if (bProcessListItems)
                    {

                        int i = 0;

                        GetListFolderForeignDomainGroups( sPWeb, _List, _ListDomainGroups, out i );
                        
                        nMaxListItemsToProcess += i;  // The list item processor is unaware of how many folders are added.

                        int j = i;

                        foreach (SPListItem _ListItem in _List.Items)
                        {
                            if (_ListItem.HasUniqueRoleAssignments)
                            {
                                ForeignDomainGroupProcessISecurableObject(sPWeb, _ListDomainGroups, _ListItem);
                            }


                            if (j++ >= nMaxListItemsToProcess)
                            {
                                LoggingWs.LogInfo("GetForeignDomainGroupsForList The maximum # of listitems {0} has been exceeded. No more items will be processed.", j );
                                break;
                            }


                        } // end listitem for loop
                    } // end bProcessListItems
                }
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred in GetForeignDomainGroupsForList: {0}", exc);
            }
        }

        private void GetForeignDomainGroupsForSubsite(string sSubsiteUrl, SpSecListDomainGroups _ListDomainGroups)
        {
            try
            {
                LoggingWs.LogInfo("GetForeignDomainGroupsForSubsite params: {0}", sSubsiteUrl);

                using (SPWeb sPWeb = new SPSite(sSubsiteUrl).OpenWeb())
                {
                    LoggingWs.LogInfo("The subsite is {0}", sPWeb.Title);

                    ISecurableObject _Securable = sPWeb;
                    ForeignDomainGroupProcessISecurableObject(sPWeb, _ListDomainGroups, _Securable);
                }
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred in GetForeignDomainGroupsForSubsite: {0}", exc);
            }
        }

        /// <summary>
        /// This method adds to the list of foreign domain groups referenced in permissions union the referenced
        /// foreign domain groups in the provided list item. A Windows group whose NetBios domain differs from the
        /// candidate login's domain is treated as a foreign domain group.
        /// </summary>
        /// <param name="web">SharePoint web object containing securable object</param>
        /// <param name="_ListDomainGroups">Reference group being added to containing list of foreign domain groups.</param>
        /// <param name="securableObject">SharePoint securable object in question-usually a list or list item.</param>
        private void ForeignDomainGroupProcessISecurableObject(SPWeb web, SpSecListDomainGroups _ListDomainGroups, ISecurableObject securableObject)
        {
            try
            {
                foreach (SPRoleAssignment ra in securableObject.RoleAssignments)
                {
                    RoleAssignmentType type = RoleAssignmentType.SharePointGroup;
                    string sLoginName = GetLoginName(web, ra.Member, out type );

                    if (type == RoleAssignmentType.WindowsGroup || type == RoleAssignmentType.WindowsGroupNA)
                    {                   
                        // Compare the group's NetBios domain against the candidate login's domain.
                        string sDomainCompareToHere = m_sCandidateDomain;

                        string sNetBiosName = string.Empty;
                        string sGroupName = string.Empty;

                        if ( ActiveDirectoryHelper.SplitNetBiosAccount(sLoginName, out sNetBiosName, out sGroupName ) )
                        {
                            if (string.Compare(sNetBiosName, sDomainCompareToHere, true) != 0)
                            {
                                // Check if already tracked
                                if (_ListDomainGroups.DomainGroups.Find(delegate(string str) 
                                        { return str.ToLower().Equals(sLoginName.ToLower()); })
                                    == null )
                                {
                                    LoggingWs.LogInfo("Adding {0} to for. dom group list",sLoginName);
                                    _ListDomainGroups.DomainGroups.Add(sLoginName);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred in ForeignDomainGroupProcessISecurableObject: {0}", exc);
            }
        }


        /// <summary>
        /// This method enumerates the locally trusted Windows domains. This is of use in the extended site analysis engine as we need
        /// to classify user types in our collections of a given site as SharePoint Groups, Windows Groups, or users. Windows groups and user
        /// class types are distinguishable because windows domains are their own domain object in the results. While this method will give valid
        /// results usually, it is not necessarily controllable if a trust is purposefully spoofed with the specific intention of hiding where a 
        /// user or group is from. Keep in mind that there seem to be a few issues with cross-forest trusts that were observed,
        /// particularly that two forests can trust the same domain-the only way around this currently observed is that on the farm with an issue (i.e. shows up as SharePoint group
        /// rather than windows domain under cross-forest trust) the administrator must remove the trust from the .NET cache, and restart the relevant application pool. (WSS_Content)
        /// </summary>
        /// <returns>Number of domains in the trusted domain collection</returns>
        [WebMethod]
        public string NumberTrustedDomains()
        {
            GenericResult _Result = new GenericResult();

            try
            {
                LoggingWs.LogIdentity("NumberTrustedDomains");

                int nNumDomains = 0;
                SPSecurity.RunWithElevatedPrivileges(delegate()
                {
                    ActiveDirectoryHelper h = new ActiveDirectoryHelper();
                    h.InitDomainInfo();
                    nNumDomains = h.m_Domains.Count;
                    
                });


                _Result.Success = true;

                _Result.String1 = nNumDomains.ToString();  // the return value is always in String1

                LoggingWs.LogInfo("NumberTrustedDomains == {0}", nNumDomains);

            }
            catch (Exception exc)
            {
                LoggingWs.LogInfo(" Exception in NumberTrustedDomains {0}", exc.ToString());
                _Result.Success = false;
                _Result.ErrorMessage = exc.Message;
                _Result.ErrorFull = exc.ToString();
            }

            return CollectionToXml(_Result);
        }


        /// <summary>
        /// Retrieves the exploded set of windows security group members using the provided AD Helper.
        /// </summary>
        /// <param name="sGroupSamAccountName">SAM Account Name to use to narrow an entry in the directory.</param>
        /// <returns>XML for the SpSecGroupMembers object containing the exploded group information.</returns>
        [WebMethod]
        public string GetWindowsGroupMembers(string sGroupSamAccountName)
        {
            SpSecGroupMembers gm = new SpSecGroupMembers();
            try
            {

                LoggingWs.LogIdentity("GetWindowsGroupMembers");

                GetWinGroupMembersFromCacheOrLive(sGroupSamAccountName, ref gm);

                LoggingWs.LogInfo( "The return from GetWinGroupMembersFromCacheOrLive {0} has {1} members", sGroupSamAccountName, gm.GroupMembers.Count);

            }
            catch (Exception exc)
            {
                LoggingWs.LogError(" Exception in GetWindowsGroupMembers {0}", exc.ToString());
                gm.Success = false;
                gm.ErrorMessage = exc.Message;
                gm.ErrorFull = exc.ToString();
            }

            return CollectionToXml(gm);
        }

        private void GetWinGroupMembersFromCacheOrLive(string sGroupSamAccountName, ref SpSecGroupMembers gm)
        {
            string sExplodedGroupCacheKey = string.Format("Exploded.WinGroup.{0}", sGroupSamAccountName);
            try
            {
                LoggingWs.LogInfo("GetWinGroupMembersFromCacheOrLive: {0}", sGroupSamAccountName);

                if (HttpRuntime.Cache.Get(sExplodedGroupCacheKey) != null)
                {
                    LoggingWs.LogInfo("GetWindowsGroupMembers - Using cached exploded group information for {0}", sGroupSamAccountName);
                    gm = (SpSecGroupMembers)HttpRuntime.Cache.Get(sExplodedGroupCacheKey);
                }
                else
                {

                    LoggingWs.LogInfo("GetWindowsGroupMembers - No cached information for {0}, going to Active Directory", sGroupSamAccountName);


                    SpSecGroupMembers gmTemp = new SpSecGroupMembers();
                    SPSecurity.RunWithElevatedPrivileges(delegate()
                    {
                        LoggingWs.LogIdentity("GetWindowsGroupMembers - elevated");
                        ActiveDirectoryHelper h = new ActiveDirectoryHelper();
                        h.InitDomainInfo();
                        h.FindGroupMembers(gmTemp, sGroupSamAccountName);
                    });

                    gm = gmTemp;

                    gmTemp.Success = true;

                    LoggingWs.LogInfo("Caching group explode results for {0}", sGroupSamAccountName);
                    HttpRuntime.Cache.Insert(sExplodedGroupCacheKey, gmTemp, null,
                        System.Web.Caching.Cache.NoAbsoluteExpiration,
                        new TimeSpan(0, ActiveDirectoryHelper.AD_CACHE_AGE_MINUTES, 0));
                    LoggingWs.LogInfo("Done caching group explode results for {0}", sGroupSamAccountName);
                }

                LoggingWs.LogInfo("GetWindowsGroupMembers completed, {0} members", gm.GroupMembers.Count );
            }
            catch (Exception exc)
            {
                LoggingWs.LogError(" Exception in GetWinGroupMembersFromCacheOrLive {0}", exc.ToString());
                gm.Success = false;
                gm.ErrorMessage = exc.Message;
                gm.ErrorFull = exc.ToString();
                ClearCachedGroupInfo(sExplodedGroupCacheKey); 
            }
        }

        /// <summary>
        /// This method will initialize the server and security implementations required to analyze cross domain
        /// group and user references. It can be called many times without many side effects, other than that
        /// it may overwrite the comprehensive list (in memory) domain-constructed list until it is determined
        /// to be valid.
        /// </summary>
        /// <returns>A generic result containing an empty/valid, error string encoded as the first xml tag.</returns>
        [WebMethod]
        public string InitDomainInformation()
        {
            GenericResult _Result = new GenericResult();

            try
            {
                LoggingWs.LogIdentity("InitDomainInformation");

                string sErrorInfo = string.Empty;
                int nNumDomains = 0;
                SPSecurity.RunWithElevatedPrivileges(delegate()
                {
                    LoggingWs.LogIdentity("InitDomainInformation - elevated");
                    ActiveDirectoryHelper h = new ActiveDirectoryHelper();
                    h.InitDomainInfo(out sErrorInfo, out nNumDomains );                    
                });

                _Result.String1 = sErrorInfo;  
                _Result.String2 = nNumDomains.ToString();

                LoggingWs.LogInfo("InitDomainInformation completed");

            }
            catch (Exception exc)
            {
                LoggingWs.LogInfo(" Exception in InitDomainInformation {0}", exc.ToString());
                _Result.Success = false;
                _Result.ErrorMessage = exc.Message;
                _Result.ErrorFull = exc.ToString();
            }

            return CollectionToXml(_Result);
        }


        /// <summary>
        /// Gets membership information for a SharePoint group. This method uses an internal implementation function, SpGroupEnum, which, when
        /// provided with an SharePoint inherited member value (where the supplied value should be false to be inherited), it will explode AD groups if
        /// the flag is set. A cache key is created based on the parameters provided, and the group membership list is cached to
        /// be pulled from later to optimize group membership resolution. 
        /// </summary>
        /// <param name="sSpGroupName">SharePoint group name</param>
        /// <param name="sUrlOfSecuredObject">URL of SharePoint web to evaluate</param>
        /// <param name="bExpandADGroups">Flag indicating whether or not to explode other AD groups.</param>
        /// <returns>XML containing SpSecGroupMembers object</returns>
        [WebMethod]
        public string GetSharePointGroupMembers(string sSpGroupName, string sUrlOfSecuredObject, bool bExpandADGroups )
        {
            SpSecGroupMembers gm = new SpSecGroupMembers();
            string sCacheKey = string.Empty;
            try
            {
                LoggingWs.LogIdentity("GetSharePointGroupMembers");
                // the same key that SpGroupEnum caches under: {group name}.{site collection id}
                using (SPSite site = new SPSite(sUrlOfSecuredObject))
                {
                    sCacheKey = string.Format("{0}.{1}", sSpGroupName, site.ID);
                }
                if (SpGroupEnum(sSpGroupName, ref gm, sUrlOfSecuredObject, bExpandADGroups ))
                {
                    gm.Success = true;
                }

                LoggingWs.LogInfo("GetSharePointGroupMembers completed, {0} members", gm.GroupMembers.Count );

            }
            catch (Exception exc)
            {
                LoggingWs.LogInfo(" Exception in GetSharePointGroupMembers {0}", exc.ToString());
                gm.Success = false;
                gm.ErrorMessage = exc.Message;
                gm.ErrorFull = exc.ToString();
                ClearCachedGroupInfo(sCacheKey);                 
            }

            return CollectionToXml(gm);

        }

        /// <summary>
        /// This method uses SharePoint API calls to reference the collection of members in a SharePoint group in a given site. As part of this work,
        /// AD groups are explosion-capable when the flag bExpandADGroups is set. It uses some caching to increase performance and prevent it from impacting
        /// directory servers with repetitive work wherever possible. The cache key is constructed of {group name}.{site collection id}.
        /// </summary>
        /// <param name="sSpGroupName">Group name to enumerate</param>
        /// <param name="gm">[Out] SpSecGroupMembers object containing members found for group.</param>
        /// <param name="sUrlOfSecuredObject">URL to SharePoint web object where group lives</param>
        /// <param name="bExpandADGroups">Flag indicating whether or not to expand AD groups as part of the analysis</param>
        /// <returns>True when work is complete</returns>
        private bool SpGroupEnum(string sSpGroupName, ref SpSecGroupMembers gm, string sUrlOfSecuredObject, bool bExpandADGroups )
        {
            try
            {
                LoggingWs.LogInfo("SpGroupEnum: {0}  ==  {1}", sSpGroupName, sUrlOfSecuredObject);

                using (SPSite spSite = new SPSite(sUrlOfSecuredObject))
                using (SPWeb sWeb = spSite.OpenWeb())
                {

                    string sExplodedGroupCacheKey = string.Format("{0}.{1}", sSpGroupName, sWeb.Site.ID );

                    if ( bExpandADGroups && (HttpRuntime.Cache.Get(sExplodedGroupCacheKey) != null) )
                    {
                        LoggingWs.LogInfo("SpGroupEnum - Using cached exploded group information for {0}", sSpGroupName);
                        gm = (SpSecGroupMembers)HttpRuntime.Cache.Get(sExplodedGroupCacheKey);
                    }
                    else
                    {
                         LoggingWs.LogInfo("SpGroupEnum - No cached information for {0}, getting live information", sSpGroupName);

                         SPGroup sSPGroup = sWeb.SiteGroups[sSpGroupName];

                         foreach (SPUser su in sSPGroup.Users)
                         {
                             RoleAssignmentType type = RoleAssignmentType.SharePointGroup;
                             string loginName = GetLoginName(sWeb, su, out type);

                             LoggingWs.LogInfo("SpGroupEnum SPGroup:{0} Member:{1} type {2}", sSpGroupName, loginName, type.ToString());
 
                             if (type == RoleAssignmentType.WindowsGroup || type == RoleAssignmentType.WindowsGroupNA)
                             {
                                 SpSecGroupMember gm_ = new SpSecGroupMember();
                                 gm_.Login = loginName;
                                 gm_.Name = su.Name;
                                 gm_.MemberType = type; 
                                 gm_.ViaGroup = sSpGroupName;

                                  // It's important that you add the parent, not the child group here, so that
                                  // when you show the total membership list, later on you don't have to go
                                  // too many layers deeper to find the group managing the user.
                                  gm.GroupMembers.Add(gm_);
                                  if (bExpandADGroups)
                                  {
                                      bool isFDLG = false;
                                      string sGroupName = string.Empty;
                                      ResolveGroupNameAndFDLGStatus(loginName, out sGroupName, out isFDLG);
                                      gm_.Name = sGroupName; 

                                      if ( isFDLG )
                                      {
                                          LoggingWs.LogInfo("SpGroupEnum - ResolveGroupNameAndFDLGStatus - Not processing foreign (non-WFE domain) domain local group {0}, {1}", loginName, sGroupName );
                                          gm_.MemberType = RoleAssignmentType.WindowsGroupNA;    
                                          LoggingWs.LogInfo("SpGroupEnum -  The group member {0} was marked as WindowsGroupNA", gm_.Name);
                                      }
                                      else
                                      {
                                          LoggingWs.LogInfo("SpGroupEnum Group {0} is not a FDLG, exploding members now.", loginName);
                                          AppendExplodeWindowsGroup(loginName, gm);
                                      }
                                  }
                                  else
                                  {
                                      LoggingWs.LogInfo("SpGroupEnum - Not processing Windows group {0} because 'expand AD groups' option is turned off.", loginName );  
                                  }
                             }
                             else if (type == RoleAssignmentType.User)
                             {
                                 SpSecGroupMember gm_ = new SpSecGroupMember();
                                 gm_.Login = loginName;
                                 gm_.Name = su.Name;
                                 gm_.MemberType = RoleAssignmentType.User;
                                 gm_.ViaGroup = sSpGroupName; 
                                 gm.GroupMembers.Add(gm_);                                  
                             }
                             else
                             {
                                 LoggingWs.LogInfo("SpGroupEnum Unexpected roleassignment type not handled in group {0}, {1}", sSpGroupName, su.Name );
                             }
                         } // end SPGroup loop

                        if (bExpandADGroups) // only cache if it was expanded!
                        {
                            LoggingWs.LogInfo("Caching group explode results for {0}", sSpGroupName);
                            HttpRuntime.Cache.Insert(sExplodedGroupCacheKey, gm, null,
                                System.Web.Caching.Cache.NoAbsoluteExpiration,
                                new TimeSpan(0, ActiveDirectoryHelper.AD_CACHE_AGE_MINUTES, 0));
                            LoggingWs.LogInfo("Done caching group explode results for {0}", sSpGroupName);
                        }
                        
                    }
                }//end SPWeb scope
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred in SpGroupEnum: {0}", exc);
                gm.Success = false;
                gm.ErrorMessage = exc.Message;
                gm.ErrorFull = exc.ToString();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Appends the group analysis object's group members with the exploded group members from a list (Active Directory only)
        /// This function pulls windows group membership find, exploding groups, and then appends the return with the
        /// results containing the actual users in that group. This function is useful when we're trying to analyze whether
        /// or not a SPG has membership in a group that in turn has direct assignments to the site. This would
        /// result in SharePoint (SPG) group membership that is supposed to be inherited where it's not because it isn't
        /// directly assigned.
        /// </summary>
        /// <param name="sLogin"></param>
        /// <param name="gm"></param>
        private void AppendExplodeWindowsGroup(string sLogin, SpSecGroupMembers gm )
        {
            try
            {
                LoggingWs.LogInfo("AppendExplodeWindowsGroup group: {0}", sLogin );
                SpSecGroupMembers _G = new SpSecGroupMembers();
                GetWinGroupMembersFromCacheOrLive( sLogin, ref _G );

                foreach (SpSecGroupMember m in _G)
                {
                    gm.GroupMembers.Add(m);
                }

            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred in AppendExplodeWindowsGroup: {0}", exc);
            }
        }

        /// <summary>
        /// Clears the out-of-date cached group information that may or may not be useful.
        /// </summary>
        /// <param name="sExplodedGroupCacheKey"></param>
        private static void ClearCachedGroupInfo(string sExplodedGroupCacheKey)
        {
            try
            {
                LoggingWs.LogInfo("ClearCachedGroupInfo params: {0}", sExplodedGroupCacheKey);

                HttpRuntime.Cache.Remove(sExplodedGroupCacheKey);
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred in ClearCachedGroupInfo: {0}", exc);
            }
        }


        /// <summary>
        /// Gets an XML description of the database servers backing the SharePoint farm. This method
        /// is used in the application as a whole to drive decisions regarding which SQL Servers to display.
        /// </summary>
        /// <returns>XML for a string list containing SQL Server connection portions.</returns>
        [WebMethod]
        public string EnumerateSQLServerInstances()
        {
            SharePointSQLServerInstanceCollection _SharePointSQLServerInstanceCollection 
                = new SharePointSQLServerInstanceCollection();


            try
            {
                LoggingWs.LogIdentity("EnumerateSQLServerInstances");
                
                WindowsIdentity callingUser = WindowsIdentity.GetCurrent();
                string sCurrentUserName = callingUser.Name;


                bool bIsFarmAdmin = SPFarm.Local.CurrentUserIsAdministrator();

                if (!bIsFarmAdmin)
                {
                    LoggingWs.LogInfo("EnumerateSQLServerInstances - current user is not a farm administator.");
                }
                else
                {
                    LoggingWs.LogInfo("EnumerateSQLServerInstances - current user is a verified farm administator..");
                }


                SPSecurity.RunWithElevatedPrivileges(delegate()
                {
                    LoggingWs.LogIdentity("EnumerateSQLServerInstances - elevated");
                    _SharePointSQLServerInstanceCollection = GetSQLServerInstanceCollection(bIsFarmAdmin);

                    if (_SharePointSQLServerInstanceCollection.SharePointSQLServerInstances.Count == 0 && !bIsFarmAdmin)
                    {
                        _SharePointSQLServerInstanceCollection.Success = false;
                        _SharePointSQLServerInstanceCollection.ErrorMessage =
                            string.Format("No SQL Server connection information could be returned because {0} is not a farm administrator.", sCurrentUserName);
                        _SharePointSQLServerInstanceCollection.ErrorFull = _SharePointSQLServerInstanceCollection.ErrorMessage;
                    }
                });
            }
            catch (Exception exc)
            {
                _SharePointSQLServerInstanceCollection.Success = false;
                _SharePointSQLServerInstanceCollection.ErrorMessage = exc.Message;
                _SharePointSQLServerInstanceCollection.ErrorFull = exc.ToString();
            }

            return CollectionToXml(_SharePointSQLServerInstanceCollection);
        }

        /// <summary>
        /// This function resolves the database service instances of the farm and turns them into a collection.
        /// Some SharePoint object model calls return empty results when run without elevated permissions. 
        /// </summary>
        /// <returns>A collection containing details about SQL Servers used by SharePoint.</returns>
        private SharePointSQLServerInstanceCollection GetSQLServerInstanceCollection(bool bIsFarmAdministrator)
        {
            List<SharePointSQLServerInstance> _SharePointSQLServerInstances
                = new List<SharePointSQLServerInstance>();
            List<string> _SharePointSQLServerInstancesTrack
                = new List<string>();

            SPDatabaseServiceCollection _SPDatabaseServiceCollection
                = new SPDatabaseServiceCollection(SPFarm.Local);
            
            foreach (SPDatabaseService _SPDatabaseService in _SPDatabaseServiceCollection)
            {

                foreach (SPServiceInstance _SPServiceInstance in _SPDatabaseService.Instances)
                {
                    SPDatabaseServiceInstance _SPDatabaseServiceInstance = (SPDatabaseServiceInstance)_SPServiceInstance;

                    foreach (SPDatabase _SPDatabase in _SPDatabaseServiceInstance.Databases )
                    {
                        if (!_SharePointSQLServerInstancesTrack.Contains(_SPDatabaseServiceInstance.DisplayName))
                        {
                            if (!string.IsNullOrEmpty(_SPDatabase.Username) && !bIsFarmAdministrator)
                            {
                                LoggingWs.LogInfo("GetSQLServerInstanceCollection - not returning SQL auth mode info for database {0} server {1} non-farm-administrator", _SPDatabase.Name, _SPDatabase.Server);
                                continue;
                            }


                            _SharePointSQLServerInstancesTrack.Add(_SPDatabaseServiceInstance.DisplayName);
                            SharePointSQLServerInstance _SharePointSQLServerInstance
                                = new SharePointSQLServerInstance();
                            _SharePointSQLServerInstance.Name
                                = _SPDatabaseServiceInstance.DisplayName;
                            _SharePointSQLServerInstance.User = _SPDatabase.Username;
                            _SharePointSQLServerInstance.Password = _SPDatabase.Password;
                            _SharePointSQLServerInstances.Add(_SharePointSQLServerInstance);
                        }
                    }
                }
            }
            
            return new SharePointSQLServerInstanceCollection(_SharePointSQLServerInstances);
        }

        /// <summary>
        /// This function enumerates the SharePoint database names associated with a given SQL Server's instance name.
        /// </summary>
        /// <param name="sqlServerInstance">SQL Server Instance name</param>
        /// <returns>XML string containing database names</returns>
        [WebMethod]
        public string EnumerateSharePointDatabases(string sqlServerInstance)
        {
            SharePointDatabaseCollection sharePointDatabaseCollection
                = new SharePointDatabaseCollection();


            try
            {
                LoggingWs.LogIdentity("EnumerateSharePointDatabases");

                WindowsIdentity callingUser = WindowsIdentity.GetCurrent();
                string sCurrentUserName = callingUser.Name;

                bool bIsFarmAdmin = SPFarm.Local.CurrentUserIsAdministrator();

                if (!bIsFarmAdmin)
                {
                    LoggingWs.LogInfo("EnumerateSharePointDatabases - current user is not a farm administator.");
                }
                else
                {
                    LoggingWs.LogInfo("EnumerateSharePointDatabases - current user is a verified farm administator..");
                }

                SPSecurity.RunWithElevatedPrivileges(delegate()
                {
                    LoggingWs.LogIdentity("EnumerateSharePointDatabases - elevated");
                    sharePointDatabaseCollection = GetSharePointDatabaseCollection(sqlServerInstance, bIsFarmAdmin);

                    if (sharePointDatabaseCollection.SharePointDatabases.Count == 0 && !bIsFarmAdmin)
                    {
                        sharePointDatabaseCollection.Success = false;
                        sharePointDatabaseCollection.ErrorMessage =
                            string.Format("No SharePoint database information could be returned because {0} is not a farm administrator.", sCurrentUserName);
                        sharePointDatabaseCollection.ErrorFull = sharePointDatabaseCollection.ErrorMessage;
                    }
                });
            }
            catch (Exception exc)
            {
                sharePointDatabaseCollection.Success = false;
                sharePointDatabaseCollection.ErrorMessage = exc.Message;
                sharePointDatabaseCollection.ErrorFull = exc.ToString();
            }

            return CollectionToXml(sharePointDatabaseCollection);
        }

        /// <summary>
        /// This function resolves the SharePoint databases for a given SQL server instance and
        /// turns those results into a collection.
        /// </summary>
        /// <returns>A collection containing database names of SharePoint databases in the farm.</returns>
        private SharePointDatabaseCollection GetSharePointDatabaseCollection(string sqlServerInstance, bool bIsFarmAdministrator)
        {
            var sharePointDatabases = new List<SharePointDatabase>();
            var sharePointDatabasesTrack = new List<string>();

            SPDatabaseServiceCollection spDatabaseServiceCollection
                = new SPDatabaseServiceCollection(SPFarm.Local);

            foreach (SPDatabaseService spDatabaseService in spDatabaseServiceCollection)
            {

                foreach (SPServiceInstance spServiceInstance in spDatabaseService.Instances)
                {
                    var spDbInstance = (SPDatabaseServiceInstance)spServiceInstance;
                    if (string.Compare(spDbInstance.DisplayName, sqlServerInstance, true) == 0)
                    {
                        foreach (SPDatabase spDatabase in spDbInstance.Databases)
                        {
                            if (!sharePointDatabasesTrack.Contains(spDatabase.Name))
                            {
                                if (!string.IsNullOrEmpty(spDatabase.Username) && !bIsFarmAdministrator)
                                {
                                    LoggingWs.LogInfo("GetSharePointDatabaseCollection - not returning SQL auth mode info for database {0} server {1} non-farm-administrator", spDatabase.Name, spDatabase.Server);
                                    continue;
                                }


                                sharePointDatabasesTrack.Add(spDatabase.Name);
                                SharePointDatabase sharePointDatabase = new SharePointDatabase();
                                sharePointDatabase.Name = spDatabase.Name;
                                sharePointDatabases.Add(sharePointDatabase);
                            }
                        }
                    }
                }
            }

            return new SharePointDatabaseCollection(sharePointDatabases);
        }

        /// <summary>
        /// The most simple function used to test the connection with the mgmt service is the only function
        /// that an end user can also see without actually logging in to the application. So it must
        /// be robust and provide basic server side information.
        /// </summary>
        /// <returns>a string for the SharePointFarm object containg the test for success/failure</returns>
        [WebMethod]
        public string CheckConnection()
        {
            string sOutput = string.Empty;

            SharePointFarm t = new SharePointFarm();
            try
            {
                string sFarmTitle = GetFarmTitle();

                LoggingWs.LogIdentity("CheckConnection");

                t.Success = true;
                t.FarmTitle = sFarmTitle;
                t.Version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(); // this is the WS build, not the product.
                t.FarmGuid = SPFarm.Local.Id.ToString();
                t.FarmVersion = SPFarm.Local.BuildVersion.ToString(); // this is the product build version, identifier.
                t.InfoMessage = string.Format("Successfully connected to {0}.\r\nServer time is {1}.\r\nOS Version is {2}", 
                    Environment.MachineName, 
                    DateTime.Now.ToLocalTime().ToLongTimeString(), 
                    Environment.OSVersion.ToString());

                sOutput = CollectionToXml(t);

                LoggingWs.LogInfo(sOutput);

            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred CheckConnection: {0}", exc );
                t.Success = false;
                t.ErrorFull = exc.ToString();
                t.ErrorMessage = exc.Message;
                sOutput = CollectionToXml(t);
            }

            return sOutput;

        }

        /// <summary>
        /// This function gets the management web service version..
        /// </summary>
        /// <returns>string containing version</returns>
        [WebMethod]
        public string GetMgmtServiceVersion()
        {
            string sVersion = string.Empty;
            try
            {
                LoggingWs.LogIdentity("GetMgmtServiceVersion");
               
                // this is the WS build version, not the product one.
                sVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                LoggingWs.LogInfo("The version returned is {0}", sVersion);

            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred GetMgmtServiceVersion: {0}", exc);
            }

            return sVersion;
        }

        public const string MIN_CLIENT_VERSION = "1.10.143";

        /// <summary>
        /// This function gets the min WS version required by the clients
        /// </summary>
        /// <returns>string containing min version</returns>
        [WebMethod]
        public string GetMinClientVersion()
        {            
            string sVersion = string.Empty;
            try
            {
                LoggingWs.LogIdentity("GetMinClientVersion");
               
                sVersion = MIN_CLIENT_VERSION;
                LoggingWs.LogInfo("The min client version returned is {0}", sVersion);
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred GetMinClientVersion: {0}", exc);
            }

            return sVersion;
        }

        /// <summary>
        /// This method retrieves the farm title-by name a port 80 SharePoint site is probably most accurate. As an
        /// auxiliary test to the main connectivity test, it is important that it be fast.
        /// </summary>
        /// <returns>The title of the SharePoint farm.</returns>
        public string GetFarmTitle()
        {
            string sFarmTitle = string.Empty;
            try
            {
                SharePointSiteCollection _SharePointSiteCollection = new SharePointSiteCollection();
                string sLogin = string.Empty;
                WindowsIdentity callingUser = WindowsIdentity.GetCurrent();
                sLogin = callingUser.Name;

                SPSecurity.RunWithElevatedPrivileges(delegate()
                {
                    _SharePointSiteCollection = GetSharePointSiteCollection( sLogin, false ); // false=do not security trim
                });

                foreach (SharePointSite s in _SharePointSiteCollection)
                {
                    if (s.WebAppPort == 80)
                    {
                        sFarmTitle = s.Title;
                        break;
                    }
                }                
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred GetFarmTitle: {0}", exc);
            }
            return sFarmTitle;
        }

        /// <summary>
        /// This function exports a SharePoint site collection node and sub nodes (webs, lists, list items, etc.) on the farm. It
        /// returns an object containing the status of the job request. This function starts an asynchronous process on the server
        /// that includes some data cleanup from an old export and the process to setup the new one. Additionally, the diagnostics
        /// log file for the export is managed by this function.
        /// </summary>
        /// <param name="siteUrl">Url of site collection to export</param>
        /// <param name="includeSubWebs">sub webs parameter</param>
        /// <param name="includeUserSecuity">user security parameter passed</param>
        /// <param name="cabSizeInBytes">data file size in bytes</param>
        /// <param name="fileCompression">cab file compression option</param>
        /// <returns>XML string containing result of the export request.</returns>
        [WebMethod]
        public string ExportWeb(string siteUrl, bool includeSubWebs, bool includeUserSecuity, int cabSizeInBytes, bool fileCompression)
        {
            // remove any old fils from the temp directory while we're starting a new export
            SPSecurity.RunWithElevatedPrivileges(delegate()
            {
                ExportDirectoryCleanup();
            });
            
            // save original catch access denied value
            bool bCatchAccessDeniedException = SPSecurity.CatchAccessDeniedException;
            // must turn off access denied catch to extern
            SPSecurity.CatchAccessDeniedException = false;

            ExportThreadContainer _ExportThreadContainer = new ExportThreadContainer();
            _ExportThreadContainer.CurrentIdentity = WindowsIdentity.GetCurrent();
            
            LoggingWs.LogIdentity("ExportWeb");

            _ExportThreadContainer.JobName = Guid.NewGuid();

            SPSite spSite = null;
            SPWeb web = null;
            try
            {
                spSite = new SPSite(siteUrl);
                web = spSite.OpenWeb();
                SPExportObject _SPExport = new SPExportObject(web.ID, SPDeploymentObjectType.Web, Guid.Empty, !includeSubWebs);

                SPExportSettings _SPExportSettings = new SPExportSettings
                    {
                        SiteUrl = siteUrl,
                        FileMaxSize = cabSizeInBytes,
                        FileCompression = fileCompression,
                        IncludeSecurity = (includeUserSecuity) ? SPIncludeSecurity.All : SPIncludeSecurity.None,
                        AutoGenerateDataFileName = false,
                        BaseFileName = _ExportThreadContainer.JobName + ".cmp",
                        ExportMethod = SPExportMethodType.ExportAll,
                        IncludeVersions = SPIncludeVersions.CurrentVersion,
                        ExcludeDependencies = true
                    };


                _SPExportSettings.ExportObjects.Add(_SPExport);

                SPSecurity.RunWithElevatedPrivileges(delegate()
                {
                    ExportSetOutputDirectoryPermissions(_ExportBaseFolder + _ExportThreadContainer.JobName, _ExportThreadContainer.CurrentIdentity);
                });

                _SPExportSettings.FileLocation = _ExportBaseFolder + _ExportThreadContainer.JobName;
                _SPExportSettings.LogFilePath = _SPExportSettings.FileLocation + "\\" + _ExportThreadContainer.JobName + ".log";                                
                _ExportThreadContainer.Export = new SPExport(_SPExportSettings);


                Thread newThread;
                    
                // Start the export run monitor thread
                newThread = new Thread(new ParameterizedThreadStart(ExportRunMonitor));
                newThread.Start(_ExportThreadContainer);

                ExportWebResult _ExportWebResult = new ExportWebResult();
                _ExportWebResult.Status = newThread.ThreadState.ToString();
                _ExportWebResult.JobName = _ExportThreadContainer.JobName.ToString();
                _ExportWebResult.ErrorMessage = string.Empty;

                return CollectionToXml(_ExportWebResult);

            }
            catch (Exception exc)
            {
                ExportWebResult _ExportWebResult = new ExportWebResult();
                _ExportWebResult.Status = "Error";
                _ExportWebResult.JobName = _ExportThreadContainer.JobName.ToString();
                _ExportWebResult.ErrorMessage = exc.ToString();
                return CollectionToXml(_ExportWebResult);
            }
            finally
            {
                // Reset original catch access denied value
                SPSecurity.CatchAccessDeniedException = bCatchAccessDeniedException;
                if (web != null)
                {
                    web.Dispose();
                }
                if (spSite != null)
                {
                    spSite.Dispose();
                }
            }
        }

        private void ExportSetOutputDirectoryPermissions(string sExportFileLocation, WindowsIdentity caller)
        {
            try
            {
                LoggingWs.LogIdentity("ExportSetOutputDirectoryPermissions");

                if (!Directory.Exists(sExportFileLocation))
                {
                    Directory.CreateDirectory(sExportFileLocation);
                }

                // The export thread writes the folder as the calling user, whom it impersonates
                SecurityIdentifier callerSid = caller.User;

                LoggingWs.LogInfo("Setting export folder permissions");                
                AddDirectorySecurity(sExportFileLocation, 
                    callerSid, 
                    FileSystemRights.FullControl, 
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit , 
                    PropagationFlags.None,
                    AccessControlType.Allow );

            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred ExportSetOutputDirectoryPermissions: {0}", exc);
            }
        }

        /// <summary>
        /// This method removes the inherited permissions from a directory.
        /// </summary>
        /// <param name="FileName">Directory whose permissions are being updated</param>
        public static void RemoveInheritablePermissions(string FileName)
        {
            DirectoryInfo dInfo = new DirectoryInfo(FileName);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            dSecurity.SetAccessRuleProtection(true, false);
            dInfo.SetAccessControl(dSecurity);
        }

        /// <summary>
        /// OK, this caused a lot of trouble. You really have to set it with propagation flags, or no perms are added.
        /// This method adds an access rule to a directory access control list.
        /// </summary>
        /// <param name="FileName">Directory whose permissions are being updated</param>
        /// <param name="Account">The SID for security being updated on the directory</param>
        /// <param name="Rights">The rights to be set for the provided account</param>
        /// <param name="Inheritance">Inheritance flags for directory rule setup</param>
        /// <param name="Propagation">Propagation flags for directory rule setup</param>
        /// <param name="ControlType">Control entry (i.e. allow or deny) for directory rule setup</param>
        public static void AddDirectorySecurity(string FileName, SecurityIdentifier Account, FileSystemRights Rights, 
            InheritanceFlags Inheritance, PropagationFlags Propagation, AccessControlType ControlType)
        {
            DirectoryInfo dInfo = new DirectoryInfo(FileName);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            dSecurity.AddAccessRule(new FileSystemAccessRule(Account, Rights, Inheritance, Propagation, ControlType ));
            dInfo.SetAccessControl(dSecurity);
        }


        /// <summary>
        /// This method gets the site collections in the farm. It is run elevated, with the
        /// calling user's login captured beforehand for optional security trimming.
        /// </summary>
        /// <param name="bSecurityTrim">When true, only the site collections where the calling user has
        /// permissions on at least one web are returned.
        /// </param>
        /// <returns>XML containing a SharePointSiteCollection object.</returns>
        [WebMethod]
        public string EnumerateSiteCollection(bool bSecurityTrim)
        {
            SharePointSiteCollection _SharePointSiteCollection = new SharePointSiteCollection();
            try
            {
                LoggingWs.LogIdentity("EnumerateSiteCollection - before elevation");

                // We have to grab the login before running with elevated privileges because the calling
                // user can no longer be resolved afterward
                string sLogin = string.Empty;
                WindowsIdentity callingUser = WindowsIdentity.GetCurrent();
                sLogin = callingUser.Name;


                SPSecurity.RunWithElevatedPrivileges(delegate()
                {
                    LoggingWs.LogIdentity("EnumerateSiteCollection - during elevation");
                    _SharePointSiteCollection = GetSharePointSiteCollection( sLogin, bSecurityTrim );
                });
            }
            catch (Exception exc)
            {
                _SharePointSiteCollection.Success = false;
                _SharePointSiteCollection.ErrorMessage = exc.Message;
                _SharePointSiteCollection.ErrorFull = exc.ToString();
            }



            return CollectionToXml(_SharePointSiteCollection);
        }

        /// <summary>
        /// Returns some general information about the server farm itself.
        /// </summary>
        /// <returns>XML string containing general farm information</returns>
        [WebMethod]
        public string GetFarmInformation()
        {
            GenericResult _Result = new GenericResult();

            try
            {
                LoggingWs.LogIdentity("GetFarmInformation");
                _Result.String1 = SPFarm.Local.Id.ToString();   // FarmGuid
                _Result.String2 = SPFarm.Local.BuildVersion.ToString(); // internal SharePoint build version
            }
            catch (Exception exc)
            {
                _Result.Success = false;
                _Result.ErrorMessage = exc.Message;
                _Result.ErrorFull = exc.ToString();
                return CollectionToXml(_Result);
            }

            return CollectionToXml(_Result);
        }

        /// <summary>
        /// Converts UTF8 bytes into a string.
        /// </summary>
        /// <param name="characters">Bytes to be converted</param>
        /// <returns>a string obtained from a byte array</returns>
        private string UTF8ByteArrayToString(byte[] characters)
        {
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            return encoding.GetString(characters);
        }

        /// <summary>
        /// Converts a UTF8 string into a properly formatted array of bytes.
        /// </summary>
        /// <param name="pXmlString"></param>
        /// <returns></returns>
        private static Byte[] StringToUTF8ByteArray(String pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes(pXmlString);
        }


        /// <summary>
        /// This function serializes an object into an XML string expression. It uses the XmlSerializer class
        /// and a reflection technique to specify the object type being serialize-therefore we did not need to 
        /// actually pass a type to this function.
        /// </summary>
        /// <param name="oCollection">Object being serialized</param>
        /// <returns>XML string containing the serialized form</returns>
        private string CollectionToXml(Object oCollection)
        {
            string sReturn = string.Empty;

            try
            {
                MemoryStream m = new MemoryStream();
                XmlSerializer x = new XmlSerializer(oCollection.GetType());
                XmlTextWriter textWriter = new XmlTextWriter(m, Encoding.UTF8);
                x.Serialize(textWriter, oCollection);
                m = (MemoryStream)textWriter.BaseStream;
                sReturn = UTF8ByteArrayToString(m.ToArray());


            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred CollectionToXml: {0}", exc);
                sReturn = exc.ToString();
            }

            return sReturn;
        }

        /// <summary>
        /// This function deserializes an object from an XML string expression. It uses the XmlSerializer class
        /// and a reflection technique to specify the object type being deserialize as part of the class type
        /// being used for the deserialization process.
        /// </summary>
        /// <remarks>The generic type is smart enough to output the expected type of the request.</remarks>
        /// <typeparam name="T">The expected type of the return</typeparam>
        /// <param name="xml">The xml containing serialized data</param>
        /// <param name="oOut">Output parameter</param>
        /// <returns>TRUE if the process is successful</returns>
        public static bool CollectionFromXml<T>(string xml, out T oOut)
        {
            bool bRetVal = false;
            oOut = default(T);
            try
            {

                if (xml.Length < 1024 * 4)
                {
                    Trace.WriteLine("Attempting to deserialize " + xml );
                }

                XmlSerializer x = new XmlSerializer(typeof(T));
                
                MemoryStream m = new MemoryStream(StringToUTF8ByteArray(xml));
                XmlTextWriter textWriter = new XmlTextWriter(m, Encoding.UTF8);

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;

                oOut = (T)x.Deserialize(XmlReader.Create(m, settings));
                bRetVal = true;               
            }
            catch (Exception exc)
            {
                Trace.WriteLine("Exception occurred  DeserializeObject: " + exc);
            }

            return bRetVal;
        }

        /// <summary>
        /// This function writes a status file used in the export process to let the client Management UI know the
        /// state the export web method is in. Upon a successful write, the function returns true.
        /// </summary>
        /// <param name="fileName">File name path being written</param>
        /// <param name="status">status string being written</param>
        /// <returns>true if the process is successful</returns>
        private bool WriteStatusFile(string fileName, string status)
        {
            bool bReturn = false;

            try
            {
                using (StreamWriter _StreamWriter = File.CreateText(fileName))
                {
                    _StreamWriter.WriteLine(status);
                }

                bReturn = true;
            }
            catch (Exception exc)
            {
                LoggingWs.EventLog("Exception occurred WriteStatusFile: {0}", exc);
            }

            return bReturn;
        }
        
        /// <summary>
        /// The export is a multi threaded process that takes longer than the request timeout, therefore
        /// when exporting a site, the management service starts a new thread to handle the bulk of the work.
        /// The export run monitor is the thread supervisor function that starts the real work thread as a child
        /// thread and then writes status information to a status file on the local file system. The clients
        /// can then query the web service file status file using other functions without having disturbing the
        /// export process on the server.
        /// </summary>
        /// <param name="exportThreadContainer"></param>
        private void ExportRunMonitor(object exportThreadContainer)
        {
            ExportThreadContainer _ExportThreadContainer = (ExportThreadContainer)exportThreadContainer;
            LoggingWs.LogIdentity("ExportRunMonitor");

            string sStatusFile = _ExportThreadContainer.Export.Settings.FileLocation + "\\status.txt";

            // sometimes the directory is nuked from the cleanup process
            if (!Directory.Exists(_ExportThreadContainer.Export.Settings.FileLocation ))
            {
                Directory.CreateDirectory(_ExportThreadContainer.Export.Settings.FileLocation);
            }

            _ExportThreadContainer.StatusFile = sStatusFile; 

            WriteStatusFile(sStatusFile, _ExportStarting);

            try
            {
                Thread newThread = new Thread(new ParameterizedThreadStart(ExportRun));
                newThread.Start(_ExportThreadContainer);


                while (newThread.IsAlive)
                {
                    WriteStatusFile(sStatusFile, newThread.ThreadState.ToString());
                    Thread.Sleep(5000);  // sleep for 5 seconds in monitor thread
                }


                // Upon completion, write the status file with the completion keyword.
                if (newThread.ThreadState == System.Threading.ThreadState.Stopped && _ExportThreadContainer.Error == null)
                {
                    int i = 0;
                    do
                    {
                        if (WriteStatusFile(sStatusFile, _ExportComplete))
                        {
                            break;
                        }                        
                    } while (i++ <= 20);
                }
                else
                {
                    // a failed export ends its thread too: keep the exception ExportRun reported
                    WriteStatusFile(sStatusFile, _ExportThreadContainer.Error ?? newThread.ThreadState.ToString());
                }
            }
            catch (Exception exc)
            {
                WriteStatusFile(sStatusFile, exc.ToString());
            }
        }
        
        /// <summary>
        /// This function does the actual work of performing the export using the SharePoint object model.
        /// This should really be run on a separate child thread since an export may indeed take more than
        /// 300 seconds (the web service file system file system default connection timeout)
        /// </summary>
        /// <param name="exportThreadContainer">a container containing all the necessary objects for a content export</param>
        private void ExportRun(object exportThreadContainer)
        {
            ExportThreadContainer _ExportThreadContainer = (ExportThreadContainer)exportThreadContainer;

            LoggingWs.LogIdentity("ExportRun");

            if (_ExportThreadContainer.CurrentIdentity != null)
            {
                Trace.WriteLine(string.Format("ExportRun CurrentIdentity member is {0} - Impersonating this user", _ExportThreadContainer.CurrentIdentity.Name ));
                _ExportThreadContainer.CurrentIdentity.Impersonate();
            }
            else
            {
                Trace.WriteLine("ExportRun CurrentIdentity member is null - no impersonation will be done" );
            }


            // save original catch access denied value
            bool bCatchAccessDeniedException = SPSecurity.CatchAccessDeniedException;
            // must turn off access denied catch to extern
            SPSecurity.CatchAccessDeniedException = false;

            try
            {
                _ExportThreadContainer.Export.Run();
            }
            catch (Exception exc)
            {
                Trace.WriteLine(string.Format("Exception in ExportRun: {0}", exc.ToString() ));
                _ExportThreadContainer.Error = exc.ToString();
                WriteStatusFile(_ExportThreadContainer.StatusFile, exc.ToString());
            }
            finally
            {
                // Reset original catch access denied value
                SPSecurity.CatchAccessDeniedException = bCatchAccessDeniedException;
            }
        }

        /// <summary>
        /// This function checks the status of the export job assigned the supplied job name.
        /// </summary>
        /// <param name="jobName">Job name to query</param>
        /// <returns>XML string containing status information.</returns>
        [WebMethod]
        public string ExportCheckStatus(string jobName)
        {
            ExportWebStatus _ExportWebStatus = new ExportWebStatus();

            try
            {
                using (StreamReader sr = File.OpenText(GetExportPath(jobName + "\\" + "status.txt")))
                {
                    _ExportWebStatus.Status = sr.ReadLine();
                    if (_ExportWebStatus.Status == null)
                    {
                        _ExportWebStatus.Status = _ExportJobNotFound;
                    }

                    if (_ExportWebStatus.Status == _ExportComplete)
                    {
                        string[] files = Directory.GetFiles(GetExportPath(jobName + "\\"), "*.cmp", SearchOption.TopDirectoryOnly);

                        if (files.Length > 0)
                        {
                            List<ExportDataFile> _ExportDataFiles = new List<ExportDataFile>();

                            for (int i = 0; i < files.Length; i++)
                            {
                                ExportDataFile _ExportDataFile = new ExportDataFile();
                                _ExportDataFile.FileName = Path.GetFileName(files[i]);
                                _ExportDataFiles.Add(_ExportDataFile);
                                LoggingWs.LogInfo("Adding CMP file {0}", _ExportDataFile.FileName);
                            }

                            _ExportWebStatus.ExportDataFiles = new ExportDataFileCollection(_ExportDataFiles);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingWs.EventLog("Exception checking status file. Returning Running: {0}", exc.ToString());
            }

            return CollectionToXml(_ExportWebStatus);
        }
        
        /// <summary>
        /// Resolves a path below the export base folder and makes sure it does not leave that folder.
        /// </summary>
        /// <param name="sRelativePath">Path relative to the export base folder</param>
        /// <returns>The full path inside the export base folder</returns>
        private string GetExportPath(string sRelativePath)
        {
            string sBase = Path.GetFullPath(_ExportBaseFolder);
            string sFull = Path.GetFullPath(_ExportBaseFolder + sRelativePath);

            if (!sFull.StartsWith(sBase, StringComparison.OrdinalIgnoreCase))
            {
                throw new UnauthorizedAccessException("The requested path is outside the export folder.");
            }

            return sFull;
        }

        /// <summary>
        /// This function returns the size of all data files in a zip deployment file. It literally is a
        /// directory size check in bytes.
        /// </summary>
        /// <param name="d">Directory to check</param>
        /// <returns>Size of directory contents in bytes</returns>
        public long DirSize(DirectoryInfo d)
        {
            long Size = 0;
            // Add file sizes.               
            FileInfo[] fis = d.GetFiles();
            foreach (FileInfo fi in fis)
            {
                Size += fi.Length;
            }
            // Add subdirectory sizes.
            DirectoryInfo[] dis = d.GetDirectories();
            foreach (DirectoryInfo di in dis)
            {
                Size += DirSize(di);
            }
            return Size;
        }

        /// <summary>
        /// This function returns the size of a job folder containing all CMP domain files in bytes as a string.
        /// </summary>
        /// <param name="jobName">JobName of the export folder</param>
        /// <returns>XML string containing file size</returns>
        [WebMethod]
        public string ExportFileSize(string jobName)
        {
            GenericResult _GenericResult = new GenericResult();

            try
            {

                LoggingWs.LogInfo("ExportFileSize for {0} ", jobName);

                string sPath = GetExportPath(jobName);

                LoggingWs.LogInfo("Looking for folder {0}", sPath);

                DirectoryInfo di = new DirectoryInfo(sPath);
                long lSize = DirSize(di);

                _GenericResult.String1 = System.Convert.ToString(lSize);
                _GenericResult.Success = true;

                return CollectionToXml(_GenericResult);
            }
            catch (Exception exc)
            {
                _GenericResult.Success = false;
                _GenericResult.ErrorMessage = exc.Message;
                _GenericResult.ErrorFull = exc.ToString();
            }

            return CollectionToXml(_GenericResult);
        }

        /// <summary>
        /// This function pulls a single data file in a named export job folder, reads the outupt
        /// by byte range and returns a base 64 encoded representation of those bytes using the XML
        /// serializer.
        /// </summary>
        /// <param name="jobName">Job name of export job</param>
        /// <param name="cmpFileName">data file name being used</param>
        /// <param name="byteRangeStart">Initial byte position for read</param>
        /// <param name="byteRangeEnd">Ending bytes for read</param>
        /// <returns>An XML representation of ExportWebCmpFile object.</returns>
        [WebMethod]
        public string ExportGetCmpFileByByteRange(string jobName, string cmpFileName, int byteRangeStart, int byteRangeEnd)
        {
            try
            {
                LoggingWs.LogInfo("ExportGetCmpFileByByteRange {0}  {1}  ByteStart:{2}  ByteEnd:{3}",
                    jobName, cmpFileName, byteRangeStart, byteRangeEnd);


                string sPath = GetExportPath(jobName + "\\" + cmpFileName);

                LoggingWs.LogInfo("Looking for file {0}", sPath);

                ExportWebCmpFile _ExportWebCmpFile = new ExportWebCmpFile();

                if (System.IO.File.Exists(sPath))
                {
                    _ExportWebCmpFile.ByteStart = byteRangeStart;
                    _ExportWebCmpFile.ByteEnd = byteRangeEnd;

                    using (System.IO.Stream myfile = System.IO.File.OpenRead(sPath))
                    {

                        byte[] bBuffer = new byte[_ExportWebCmpFile.ByteLength];
                        myfile.Seek(_ExportWebCmpFile.ByteStart, System.IO.SeekOrigin.Begin);
                        int _BytesRead = myfile.Read(bBuffer, 0, _ExportWebCmpFile.ByteLength);


                        if (_BytesRead != _ExportWebCmpFile.ByteLength)
                        {
                            byte[] bBufferResized = new byte[_BytesRead];

                            for (int i = 0; i < _BytesRead; i++)
                            {
                                bBufferResized[i] = bBuffer[i];
                            }

                            _ExportWebCmpFile.BytesBase64 = Convert.ToBase64String(bBufferResized);
                        }
                        else
                        {
                            _ExportWebCmpFile.BytesBase64 = Convert.ToBase64String(bBuffer);
                        }

                    }
                }
                else
                {
                    _ExportWebCmpFile.ErrorMessage = "File not found.";
                }
                return CollectionToXml(_ExportWebCmpFile);
            }
            catch (Exception exc)
            {
                ExportWebCmpFile _ExportWebCmpFile = new ExportWebCmpFile();
                _ExportWebCmpFile.ErrorMessage = exc.ToString();
                return CollectionToXml(_ExportWebCmpFile);
            }
        }


        /// <summary>
        /// This function takes a job name and deletes that content in the job folder.
        /// </summary>
        /// <param name="jobName">Job name to delete folder content from</param>
        /// <returns>XML string of result</returns>
        [WebMethod]
        public string ExportDeleteCmpFiles(string jobName)
        {            
            try
            {
                Melretro.SharePoint.WebService.Paths.SafeDeleteFolderExcept(GetExportPath(jobName), string.Empty );
                ExportDeleteCmpFilesResults _ExportDeleteCmpFilesResults = new ExportDeleteCmpFilesResults();
                _ExportDeleteCmpFilesResults.ErrorCode = "Success";
                _ExportDeleteCmpFilesResults.ErrorMessage = string.Empty;

                return CollectionToXml(_ExportDeleteCmpFilesResults);
            }
            catch (Exception exc)
            {
                ExportDeleteCmpFilesResults _ExportDeleteCmpFilesResults = new ExportDeleteCmpFilesResults();
                _ExportDeleteCmpFilesResults.ErrorCode = "Failed";
                _ExportDeleteCmpFilesResults.ErrorMessage = exc.ToString();
                return CollectionToXml(_ExportDeleteCmpFilesResults);
            }
        }

        /// <summary>
        /// Safely deletes a file ignoring exceptions.
        /// </summary>
        /// <param name="sPath">File being deleted.</param>
        private static void SafeDeleteFile(string sPath)
        {
            try
            {
                Trace.WriteLine("Safe deleting file " + sPath);
                if (File.Exists(sPath))
                {
                    File.Delete(sPath);
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLine("Exception occurred SafeDeleteFile: " + exc);
            }
        }
        
        /// <summary>
        /// This function cleans up all temporary folders made on the server to contain
        /// export data. This method will end up getting called by export web, it was 
        /// therefore divided out as discrete unit for easier readability.
        /// </summary>
        private void ExportDirectoryCleanup()
        {
            try
            {
                DateTime dtcurrent = DateTime.Now;
                LoggingWs.LogIdentity("ExportDirectoryCleanup");


                string[] tempFiles = Directory.GetFiles(_ExportBaseFolder, "*", SearchOption.TopDirectoryOnly);
                for (int i = 0; i < tempFiles.Length; i++)
                {
                    FileInfo _FileInfo = new FileInfo(tempFiles[i]);
                    TimeSpan ts = dtcurrent.Subtract(_FileInfo.CreationTime);
                    Trace.WriteLine(string.Format("Checking temp file {0}, age in hours is {1}", tempFiles[i], ts.TotalHours.ToString()));
                    if (ts.TotalHours > _FileRetention)
                    {
                        Trace.WriteLine(string.Format("Cleaning up old temp file {0}", tempFiles[i]));
                        SafeDeleteFile(tempFiles[i]);
                    }

                }

                string[] dirs = Directory.GetDirectories(_ExportBaseFolder);
                for (int i = 0; i < dirs.Length; i++)
                {
                    DirectoryInfo _dirinfo = new DirectoryInfo(dirs[i]);
                    TimeSpan ts = dtcurrent.Subtract(_dirinfo.CreationTime);
                    if (ts.TotalHours > _FileRetention)
                    {
                        Melretro.SharePoint.WebService.Paths.RecurseDeleteFolder(dirs[i], string.Empty);
                    }
                }


            }
            catch (Exception exc)
            {
                Trace.WriteLine("Exception occurred  ExportDirectoryCleanup: " + exc);
                return;
            }

        }

        /// <summary>
        /// This function retrieves the sharepoint web applications as a SharePointWebApplicationCollection.
        /// </summary>
        /// <returns>Object containing collection of all the web applications installed site</returns>
        private SharePointWebApplicationCollection GetSharePointWebApplicationCollection()
        {
            List<SharePointWebApplication> _SharePointWebApplications = new List<SharePointWebApplication>();

            SPWebServiceCollection _SPWebServiceCollection = new SPWebServiceCollection(SPFarm.Local);
            foreach (SPWebService spWebService in _SPWebServiceCollection)
            {
                foreach (SPWebApplication _SPWebApplication in spWebService.WebApplications)
                {
                    SharePointWebApplication _SharePointWebApplication = new SharePointWebApplication();
                    _SharePointWebApplication.Name = _SPWebApplication.Name;
                    _SharePointWebApplications.Add(_SharePointWebApplication);
                }
            }

            return new SharePointWebApplicationCollection(_SharePointWebApplications);
        }


        /// <summary>
        /// This function translates an SPList into a SharePointList object with details. Lists without a
        /// default view URL are left out of the results.
        /// </summary>
        /// <param name="spList">SharePoint list being analyzed</param>
        /// <param name="spWeb">SharePoint web where list resides on object</param>
        /// <param name="ListToAddTo">Reference list being returned back as output from the original SharePoint metadata collection</param>
        private void GetSharePointList(SPList spList, SPWeb spWeb, List<SharePointList> ListToAddTo)
        {
            SharePointList _SharePointList = new SharePointList();
            
            try
            {

                LoggingWs.LogInfo("  Title -->{3}\r\n  DefaultView.ServerRelative -->{1}\r\n  Xmlprops --> {1}\r\n  SpBaseType -->{2}",
               spList.PropertiesXml, spList.DefaultView.ServerRelativeUrl, spList.BaseType.ToString(), spList.Title);


                // If a default view URL is not found, the list cannot be handled correctly
                // and is left out of the collection.
                if (spList.DefaultViewUrl == null || spList.DefaultViewUrl.Length == 0)
                {
                    LoggingWs.LogInfo("Skipping list with no default view URL --> {0}", spList.Title);
                }
                else
                {
                    _SharePointList.Title = spList.Title;

                    
                    _SharePointList.ListUrl = GetListUrl(spList);

                    _SharePointList.SPWebUrl = spWeb.Url;
                    _SharePointList.ID = spList.ID.ToString();

                    _SharePointList.Hidden = spList.Hidden;
                    _SharePointList.SpBaseType = (SpListBaseType)spList.BaseType;

                    ListToAddTo.Add(_SharePointList);
                }
            }



            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred GetSharePointList: " + exc);
            }
        }

        /// <summary>
        /// Builds the full URL of a list from its default view URL.
        /// </summary>
        /// <param name="spList"></param>
        /// <returns></returns>
        private string GetListUrl(SPList spList)
        {
            string sListUrl = spList.DefaultViewUrl; // garbage value will be returned if default view is not used.

            try
            {
                string sDefaultUrl = spList.DefaultViewUrl;

                // Protect the URL checker from making out with a form view.
                int nPartsToChop = 0;


                if (sDefaultUrl.ToLower().IndexOf(".aspx") >= 0)
                {
                    // Chop some off because the page type is random.
                    nPartsToChop++;
                }
                if (sDefaultUrl.ToLower().IndexOf("/forms/") >= 0)
                {
                    // split one more off because it's a forms view.
                    nPartsToChop++;
                }


                string sListRelativeUrl = Melretro.SharePoint.WebService.StringHelper.ChopLastPathComponents(
                    sDefaultUrl, nPartsToChop);

                LoggingWs.LogInfo("Server Relative URL is {0}",spList.ParentWeb.Site.ServerRelativeUrl);



                string sWebUrl = spList.ParentWeb.Site.Url;
                sListUrl = spList.ParentWeb.Site.MakeFullUrl(sListRelativeUrl);
                LoggingWs.LogInfo("Parent Web URL is {0}.  List Default View URL is {1}. Returning full URL {2}", 
                    sWebUrl, sListRelativeUrl, sListUrl);
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred: {0}", exc);
            }

            return sListUrl;
        }

        /// <summary>
        /// This function returns the main properties about a SharePoint web site as a SharePointWebSite object.
        /// </summary>
        /// <param name="spWeb">SharePoint web object being queried</param>
        /// <returns>A SharePointWebSite object</returns>
        private SharePointWebSite GetSharePointWebSite(SPWeb spWeb)
        {
            SharePointWebSite _SharePointWebSite = new SharePointWebSite();

            _SharePointWebSite.Title = spWeb.Title;
            _SharePointWebSite.Url = spWeb.Url;
            _SharePointWebSite.IsRootWeb = spWeb.IsRootWeb;

            return _SharePointWebSite;
        }

        /// <summary>
        /// This function retrieves a SharePointSite object containing basic information about a SharePoint site collection,
        /// the URL, the title, the port, as well as some Guids.
        /// </summary>
        /// <param name="_SharePointSites">Out parameter containing a site known in the collection</param>
        /// <param name="spSite">SharePoint site that is being analyzed</param>
        /// <param name="nWebAppPort">Web application port associated with this site object.</param>
        public void GetSharePointSite(List<SharePointSite> _SharePointSites, SPSite spSite, int nWebAppPort)
        {
            try
            {
                SharePointSite _SharePointSite = new SharePointSite();
                _SharePointSite.Url = spSite.Url;
                _SharePointSite.Title = spSite.RootWeb.Title;
                _SharePointSite.WebAppPort = nWebAppPort;
                _SharePointSite.SpGuid = spSite.ID.ToString();
                _SharePointSite.SpGuidRootWeb = spSite.RootWeb.ID.ToString();
                _SharePointSites.Add(_SharePointSite);

                LoggingWs.LogInfo("Added site {0}  Title:{1}  WebAppPort:{2}  Guid:{3} GuidRootWeb:{4}",
                    _SharePointSite.Url, 
                    _SharePointSite.Title, 
                    _SharePointSite.WebAppPort.ToString(),
                    _SharePointSite.SpGuid,
                    _SharePointSite.SpGuidRootWeb );
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred GetSharePointSite: {0}", exc);
            }
        }


        /// <summary>
        /// This function returns a collection of sharepoint sites of a particular login name. This method also adds the
        /// security trimming capability. When the security trim flag is specified, the security check applies to the the list 
        /// of sites returned, based on the querying user's authorisation. 
        /// </summary>
        /// <returns>SharePointSiteCollection object</returns>
        public SharePointSiteCollection GetSharePointSiteCollection(string sLogin, bool bSecurityTrim)
        {
            LoggingWs.LogInfo("GetSharePointSiteCollection called for login {0}, sec. trim {1}", sLogin, bSecurityTrim.ToString() );

            List<SharePointSite> _SharePointSites = new List<SharePointSite>();

            SPWebServiceCollection _SPWebServiceCollection = new SPWebServiceCollection(SPFarm.Local);
            foreach (SPWebService spWebService in _SPWebServiceCollection)
            {

                foreach (SPWebApplication _SPWebApplication in spWebService.WebApplications)
                {
                    ProcessWebApplicationForGettingAllSiteCollections(sLogin, bSecurityTrim, _SharePointSites, _SPWebApplication);
                }
            }

            LoggingWs.LogInfo("GetSharePointSiteCollection returning {0} sites", _SharePointSites.Count );

            return new SharePointSiteCollection(_SharePointSites);
        }

        /// <summary>
        /// Provided a web application, gets the site collection associated with that application.
        /// This function uses a few work arounds for trimming security.
        /// </summary>
        /// <param name="sLogin">Login used in security trim</param>
        /// <param name="bSecurityTrim">Security trim parameter flag</param>
        /// <param name="_SharePointSites">Out Parameter containing group of sites found</param>
        /// <param name="_SPWebApplication">Web application being resolved.</param>
        private void ProcessWebApplicationForGettingAllSiteCollections(string sLogin, bool bSecurityTrim, List<SharePointSite> _SharePointSites, SPWebApplication _SPWebApplication)
        {
            try
            {
                LoggingWs.LogInfo("ProcessWebApplicationForGettingAllSiteCollections");

                foreach (SPSite _Site in _SPWebApplication.Sites)
                {
                    bool bRetainSPSiteCollection = true;

                    if (bSecurityTrim)
                    {
                        LoggingWs.LogInfo("Security trimming site collection");
                        bRetainSPSiteCollection = UserHasAnyPermissionsToSubwebs(_Site, sLogin);
                    }
                    
                    if (bRetainSPSiteCollection)
                    {
                        int nPort = GetSitePort(_SPWebApplication);
                        GetSharePointSite(_SharePointSites, _Site, nPort );    
                    }

                    // In the event of an exception, it leaves the disposable SPSite objects lying around. This could be something
                    // as simple as a port binding being valid, but no IIS instance running on the server.
                    DisposeSafely(_Site);

                }
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred in ProcessWebApplicationForGettingAllSiteCollections: {0}", exc);
            }
        
        }

        /// <summary>
        /// Disposes a supplied object reference safely, ignoring the exception if one occurs.
        /// </summary>
        /// <param name="_Site"></param>
        private void DisposeSafely(SPSite _Site)
        {
            try
            {
                LoggingWs.LogInfo("DisposeSafely");
                if( _Site != null ) 
                { 
                    _Site.Dispose();
                }
                else
                {
                    LoggingWs.LogInfo("Warning: an SPSite was null when Dispose was about to be called");
                }
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred in DisposeSafely: {0}", exc);
            }
        }

        /// <summary>
        /// This method returns the site port associated with the supplied web application object. It falls
        /// back to port 80 when the default zone has no server bindings. 
        /// </summary>
        /// <param name="_SPWebApplication">SharePoint web appliction object being analyzed</param>
        /// <returns>The port associated with the site</returns>
        private static int GetSitePort(SPWebApplication _SPWebApplication)
        {
            int port = 80;
            try
            {
                if (_SPWebApplication.IisSettings.Count > 0)
                {
                    if (_SPWebApplication.IisSettings[SPUrlZone.Default].ServerBindings != null
                        && _SPWebApplication.IisSettings[SPUrlZone.Default].ServerBindings.Count > 0)
                    {
                        port = _SPWebApplication.IisSettings[SPUrlZone.Default].ServerBindings[0].Port;
                    }
                    else
                    {
                        LoggingWs.LogInfo("Server bindings was null or count was zero. Defaulting to port 80");
                    }

                }
                else
                {
                    LoggingWs.LogInfo("IisSettings bindings count was zero. Defaulting to port 80");
                }

            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred GetSitePort: {0}", exc);
            }

            return port;

        }

        /// <summary>
        /// This function determines whether a user has any permissions on the subwebs associated with a specified Sharepoint site based on a login name.
        /// It should return whether or not the site would appear to a user when on the default site collection home page with "security trim" on,
        /// which is useful for showing all the site collections a user is involved in. Read-only site collections are always kept.
        /// </summary>
        /// <param name="_Site">SharePoint site object being analyzed</param>
        /// <param name="sLogin">User appearing in the permissions.</param>
        /// <returns>true if the user has permissions on any web</returns>
        private bool UserHasAnyPermissionsToSubwebs(SPSite _Site, string sLogin)
        {
            bool bUserHasAnyPermissionsToSubwebs = false;

            try
            {
                LoggingWs.LogIdentity("UserHasAnyPermissionsToSubwebs");
                LoggingWs.LogInfo("START UserHasAnyPermissionsToSubwebs: {0} - {1}", _Site.Url, sLogin);

                SPWebCollection _SPWebCollection = _Site.AllWebs;

                bool bIsReadOnlySite = GetSiteCollReadOnlySafe(_Site);

                foreach (SPWeb _SPWeb in _SPWebCollection)
                {
                    try
                    {
                        bool bDoesUserHavePermissions = false;

                        if (bIsReadOnlySite)
                        {
                            LoggingWs.LogInfo("Returning site as part of security trim set due to readonly status {0}", _Site.Url);
                            bDoesUserHavePermissions = true;
                        }
                        else
                        {
                            bDoesUserHavePermissions = _SPWeb.DoesUserHavePermissions(sLogin, SP_MIN_PERMISSIONS_REQUIRED);
                            LoggingWs.LogInfo("DoesUserHavePermissions returned {0} for user {1} on site {2}", bDoesUserHavePermissions, sLogin, _Site.Url);
                        }

                        // Don't care if it's readonly or not, if it's the SSP we want to keep the root SPSite around
                        if (_Site.Url.ToLower().IndexOf("/ssp/admin") > 0 && !_SPWeb.IsRootWeb)
                        {
                            LoggingWs.LogInfo("Skipping subweb of SSP: {0}", _Site.Url);
                            continue;
                        }

                        LoggingWs.LogInfo("User {0} has perms {1} {2} {3}", sLogin, bDoesUserHavePermissions.ToString(), _SPWeb.Title, _SPWeb.Url);

                        if (bDoesUserHavePermissions)
                        {
                            bUserHasAnyPermissionsToSubwebs = true;
                            break;
                        }
                    }
                    catch (Exception exc)
                    {
                        throw exc;
                    }
                    finally
                    {
                        if (_SPWeb != null)
                        {
                            _SPWeb.Dispose();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred UserHasAnyPermissionsToSubwebs: {0}", exc);
            }

            LoggingWs.LogInfo("DONE UserHasAnyPermissionsToSubwebs");

            return bUserHasAnyPermissionsToSubwebs;
        }

        private bool GetSiteCollReadOnlySafe(SPSite _Site)
        {
            bool bReturn = false;

            try
            {
                LoggingWs.LogInfo("GetSiteCollReadOnlySafe");
                bReturn = _Site.ReadOnly;
                LoggingWs.LogInfo("GetSiteCollReadOnlySafe Done");
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred: GetSiteCollReadOnlySafe {0}", exc);
            }

            return bReturn;
        }

        /// <summary>
        /// This function gets the list of webs for a given site collection, security trimmed for the calling user,
        /// and returns the values in the form of a SharePointWebSiteCollection object instance.
        /// </summary>
        /// <param name="spSiteUrl">URL to site collection</param>
        /// <returns>XML string containing the web site collection</returns>
        [WebMethod]
        public string EnumerateWebSites( string spSiteUrl )
        {
            LoggingWs.LogIdentity("EnumerateWebSites enter "+spSiteUrl);
            SharePointWebSiteCollection _WebSiteCollection = new SharePointWebSiteCollection();

            string sLogin = string.Empty;
            WindowsIdentity callingUser = WindowsIdentity.GetCurrent();
            sLogin = callingUser.Name;

            SPWebCollection webcoll = null;

            SPSecurity.RunWithElevatedPrivileges(delegate()
            {                
                LoggingWs.LogIdentity("EnumerateWebSites getting list of subsited security trimmed");
                
                using (SPSite _spSite = new SPSite(spSiteUrl))
                {
                    webcoll = _spSite.AllWebs;
                    string sSiteUrl = _spSite.Url;
                    
                    foreach (SPWeb _spWeb in webcoll)
                    {
                        bool bCheck = _spWeb.DoesUserHavePermissions(sLogin, SP_MIN_PERMISSIONS_REQUIRED);
                        
                        LoggingWs.LogInfo("User {2} has perms {0}  {1}", _spWeb.Title, bCheck.ToString(), sLogin);


                        if (bCheck)
                        {
                            SharePointWebSite _sps = new SharePointWebSite();
                            _sps.Title = _spWeb.Title;
                            _sps.Url = _spWeb.Url;
                            _sps.Id = _spWeb.ID.ToString();

                            if (!_spWeb.IsRootWeb)
                            {
                                _sps.ParentUrl = _spWeb.ParentWeb.Url;
                            }
                            else
                            {
                                _sps.ParentUrl = string.Empty;  // An instance of _spWeb.ParentWeb.Url would cause an exception thrown
                            }


                            _WebSiteCollection.SharePointWebSites.Add(_sps);

                        }
                        _spWeb.Dispose();
                    }
                }
            });

            string sXml = CollectionToXml(_WebSiteCollection);
            LoggingWs.LogInfo("Returning {0}", sXml);
            return sXml;
        }

        /// <summary>
        /// This function returns the site collection and subsites and the site collection info in what we could
        /// determine as an efficient method.
        /// </summary>
        /// <param name="webSiteUrl">Url to the site web</param>
        /// <param name="includeSubWebs">include sub webs flag</param>
        /// <param name="maxRows"></param>
        /// <returns>XML string containing web site collection</returns>
        [WebMethod]
        public string EnumerateWebSite(string webSiteUrl, bool includeSubWebs, int maxRows)
        {
            string sLogin = string.Empty;
            WindowsIdentity callingUser = WindowsIdentity.GetCurrent();
            sLogin = callingUser.Name;

            LoggingWs.LogIdentity("EnumerateWebSite");
            LoggingWs.LogInfo("The current identity is {0}", callingUser.Name);

                List<SharePointWebSite> _WebSites = new List<SharePointWebSite>();

                SharePointWebSiteCollection _SharePointWebSiteCollection
                    = new SharePointWebSiteCollection();

                try
                {
                    SPSecurity.RunWithElevatedPrivileges(delegate()
                    {
                        _WebSites = SharePointProvider.GetWebSite(webSiteUrl, includeSubWebs, maxRows, sLogin);
                    });
                    
                    _SharePointWebSiteCollection
                        = new SharePointWebSiteCollection(_WebSites);

                }
                catch (Exception exc)
                {
                    LoggingWs.LogError("Exception occurred EnumerateWebSite: {0}", exc.ToString());
                    _SharePointWebSiteCollection.ErrorMessage = exc.Message;
                }

                return CollectionToXml( _SharePointWebSiteCollection );                
        }

        /// <summary>
        /// This function retrieves all alerts in a given web site collection based on the login user
        /// and returns them as an XML representation of a  SharePointAlertCollection object.
        /// </summary>
        /// <param name="spWebSiteUrl">Web site URL to browse</param>
        /// <param name="includeSubWebs"></param>
        /// <param name="maxRows"></param>
        /// <returns></returns>
        [WebMethod]
        public string EnumerateAlerts(string spWebSiteUrl, bool includeSubWebs, int maxRows )
        {

            string sLogin = string.Empty;
            WindowsIdentity callingUser = WindowsIdentity.GetCurrent();
            sLogin = callingUser.Name;

            LoggingWs.LogIdentity("EnumerateAlerts");
            LoggingWs.LogInfo("The current identity is {0}", callingUser.Name);

                List<SharePointAlert> _Alerts = new List<SharePointAlert>();

                SharePointAlertCollection _SharePointAlertCollection
                    = new SharePointAlertCollection();

                try
                {
                    SPSecurity.RunWithElevatedPrivileges(delegate()
                    {
                        _Alerts = SharePointProvider.AlertsGet(spWebSiteUrl, includeSubWebs, maxRows, sLogin);
                    });
     
                    _SharePointAlertCollection
                        = new SharePointAlertCollection(_Alerts);

                }
                catch (Exception exc)
                {
                    LoggingWs.LogError("Exception occurred EnumerateAlerts: {0}", exc.ToString());
                    _SharePointAlertCollection.ErrorMessage = exc.ToString();
                }

                return CollectionToXml(_SharePointAlertCollection);                
        }

        /// <summary>
        /// This function finds out what lists are in a given given web site and returns those lists in the form
        /// of a string containing an XML representation of a SharePointListCollection object.
        /// </summary>
        /// <param name="spWebSiteUrl">Web site URL to query</param>
        /// <returns>XML containing list data</returns>
        [WebMethod]
        public string EnumerateLists(string spWebSiteUrl)
        {
            List<SharePointList> _SharePointLists = new List<SharePointList>();
            
            SharePointListCollection _SharePointListCollection
                = new SharePointListCollection();

            LoggingWs.LogIdentity("EnumerateLists");

            try
            {

                using (SPWeb _SPWeb = new SPSite(spWebSiteUrl).OpenWeb())
                {
                    _SharePointLists = GetWebSiteLists(_SPWeb, false);
                }

                _SharePointListCollection.SharePointLists = _SharePointLists;
            }
            catch (Exception exc)
            {
                _SharePointListCollection.ErrorFull = exc.ToString();
                _SharePointListCollection.ErrorMessage = exc.Message;
                LoggingWs.LogError("Exception in EnumerateLists {0}", exc.ToString());
            }

            return CollectionToXml(_SharePointListCollection);
        }

        /// <summary>
        /// Update an alert
        /// </summary>
        /// <param name="alert">Alert to update</param>
        /// <returns>GenericResult containing update results</returns>
        [WebMethod]
        public string UpdateAlert(SharePointAlert alert)
        {
            GenericResult _GenericResult = SharePointProvider.AlertUpdate(alert);
            return CollectionToXml(_GenericResult);
        }
        
        /// <summary>
        /// This function drills through a web site and returns all lists associated with a particular web site.
        /// This function is useful for returning a range of lists back to the process that initially needs the
        /// list objects.
        /// </summary>
        /// <param name="spWeb">Web object whose lists are being evaluated</param>
        /// <param name="includeSubWebs">Property that determines whether the returned value includes imbedded subwebs.</param>
        /// <returns>A generic list object containing results.</returns>
        private List<SharePointList> GetWebSiteLists(SPWeb spWeb, bool includeSubWebs)
        {
            List<SharePointList> _SPLists = new List<SharePointList>();

            try
            {
                foreach (SPList spList in spWeb.Lists)
                {
                    GetSharePointList(spList, spWeb, _SPLists);
                }


                if (includeSubWebs )
                {
                    if( spWeb.Webs.Count > 0 )
                    {
                        for (int iCountBackFromSite = spWeb.Webs.Count - 1; iCountBackFromSite >= 0; iCountBackFromSite--)
                        {
                            using (SPWeb spWebSubWeb = spWeb.Webs[iCountBackFromSite])
                            {
                                // recursive call to itself
                                List<SharePointList> _SPSubLists = GetWebSiteLists(spWebSubWeb, includeSubWebs);

                                if (_SPSubLists.Count > 0)
                                {
                                    foreach (SharePointList _SharePointList in _SPSubLists)
                                    {
                                        _SPLists.Add(_SharePointList);
                                    }
                                }
                            }
                        } // end sub web loop
                    }
                } // end include SubWebs

            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Exception occurred GetWebSiteLists: {0}", exc);
            }


            return _SPLists;
        }

        /// <summary>
        /// This function deletes an alert on the server.
        /// </summary>
        /// <param name="spWebSiteUrl">URL of web site</param>
        /// <param name="AlertId">Alert ID being deleted</param>
        /// <returns>GenericResult with info</returns>
        [WebMethod]
        public string DeleteSharePointAlert(string spWebSiteUrl, Guid AlertId)
        {
            bool bCatchAccessDeniedException = SPSecurity.CatchAccessDeniedException;
            // must turn off access denied catch to extern
            SPSecurity.CatchAccessDeniedException = false;

            GenericResult _GenericResult = new GenericResult();

            LoggingWs.LogIdentity("DeleteSharePointAlert");
            try
            {
                // Pattern avoids failure due to being unable to resolve spWebSiteUrl using a simple SPWeb creation.
                using (SPWeb spWeb = new SPSite(spWebSiteUrl).OpenWeb()) 
                {
                    spWeb.Alerts.Delete(AlertId);
                    _GenericResult.InfoMessage = "Alert deleted.";
                }
            }
            catch (Exception exc)
            {
                _GenericResult.ErrorMessage = exc.Message;
                _GenericResult.Success = false;
                LoggingWs.LogError("Exception occured DeleteSharePointAlert", exc.ToString());
            }
            finally
            {
                // Reset original catch access denied value
                SPSecurity.CatchAccessDeniedException = bCatchAccessDeniedException;
            }

            return CollectionToXml(_GenericResult);
        }

        /// <summary>
        /// This function returns a list of web applications as a string containing the serialized form of the
        /// SharePointWebApplicationCollection object. This is used in the provider functions so we obtain all web 
        /// applications on the shared server and then enumerate all sub sites and therefore, their sub content.
        /// </summary>
        /// <returns>XML containing SharePointWebApplicationCollection object</returns>
        [WebMethod]
        public string EnumerateWebApplication()
        {
            try
            {
                SharePointWebApplicationCollection _SharePointWebApplicationCollection
                    = new SharePointWebApplicationCollection();


                LoggingWs.LogIdentity("EnumerateWebApplication");
                SPSecurity.RunWithElevatedPrivileges(delegate()
                {

                    LoggingWs.LogIdentity("EnumerateWebApplication - elevated");
                    _SharePointWebApplicationCollection = GetSharePointWebApplicationCollection();
                });

                return CollectionToXml(_SharePointWebApplicationCollection);
            }
            catch (Exception exc)
            {
                return exc.Message;
            }
        }

        /// <summary>
        /// This function gets an alert date by the hour using the provided hour string.
        /// </summary>
        /// <param name="hourToRunAlert"></param>
        /// <returns>DateTime object of alert date</returns>
        private DateTime GetAlertDateHour(string hourToRunAlert)
        {

                        
            DateTime dtHour
                = DateTime.Parse(
                DateTime.Now.ToShortDateString() + " " + hourToRunAlert);

            DateTime dtNow = DateTime.Today;
            long lSecs = DateAndTime.DateDiff(DateInterval.Second, dtNow, dtHour, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1);

            if (lSecs < 0)
            {
                // tell it to move to the next date
                dtHour = dtNow.AddSeconds(86400 + lSecs);
            }
            else
            {

                dtHour = dtNow.AddSeconds(lSecs);
            }

            return dtHour;
            
        }

        /// <summary>
        /// This method returns an alert date on the day specified for the alert metric to be triggered.
        /// </summary>
        /// <param name="dayOfWeekToRunAlert"></param>
        /// <param name="hourToRunAlert"></param>
        /// <returns></returns>
        private DateTime GetAlertDateDay(int dayOfWeekToRunAlert, string hourToRunAlert )
        {
            DateTime DtAlertDate = GetAlertDateHour( hourToRunAlert );

            int nDaysToAdd = dayOfWeekToRunAlert - (int)DtAlertDate.DayOfWeek;
            if (nDaysToAdd < 0)
            {
                // tell it to wait until next week
                DtAlertDate = DtAlertDate.AddDays(7 + nDaysToAdd);
            }
            else
            {
                DtAlertDate = DtAlertDate.AddDays(nDaysToAdd);
            }

            return DtAlertDate;
        }

        /// <summary>
        /// Clean the recycle bin of temp files that are built during the measurement
        /// process by WSS. It can be called before and after measurements
        /// are taken to ensure that no temporary files are remaining on the system.
        /// It somewhat mirrors functionality in the native "Site Settings -> Recycle Bin"
        /// area.
        /// </summary>
        /// <param name="sDocLib">Identifies the site upon which to invoke the clean up actions</param>
        /// <param name="FileNameToMatch">Part of the file name of the recycle bin items to remove</param>
        /// <returns>Any errors encountered as part of the cleanup process as an XmlString</returns>
        [WebMethod]
        public string CleanRecycleBin(string sDocLib, string FileNameToMatch)
        {
            GenericResult _GenericResult = new GenericResult();
            try
            {
                LoggingWs.LogIdentity("CleanRecycleBin");

                SPSecurity.RunWithElevatedPrivileges(delegate()
                {
                    LoggingWs.LogIdentity("CleanRecycleBin - elevated");
                    using (SPSite _Site = new SPSite(sDocLib))
                    {
                        List<Guid> IdsToDelete = new List<Guid>();

                        LoggingWs.LogInfo(_Site.RootWeb.Title);

                        LoggingWs.LogInfo("There are {0} items in the SC RB", _Site.RecycleBin.Count.ToString() );



                        SPRecycleBinQuery _SPRecycleBinQuery = new SPRecycleBinQuery();
                        SPRecycleBinItemState[] rbItems = new SPRecycleBinItemState[2] { SPRecycleBinItemState.FirstStageRecycleBin, SPRecycleBinItemState.SecondStageRecycleBin };


                        foreach (SPRecycleBinItemState itemType in rbItems)
                        {
                            LoggingWs.LogInfo("START Checking RB for stage {0}", itemType.ToString() );
                            _SPRecycleBinQuery.ItemState = itemType;
                            _SPRecycleBinQuery.OrderBy = SPRecycleBinOrderBy.Default;
                            _SPRecycleBinQuery.IsAscending = false;
                            _SPRecycleBinQuery.RowLimit = 1000;

                            SPRecycleBinItemCollection _SPRecycleBinItemCollection = _Site.GetRecycleBinItems(_SPRecycleBinQuery);

                            int nCount = 0;

                            foreach (SPRecycleBinItem _SPRecycleBinItem in _SPRecycleBinItemCollection)
                            {
                                nCount++;
                                if (_SPRecycleBinItem.Title != null)
                                {
                                    // find the MelretroUploadTest.dat or smu, site monitor upload files
                                    if ( (_SPRecycleBinItem.Title.ToLower().IndexOf(FileNameToMatch.ToLower()) >= 0)
                                        || (_SPRecycleBinItem.Title == "MelretroUploadTest.dat") )
                                    {
                                        // verify only deleting things that have been flushed in > 1 min
                                        TimeSpan _TS = DateTime.Now.Subtract( _SPRecycleBinItem.DeletedDate.ToLocalTime() );
                                        
                                        LoggingWs.LogInfo("#(1) Age of RB item is {0} seconds", _TS.TotalSeconds, nCount );

                                        if (_TS.TotalSeconds > 60 )
                                        {
                                            // Delete
                                            IdsToDelete.Add(_SPRecycleBinItem.ID);
                                            LoggingWs.LogInfo("Adding Melretro item #{1} - {0}", _SPRecycleBinItem.Title, nCount);
                                        }
                                    }
                                }
                            }

                            LoggingWs.LogInfo("DONE Checking RB for stage {0}", itemType.ToString() );
                        }


                        LoggingWs.LogInfo("About to delete {0} Site Monitor upload temp files", IdsToDelete.Count );

                        _Site.RecycleBin.Delete(IdsToDelete.ToArray() );

                        LoggingWs.LogInfo("DONE deleting {0} Site Monitor upload temp files", IdsToDelete.Count );

                        _GenericResult.InfoMessage = String.Format("Deleted {0} temp files from recycle bin",
                            IdsToDelete.Count
                            );
                    }
                });
            }
            catch (Exception exc)
            {
                LoggingWs.LogInfo("Exception in CleanRecycleBin {0}", exc.ToString());
                _GenericResult.Success = false;
                _GenericResult.ErrorFull = exc.ToString();
                _GenericResult.ErrorMessage = exc.Message;
            }                

            return CollectionToXml(_GenericResult); 
        }

        /// <summary>
        /// Checks to see if user is in Sharepoint, adding the user to the site collection if missing.
        /// </summary>
        /// <param name="loginName">Login name of the user to be checked</param>
        /// <param name="siteUrl">URL of the site collection</param>
        /// <returns>XML string containing a GenericResult</returns>
        [WebMethod]
        public string CheckSPUser(string loginName, string siteUrl)
        {
            GenericResult result = new GenericResult();
            result.Success = true;

            try
            {
                LoggingWs.LogInfo("CheckSPUser params: {0}, {1}", loginName, siteUrl );

                SPUser spUser = GetSPUser(loginName, siteUrl);

                if (spUser == null)
                {
                    LoggingWs.LogInfo("CheckSPUser no user found, attempting to create user in site collection");
                    spUser = CreateSPUser(loginName, siteUrl);
                    
                    if (spUser == null)
                    {
                        LoggingWs.LogInfo("CheckSPUser user still not found, possibly invalid user {0}, {1}", loginName, siteUrl);
                        result.InfoMessage = "User not found.";
                        result.Success = false;
                    }
                }
            }
            catch (Exception ex)
            {
                result.ErrorMessage = ex.Message;
                result.Success = false;
            }

            return CollectionToXml(result);
        }

        /// <summary>
        /// This function gets a named alert and returns the alert's properties in a SharePointAlert object that
        /// has been serialized into an XML string.
        /// </summary>
        /// <param name="alertId">Guid alert identifier</param>
        /// <param name="siteUrl">URL for site collection</param>
        /// <returns>XML string containing SharePointAlert object.</returns>
        [WebMethod]
        public string GetAlert(Guid alertId, string siteUrl)
        {
            LoggingWs.LogIdentity("GetSharePointAlert");
            SharePointAlert _SharePointAlert = new SharePointAlert();

            try
            {
                using (SPWeb spWeb = new SPSite(siteUrl).OpenWeb())
                {
                    SPAlert _SPAlert = spWeb.Alerts[alertId];
                    if (_SPAlert != null)
                    {
                        _SharePointAlert = SharePointProvider.AlertGet(_SPAlert, spWeb);

                        LoggingWs.LogInfo("Get alert Id: {0}, Name: {1}", _SharePointAlert.AlertId.ToString(), _SharePointAlert.AlertName);
                    }
                }
            }
            catch (Exception exc)
            {
                _SharePointAlert.ErrorMessage = exc.Message;
                _SharePointAlert.ErrorFull = exc.ToString();
                _SharePointAlert.Success = false;
                LoggingWs.LogError("Error getting alert. Error: {0}", exc.ToString());
            }
            return CollectionToXml(_SharePointAlert);
        }


        /// <summary>
        /// Checks to see if user is in Sharepoint and returns spuser object if they exist!
        /// </summary>
        /// <param name="loginName">Login name of the user to be checked</param>
        /// <param name="siteUrl">URL of the site collection</param>
        /// <returns>The SPUser, or null if not found</returns>
        private SPUser GetSPUser(string loginName, string siteUrl)
        {
            SPUser spUser = null;

            try
            {
                LoggingWs.LogInfo("GetSPUser params: {0}, {1}", loginName, siteUrl);

                using (SPSite spSite = new SPSite(siteUrl))
                using (SPWeb spWeb = spSite.OpenWeb())
                {
                    spUser = spWeb.AllUsers[loginName];
                }

            }
            catch (Exception ex)
            {
                LoggingWs.LogError("Normal exception occurred in GetSPUser: {0}",  ex );
            }

            return spUser;

        }

        /// <summary>
        /// This function creates a specified SharePoint user as a returned SPUser object of a given login name
        /// and a site URL (instance relevant).
        /// </summary>
        /// <param name="loginName">Login name of specified user</param>
        /// <param name="siteUrl">Site collection or SSP administration URL</param>
        /// <returns>SPUser object for management</returns>
        private SPUser CreateSPUser(string loginName, string siteUrl)
        {
            SPUser spUser = null;

            SPSite spSite = null;
            SPWeb spWeb = null;
            
            try
            {
                LoggingWs.LogInfo("CreateSPUser params: {0}, {1}", loginName, siteUrl );

                spSite = new SPSite(siteUrl);
                spWeb = spSite.OpenWeb();

                LoggingWs.LogInfo("CreateSPUser ensuring user exists on website: {0}, {1}", loginName, siteUrl );

                spWeb.EnsureUser(loginName);
                spUser = spWeb.AllUsers[loginName];


            }
            catch (Exception ex)
            {
                LoggingWs.LogError("Exception occurred in CreateSPUser: {0}", ex);
           
            }
            finally
            {
                if (spWeb != null)
                {
                    spWeb.Dispose();
                }
                if (spSite != null)
                {
                    spSite.Dispose();
                }
            }

            return spUser;
        }

        /// <summary>
        /// This function returns a SharePointSiteCollectionProperties object for a specified site collection.
        /// The value is returned as an XML-serialized string.
        /// </summary>
        /// <param name="siteUrl">URL of site collection to analyze</param>
        /// <returns>serialized XML string containing SharePointSiteCollectionProperties object</returns>
        [WebMethod]
        public string GetSiteCollectionProperties(string siteUrl)
        {
            LoggingWs.LogIdentity("GetSiteCollectionProperties");
            SharePointSiteCollectionProperties _SharePointSiteCollectionProperties
                = new SharePointSiteCollectionProperties();

            try
            {
                _SharePointSiteCollectionProperties = SharePointProvider.SCPropertiesGet(siteUrl);
            }
            catch (Exception exc)
            {
                _SharePointSiteCollectionProperties.ErrorMessage = exc.Message;
                _SharePointSiteCollectionProperties.ErrorFull = exc.ToString();
                _SharePointSiteCollectionProperties.Success = false;
                LoggingWs.LogError("Error getting site collection properties. Error: {0}", exc.ToString());
            }
            return CollectionToXml(_SharePointSiteCollectionProperties);
        }

        /// <summary>
        /// This function updates a specified site collection's properties using a SharePointSiteCollectionProperties object
        /// serialized to an XML string.
        /// </summary>
        /// <param name="sCProperties">XML string containing SharePointSiteCollectionProperties object</param>
        /// <returns>XML string containing a PropertiesUpdateResult object</returns>
        [WebMethod]
        public string UpdateSiteCollectionProperties(string sCProperties)
        {
            PropertiesUpdateResult _PropertiesUpdateResult = new PropertiesUpdateResult();

            LoggingWs.LogInfo("Starting UpdateSiteCollectionProperties");


            try
            {

                SharePointSiteCollectionProperties _SharePointSiteCollectionProperties = new SharePointSiteCollectionProperties();

                if (CollectionFromXml<SharePointSiteCollectionProperties>(sCProperties, out _SharePointSiteCollectionProperties))
                {
                    
                    _PropertiesUpdateResult = SharePointProvider.SPPropertiesUpdate(_SharePointSiteCollectionProperties);
                }
                else
                {
                    throw new ApplicationException("Error deserializing XML");
                }
            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Error updating site collection properties. Error: {0}", exc.ToString());
                _PropertiesUpdateResult.ErrorMessage = exc.Message;
                _PropertiesUpdateResult.ErrorFull = exc.ToString();
                _PropertiesUpdateResult.Success = false;
            }
            return CollectionToXml(_PropertiesUpdateResult);
        }

        /// <summary>
        /// This function gets the specific size of a site collection and returns a long value associated with the number of bytes in use
        /// for the site collection.
        /// </summary>
        /// <param name="siteUrl">URL of site collection</param>
        /// <returns>Long value of bytes used for site collection</returns>
        [WebMethod]
        public long GetSiteCollectionSize(string siteUrl)
        {
            long size = 0;
            try
            {
                using (SPSite site = new SPSite(siteUrl))
                {
                    size = site.Usage.Storage;
                }

            }
            catch (Exception exc)
            {
                LoggingWs.LogError("Error getting site collection size. Error: {0}", exc.Message);
            }
            return size;
        }

        /// <summary>
        /// Deprecated method.
        /// </summary>
        /// <param name="siteUrl">Deprecated</param>
        /// <param name="loginName">Deprecated</param>
        /// <returns>Deprecated</returns>
        [WebMethod]
        public string EffectivePermissionsForSubSite(string siteUrl, string loginName)
        {
            return string.Empty;
        }

    }
}
