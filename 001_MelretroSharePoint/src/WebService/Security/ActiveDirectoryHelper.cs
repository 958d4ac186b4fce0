using System;
using ActiveDs;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Web.Caching;
using System.Web;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Security.Principal;
using System.Diagnostics;

namespace Melretro.SharePoint.WebService.Security
{
    /// <summary>
    /// This class is used to determine all the nested groups a user belongs to
    /// Must be able to determine nested membership accross an Active Directory forest
    /// The user and any group enumeration must nested must search across multilpe domains
    /// </summary>
    public class ActiveDirectoryHelper
    {
        /// <summary>
        /// The age in minutes after which all cached domain data expires, however often it is read,
        /// so that a domain list gathered during a failure is gathered again.
        /// </summary>
        public static int AD_CACHE_AGE_MINUTES = 2;
        /// <summary>
        /// Keys are NetBIOS domain names, compared without regard to case. Values are the matching
        /// domain objects.
        /// </summary>
        public Dictionary<string, Domain> m_Domains = new Dictionary<string, Domain>(StringComparer.CurrentCultureIgnoreCase);
        private string m_WfeDomain = string.Empty;

        private const string ClassUser = "User";
        private const string ClassGroup = "Group";
        private const string ClassComputer = "Computer";
        private const string ClassContact = "Contact";
        private const string ClassInetOrgPerson = "InetOrgPerson";
        private const string ClassFSP = "foreignSecurityPrincipal";
        private const string ClassDomainDNS = "domainDNS";
        private const string PRIMARY_GROUP_TOKEN = "primaryGroupToken";   // used in code - not for display
        private const string PRIMARY_GROUP_ID = "primaryGroupID";
        private const uint ADS_GROUP_TYPE_GLOBAL_GROUP = 0x2;
        private const uint ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP = 0x4;
        private const uint ADS_GROUP_TYPE_LOCAL_GROUP = 0x4;
        private const uint ADS_GROUP_TYPE_UNIVERSAL_GROUP = 0x8;
        private const uint ADS_GROUP_TYPE_SECURITY_ENABLED = 0x80000000;


        /// <summary>
        /// Initializes all the trusted domain information
        /// Should not be non-static so that the session is static and can be shared accross instances to a WFE (i.e. within App_Code)
        /// </summary>
        public void InitDomainInfo()
        {
            string sErrorInfo = string.Empty;
            int nNumDomains = 0;
            InitDomainInfo(out sErrorInfo, out nNumDomains);
        }

        public void InitDomainInfo(out string sErrorInfo, out int nNumDomains)
        {
            string sKey = string.Empty;
            sErrorInfo = string.Empty;
            nNumDomains = 0;

            try
            {
                // The dictionary is shared through the application cache, so every instance in the
                // process works with the same object.
                sKey = "DOMINFO";
                //  Check that there is data in the cache else get the data
                if (HttpRuntime.Cache.Get(sKey) != null)
                {
                    LoggingWs.LogInfo("InitDomainInfo - Using cached domain information");
                    m_Domains = (Dictionary<string, System.DirectoryServices.ActiveDirectory.Domain>)HttpRuntime.Cache.Get(sKey);

                    sKey = "DOMINFO_ERRORMSG";
                    if (HttpRuntime.Cache.Get(sKey) != null)
                        sErrorInfo = (string)HttpRuntime.Cache.Get(sKey);

                    // The count reflects the cached data and may differ from the forest as it is
                    // now until the entry expires.
                    nNumDomains = m_Domains.Count;
                    LoggingWs.LogInfo("InitDomainInfo retr. cached domains {0}, ERR information:\r\n{1}", nNumDomains, sErrorInfo);
                }
                else
                {
                    LoggingWs.LogInfo("InitDomainInfo - Cache is empty");

                    //  Get all the new data
                    GetAllTrustedDomains(out sErrorInfo);
                    nNumDomains = m_Domains.Count;

                    LoggingWs.LogInfo("InitDomainInfo Caching results for {0} domains", m_Domains.Count);

                    // sKey still holds "DOMINFO" at this point. The error key is assigned only
                    // after this insert, so the two inserts must stay in this order.
                    HttpRuntime.Cache.Insert(sKey,
                        m_Domains,
                        null,
                        DateTime.UtcNow.AddMinutes(AD_CACHE_AGE_MINUTES),
                        Cache.NoSlidingExpiration); // Expire after AD_CACHE_AGE_MINUTES mins

                    sKey = "DOMINFO_ERRORMSG";
                    HttpRuntime.Cache.Insert(sKey,
                        sErrorInfo,
                        null,
                        DateTime.UtcNow.AddMinutes(AD_CACHE_AGE_MINUTES),
                        Cache.NoSlidingExpiration); // Expire after AD_CACHE_AGE_MINUTES mins
                }

                // The front-end domain is cached under its own key, so it can expire independently
                // of the domain list.
                sKey = "WFEDOMAIN";
                //  Check that there is data in the cache else get the data
                if (HttpRuntime.Cache.Get(sKey) != null)
                {
                    m_WfeDomain = (string)HttpRuntime.Cache.Get(sKey);
                    LoggingWs.LogInfo("InitDomainInfo - Using cached WFE domain {0}", m_WfeDomain);
                }
                else
                {
                    //  Get the new WFE domain
                    m_WfeDomain = GetWfeDomain();

                    LoggingWs.LogInfo("InitDomainInfo Caching results for WFE domain {0}", m_WfeDomain);

                    HttpRuntime.Cache.Insert(sKey,
                        m_WfeDomain,
                        null,
                        DateTime.UtcNow.AddMinutes(AD_CACHE_AGE_MINUTES),
                        Cache.NoSlidingExpiration); // Expire after AD_CACHE_AGE_MINUTES mins
                }


            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in InitDomainInfo: {0}", e);
            }
        }

        /// <summary>
        /// Accessor for the WFE domain
        /// </summary>
        public string WfeDomain
        {
            get
            {
                // An empty value, for example after a failed lookup, triggers a new initialization
                // on every access.
                if (m_WfeDomain.Length == 0)
                    InitDomainInfo();   // ensure that the m_WfeDomain is initialized

                return m_WfeDomain;
            }
        }

        /// <summary>
        /// This method will check the members of each group for a specified user
        /// </summary>
        /// <param name="sLoginName">User login name to find in the group</param>
        /// <param name="listAllRefdWinGroups">List of Windwos group that possible have the user as a nested member</param>
        public Dictionary<string, GroupInfo> GetGroupsForUser(string sLoginName, string[] listAllRefdWinGroups, out bool bFoundUser)
        {
            Dictionary<string, GroupInfo> GroupsForUser = new Dictionary<string, GroupInfo>(StringComparer.CurrentCultureIgnoreCase);
            bFoundUser = false;

            try
            {
                LoggingWs.LogInfo("GetGroupsForUser: Enter ");

                System.DirectoryServices.ActiveDirectory.Forest forest = Forest.GetCurrentForest();
                LoggingWs.LogInfo("GetGroupsForUser: Current forest is " + forest.Name);
                //  get the domain and make sure we can pull the distinguished name for the object as well as the domain AD object path.
                //  This will allow us to explicitly setup the context for our first reference aka domain.

                SearchResult foundResult = null;

                string[] sCompositeLogin = sLoginName.Split('\\');
                LoggingWs.LogInfo("GetGroupsForUser: Login is {0}", sLoginName);
                // Logins must contain exactly one backslash, as in DOMAIN\name. Anything else
                // returns an empty result with bFoundUser false.
                if (sCompositeLogin.Length != 2)
                {
                    LoggingWs.LogInfo("GetGroupsForUser validation error: Login is {0}. returning empty list", sLoginName);
                    return GroupsForUser;
                }
                //  split up our login to use the domain portion to reference our forest 

                LoggingWs.LogInfo("About to enumerate domains in forest");
                LoggingWs.LogInfo("Domains in forest count == {0}", forest.Domains.Count);
                // The domain list is loaded before the lookup, because the login's domain part is
                // looked up as a NetBIOS key.
                InitDomainInfo();

                //  Get the domain by its name
                string sDomainName = sCompositeLogin[0];
                if (!(m_Domains.ContainsKey(sDomainName)))
                {
                    LoggingWs.LogError("ERROR: Could not find domain {0} to search in the list of trusted domains.", sDomainName);
                    return GroupsForUser;
                }

                //  get the domain out of the list and search it for the user
                Domain domainContainingUser = m_Domains[sDomainName];

                //  have all our working data, lets quit using our input
                bool bFound = SearchDomainForUser(foundResult, sCompositeLogin, domainContainingUser, out foundResult);
                if (bFound == false)
                {
                    LoggingWs.LogError("ERROR: Failed to find user in trusted domain - {0}", sLoginName);
                    return GroupsForUser;
                }

                LoggingWs.LogInfo("The search result came back. Calling GetDirectoryEntry");
                DirectoryEntry foundDirEntry = foundResult.GetDirectoryEntry();
                LoggingWs.LogInfo("The search result came back {0}", foundDirEntry.Path);

                //  primaryGroupID is an integer and we need to create a special search for this
                //  PrimaryGroupID indicates the group ID of user and is a large integer assigned to the user as its primary group.       
                string sPrimaryGroupAdPath = string.Empty;
                string sPrimaryGroup = GetUserPrimaryGroup(foundDirEntry, domainContainingUser, out sPrimaryGroupAdPath);
                // An empty name means no primary group was resolved. The user's direct memberOf
                // values are still processed below.
                if (sPrimaryGroup.Length > 0)
                {
                    LoggingWs.LogInfo("Adding Primary Group {0}", sPrimaryGroup);
                    AddGroupToList(sLoginName, GroupsForUser, sPrimaryGroup);
                    // Nested membership of the primary group is followed separately, because the
                    // primary group is not listed in memberOf.
                    GetPrimaryGroupMemberOfInfo(GroupsForUser, sPrimaryGroupAdPath, sPrimaryGroup);
                }

                //  memberOf provides a list of all groups the user is directly a member of (nested AND primary group will need to be queried through the group object themselves)
                //  LDAP Path for the group membership of object this is
                //  a multivalued property and therefore is a collection
                LoggingWs.LogInfo("About to access memberOf property {0}", foundDirEntry.Path);
                PropertyValueCollection pvcMemberOf = foundDirEntry.Properties["memberOf"];

                ProcessMemberOfProperty(sLoginName, GroupsForUser, pvcMemberOf);
                // The user counts as found once the direct groups are read, even if the
                // cross-domain expansion below finds nothing.
                bFoundUser = true;

                //  Done with the user's direct membership, now we must see if any groups are members of each other inside of AD
                //  We are passed in a list of all the referenced Windows groups that need to be traversed.
                //  Method steps:
                //  Iterate thru the group that need to be checked
                //  for the SID, make it exploded GroupMember_Flattened
                //  for users being checked, build a hashtable with the users "connected" groups
                //  ensure that the check for nested groups in AD trusted domains are done in the proper domain
                //  build a local storage for "NestedGroups" which keeps an arraylist of the names of groups that included the group being checked


                ProcessTrustedGroupsForThisUser(sLoginName, listAllRefdWinGroups, GroupsForUser);

                //  print out debug information

                foreach (GroupInfo gInfo in GroupsForUser.Values)
                {
                    LoggingWs.LogInfo("USERGROUP -->{0}<-- ParentGroups -->{1}<--", gInfo.Name, String.Join(",", gInfo.ParentGroups.ToArray()));
                }

            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred: {0}", e);
            }

            return GroupsForUser;

        }
        private string GetWfeDomain()
        {
            string sNetBiosWfeDomain = string.Empty;
            try
            {
                // The front-end domain's NetBIOS name comes from its root DN. It stays empty if
                // m_Domains doesn't contain that domain yet.
                sNetBiosWfeDomain = GetNetBiosDomainNameFromRelativeName(System.DirectoryServices.ActiveDirectory.Domain.GetComputerDomain().GetDirectoryEntry().Path);
                LoggingWs.LogInfo("GetWfeDomain - {0}", sNetBiosWfeDomain);
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in GetWfeDomain: {0}", e);
            }
            return sNetBiosWfeDomain;
        }

        private void ProcessTrustedGroupsForThisUser(string sLoginName, string[] listAllRefdWinGroupsIn, Dictionary<string, GroupInfo> GroupsForUser)
        {
            //  Method steps:
            //  Iterate thru the group that need to be checked
            //  for the SID, make it exploded GroupMember_Flattened
            //  for users being checked, build a hashtable with the users "connected" groups
            //  ensure that the check for nested groups in AD trusted domains are done in the proper domain
            //  build a local storage for "NestedGroups" which keeps an arraylist of the names of groups that included the group being checked

            try
            {
                // With no referenced groups, only the direct and memberOf-based groups are
                // returned.
                if (listAllRefdWinGroupsIn == null || listAllRefdWinGroupsIn.Length == 0)
                {
                    return;
                }

                LoggingWs.LogInfo("ProcessTrustedGroupsForThisUser params: {0}", string.Join(",", listAllRefdWinGroupsIn));
                //  intermediate conversion from pure hashtable to hash where to dimension represents the group and the user member
                //  This accomidates the only seconds instead of entire path

                Dictionary<string, string> AllRefdGroupsProcessedAlready = new Dictionary<string, string>();
                //  for each group, here are the steps:
                //  1) Get the SID from the SharePoint group -- which woudl be look up the name if not found and then get from AD
                //      will create a composite string instead of byte array - make sure this isn't an issue to pass the strings around vs. byte array
                //  2) Query the path of that quey groupname  and get a handle to the directory entry
                //      this will be the domain, we need to get a handle to the "Parent AD Root" of this group
                //      since the group is the "child" it knows the path of the parent when busting apart the LDAP       
                //  3) once we have a handle to the DIRECTORY_ENTRY then pump this into a function and iterate thru the members.
                //      THIS FUNCTION MUST BE RECURSIVE - this allows us to adjust the DIRECTORY_ENTRY with each new group we discover via subsequent AD queries.
                //      if the parent is in a trusted domain once this "recurse" function has been done, we can ask for the DIRECTORY_ENTRY of that group,
                //      thereby allowing for rootless/serverless AD queries and discovery will take place to be able to check for nested groups accross all trusted domains

                string sDistNameForUser = GetDistinguishedNameFromSam(sLoginName);
                // Without a DN there is nothing to compare members against, so no cross-domain
                // expansion takes place.
                if (sDistNameForUser.Length == 0)
                {
                    LoggingWs.LogError("ProcessTrustedGroupsForThisUser: unable to get DN for candidate user {0}. cannot proceed", sLoginName);
                    return;
                }

                // The array needs to be walked and work array created for groups that need to be processed
                // this will help with nested group discovery.
                // The group must be checked for membership within its own membership
                // parent group  -  member group

                Dictionary<string, string> groupsToProcess = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
                // Duplicate input names, compared without regard to case, are folded into one
                // entry.
                foreach (string sTemp in listAllRefdWinGroupsIn)
                {
                    if (!(groupsToProcess.ContainsKey(sTemp)))
                        groupsToProcess.Add(sTemp, string.Empty);
                }

                LoggingWs.LogInfo("ProcessTrustedGroupsForThisUser complete list to be processed");
                foreach (string sSam in groupsToProcess.Keys)
                {
                    LoggingWs.LogInfo("    {0}", sSam);
                }
                LoggingWs.LogInfo("\r\n");

                //  Loop thru our groups to check - we will stop running the method once we reach a point where we cannot find any more nested group membership relationships.

                //  list of nested groups of the key group - hash of arraylist
                bool bProcAgain = false;
                Dictionary<string, List<string>> NestedGroups = new Dictionary<string, List<string>>(StringComparer.CurrentCultureIgnoreCase);
                int nSanityCheck = 0;
                while (true)
                {
                    foreach (string sGroupToProcess in groupsToProcess.Keys)
                    {
                        if (AllRefdGroupsProcessedAlready.ContainsKey(sGroupToProcess))
                        {
                            LoggingWs.LogInfo("Encountered a group that has already been processed. Skipping {0}", sGroupToProcess);
                            continue;
                        }

                        LoggingWs.LogInfo("PTGFTU - {0} Exploding group membership", sGroupToProcess);

                        //  we will not need to manipulate the groups
                        //  first we should check to see if the group to enum is actually on the same domain as the user we are looking for
                        //  don't waste time explosing the group if it's in the same domain as the candidate user and there is no need.

                        if (IsSameDomain(sLoginName, sGroupToProcess))
                        {
                            LoggingWs.LogInfo("#11000940 Skipping group explosion for group that is in same domain as the candidate user. {0}  {1}", sGroupToProcess, sLoginName);
                        }
                        else
                        {
                            //  NOW WE NEED TO WALK THE GROUP AND PROCESS ONLY EXMEMBER AND EXGROUPMBEMBERS
                            ProcessSingleGroup(sLoginName, sGroupToProcess, GroupsForUser, NestedGroups, AllRefdGroupsProcessedAlready, sDistNameForUser);
                        }

                        // A group is marked as done even when it was skipped as same-domain, so
                        // later passes never return to it.
                        AllRefdGroupsProcessedAlready.Add(sGroupToProcess, string.Empty);
                    }   // LOOP on the GROUPS with CANDIDATES LIST TO CHECK.

                    // Caps the outer loop at about a thousand passes, in case the nested-group
                    // graph keeps producing new names.
                    if (nSanityCheck++ > 1000) // sanity check, break out after 1000 loops
                    {
                        LoggingWs.LogError("ProcessTrustedGroupsForThisUser Sanity check reached, exiting group processing");
                        break;
                    }

                    //  clear off the groups we have already processed so we don't check those again.
                    groupsToProcess.Clear();

                    bProcAgain = false;

                    // Every nested group found during this pass that hasn't been processed yet
                    // becomes the work list for the next pass. This breadth-first walk ends when a
                    // pass finds nothing new.
                    foreach (string allNestedGroup in NestedGroups.Keys)
                    {
                        if (!(AllRefdGroupsProcessedAlready.ContainsKey(allNestedGroup)))
                        {
                            LoggingWs.LogInfo("ProcessTrustedGroupsForThisUser - adding nested group to list to be processed {0}", allNestedGroup);
                            groupsToProcess.Add(allNestedGroup, string.Empty);
                            bProcAgain = true;
                        }
                    }

                    if (bProcAgain == false)
                    {
                        LoggingWs.LogInfo("ProcessTrustedGroupsForThisUser There are no more groups to process");
                        break;
                    }

                    LoggingWs.LogInfo("ProcessTrustedGroupsForThisUser PASS COMPLETE - continuing to next processing round.");
                }   // FOREVER LOOP 

            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in ProcessTrustedGroupsForThisUser: {0}", e);
            }

        }

        /// <summary>
        /// Helper function to get the distinguished name when all you have is the SAM account name
        /// Form of SAM is DOMAIN\SAMNAME
        /// </summary>
        /// <param name="sSamAccountName">SAM account name ex. DOMAIN\Joehacker </param>
        /// <returns>string - Distinguished name form is FORESTLEVEL1,FORESTLEVEL2,DOMAIN,ORGANIZATIONALUNIT,GROUPNAME ex. DC=child.company,DC=company,DC=com,OU=West Org,OU=US Org,CN=someuser</returns>
        private string GetDistinguishedNameFromSam(string sLoginName)
        {
            LoggingWs.LogInfo("GetDistinguishedNameFromSam  ENTER: {0}", sLoginName);

            string sUserSam = string.Empty;
            System.DirectoryServices.ActiveDirectory.Domain domainOut = null;
            string sDistName = string.Empty;
            try
            {
                if (GetDomainAndSamAccountNameForAccount(sLoginName, out domainOut, out sUserSam))
                {
                    DirectorySearcher foundSearcher = new DirectorySearcher(domainOut.GetDirectoryEntry());

                    // The value is escaped so that characters such as * or ( in a name can't
                    // change the filter.
                    foundSearcher.Filter = string.Format("(samAccountName={0})", EscapeLdapFilterValue(sUserSam));
                    foundSearcher.PropertiesToLoad.Add("distinguishedName");
                    foundSearcher.PropertiesToLoad.Add("AdsPath");

                    LoggingWs.LogInfo("GetDistinguishedNameFromSam SearchDomainForUser Directory searcher {0} ==== {1}", domainOut.GetDirectoryEntry().Path, foundSearcher.Filter);
                    SearchResult foundResult = foundSearcher.FindOne();

                    if (foundResult == null)
                    {
                        LoggingWs.LogError("GetDistinguishedNameFromSam The search result came back null");
                    }
                    else
                    {
                        // Get a DirectoryEntry object that represents the group.
                        string sThisDistName = foundResult.Properties["distinguishedName"][0].ToString();
                        string sThisPath = foundResult.Properties["AdsPath"][0].ToString();
                        sDistName = sThisDistName;
                    }
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in GetDistinguishedNameFromSam: {0}", e);
            }

            LoggingWs.LogError("GetDistinguishedNameFromSam: {0}  {1}", sLoginName, sDistName);
            return sDistName;
        }

        /// <summary>
        /// Escapes the special characters of a value that is placed into an LDAP search filter
        /// </summary>
        /// <param name="sValue">The value to escape</param>
        /// <returns>string - the escaped value</returns>
        private static string EscapeLdapFilterValue(string sValue)
        {
            // Null and empty input are returned unchanged.
            if (string.IsNullOrEmpty(sValue))
                return sValue;

            StringBuilder sbEscaped = new StringBuilder();
            foreach (char c in sValue)
            {
                // For example, "a*b" becomes "a\2ab". Each special character is replaced by a
                // backslash and its two-digit hex code.
                switch (c)
                {
                    case '\\': sbEscaped.Append(@"\5c"); break;
                    case '*': sbEscaped.Append(@"\2a"); break;
                    case '(': sbEscaped.Append(@"\28"); break;
                    case ')': sbEscaped.Append(@"\29"); break;
                    case '\0': sbEscaped.Append(@"\00"); break;
                    default: sbEscaped.Append(c); break;
                }
            }
            return sbEscaped.ToString();
        }

        /// <summary>
        /// Given a netbios acccount, break it into its domain and account name components
        /// </summary>
        /// <param name="sFullSam">Account in NETBIOS format. This method will break it into account name and domain</param>
        /// <param name="sDomain">Returned: the domain name of the account</param>
        /// <param name="sAccount">Returned: the account name of the account</param>
        /// <returns>bool</returns>
        public static bool SplitNetBiosAccount(string sFullSam, out string sDomain, out string sAccount)
        {
            bool bRet = false;
            sDomain = string.Empty;
            sAccount = string.Empty;
            try
            {
                // The name is split on backslashes. More than one backslash gives more than two
                // parts and fails.
                string[] arrCompositeAcct = Regex.Split(sFullSam, @"\\");

                //  ensure we have a domain string ie. DOMAIN\username
                if (arrCompositeAcct.Length == 2)
                {
                    sDomain = arrCompositeAcct[0];
                    sAccount = arrCompositeAcct[1];
                    bRet = true;
                }
                else
                {
                    LoggingWs.LogError("SplitNetBiosAccount: An invalid account format was passed in: {0}", sFullSam);
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in SplitNetBiosAccount: {0}", e);
            }
            return bRet;
        }


        /// <summary>
        /// Determine if two sam accounts are in the same domain
        /// ex. TEST\joe  and TEST\sam are in the same domain (TEST)
        /// </summary>
        /// <param name="sSam1">sample account 1</param>
        /// <param name="sSam2">sample account 2</param>
        /// <returns></returns>
        public static bool IsSameDomain(string sSam1, string sSam2)
        {
            bool bRet = false;
            try
            {
                LoggingWs.LogInfo("IsSameDomain  {0} <==> {1}", sSam1, sSam2);

                string sDomain1;
                string sAccount1;
                string sDomain2;
                string sAccount2;

                if (SplitNetBiosAccount(sSam1, out sDomain1, out sAccount1) && SplitNetBiosAccount(sSam2, out sDomain2, out sAccount2))
                {
                    LoggingWs.LogInfo("IsSameDomain comparing {0} and {1}", sDomain2.ToLower(), sDomain1.ToLower());
                    // Domain parts are compared in lower case, so TEST and test count as the same
                    // domain.
                    bRet = sDomain2.ToLower() == sDomain1.ToLower();
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in IsSameDomain: {0}", e);
            }

            LoggingWs.LogInfo("IsSameDomain returning {0}", bRet);
            return bRet;
        }

        /// <summary>
        /// Get the domain oject and sam account name from a netbios + sam name
        /// Retrieves the domain and the sam account name of an account to be used when checking for group members and verifying nested membership
        /// For security on large networks it is much faster and easier to specify thru which trusted domain we should search
        /// </summary>
        /// <param name="sAccount">Sam account name to find domain and sam account name of</param>
        /// <param name="domainOut">Returned: AD domain object of the domain of the account</param>
        /// <param name="sAccountName">Returned: the account name less the domain</param>
        /// <returns>bool</returns>
        private bool GetDomainAndSamAccountNameForAccount(string sAccount, out Domain domainOut, out string sAccountName)
        {
            domainOut = null;
            sAccountName = string.Empty;
            bool bRet = false;

            try
            {
                LoggingWs.LogInfo("GetDomainAndSamAccountNameForAccount account: {0}", sAccount);

                string sDomainName = string.Empty;

                // sAccountName is filled in by the split even when the domain turns out to be unknown
                // and false is returned.
                if (SplitNetBiosAccount(sAccount, out sDomainName, out sAccountName))
                {
                    //  Get the domain by its name
                    if (!(m_Domains.ContainsKey(sDomainName)))
                    {
                        LoggingWs.LogInfo("ERROR: Could not find domain {0} to search in the list of trusted domains.", sDomainName);
                        return bRet;
                    }

                    domainOut = m_Domains[sDomainName];
                    bRet = true;
                }


            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in GetDomainAndSamAccountNameForAccount: {0}", e);
            }

            return bRet;
        }

        /// <summary>
        /// This function should check the ENTIRE group membership including nested groups and direct groups for the user specified
        /// It should take into account the all the trust domains.
        /// This can be done using the NTAccount and DirectoryEntries and domains.
        /// USE the DOMAIN context when searching for the user. This allows forest wide searches.
        /// </summary>
        /// <param name="sLoginName">Windows login in form of DOMAIN\uSERNAME</param>
        /// <param name="sRefdWinGroup">Referenced Windows group in form of DOMAIN\SAMNAME</param>
        /// <param name="GroupsForUser">Groups the user is a member of</param>
        /// <param name="NestedGroups">To help with nested group discovery</param>
        /// <param name="AllRefdGroupsProcessedAlready">Already processed groups for recursion checking</param>
        /// <param name="sDistNameForUser">Distinguished name of the candidate user</param>
        private void ProcessSingleGroup(string sLoginName, string sRefdWinGroup, Dictionary<string, GroupInfo> GroupsForUser,
            Dictionary<string, List<string>> NestedGroups,
            Dictionary<string, string> AllRefdGroupsProcessedAlready, string sDistNameForUser)
        {
            try
            {
                LoggingWs.LogInfo("ProcessSingleGroup (PSG) ENTER: {0}", sRefdWinGroup);

                DirectoryEntry foundDirEntry = null;

                if (GetDirectoryEntryForGroup(sRefdWinGroup, out foundDirEntry))
                {
                    //  Have the DIRECTORY_ENTRY we need to be able to enumerate the group members.
                    EnumerateGroupMembers(sRefdWinGroup, foundDirEntry, sLoginName, NestedGroups, GroupsForUser, sDistNameForUser);
                }


            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in ProcessSingleGroup: {0}", e);
            }
        }

        /// <summary>
        /// GET ALL THE TRUSTED DOMAINS IN THE FOREST
        /// </summary>
        /// <param name="sErrorInfo">Returned any error information</param>
        public void GetAllTrustedDomains(out string sErrorInfo)
        {
            List<Domain> allTrustedDomains = new List<Domain>();
            sErrorInfo = string.Empty;
            
            try
            {
                // A new dictionary is built, so the cached one that other requests may be reading
                // is left as it is. A failure partway through leaves only the domains added so far.
                m_Domains = new Dictionary<string, Domain>(StringComparer.CurrentCultureIgnoreCase);

                //  Get the current domain that we are a member of
                Domain currentDomain = System.DirectoryServices.ActiveDirectory.Domain.GetComputerDomain();

                // The computer's own domain is always the first entry in the list.
                allTrustedDomains.Add(currentDomain);

                //  Check for cross domain references and determine if they are in fact trusting our domain
                Dictionary<string, bool> ErroredDomains = new Dictionary<string, bool>(StringComparer.CurrentCultureIgnoreCase);

                //  Trust relationship returned is from the current domain's perspective
                //  ex. currentdomain -> target name
                foreach (TrustRelationshipInformation trustRelationshipInformation in System.DirectoryServices.ActiveDirectory.Domain.GetComputerDomain().GetAllTrustRelationships())
                {
                    try
                    {
                        DirectoryContext dc = null;
                        Domain domCrossRef = null;

                        LoggingWs.LogInfo("GetAllTrustedDomains adding trusted domain {0}", trustRelationshipInformation.TargetName);
                        dc = new DirectoryContext(DirectoryContextType.Domain,
                            trustRelationshipInformation.TargetName);

                        // A trust whose domain can't be contacted is recorded in ErroredDomains
                        // and its message is added to sErrorInfo, so the other trusts are still
                        // processed.
                        domCrossRef = System.DirectoryServices.ActiveDirectory.Domain.GetDomain(dc);

                        allTrustedDomains.Add(domCrossRef);
                    }
                    catch (System.Exception e1)
                    {
                        string sMsg = string.Format("Domain: {0}. ({1})\r\n", trustRelationshipInformation.TargetName,
                            StringHelper.StripCrLf(e1.Message));

                        LoggingWs.LogError("GetAllTrustedDomains exception: \r\n{0}", sMsg);
                        sErrorInfo += sMsg;

                        if (!(ErroredDomains.ContainsKey(trustRelationshipInformation.TargetName)))
                            ErroredDomains.Add(trustRelationshipInformation.TargetName, false);
                    }
                }   // Trusted domain loop

                //  IMPORTANT - the explicit trust relationships returned from a Domain object are not to be trusted
                //  some trusts are not explicit and are forest wide 2-way there can be catalyst domains  (dc1.abc.com trusts dc2.abc.com, but 2.abc.com trusts 1.abc.com)
                //  Explicit trust relationships returned from AD API aren't necessarily correct.
                //  GetAllTrustRelationships won't show the forest wide/catalog relationships
                //  call GetForestTrustRelationships not valid - requires root level domain access.
                //  The way to determine trusts between domains is to do a LDAP query against the crossRef partition.
                //  e.g. (&(objectClass=machine)(netBIOSName="TEST1")(nCName=*))  under dc=crossref
                //  The 'nCName' is the DNS name of the domain.  You can then ask the domain what the trusts are and call GetComputerDomain based on that information.

                //  The search above will return all cross references and then we will need to check those against our trust environment and may or may not ask each domain who trusts it.

                GetAllTrustedDomainsInCrossRefContainer(ref allTrustedDomains, ErroredDomains);

                //  Add all the NetBIOS domains to this list pass back
                //  Set the NETBIOs and DNS domains
                foreach (Domain domain in allTrustedDomains)
                {
                    string netbiosdomainname = GetNetBiosNameForDomain(domain);

                    // Domains whose NetBIOS name can't be found are left out of m_Domains, and so
                    // can't be used for lookups.
                    if (netbiosdomainname.Length > 0)
                    {
                        // If two domain objects map to the same NetBIOS name, the first one in
                        // list order is kept.
                        if (!(m_Domains.ContainsKey(netbiosdomainname)))
                        {
                            LoggingWs.LogInfo("Adding NETBIOS {0} as {1}", netbiosdomainname, domain.Name);
                            m_Domains.Add(netbiosdomainname, domain);
                        }
                    }

                }


                LoggingWs.LogInfo(" --- BEGIN DOMAIN INFO ---------------------------------------------");
                LoggingWs.LogInfo("GetAllTrustedDomains returning {0} domains.\r\nERR Information:\r\n{1}", m_Domains.Count.ToString(), sErrorInfo);

                int intDomainCounter = 1;
                foreach (System.DirectoryServices.ActiveDirectory.Domain dom in m_Domains.Values)
                {
                    LoggingWs.LogInfo("     #{0} ==> {1}", intDomainCounter++, dom.Name);
                }
                LoggingWs.LogInfo(" ---END DOMAIN INFO ---------------------------------------------");

            }
            catch (System.Exception e)
            {
                sErrorInfo += string.Format("Exception enumerating domains: {0}", e.Message);
                LoggingWs.LogError("Exception occurred: {0}", e);
            }

        }

        /// <summary>
        /// This function will query all the Cross Reference domain crossRef containers always even if it did not find anything in the explicit trust collection.
        /// Sometime cross-reference domains in the crossRef container will indicate two-way lateral trusts that don't show
        /// up in the explicit trust query.
        /// 
        /// FOR EACH FOUND CROSSREFERENCE DOMAIN OBJECT
        /// -- Set up a context to that domain and ask whether this domain is trusted by that domain.
        /// -- IF it is, then add the resulting hard handle domain object to the list
        /// AFTER THIS COMPLETES CALLER WILL CHECK PER-DOMAIN TRUST RELATIONSHIIPS TO MAKE SURE WE SUPPORT 2-way trusts inside the forest.
        /// </summary>
        /// <param name="domains">The ongoing list of trusted domains</param>
        /// <param name="ErroredDomains">Keeps track of the domains that were found with errors and prevents any further kind of enumeration</param>
        private void GetAllTrustedDomainsInCrossRefContainer(ref List<Domain> domains, Dictionary<string, bool> ErroredDomains)
        {
            //  Queries the AD forest crossref naming context partions for the crossRef objects for a specific domain
            //  For each domain we find in the crossRef partition (which is the naming context space) we test to see if 
            //  the foudn domain (1e.g. foo.domain.com) is trusted by our domain
            //  using the forest crossRef naming context will get all the domains that in the entire forest.  It just has to be adjusted
            //  to match up to our domain and do a validation that a trusted AD domain is the one designated in the crossRef
            //  on the wire it is a combination of forest/partitiotn/domain

            LoggingWs.LogInfo("GetAllTrustedDomainsInCrossRefContainer (GATDICRC)");
            try
            {
                //  Get the current domain that we are a member of
                Domain currentDomain = System.DirectoryServices.ActiveDirectory.Domain.GetComputerDomain();

                SearchResultCollection results = null;

                //  This example is retrieved from the crossRef naming context and fetching
                //  all the interforest references which can show catalyst two-way trusts

                string sRelPathOfDomain = string.Empty;
                // Only the crossRef objects of the computer domain's forest are searched.
                if (GetAllCrossRefDomains(currentDomain, out results, out sRelPathOfDomain))
                {
                    //  FOR EACH FOUND CROSSREFERENCE DOMAIN OBJECT
                    //  1) Set up a context to that domain and ask whether this domain is trusted by that domain.
                    //  2) IF it is, then add the resulting hard handle domain object to the list
                    //  After this completes caller will check per-domain trust relationships to make sure we support 2-way trusts inside the forest.

                    Domain domCrossRef;
                    foreach (SearchResult result in results)
                    {

                        domCrossRef = null;

                        if (GetAllTrustedIsDomainTrusted(result, out domCrossRef, ErroredDomains))
                        {
                            if (domCrossRef != null)
                            {
                                //  If the domain is not already in the list - add to the list
                                if (domains.Contains(domCrossRef))
                                {
                                    LoggingWs.LogInfo("GATDICRC - domain {0} already in list of trusted domains", domCrossRef.Name);
                                }
                                else
                                {
                                    LoggingWs.LogInfo("GATDICRC - Adding domain {0} to list of trusted domains", domCrossRef.Name);
                                    domains.Add(domCrossRef);
                                }
                            }
                            else
                            {
                                LoggingWs.LogError("GATDICRC - the domain was null");
                            }
                        }
                    }
                    results.Dispose();

                }
                else
                {
                    LoggingWs.LogError("GetNetBiosNameForDomain Failed to get the crossref domain collection information. Unable to resolve NETBIOS name of domain");
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred GetAllTrustedDomainsInCrossRefContainer: {0}", e);
            }
        }


        /// <summary>
        /// Helper for GetAllTrustedDomainsInCrossRefContainer that checks if the desitnation domain actually trusts our domain
        /// </summary>
        /// <param name="result">Aggregate result of the naming context splat</param>
        /// <param name="domCrossRef">The domain to check</param>
        /// <returns></returns>
        private bool GetAllTrustedIsDomainTrusted(SearchResult result, out Domain domCrossRef, Dictionary<string, bool> ErroredDomains)
        {
            bool bRet = false;
            domCrossRef = null;

            try
            {
                LoggingWs.LogIdentity("GetAllTrustedIsDomainTrusted");
                LoggingWs.LogInfo("GetAllTrustedIsDomainTrusted (GATIDT) - checking if domain is trusted by WFE domain");

                string sRelativeName = result.Properties["ncName"][0].ToString();
                string sNetBiosName = result.Properties["netBIOSName"][0].ToString();
                LoggingWs.LogInfo("GATIDT - The NETBIOS domain name is {0} for {1}", sNetBiosName, sRelativeName);
                string sDottedDomName = ForestOrDomainRelNameToDottedName(sRelativeName);

                // Domains that already failed during the explicit trust pass are not contacted
                // again.
                if (ErroredDomains.ContainsKey(sDottedDomName))
                {
                    LoggingWs.LogInfo("GATIDT - The domain {0} is in the list of errored domains. Skipping this domain.", sDottedDomName);
                    return bRet;
                }

                //  Set up a context so we can ask this domain if it trusts the WFE domain
                DirectoryContext dc = new DirectoryContext(DirectoryContextType.Domain, sDottedDomName);
                domCrossRef = System.DirectoryServices.ActiveDirectory.Domain.GetDomain(dc);

                //  Query the current domain that we are a member of
                Domain domThis = System.DirectoryServices.ActiveDirectory.Domain.GetComputerDomain();
                LoggingWs.LogInfo("GATIDT - The domain names are {0} and {1}", domThis.Name, domCrossRef.Name);

                //  check if they are the same forest, MORE IMPORTANT - and if the username domain is trusted by the WFE domain
                //  if they are in the same forest then it is safe
                if (domThis.Name == domCrossRef.Name)
                {
                    LoggingWs.LogInfo("GATIDT - Ignoring domain of WFE: {0} == {1}", domThis.Name, domCrossRef.Name);
                    return bRet;
                }

                // Acceptance only requires the other domain to be in the same forest.
                if (VerifyTrustSafe(domThis, domCrossRef))
                {
                    bRet = true;
                }

                //  within the WFE local domain, try to enum the trusts that exist - because sometimes two way forest internal not reported
                if (!(bRet))
                {
                    if (VerifyTrustSafe(domThis, domCrossRef))
                    {
                        bRet = true;
                    }
                }

                if (!(bRet))
                {
                    LoggingWs.LogInfo("GATIDT - No trust was found between {0} and {1}", domThis.Name, domCrossRef.Name);
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in GetAllTrustedIsDomainTrusted: {0}", e);
            }

            return bRet;
        }


        /// <summary>
        /// Sanity check to ensure that the two domains involved in the lateral trust actually trust one another
        /// Usually the one inforest lateral trust will be two-way so this will most often be a good check.
        /// If this fails it does not mean that there IS total absolute verifiable lack of trust but then again it
        /// also does not mean that the forest between the domains are two way trust either.
        /// All thats is known is that the forest for the current domain is not the same as the forest for the domain to be checked.
        /// Right now it just does a check of whether the domains are in the same forest.
        /// </summary>
        /// <param name="domThis">We need the context of our domain</param>
        /// <param name="domCrossRef">The domain in the target forest</param>
        /// <returns>bool - ensures the platform that forest wide trusts aren't used if not setup both directions</returns>
        private bool VerifyTrustSafe(Domain domThis, Domain domCrossRef)
        {
            bool bRet = false;

            try
            {
                LoggingWs.LogInfo("This domain forest is {0}. Target domain forest is {1}", domThis.Forest.Name, domCrossRef.Forest.Name);

                // Forest names are compared exactly, case included.
                if (domThis.Forest.Name == domCrossRef.Forest.Name)
                {
                    bRet = true;
                    LoggingWs.LogInfo("Domains {0} and {1} are within the same forest. They have a 2-way trust.", domThis.Name, domCrossRef.Name);
                }

            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("VerifyTrustSafe Exception occurred: {0}", e);
                bRet = false;
            }

            LoggingWs.LogInfo("VerifyTrustSafe returning: {0}", bRet);
            return bRet;
        }

        /// <summary>
        /// Gets the primary group membership information for a user
        /// This methods enumerates the entire group membership of the primary group
        /// </summary>
        /// <param name="GroupsForUser">Group membership context</param>
        /// <param name="sPrimaryGroupAdPath">The pimary group AD Path</param>
        /// <param name="sPrimaryGroup">The primary group Id</param>
        private void GetPrimaryGroupMemberOfInfo(Dictionary<string, GroupInfo> GroupsForUser, string sPrimaryGroupAdPath, string sPrimaryGroup)
        {
            LoggingWs.LogInfo("GetPrimaryGroupMemberOfInfo {0}    {1}", sPrimaryGroup, sPrimaryGroupAdPath);

            try
            {
                // The path comes from the AdsPath found by the primary-group search.
                DirectoryEntry deDomainGroup = new DirectoryEntry(sPrimaryGroupAdPath);
                EnumerateGroupsForUser(GroupsForUser, deDomainGroup, sPrimaryGroup);

            }
            catch(System.Exception e)
            {
                LoggingWs.LogError("Exception occurred GetPrimaryGroupMemberOfInfo: {0}", e);
            }

        }

        /// <summary>
        /// Gets the primary group for a user accross all domains
        /// </summary>
        /// <param name="user">The directory entry object for a user (must support memberOf interface)</param>
        /// <param name="dom">The root domain object that we should query</param>
        /// <param name="sPrimaryGroupAdPath">The ADPath or LDAP Path to the primary group (Returned Value)</param>
        /// <returns></returns>
        private string GetUserPrimaryGroup(DirectoryEntry user, Domain dom, out string sPrimaryGroupAdPath)
        {
            string sPrimaryGroup = string.Empty;
            sPrimaryGroupAdPath = string.Empty;
            try
            {
                // The primary group's SID is the user's domain SID with the last four bytes (the
                // user's RID) replaced by primaryGroupID. Those bytes are written as \xx escapes
                // so they can go straight into an LDAP filter.
                int primarygroupId = Convert.ToInt32(user.Properties[PRIMARY_GROUP_ID].Value);
                byte[] objectSid = (byte[])user.Properties["objectSid"].Value;
                //To construct a binary SID from its components, we must append the binary representation
                //of the Relative ID (rid) to a domain Prefix. This is easily done by copying the original domain
                //SID into a byte buffer and overwriting the last 4 bytes with the Relative ID.
                StringBuilder tmpPrimaryGroupSid = new StringBuilder();
                int i = 0;
                // Copy every byte except the trailing four-byte RID. That leaves the domain prefix
                // shared by all accounts of the user's domain.
                for (i = 0; i < objectSid.Length - 4; i++)
                {
                    tmpPrimaryGroupSid.AppendFormat("\\{0:x2}", objectSid[i]);
                }
                //Begin with the last 4 bytes (why the hell is this call backwards anyhow?)
                int nByte;
                // Write the RID least significant byte first. For example, primaryGroupID 0x0201
                // becomes \01\02\00\00.
                for (nByte = 0; nByte < 4; nByte++)
                {
                    tmpPrimaryGroupSid.AppendFormat("\\{0:x2}", (primarygroupId & 0xFF));
                    primarygroupId >>= 8;
                }


                //Looking for this crapola
                //objectSid=\01\05\00\00\00\00\00\05\15\00\00\00\15\70\90\8b\e7\53\53\07\2d\d1\9c\69\95\5b\02\00\00
                //searchFilter=(&(objectCategory=Group)(objectSid=\01\05\00\00\00\00\00\05\15\00\00\00\15\70\90\8b\e7\53\53\07\2d\d1\9c\69\95\5b\02\00\00))

                DirectorySearcher foundSearcher = new DirectorySearcher(dom.GetDirectoryEntry());

                // The SID is matched in its escaped binary form. The search stays inside the
                // user's own domain, because a primary group always lives there.
                foundSearcher.Filter = string.Format("(&(objectCategory=Group)(objectSID={0}))", tmpPrimaryGroupSid);

                foundSearcher.PropertiesToLoad.Add("distinguishedName");
                foundSearcher.PropertiesToLoad.Add("samAccountName");
                foundSearcher.PropertiesToLoad.Add("AdsPath");

                SearchResult foundResult = foundSearcher.FindOne();

                if (foundResult == null)
                {
                    LoggingWs.LogInfo("Unable to find the group with this SID in the domain");
                    return sPrimaryGroup;
                }

                // Get the actual group
                //  NOTE: c.Properties["primaryGroupID"]; requires interface calls are too slow to perform this

                sPrimaryGroup = foundResult.Properties["samAccountName"][0].ToString();
                string sThisDistName = foundResult.Properties["distinguishedName"][0].ToString();
                sPrimaryGroupAdPath = foundResult.Properties["AdsPath"][0].ToString();
                string sNetbiosname = GetNetBiosDomainNameFromRelativeName(sThisDistName);
                // If no NetBIOS name is found, the group is still returned, but its name then
                // starts with a bare backslash.
                if (string.Empty == sNetbiosname)
                {
                    LoggingWs.LogInfo("Could not obtain the NETBIOS name of the Primary group");
                }

                sPrimaryGroup = string.Format(@"{0}\{1}", sNetbiosname, sPrimaryGroup);

                LoggingWs.LogInfo("GetUserPrimaryGroup: Primary group samAccountName is {0}", sPrimaryGroup);



            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred: GetUserPrimaryGroup {0}", e);
            }

            return sPrimaryGroup;

        }

        /// <summary>
        /// Searches a specific domain for a user. Returns a search result
        /// Name of domain is required to be passed in.
        /// </summary>
        /// <param name="srUser">Returned search result</param>
        /// <param name="sLogin">Login in form of domain\sam</param>
        /// <param name="dom">Domain to search</param>
        /// <returns>bool</returns>
        private bool SearchDomainForUser(SearchResult srUser, string[] sLogin, Domain dom, out SearchResult result)
        {
            bool bRet = false;

            result = null;
            LoggingWs.LogInfo("SearchDomainForUser: {0} - {1}", dom.Name, sLogin[1]);

            try
            {
                DirectorySearcher foundSearcher = new DirectorySearcher(dom.GetDirectoryEntry());
                string sAccountName = sLogin[1];

                foundSearcher.Filter = string.Format("(samAccountName={0})", EscapeLdapFilterValue(sAccountName));

                LoggingWs.LogInfo("SearchDomainForUser Directory searcher {0} ==== {1}", dom.GetDirectoryEntry().Path, foundSearcher.Filter);
                result = foundSearcher.FindOne();
                if (result != null)
                {
                    bRet = true;
                }
                else
                {
                    LoggingWs.LogInfo("  SearchDomainForUser Directory searcher returned null");
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred SearchDomainForUser: {0}", e);
            }

            return bRet;
        }

        /// <summary>
        /// Once we know that the user is a member of a group, lets hit the "MemberOf" value 
        /// of the user itself. this will check what groups the user is a member of
        /// </summary>
        private void ProcessMemberOfProperty(string sLoginName, Dictionary<string, GroupInfo> GroupsForUser, PropertyValueCollection pvc)
        {
            try
            {
                int nCounter = 1;
                // memberOf values are logged and processed from last to first. Apart from the log
                // numbering, the order has no effect.
                for (int i = pvc.Count - 1; i >= 0; i--)
                {
                    string s = Convert.ToString(pvc[i]);
                    LoggingWs.LogInfo("{0} memberOf #{2}: group {1}", sLoginName, s, nCounter);
                    nCounter++;
                }

                for (int i = pvc.Count - 1; i >= 0; i--)
                {
                    ProcessSingleMemberOf(sLoginName, GroupsForUser, pvc, i);
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred: {0}", e);
            }
        }

        /// <summary>
        /// Process the membership of a user for groups they may be a member of
        /// </summary>
        /// <param name="sLoginName">DOMAIN\SamAccount name of a user</param>
        /// <param name="GroupsForUser">Groups that the user is a membe rof</param>
        /// <param name="pvc">Multi-valued property of memberOf</param>
        /// <param name="nMemberIndex">Index into the multi-valued property for which to process</param>
        private void ProcessSingleMemberOf(string sLoginName, Dictionary<string, GroupInfo> GroupsForUser, PropertyValueCollection pvc, int nMemberIndex)
        {
            try
            {
                string sMemberGroupName = Convert.ToString(pvc[nMemberIndex]);
                LoggingWs.LogInfo("ProcessSingleMemberOf: Group name is " + sMemberGroupName);

                string sGroupLdapPath = "LDAP://" + sMemberGroupName;

                LoggingWs.LogInfo("Accessing directory entry " + sGroupLdapPath);
                DirectoryEntry deGroup = new DirectoryEntry(sGroupLdapPath);

                //  validate that this is actually a group (user object are not supported in this context!)        
                if (!IsSecurityObject(deGroup))
                {
                    LoggingWs.LogInfo("ProcessMemberOfProperty: Skipping non-security or inaccessible object {0}", sGroupLdapPath);
                    return;
                }

                //  LDAP query it yourself and slam together the sam...
                string sGroupNetbiosname = GetNetBiosDomainNameFromRelativeName(sMemberGroupName);
                if (string.Empty == sGroupNetbiosname)
                {
                    LoggingWs.LogInfo("Could not obtain the NETBIOS name of the memberOf group");
                }

                // The name is NETBIOS\sam. If no NetBIOS name is found, it starts with a bare
                // backslash.
                string sThisGroupName = string.Format(@"{0}\{1}", sGroupNetbiosname, deGroup.Properties["samAccountName"].Value.ToString());

                LoggingWs.LogInfo("GetGroupsForUser: Group samAccountName is {0}", sThisGroupName);

                //  Check the LDAP properties to see if the group is a security group (bit 0x80000000 set) and its foreign or not (bit 0x4 set indicates domain local group)
                //  the only interesting groups here are
                //      - WFE domain local groups (don't ask to check foreign domains for WFE domain local groups)
                //      - WFE domain global groups - need to resolve DL and nested by asking those domains.
                //      - WFE Universal groups

                //  determine if this is a domain local foreign security group by reading the LDAP properties of the members                                     
                if (IsForeignDomLocalGroup(deGroup, sThisGroupName))
                {
                    LoggingWs.LogInfo("ProcessMemberOfProperty - Not recording foreign (non-WFE domain) domain local group {0}", deGroup.Name);
                    return;
                }

                AddGroupToList(sLoginName, GroupsForUser, sThisGroupName);

                //  Enumerate the nested membership so we can fully collect all the group the user is a member of
                //  if the group is in the same domain as this particular user, we will get back to it via
                //  our containing userobj

                EnumerateGroupsForUser(GroupsForUser, deGroup, sThisGroupName);
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in ProcessSingleMemberOf: {0}", e);
            }
        }

        /// <summary>
        /// Records the group as one the user is a direct member of
        /// </summary>
        /// <param name="sLoginName">DOMAIN\SamAccount name of a user</param>
        /// <param name="GroupsForUser">Groups that the user is a member of</param>
        /// <param name="sFullSamGroupName">DOMAIN\SamAccount name of the group</param>
        private void AddGroupToList(string sLoginName, Dictionary<string, GroupInfo> GroupsForUser, string sFullSamGroupName)
        {
            // Direct membership found again, for example when the primary group also appears
            // elsewhere, only sets the flag on the existing entry.
            if (!(GroupsForUser.ContainsKey(sFullSamGroupName)))
            {
                // Entries created here start with an empty ParentGroups list.
                GroupInfo gInfo = new GroupInfo();
                gInfo.Name = sFullSamGroupName;
                gInfo.DirectMember = true;
                GroupsForUser.Add(sFullSamGroupName, gInfo);
                return;
            }

            GroupsForUser[sFullSamGroupName].DirectMember = true;
            LoggingWs.LogInfo("  GetGroupsForUser {0} is a direct member of {1}", sLoginName, sFullSamGroupName);
        }

        /// <summary>
        /// Given a directory entry pointing to a group, we want to enumerate all its membership
        /// this function should:
        /// iterate thru the membership
        /// if the member is not a group, create add it to the group members list under this group
        /// if the member is a group, call this function again to determine if the user is a member of the nested groups
        /// we need to check the nested groups because otherwise we wouldn't connect the user to the discovered sub-group.
        /// </summary>
        /// <param name="GroupsForUser">List of groupss this user is a member of</param>
        /// <param name="deGroup">New domain context that the parked group is in</param>
        /// <param name="sGroupForUserFullSam">Full name of the group parent that we are looking into nested membership for</param>
        private void EnumerateGroupsForUser(Dictionary<string, GroupInfo> GroupsForUser, DirectoryEntry deGroup, string sGroupForUserFullSam)
        {
            //  recurse
            try
            {
                LoggingWs.LogInfo("Checking nested group membership group {0}", deGroup.Path);
                //  memberOf provides a list of all groups the user is directly a member of
                //  a multivalued property and therefore is a collection
                PropertyValueCollection pvc = deGroup.Properties["memberOf"];

                //  now that we've captured the root context lets use it to systematically look for nested groups and add those to our main
                //  GroupsForUser object.
                int nCounter = 1;
                for (int i = pvc.Count - 1; i >= 0; i--)
                {
                    string s = Convert.ToString(pvc[i]);
                    LoggingWs.LogInfo("{0} memberOf #{2}: group {1}", deGroup.Name, s, nCounter);
                    nCounter++;
                }

                for (int i = pvc.Count - 1; i >= 0; i--)
                {
                    ProcessSingleMemberOfParentGroups(GroupsForUser, sGroupForUserFullSam, pvc, i);
                }

            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred EnumerateGroupsForUser: {0}", e);
            }
        }

        /// <summary>
        /// Try to resolve a particular group memberOf string (which is a distinguished name)
        /// Resolve it and add it to our list of groups that the user is a member of
        /// </summary>
        /// <param name="GroupsForUser">Hashtable of user membership</param>
        /// <param name="sGroupForUserFullSam">Windows Domain + SAM of group the user is a member of</param>
        /// <param name="pvc">Multi-valued property for memberOf</param>
        /// <param name="nMemberIndex">Index value for the member of</param>
        private void ProcessSingleMemberOfParentGroups(Dictionary<string, GroupInfo> GroupsForUser, string sGroupForUserFullSam, PropertyValueCollection pvc, int nMemberIndex)
        {
            try
            {
                string s = Convert.ToString(pvc[nMemberIndex]);
                LoggingWs.LogInfo("ProcessSingleMemberOfParentGroups: Group name is " + s);

                DirectoryEntry mydirectoryEntry = new DirectoryEntry("LDAP://" + s);
                if (!IsSecurityObject(mydirectoryEntry))
                {
                    LoggingWs.LogInfo("Skipping non-security group memberOf: {0}", s);
                    return;
                }

                string sNetbiosname = GetNetBiosDomainNameFromRelativeName(s);
                //  yank it apart so we always have a valid netbios domain sam
                string sFullSamGroupName = string.Format(@"{0}\{1}", sNetbiosname, mydirectoryEntry.Properties["samAccountName"].Value.ToString());

                LoggingWs.LogInfo("EnumerateGroupsForUser: Group samAccountName is {0}", sFullSamGroupName);

                //  Check the LDAP properties to see if the group is a security group (bit 0x80000000 set) and its foreign or not (bit 0x4 set indicates domain local group)
                //  the only interesting groups here are
                //      - WFE domain local groups (don't ask to check foreign domains for WFE domain local groups)
                //      - WFE domain global groups - need to resolve DL and nested by asking those domains.
                //      - WFE Universal groups

                //  This call may go out and get the samaccount of the object, so we need to check and see if it is a WFE foreign domain local group
                //  or not. If it is then it needs marked up as not supported and sent back to the caller
                //  SharePoint treats global and universal groups interchangeable
                //  determine if this is a domain local foreign security group by reading LDAP properties
                if (IsForeignDomLocalGroup(mydirectoryEntry, sFullSamGroupName))
                {
                    LoggingWs.LogInfo("IsForeignDomLocalGroup - Not recording foreign (non-WFE domain) domain local group {0}", mydirectoryEntry.Name);
                    return;
                }

                //  Should we add this group to the list of groups we need to evaluate?
                bool bShouldWeProcessThisNewGroup = false;
                // if its the first time we have seen this group, add it to our collection and make a note that it needs to be recursed to determine its parent group membership.
                if (!(GroupsForUser.ContainsKey(sFullSamGroupName)))
                {
                    //  set the flag on a new group to be evaluated as a parent group add self to list
                    bShouldWeProcessThisNewGroup = true;

                    LoggingWs.LogInfo("EnumerateGroupsForUser: Adding new group {0}", sFullSamGroupName);

                    GroupInfo gNested = new GroupInfo();
                    gNested.Name = sFullSamGroupName;
                    gNested.ParentGroups = new List<string>();
                    gNested.ParentGroups.Add(sGroupForUserFullSam);

                    GroupsForUser.Add(sFullSamGroupName, gNested);
                }
                    //  we need to set the group as a member of its parent group because we have seen it as a member of that group.
                else
                {
                    LoggingWs.LogInfo("EnumerateGroupsForUser: updating parent groups for {0} to add {1}", sFullSamGroupName, sGroupForUserFullSam);
                    // An entry created by AddGroupToList (a direct membership) has an empty
                    // ParentGroups list, so the parent is added to it as well.
                    GroupsForUser[sFullSamGroupName].ParentGroups.Add(sGroupForUserFullSam);
                }

                if (bShouldWeProcessThisNewGroup)
                    EnumerateGroupsForUser(GroupsForUser, mydirectoryEntry, sFullSamGroupName);
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in ProcessSingleMemberOfParentGroups: {0}", e);
            }
        }

        /// <summary>
        /// With the way that groups can replicate accross domains we can see some weird data in the "memberOf" of a particular object.
        /// this function should translate the "dc=..., dc=com" form into the NETBIOS name of the domain
        /// There will be cases where a particular group will report the real name of the domain and will not be able to be resolved with our info.
        /// </summary>
        /// <param name="sRelativeName">dc=bingobango, dc=com</param>
        /// <returns>string - NETBIOS name of the domain</returns>
        private string GetNetBiosDomainNameFromRelativeName(string sRelativeName)
        {
            string sNetbiosname = string.Empty;
            try
            {
                bool fnetbiosSet = false;

                //  Pull a substring from the distinguishedname because it will give us aq string that we can compare to the dot domains distinguished name
                string sMemberOfTrimmedDist = sRelativeName.Substring(sRelativeName.IndexOf(@"DC="));

                //  iterate thru all the domains in the forest and set the netbiosname
                foreach (string sDomainKey in m_Domains.Keys)
                {
                    System.DirectoryServices.ActiveDirectory.Domain dom = m_Domains[sDomainKey];

                    string sDistinguished = ForestOrDomainDottedToDistName(dom.Name);

                    // Only the exact domain DN matches, ignoring case. A parent domain's DN
                    // doesn't match a child domain's object.
                    if (string.Equals(sDistinguished, sMemberOfTrimmedDist, StringComparison.CurrentCultureIgnoreCase))
                    {
                        LoggingWs.LogInfo("GetNetBiosDomainNameFromRelativeName Found a match {0} is domain {1}", sDistinguished, sDomainKey);
                        fnetbiosSet = true;
                        sNetbiosname = sDomainKey;
                        break;
                    }

                }

                if (!fnetbiosSet)
                {
                    LoggingWs.LogError("Failed to find Netbios domain for " + sRelativeName);
                }

            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred GetNetBiosDomainNameFromRelativeName: {0}", e);
            }

            return sNetbiosname;


        }

        private string ForestOrDomainRelNameToDottedName(string sPath)
        {
            string sRet = string.Empty;
            try
            {
                //  must be in form DC=,DC=,DC=
                string[] arrForestRelativeName = Regex.Split(sPath, @",", RegexOptions.IgnoreCase);

                foreach (string sToken in arrForestRelativeName)
                {
                    string sDomain = string.Empty;

                    // Tokens of three characters or fewer can't hold a DC= value and are skipped.
                    if (sToken.Length > 3)
                    {
                        // The comparison is done in lower case, so dc= and DC= are both accepted.
                        // No whitespace is expected after the comma.
                        if (sToken.Substring(0, 3).ToLower() == "dc=")
                        {
                            sDomain = sToken.Substring(3);

                            if (sRet.Length > 0)
                                sRet += ".";

                            sRet += sDomain;
                        }

                    }
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in ForestOrDomainDottedToDistName: {0}", e);
            }
            LoggingWs.LogInfo("ForestOrDomainRelNameToDottedName returning: {0} for {1}", sRet, sPath);

            return sRet;
        }

        private string ForestOrDomainDottedToDistName(string sPath)
        {
            string sRet = string.Empty;
            try
            {
                //  must be in form XXXXX.YYYYYY.CCCCCC.com
                string[] arrForestRelativeName = Regex.Split(sPath, @"\.");

                foreach (string sToken in arrForestRelativeName)
                {
                    if (sRet.Length > 0)
                        sRet += ",";
                    sRet += string.Format("DC={0}", sToken);

                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in ForestOrDomainDottedToDistName: {0}", e);
            }
            return sRet;
        }

        /// <summary>
        /// Use the supplied domain to perform queries against the current forest
        /// Query the netbiosname of the supplied domain using the crossRef objects of the forest.
        /// </summary>
        /// <param name="d">Domain to query</param>
        /// <returns>Netbios name of the supplied domain</returns>
        private string GetNetBiosNameForDomain(Domain d)
        {
            string sRet = string.Empty;
            try
            {
                SearchResultCollection results = null;
                string sRelPathOfDomain = string.Empty;

                //  This example is retrieved from the crossRef naming context and fetching
                //  all the interforest references which can show catalyst two-way trusts
                if (GetAllCrossRefDomains(d, out results, out sRelPathOfDomain))
                {
                    foreach (SearchResult result in results)
                    {
                        LoggingWs.LogInfo("The NETBIOS domain name is {0} for {1}", result.Properties["netBIOSName"][0].ToString(), result.Properties["ncName"][0].ToString());
                        // The match ignores case, but both sides must use the same DC=,DC= form
                        // without spaces.
                        if (result.Properties["ncName"][0].ToString().ToLower() == sRelPathOfDomain.ToLower())
                        {
                            LoggingWs.LogInfo("GetNetBiosNameForDomain Found a matching domain {0}", sRelPathOfDomain);

                            string sThisDomainNetbiosName = result.Properties["netBIOSName"][0].ToString();

                            LoggingWs.LogInfo("GetNetBiosNameForDomain domain NETBIOS name is {0}", sThisDomainNetbiosName);

                            sRet = sThisDomainNetbiosName;
                            break;
                        }
                    }
                    results.Dispose();
                }
                else
                {
                    LoggingWs.LogError("GetNetBiosNameForDomain Failed to get the crossref domain collection information. Unable to resolve NETBIOS name of domain");
                }

                if (sRet == string.Empty)
                {
                    LoggingWs.LogError("GetNetBiosNameForDomain Could not find a matching domain {0}", sRelPathOfDomain);
                }

            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred GetNetBiosNameForDomain: {0}", e);
            }
            return sRet;
        }

        /// <summary>
        /// Enumerate all the domains in a forest using the NTDS configuration container
        /// All the domains in a forest can be found here.  Splat thru them.
        /// </summary>
        /// <param name="d">A domain is needed for its forest name to query the configuration container</param>
        /// <returns>Collection of domain results that were found in the configuration container</returns>
        private bool GetAllCrossRefDomains(Domain d, out SearchResultCollection results, out string sRelPathOfDomain)
        {
            results = null;
            bool bRet = false;
            sRelPathOfDomain = string.Empty;
            try
            {
                LoggingWs.LogInfo("GetAllCrossRefDomains params: {0}", d.Name);
                LoggingWs.LogInfo("The forest name is {0}", d.Forest.Name);

                string sDomainName = d.Name;
                string[] arrSourceDomainName = Regex.Split(sDomainName, @"\.");
                sRelPathOfDomain = ForestOrDomainDottedToDistName(d.Name);

                //public domain
                string sforestName = d.Forest.Name;
                string[] arrForestName = Regex.Split(sforestName, @"\.");
                string sRelPathOfForest = ForestOrDomainDottedToDistName(d.Forest.Name);

                //  This example is retrieved from the crossRef naming context and fetching
                //  all the interforest references which can show catalyst two-way trusts
                string sPartitionPath = string.Format("LDAP://CN=Partitions,CN=Configuration,{0}", sRelPathOfForest);

                LoggingWs.LogInfo("GetAllCrossRefDomains partitions Path is {0}", sPartitionPath);

                System.DirectoryServices.DirectoryEntry CrossRefDirEntry = new System.DirectoryServices.DirectoryEntry(sPartitionPath);

                // The filter resolves to (&(objectClass=crossRef)(netBIOSName=*)(nCName=*)). Only
                // crossRefs that carry a NetBIOS name, which are domain partitions, are returned.
                // OneLevel scope covers just the direct children of Partitions.
                DirectorySearcher crossRefSearcher = new DirectorySearcher(CrossRefDirEntry,
                    string.Format("(&(objectClass=crossRef)(netBIOSName={1})(nCName={0}))", "*", "*"), new[] { "nCName", "netBIOSName" }, SearchScope.OneLevel);

                LoggingWs.LogInfo("GetAllCrossRefDomains searcher {0}", crossRefSearcher.Filter);
                results = crossRefSearcher.FindAll();
                bRet = true;

                LoggingWs.LogInfo("GetAllCrossRefDomains Find All done, results count {0}", results.Count.ToString());
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in GetAllCrossRefDomains: {0}", e);
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Pass in a group only and this function will enumerate the members of the group
        /// This will compare the discovered group member to see if it is the user we are looking for
        /// If it is a group, we use the found group membership of its parent ot perform recursive membership 
        ///     inclusion (i.e. nested) - find all groups that the user is a member of thru nested group expansion
        /// </summary>
        /// <param name="dirEntryGroup">The parent group we need to enumerate</param>
        /// <param name="sCandidateUser">The user who we're looking for</param>
        /// <param name="NestedGroups">returned 'member group':parent group array with all the nested groups we've recursived through</param>
        /// <param name="GroupsForUser">the official user membership list for group enumeration</param>
        /// <param name="sDistNameForUser">Distinguished name of the candidate user.</param>
        /// <returns>int</returns>
        private int EnumerateGroupMembers(string sGroupToEnumSam, DirectoryEntry dirEntryGroup, string sCandidateUser,
            Dictionary<string, List<string>> NestedGroups, Dictionary<string, GroupInfo> GroupsForUser, string sDistNameForUser)
        {
            int err = 0;

            //  create references for IADsMembers, but only call it "dumb" invoker when you REALLY know you are going to use it.
            ActiveDs.IADsMembers mem;
            int numMembers;
            // The members interface must be obtained before anything else. If it can't be, the
            // group is skipped and 0 is returned rather than an error count.
            if (!GetMembersIADsMembers(dirEntryGroup, out mem, out numMembers))
            {
                LoggingWs.LogError("Failed to access IAdsMembers for {0}", dirEntryGroup.Path);
                return 0;
            }


            // Foreign domain-local groups are not expanded. Their membership is only meaningful
            // inside their own domain.
            if (IsForeignDomLocalGroup(dirEntryGroup, sGroupToEnumSam))
            {
                LoggingWs.LogInfo("IsForeignDomLocalGroup - Not processing foreign (non-WFE domain) domain local group {0}", dirEntryGroup.Name);
                return 0;
            }

            LoggingWs.LogInfo("Members in directory {0}: {1}", dirEntryGroup.Path, numMembers);

            int nCount = 0;
            try
            {
                // Groups with fewer than 1000 members are read through the ADSI members
                // enumerator. Larger ones use LDAP range retrieval of the member attribute.
                if (numMembers < 1000)
                {
                    LoggingWs.LogInfo("Processing group members using Invoke");
                    foreach (object member in (IEnumerable)mem)
                    {
                        LoggingWs.LogInfo("Processing group member #{0}", nCount++ + 1);

                        using (DirectoryEntry memDirEntry = new DirectoryEntry(member))
                        {
                            //  ProcessGroupMember returns true if we have found the candidate user
                            if (ProcessGroupMember(sGroupToEnumSam, NestedGroups, GroupsForUser, sDistNameForUser, memDirEntry))
                            {
                                //  no need to proceed if we've found the user already.
                                break;
                            }
                        }   // using memdirentry
                    }
                    //  we're done with the group, or we have already found the user we are looking for
                }
                else
                {
                    LoggingWs.LogInfo("Processing group members using range enumeration");
                    //  Since this is a large group we must use LDAP range retrieval to get all the memberships inside the group
                    DirectorySearcher ds = new DirectorySearcher(dirEntryGroup);
                    ds.Filter = ("(objectClass=*)");

                    // Setup the range
                    // All of the following examples use the AD default limit of 1,500 so ranges are
                    // variations on 0-1499, 0-*, 1500-*, 1500-2999, etc.

                    //  need to step thru our error condition if true-true, than we are done, else repeat with the boolean set.

                    uint RangeStep = 500;
                    // Range retrieval asks for 500 values at a time: 0-499, then 500-999, and so
                    // on.
                    uint RangeLow = 0;
                    uint RangeHigh = RangeLow + (RangeStep - 1);
                    bool bLastQuery = false;

                    bool fDone = false;
                    string sValue = string.Empty;
                    do
                    {
                        if (!(bLastQuery))
                        {
                            // While the closed range is still being tried, the attribute name
                            // carries explicit bounds, e.g. "member;range=500-999".
                            sValue = string.Format("member;range={0}-{1}", RangeLow, RangeHigh);
                        }
                        else
                        {
                            // After a closed range comes back without the attribute, one open
                            // range "N-*" fetches whatever remains.
                            sValue = string.Format("member;range={0}-*", RangeLow);
                        }

                        ds.PropertiesToLoad.Clear();
                        ds.PropertiesToLoad.Add(sValue);

                        SearchResult oResult = ds.FindOne();

                        //  oResult is null if the user has issues with their AD naming context, etc.
                        // change the problem based on the error returned

                        if (oResult.Properties.Contains(sValue))
                        {
                            //  process membership

                            foreach (string sMemberName in oResult.Properties[sValue])
                            {
                                StringBuilder sDirEntryPath = new StringBuilder("LDAP://");

                                sDirEntryPath.Append(sMemberName);

                                LoggingWs.LogInfo("Processing group member #{0}  {1}", ++nCount, sDirEntryPath.ToString());

                                using (DirectoryEntry memDirEntry = new DirectoryEntry(sDirEntryPath.ToString()))
                                {
                                    //  ProcessGroupMember returns true if we have found the candidate user
                                    if (ProcessGroupMember(sGroupToEnumSam, NestedGroups, GroupsForUser, sDistNameForUser, memDirEntry))
                                    {
                                        //  no need to proceed if we've found the user already.
                                        fDone = true;
                                        // Once the candidate user is found, the whole range loop
                                        // stops, not just this batch.
                                        break;
                                    }
                                }   // using memdirentry
                            }   // loop over member collection

                            if (bLastQuery)
                            {
                                //  last query is already done and completed successfully
                                fDone = true;
                            }

                            //  increment our Range delimiter
                            RangeLow = RangeHigh + 1;
                            RangeHigh = RangeLow + (RangeStep - 1);

                        }
                        else
                        {
                            // A second miss, this time on the open range, ends the loop. A first
                            // miss switches to the open range without moving RangeLow.
                            if (bLastQuery)
                            {
                                //  second to last query PASS and LAST QUERY FAIL we are done
                                fDone = true;
                            }
                            else
                            {
                                bLastQuery = true;
                            }
                        }
                    } while (fDone == false);

                }   // The "about to Invoke()" branching and error trapping

            }
            catch (Exception e)
            {
                LoggingWs.LogError("enumerateGroup ERROR - exception raised when enumerating group members {0}", e);

                err++;
            }

            return err;
        }

        /// <summary>
        /// Pulled out of the "process Trusted Groups in user" so it can be recursed if we hit a nested group.
        /// </summary>
        /// <param name="sGroupToEnumSam">The group we entered this method from - parent group</param>
        /// <param name="NestedGroups">Used to track nested membership within the group</param>
        /// <param name="GroupsForUser">The listing of groups this user belongs to (official membership list).</param>
        /// <param name="sDistNameForUser">Distinguished name of the candidate user.</param>
        /// <param name="memDirEntry">The group member object.</param>
        private bool ProcessGroupMember(string sGroupToEnumSam, Dictionary<string, List<string>> NestedGroups, Dictionary<string, GroupInfo> GroupsForUser,
            string sDistNameForUser, DirectoryEntry memDirEntry)
        {
            bool bRet = false;
            try
            {
                //  skip non SECURITY principal objects (e.g. a group created for email purposes only)
                if (IsSecurityObject(memDirEntry) == false)
                {
                    return bRet;
                }

                // This throws for an entry without distinguishedName. The catch then treats the
                // member as not matching.
                string sMemberDistinguished = memDirEntry.Properties["distinguishedName"].Value.ToString();
                LoggingWs.LogInfo("The member is {0} **** {1}", memDirEntry.Name, sMemberDistinguished);

                if (IsForeignSecurityPrincipal(memDirEntry))
                {
                    //  Calling LookupFSP will provide the samname and distinguished name for the foreign security principal based on the memberOf SID.
                    //  This will allow us to determine if the memberOf group is this groups.
                    //  if it does not match we need to add it to the NESTEDGROUOS list as a nested group to be processed.

                    string sFspSam = string.Empty;
                    bool bIsGroup = false;
                    string sFspDistName = string.Empty;
                    string sFspCommonName = string.Empty;
                    bool bLookupFSPOK = LookupFSP(memDirEntry, out sFspSam, out bIsGroup, out sFspDistName, out sFspCommonName);

                    //  LookupFSP because its a foreign principal will look up the domain in the MAChine Context not based on a local domain (or a trusted domain)
                    //  YOU MUST HAVE THE ENTIRE DISTINGUISHED NAME TO MATCH IT UP TO A LOCAL OBJECT if you want to rely on AD discovery.          
                    if (bLookupFSPOK)
                    {
                        if (bIsGroup)
                        {
                            // A group resolved from an FSP is only queued in NestedGroups. It is
                            // expanded in a later pass of ProcessTrustedGroupsForThisUser, not
                            // recursively here.
                            NestedGroupAdd(NestedGroups, sFspSam, sGroupToEnumSam);
                        }
                        else
                        {
                            LoggingWs.LogInfo("Comparing FSP resolved user {0} against cand. user {1}", sFspDistName, sDistNameForUser);
                            // string.Compare here is case-sensitive. The DNs match only when they
                            // have the same case as returned by the directory.
                            if (string.Compare(sDistNameForUser, sFspDistName) == 0)
                            {
                                ProcessExactCandidateMatchForGroupMember(sGroupToEnumSam, NestedGroups, GroupsForUser, sFspDistName);
                                bRet = true;    // signal the break on member searching
                            }
                        }
                    }
                }
                else
                {
                    //  just have to deal with Win32_SamAccount so DN may have whitespace or case issues 
                    LoggingWs.LogInfo("Comparing DNs - member/Candidate\r\n{0}\r\n{1}", sMemberDistinguished, sDistNameForUser);

                    if (string.Compare(sDistNameForUser, sMemberDistinguished) == 0)
                    {
                        //              pass in the group and the groupname to add because we are not making strong assumption that the user is also the parent
                        //              User and all recursed group membership is now recorded in GroupsForUser
                        ProcessExactCandidateMatchForGroupMember(sGroupToEnumSam, NestedGroups, GroupsForUser, sMemberDistinguished);

                        bRet = true;    // signal the break on member searching
                    }
                    else
                    {
                        //  if its a group we need to determine if we need to recurse and searh inside it
                        //  we need to determine if its a security group AND its NOT a foreign domain local group - only resolvable groups
                        //  should be added to this list.

                        //  grab the SAM account name from the class name and SAM of object

                        //  determine if the group is foreign domain local.
                        //  if its a security group and NOT a foreign local domain group then its a security group that is nested and we should add that data to our arraylist


                        string sNestedGroupSam = string.Empty;
                        if (IsSecurityGroupNotForeignDomLocal(memDirEntry, out sNestedGroupSam))
                        {
                            NestedGroupAdd(NestedGroups, sNestedGroupSam, sGroupToEnumSam);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in ProcessGroupMember: {0}", e);
            }

            return bRet;
        }

        /// <summary>
        /// For supporting the explodeEnumMembership function - must be a modified version of this function for the requirements.
        /// Future-proof this all we only have to examine and maintain the query returns in one method.
        /// </summary>
        /// <param name="sWinGroup">The group id</param>
        /// <param name="dirEntryGroup">The entry of the group</param>
        /// <param name="gmList">The SpSecGroupMembers object containing the group membership</param>
        /// <param name="thisGroup">Thie current group member identity</param>
        /// <param name="GroupsBeenExploded">Version 3.0 added, members can reference a group multiple times. Creates circular references. Track all the groups we have visited, and exit when we see a group again (circular reference)</param>
        /// <returns>errors</returns>
        private int ExplodeEnumerateGroupMembers(string sWinGroup, DirectoryEntry dirEntryGroup, SpSecGroupMembers gmList, SpSecGroupMember thisGroup,
            Dictionary<string, bool> GroupsBeenExploded)
        {
            LoggingWs.LogInfo("ExplodeEnumerateGroupMembers (EEGM) ENTER: {0}", sWinGroup);

            //  check to see if you have already exploded this group (circular references) and break out if you have. Do not proceed.
            if (GroupsBeenExploded.ContainsKey(sWinGroup))
            {
                LoggingWs.LogInfo("EEGM - breaking for circular group reference. {0} has already been exploded", sWinGroup);
                return 0;
            }
            //  add this group to the list, wether we pass or fail we have claimed to have seen this group.
            GroupsBeenExploded.Add(sWinGroup, true);

            int err = 0;

            //  create references for IADsMembers, but only call it "dumb" invoker when you REALLY know you are going to use it.

            ActiveDs.IADsMembers mem;
            int numMembers;
            if (!GetMembersIADsMembers(dirEntryGroup, out mem, out numMembers))
            {
                LoggingWs.LogError("Failed to access IAdsMembers for {0}", dirEntryGroup.Path);
                return 0;
            }
            LoggingWs.LogInfo("EEGM - Member count in group {0}: {1}", dirEntryGroup.Path, numMembers);

            //  foreign domain local group, we need to be able to add it to the list in
            //  tbl_groupmembers both the sam and option to show the name when we cannot resolve it.
            bool bIsForeignLocalGroup = false;
            string sFdlgGroupName = string.Empty;
            // The foreign domain-local status here comes from the SharePoint service side, not
            // from the groupType bits read elsewhere in this class.
            SharePointService.ResolveGroupNameAndFDLGStatus(sWinGroup, out sFdlgGroupName, out bIsForeignLocalGroup);

            if (bIsForeignLocalGroup)
            {
                LoggingWs.LogInfo("EEGM - ResolveGroupNameAndFDLGStatus - Not processing foreign (non-WFE domain) domain local group {0}, {1}",
                    dirEntryGroup.Name, sFdlgGroupName);

                // thisGroup is null for the root group passed in from FindGroupMembers. Only
                // nested entries get marked as not applicable.
                if (thisGroup != null)
                {
                    thisGroup.MemberType = RoleAssignmentType.WindowsGroupNA;
                    thisGroup.Name = sFdlgGroupName;
                    LoggingWs.LogInfo("EEGM -  The group member {0} was marked as WindowsGroupNA", thisGroup.Name);
                }

                return 0;
            }

            int nMemCount = 0;
            try
            {
                // Same 1000-member threshold as in EnumerateGroupMembers.
                if (numMembers < 1000)
                {
                    LoggingWs.LogInfo("EEGM - Processing group members using Invoke");
                    foreach (object member in (IEnumerable)mem)
                    {
                        LoggingWs.LogInfo("EEGM - Processing group member #{0}", nMemCount++ + 1);

                        //  at this point we could ask the directory entry, which should be in the current domain the user is a member of.
                        //  wrap this in a call back method
                        ExplodeGetDirEntry(member, sWinGroup, gmList, GroupsBeenExploded);

                    }
                }
                else
                {
                    LoggingWs.LogInfo("Processing group members using range enumeration");
                    //  Since this is a large group we must use LDAP range retrieval to get all the memberships inside the group

                    ExplodeLoopOnMembers(sWinGroup, dirEntryGroup, gmList, nMemCount, GroupsBeenExploded);
                }

                //  Per group explode member enumeration, we need to call one additional query to determine if anyone can be identified as a group member
                //  via the 'Primary Group' so this function will handle that important enumeration.

                ExplodeEnumGroupMembersUsingPrimaryGroupInfo(sWinGroup, dirEntryGroup, gmList);

            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("enumerateGroup ERROR - exception raised when enumerating group members {0}", e);

                err++;
            }
            return err;
        }

        /// <summary>
        /// Exploding membership version of ProcessGroupMember which should be called with the memberObject 
        ///      instead of a DirectoryEntry object path (part of the invoke) because it allows us to circumvent an exception when enumerating large groups
        /// </summary>
        /// <param name="member"></param>
        /// <param name="sWinGroup"></param>
        /// <param name="gmList"></param>
        /// <param name="GroupsBeenExploded"></param>
        private void ExplodeGetDirEntry(object member, string sWinGroup, SpSecGroupMembers gmList, Dictionary<string, bool> GroupsBeenExploded)
        {
            try
            {
                LoggingWs.LogInfo("ExplodeGetDirEntry ENTER");
                using (DirectoryEntry memDirEntry = new DirectoryEntry(member))
                {
                    ExplodeProcessGroupMember(sWinGroup, memDirEntry, gmList, GroupsBeenExploded);
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in ExplodeGetDirEntry: {0}", e);
            }
        }

        /// <summary>
        /// Exploding membership version of ProcessGroupMember which should be called with the memberObject, allows us to circumvent an exception in large groups
        /// </summary>
        /// <param name="sDirEntryPath"></param>
        /// <param name="sWinGroup"></param>
        /// <param name="gmList"></param>
        /// <param name="GroupsBeenExploded"></param>
        private void ExplodeGetDirEntryString(string sDirEntryPath, string sWinGroup, SpSecGroupMembers gmList, Dictionary<string, bool> GroupsBeenExploded)
        {
            try
            {
                LoggingWs.LogInfo("ExplodeGetDirEntryString ENTER");
                using (DirectoryEntry memDirEntry = new DirectoryEntry(sDirEntryPath))
                {
                    ExplodeProcessGroupMember(sWinGroup, memDirEntry, gmList, GroupsBeenExploded);
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in ExplodeGetDirEntryString: {0}", e);
            }
        }

        /// <summary>
        /// LOOP ON MEMBERS for Explosion
        /// </summary>
        /// <param name="sWinGroup"></param>
        /// <param name="dirEntryGroup"></param>
        /// <param name="gmList"></param>
        /// <param name="nCount"></param>
        /// <param name="GroupsBeenExploded"></param>
        private void ExplodeLoopOnMembers(string sWinGroup, DirectoryEntry dirEntryGroup, SpSecGroupMembers gmList, int nCount, Dictionary<string, bool> GroupsBeenExploded)
        {
            //  Since this is a large group we must use LDAP range retrieval to get all the memberships inside the group
            LoggingWs.LogInfo("ExplodeLoopOnMembers (ELOM) ENTER: {0}  Count:{1}", sWinGroup, nCount);
            try
            {
                DirectorySearcher ds = new DirectorySearcher(dirEntryGroup);
                ds.Filter = ("(objectClass=*)");

                // setup the range
                // all of the following examples use the ad default limit of 1,500 so ranges are
                // variations on 0-1499, 0-*, 1500-*, 1500-2999, etc.

                //  hard coded ad limitor, but a control for our code
                uint RangeStep = 500;    // starting with 0 in the range
                uint RangeLow = 0;
                uint RangeHigh = RangeLow + (RangeStep - 1);
                bool bLastQuery = false;

                bool fDone = false;
                string sValue;

                do
                {
                    if (!(bLastQuery))
                    {
                        sValue = string.Format("member;range={0}-{1}", RangeLow, RangeHigh);
                    }
                    else
                    {
                        sValue = string.Format("member;range={0}-*", RangeLow);
                    }

                    ds.PropertiesToLoad.Clear();
                    ds.PropertiesToLoad.Add(sValue);

                    SearchResult oResult = ds.FindOne();

                    //  oResult is null if the user has issues with their AD naming context, etc.

                    if (oResult.Properties.Contains(sValue))
                    {
                        //  process membership

                        foreach (string sMemberName in oResult.Properties[sValue])
                        {
                            StringBuilder sDirEntryPath = new StringBuilder("LDAP://");
                            //  can't put the primary group here becasue the range enumeration always occurs 
                            // when the group has over 1000 members
                            sDirEntryPath.Append(sMemberName);

                            LoggingWs.LogInfo("ELOM Processing group member #{0}  {1}", ++nCount, sDirEntryPath.ToString());

                            ExplodeGetDirEntryString(sDirEntryPath.ToString(), sWinGroup, gmList, GroupsBeenExploded);

                        }   // loop over member collection

                        if (bLastQuery)
                        {
                            //  last query is already done and completed successfully
                            LoggingWs.LogInfo("ELOM - LastQuery true, exiting loop");
                            fDone = true;
                        }
                    }
                    else
                    {
                        //  second to last query PASS and LAST QUERY FAIL we are done
                        if (bLastQuery)
                        {
                            fDone = true;
                        }
                        else
                        {
                            //  the search result was null because the group object does not have the 'back link' set for the member of the group
                            bLastQuery = true;
                        }
                    }

                    // Unlike the candidate-user loop, the bounds are left alone once the open
                    // range is in use, so the "N-*" query keeps the RangeLow of the batch that
                    // first failed.
                    if (!(bLastQuery))
                    {
                        //  increment our Range delimiter
                        RangeLow = RangeHigh + 1;
                        RangeHigh = RangeLow + (RangeStep - 1);
                    }

                } while (fDone == false);

            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in ExplodeLoopOnMembers: {0}", e);
            }
        }

        /// <summary>
        /// Get the members of a group object. This casts a InvokeMember member object and returns the member interface for us to query.
        /// </summary>
        /// <param name="dirEntryGroup">Group directory entry</param>
        /// <param name="members">member count</param>
        /// <param name="count">returned count member count - should be the number of members in this group</param>
        /// <returns></returns>
        private static bool GetMembersIADsMembers(DirectoryEntry dirEntryGroup, out ActiveDs.IADsMembers members, out int count)
        {
            bool bRet = false;
            count = 0;
            members = null;

            try
            {
                LoggingWs.LogInfo("GetMembersIADsMembers About to call invoke->members on {0}", dirEntryGroup.Path);
                // "members" is the ADSI method on the group object. The cast yields null if the
                // object doesn't expose IADsMembers, and the Count call below then throws and
                // lands in a catch.
                members = dirEntryGroup.Invoke("members", null) as ActiveDs.IADsMembers;
                LoggingWs.LogInfo("GetMembersIADsMembers Done calling invoke->members on {0}", dirEntryGroup.Path);

                count = members.Count;
                LoggingWs.LogInfo("GetMembersIADsMembers Done getting count {0} of members on {0}", dirEntryGroup.Path);


                bRet = true;
            }
            catch (System.NotImplementedException e)
            {
                LoggingWs.LogError("GetMembersIADsMembers - enumerateGroup exception getting count {0}", e);
                count = 0;
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("GetMembersIADsMembers - enumerateGroup exception getting count {0}", e);
            }

            return bRet;
        }

        /// <summary>
        /// Query all the members of the group given the primary group id
        /// FIX in 3.0.0.x
        /// Sometimes users have a "group" as their new Primary group, this will create a situation where the initial memberof query will result in the group being
        /// the primary group but the GroupMemberList not actually containing the users in the group.
        /// For this fix to work we need to retrieve the users from each and every domain base don the PrimaryGroupToken
        /// </summary>
        /// <param name="dirEntryGroup">The group to query for membership</param>
        /// <param name="gmList">Returned the list of members</param>
        private void ExplodeEnumGroupMembersUsingPrimaryGroupInfo(string sWinGroup, DirectoryEntry dirEntryGroup, SpSecGroupMembers gmList)
        {
            // http://stackoverflow.com/questions/526789/get-a-users-primary-group
            // http://support.microsoft.com/kb/243330
            // complete recoding of this method to use the primary group token info

            try
            {
                LoggingWs.LogInfo("ExplodeEnumGroupMembersUsingPrimaryGroupInfo (EEGMUPGI) - {0}", sWinGroup);
                //  query for the members using the group pgt and id
                DirectorySearcher ds = new DirectorySearcher();
                using (ds)
                {
                    // primaryGroupToken is a constructed attribute. It is only present after it
                    // has been explicitly requested through RefreshCache.
                    dirEntryGroup.RefreshCache(new string[] { PRIMARY_GROUP_TOKEN });
                    if (dirEntryGroup.Properties[PRIMARY_GROUP_TOKEN].Count > 0)
                    {
                        // Users whose primaryGroupID equals this token have the group as their
                        // primary group. Such users do not appear in the group's member attribute,
                        // so they are found by this separate search.
                        int pgt = (int)dirEntryGroup.Properties[PRIMARY_GROUP_TOKEN][0];

                        //  Get the root domain context that this group lives in so we can search the entire domain and all of its sub-OUs
                        System.DirectoryServices.ActiveDirectory.Domain domain = null;
                        string sGroupSam = string.Empty;

                        if (GetDomainAndSamAccountNameForAccount(sWinGroup, out domain, out sGroupSam))
                        {
                            LoggingWs.LogInfo("(EEGMUPGI) - Look for users with group {0} as Primary Group ID in domain: {1}", 
                                dirEntryGroup.Name, domain.GetDirectoryEntry().Path);

                            ds.SearchRoot = domain.GetDirectoryEntry();

                            //  must set this!! or the results collection will have the PropertiesLoaded count set to 0 (always a 0)

                            ds.PropertiesToLoad.AddRange(new string[] { "objectsid", "samaccountname", "objectclass", "CN" });
                            // SizeLimit caps the result at 1000 users per group, even with paging
                            // enabled.
                            ds.PageSize = 1000;
                            ds.SizeLimit = 1000;
                            ds.CacheResults = false;
                            // Subtree scope from the domain root is used because users with this
                            // primary group can sit in any OU of the domain.
                            ds.SearchScope = SearchScope.Subtree;   // must search the whole naming context because the user can be in other OUs in the domain
                            ds.Filter = "primaryGroupID=" + pgt;

                            LoggingWs.LogInfo("EEGMUPGI - Start Search for users...");
                            SearchResultCollection c = ds.FindAll();
                            LoggingWs.LogInfo("EEGMUPGI - Finished Search, found {0} users.", c.Count);

                            SearchResult[] list_allUsersInDomainWithPGT = new SearchResult[c.Count];
                            c.CopyTo(list_allUsersInDomainWithPGT, 0);
                            c.Dispose();


                            LoggingWs.LogInfo("EEGMUPGI - Copied Search Results.");

                            int nCount = 0;

                            foreach (SearchResult user in list_allUsersInDomainWithPGT)
                            {
                                nCount++;

                                LoggingWs.LogInfo("EEGMUPGI - Found user {0} : {1}", nCount, user.Path);

                                //  this is here for debugging
                                // build a sid and compare them, they should be the same as the group
                                Sid userSid = new Sid((byte[])user.Properties["objectsid"][0]);

                                //  Get the common name from the typical search result from query
                                string cn = (string)user.Properties["CN"][0];

                                //  Get the domain and sam as netbios name
                                string samaccountname = string.Empty;
                                string netbiosdomain = string.Empty;

                                // The NetBIOS domain is taken from the group's own name. The
                                // search only covers that group's domain, so it is also the users'
                                // domain.
                                SplitNetBiosAccount(sWinGroup, out netbiosdomain, out samaccountname);

                                string name = string.Format(@"{0}\{1}", netbiosdomain, (string)user.Properties["samaccountname"][0]);

                                ResultPropertyValueCollection vc = user.Properties["objectclass"];
                                // Multi-valued objectClass lists the classes from the most general
                                // to the most specific, so the last value is the concrete class.
                                string type = (string)vc[vc.Count - 1];

                                LoggingWs.LogInfo("EPGM -  Adding (via Primary Group association) user {0}", name);

                                SpSecGroupMember gm = new SpSecGroupMember();
                                gm.Login = name;
                                gm.Name = cn;
                                gm.MemberType = RoleAssignmentType.User;
                                gm.ViaGroup = sWinGroup;

                                gmList.GroupMembers.Add(gm);
                            }


                            LoggingWs.LogInfo("EEGMUPGI - Added {0} users from Search Results.", nCount);
                        }
                    }
                    else
                    {
                        // Also reached when the token attribute is missing entirely, not only when
                        // it is zero or less.
                        LoggingWs.LogInfo("(EEGMUPGI) -The Primary Group token for the group was <= 0.. {0}", sWinGroup);
                    }
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("EEGMUPGI - exception\r\n{0}", e.ToString());
            }

            LoggingWs.LogInfo("EEGMUPGI - FINISHED", sWinGroup);
        }

        /// <summary>
        /// The successfully returned LDAP object may either be a group or a user.
        /// </summary>
        /// <param name="memDirEntry">The group member.</param>
        /// <param name="sParentGroup">The parent group of the group member</param>
        /// <param name="gmList">Running list of the group membership</param>
        /// <param name="GroupsBeenExploded">Version 3.0 added, members can reference a group multiple times. Creates circular references. Track all the groups we have visited, and exit when we see a group again (circular reference)</param>
        private void ExplodeProcessGroupMember(string sParentGroup, DirectoryEntry memDirEntry, SpSecGroupMembers gmList, Dictionary<string, bool> GroupsBeenExploded)
        {
            try
            {
                LoggingWs.LogInfo("ExplodeProcessGroupMember (EPGM) - ENTER: ParentGroup {0}  DirEntry: {1}", sParentGroup, memDirEntry.Path);

                //  typically a proxy object like a configurationsettings member object
                if (IsSecurityObject(memDirEntry) == false)
                {
                    return;
                }

                string sMemberDistinguished = memDirEntry.Properties["distinguishedName"].Value.ToString();
                LoggingWs.LogInfo("EPGM - The member is {0} **** {1}", memDirEntry.Name, sMemberDistinguished);
                // FSPs are placeholders for accounts from other domains. The real account is
                // resolved by SID before it is classified as user or group.
                if (IsForeignSecurityPrincipal(memDirEntry))
                {
                    //  Call to resolve the FSP and determine the SAM for the object.

                    string sFspSam = string.Empty;
                    bool bIsGroup = false;
                    string sFspDistName = string.Empty;
                    string sCnName = string.Empty;
                    bool bLookupFSPOK = LookupFSP(memDirEntry, out sFspSam, out bIsGroup, out sFspDistName, out sCnName);
                    if (bLookupFSPOK)
                    {
                        if (bIsGroup)
                        {
                            SpSecGroupMember gmm = new SpSecGroupMember();

                            LoggingWs.LogInfo("EPGM -  Attempting to get de for FSP member group {0}", sFspSam);

                            gmm.Login = sFspSam;
                            gmm.Name = sCnName;
                            gmm.MemberType = RoleAssignmentType.WindowsGroup;
                            gmm.ViaGroup = sParentGroup;
                            // The nested FSP group is added to the list before its own members, so
                            // its entry comes ahead of its children.
                            gmList.GroupMembers.Add(gmm);

                            DirectoryEntry deNestedGroup = null;
                            if (GetDirectoryEntryForGroup(sFspSam, out deNestedGroup))
                            {
                                LoggingWs.LogInfo("EPGM -  Recurse process members for FSP member group {0}", sFspSam);

                                // The recursion shares GroupsBeenExploded, so a group reached both
                                // directly and through an FSP is expanded only once.
                                ExplodeEnumerateGroupMembers(sFspSam, deNestedGroup, gmList, gmm, GroupsBeenExploded);
                            }
                        }
                        else
                        {
                            LoggingWs.LogInfo("EPGM -  Adding FSP user {0}", sFspSam);

                            SpSecGroupMember gmm = new SpSecGroupMember();

                            gmm.Login = sFspSam;
                            gmm.Name = sCnName;
                            gmm.MemberType = RoleAssignmentType.User;
                            gmm.ViaGroup = sParentGroup;
                            gmList.GroupMembers.Add(gmm);
                        }
                    }
                }
                else
                {
                    string sSchemaClassName = memDirEntry.SchemaClassName;
                    bool bIsGroup = (string.Compare(sSchemaClassName, ClassGroup, true) == 0);

                    //  version 3.2 added for ExplodeProcessGroupMember to provide valid logins strings for the settings file
                    string sSam = memDirEntry.Properties["samAccountName"][0].ToString();
                    string sCommonName = memDirEntry.Properties["CN"][0].ToString();
                    // The NetBIOS name is worked out from the entry path by matching its DC=
                    // components against the trusted domains.
                    string sNetbiosname = GetNetBiosDomainNameFromRelativeName(memDirEntry.Path);
                    string sWinGroup = string.Format(@"{0}\{1}", sNetbiosname, sSam);

                    //  A group member is either a group or a user
                    if (bIsGroup)
                    {
                        string sNestedGroupSam = string.Empty;
                        // Distribution groups and other domains' domain-local groups are skipped
                        // here without any entry in the list.
                        if (IsSecurityGroupNotForeignDomLocal(memDirEntry, out sNestedGroupSam))
                        {
                            LoggingWs.LogInfo("EPGM - adding nested group {0}", sNestedGroupSam);

                            // this member is a group - the actions needed are creating a new group listing for this group (who shows up as a member in a group)
                            // and adding any members of that group to the list for the parent group in a nested manner
                            SpSecGroupMember gmm = new SpSecGroupMember();
                            gmm.Login = sNestedGroupSam;
                            gmm.Name = sCommonName;
                            gmm.MemberType = RoleAssignmentType.WindowsGroup;
                            gmm.ViaGroup = sParentGroup;

                            gmList.GroupMembers.Add(gmm);
                            //  now that we have added that member to the group, we must enumerate membership of the group that is the member
                            //  and add that group to the list of groups that are members of the member)               
                            // recurse thru the function
                            ExplodeEnumerateGroupMembers(sNestedGroupSam, memDirEntry, gmList, gmm, GroupsBeenExploded);
                        }
                    }
                    else
                    {
                        string displayName = null;
                        // user
                        string sMemberFullSamName = sWinGroup;
                        // A user without a display name keeps null here and is named by its CN.
                        if (memDirEntry.Properties["displayName"].Count > 0)
                        {
                            displayName = memDirEntry.Properties["displayName"][0].ToString();
                        }
                        
                        //  create the member entry for user. This is the parent group - member relationship being captured
                        
                        LoggingWs.LogInfo("EPGM - adding normal user {0}", sMemberFullSamName);
                        SpSecGroupMember gmm = new SpSecGroupMember();
                        gmm.Login = sMemberFullSamName;
                        // Falls back to the CN when the display name is empty.
                        gmm.Name  = (!string.IsNullOrEmpty(displayName)) ? displayName : sCommonName;
                        gmm.MemberType = RoleAssignmentType.User;
                        gmm.ViaGroup = sParentGroup;
                        gmList.GroupMembers.Add(gmm);
                    }
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("EPGM Exception occurred: {0}", e);
            }

            LoggingWs.LogInfo("EPGM - FINISHED {0}", memDirEntry.Path);
        }

        /// <summary>
        /// Now if this is the object we want - the member is a user. Place the user at the end the chain with the parent groups
        /// </summary>
        /// <param name="GroupsForUser">The collection to build with the group membership</param>
        /// <param name="sGroupToEnumSam"></param>
        /// <param name="NestedGroups"></param>
        /// <param name="sDistName"></param>
        private static void ProcessExactCandidateMatchForGroupMember(string sGroupToEnumSam, Dictionary<string, List<string>> NestedGroups,
            Dictionary<string, GroupInfo> GroupsForUser, string sDistName)
        {
            //  NOTE - CANDIDATE USERS RECORDED IN GroupsForUser ARE USUALLY THE EFFECTIVE CHILD GROUP MEMBERSHIP UNIION SET FROM THE ROLLED UP NESTED GROUPS
            //  and are the only ones really contained in the group membership.

            //  Version 3.2 2013 added sDistName for StrongSecurity and FSP member resolution!
            //  At this point we are done with nested resolution, we found an exact match on the distinguisehd name, so now we should set up the username element to be in 
            //  the chain of groups that refer to the found user (i.e. the effective membership chain of groups for this user based on nested roll-up)

            try
            {
                LoggingWs.LogInfo("ProcessExactCandidateMatchForGroupMember: {0}", sGroupToEnumSam);

                //  Capture this exact user by building a username entry matching the parent group (which in this case matches the user as member of a group check).

                LoggingWs.LogInfo("Found an exact match for {0}", sDistName);

                GroupInfo gUser = new GroupInfo();

                gUser.DirectMember = true;
                gUser.Name = sGroupToEnumSam;

                List<string> arrOfParentGroups = new List<string>();

                //  add the members - the "child group" parent group chain here - this is because this is at the bottom level of the group explosion
                if (NestedGroups.ContainsKey(sGroupToEnumSam))
                {
                    // The parent list is shared with NestedGroups rather than copied. Later
                    // additions to NestedGroups for this group also show up in the user's entry.
                    arrOfParentGroups = NestedGroups[sGroupToEnumSam];

                    //  at this point every member of the nested group needs to be placed with the parent group that rooted this whole excersize in the first place.
                    foreach (string sNestedGroupParent in arrOfParentGroups)
                    {
                        LoggingWs.LogInfo("Ensuring user is recorded as member of parent group  {0}", sNestedGroupParent);

                        if (GroupsForUser.ContainsKey(sNestedGroupParent))
                        {
                            //  add the child group as a nested group - sGroupToEnumSam is the child relative to sNestedGroupParent
                            GroupInfo existingGroup = GroupsForUser[sNestedGroupParent];
                            // A parent that is already recorded only gets this group added once as
                            // a child.
                            if (!(existingGroup.ParentGroups.Contains(sGroupToEnumSam)))
                                existingGroup.ParentGroups.Add(sGroupToEnumSam);
                        }
                        else
                        {
                            //  the group is not already in the chain, we need to add the entire membership
                            LoggingWs.LogInfo("Adding parent group {0} to user's master list", sNestedGroupParent);

                            GroupInfo newParentGroup = new GroupInfo();
                            // Parents reached only through nesting are marked as not direct.
                            newParentGroup.DirectMember = false;
                            newParentGroup.ParentGroups = new List<string>();
                            newParentGroup.ParentGroups.Add(sGroupToEnumSam);

                            newParentGroup.Name = sNestedGroupParent;

                            GroupsForUser.Add(sNestedGroupParent, newParentGroup);
                        }
                    }
                }

                // An existing entry for the group is left as it is. Only a missing one is added
                // with the collected parent chain.
                if (!(GroupsForUser.ContainsKey(sGroupToEnumSam)))
                {
                    LoggingWs.LogInfo("ProcessingExactCandidateMatchForGroupMember - adding match {0}", sGroupToEnumSam);
                    gUser.ParentGroups = arrOfParentGroups;
                    GroupsForUser.Add(sGroupToEnumSam, gUser);
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in ProcessExactCandidateMatchForGroupMember: {0}", e);
            }
        }

        /// <summary>
        /// Sub function that handles the nested group addition when we encounter a group member that is in fact a group
        /// We want to break this out sepearately because in a grouop member the member group is only known at the key layer
        /// Note that sometimes the group resolution can fail even when we have a domain reference.  This only happens when the group is NOT an entitlement group.
        /// </summary>
        /// <param name="NestedGroups">The reference to the groups that need to be."nested" (pun intended)</param>
        /// <param name="sGroupToBeProcessed">Resolved SAM SID of the group record that needs tob e recorded</param>
        /// <param name="sParentGroupSam">The parent group name they are a member of</param>
        private void NestedGroupAdd(Dictionary<string, List<string>> NestedGroups, string sGroupToBeProcessed, string sParentGroupSam)
        {
            try
            {
                LoggingWs.LogInfo("NestedGroupAdd Adding {0} as a parent of {1}", sParentGroupSam, sGroupToBeProcessed);

                // The same parent may be added more than once if a group is met again through a
                // different path. The list is not deduplicated.
                if (NestedGroups.ContainsKey(sGroupToBeProcessed))
                {
                    //  Add the seen group to the arraylist that was already created.
                    List<string> arrAlreadyFoundParentGroups = NestedGroups[sGroupToBeProcessed];
                    arrAlreadyFoundParentGroups.Add(sParentGroupSam);
                }
                else
                {
                    //  this is the first time we have seen the group create an arraylist and add the group up as being a parent of this nested group.
                    List<string> arrNewNestedGroupRelationship = new List<string>();
                    arrNewNestedGroupRelationship.Add(sParentGroupSam);
                    NestedGroups.Add(sGroupToBeProcessed, arrNewNestedGroupRelationship);
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in NestedGroupAdd: {0}", e);
            }

        }

        /// <summary>
        /// For a given foreign security principal memberOf, we want to try to resolve it to its proper FSP whether its a group or a user
        /// </summary>
        /// <param name="memDirEntry">The directoryEntry of the object that is a FSP</param>
        /// <param name="sDomainSam">FSP sam name we should be told</param>
        /// <param name="isGroup">if the fsp was a group or not (sam groups are getting turned into FSPs all the time when they cross domain boundaries.</param>
        /// <param name="sDistName">The name of the fsp</param>
        /// <param name="sCnName">The common name of the fsp</param>
        /// <returns>bool</returns>
        private bool LookupFSP(DirectoryEntry memDirEntry, out string sDomainSam, out bool isGroup, out string sDistName, out string sCnName)
        {
            bool bRet = false;
            isGroup = false;
            sDomainSam = string.Empty;
            sDistName = string.Empty;
            sCnName = string.Empty;

            try
            {
                LoggingWs.LogInfo("LookupFSP Foreign Security Principal to lookup {0}", memDirEntry.Path);

                // The SID is read from objectSid. If it is unreadable or invalid, null comes back
                // and the lookup fails.
                Sid sidFSP = DirectoryEntrySid(memDirEntry);
                if (sidFSP == null)
                    return bRet;

                string sDomName;        // domain name from PInvoked LookupAccount call
                string sAccSam;         // sam name from PInvoked LookupAccount call
                SID_NAME_USE sidUse;    // SID usage from PInvoked LookupAccount call

                //  Lookup the user account and domain from the SID
                //  Then lookup that sam name of the account to get the domain and callback for the account that the sam is assigned to
                //  so that FSPs can be supported from distinguished domains and nested inside of group tables
                //  REMEMBER - FSP Means trusted domain!
                if (!(sidFSP.LookupAccount(string.Empty, out sAccSam, out sDomName, out sidUse)))
                {
                    LoggingWs.LogError("LookupFSP Failed to lookup account from SID");
                    return bRet;
                }

                //  Now use the sam to get the domain object.
                sDomainSam = string.Format(@"{0}\{1}", sDomName, sAccSam);

                string sDomainAccountName = string.Empty;
                Domain domFsp = null;
                LoggingWs.LogInfo("LookupFSP The FSP account name is {0}", sDomainSam);
                // The resolved domain must be one of the trusted domains collected in m_Domains.
                // Otherwise the FSP is treated as unresolved.
                if (GetDomainAndSamAccountNameForAccount(sDomainSam, out domFsp, out sDomainAccountName))
                {
                    DirectorySearcher foundSearcher = new DirectorySearcher(domFsp.GetDirectoryEntry());

                    foundSearcher.Filter = string.Format("(samAccountName={0})", EscapeLdapFilterValue(sDomainAccountName));

                    foundSearcher.PropertiesToLoad.Add("distinguishedName");
                    foundSearcher.PropertiesToLoad.Add("CN");
                    foundSearcher.PropertiesToLoad.Add("AdsPath");
                    foundSearcher.PropertiesToLoad.Add("SchemaClassType");
                    foundSearcher.PropertiesToLoad.Add("groupType");

                    LoggingWs.LogInfo("LookupFSP  Directory searcher {0} ==== {1}", domFsp.GetDirectoryEntry().Path, foundSearcher.Filter);
                    SearchResult foundResult = foundSearcher.FindOne();

                    if (foundResult == null)
                    {
                        LoggingWs.LogError("LookupFSP The search result came back null");
                    }
                    else
                    {
                        // Get a DirectoryEntry object that represents the fspfullsam name. Which is the distinguished name!
                        sDistName = foundResult.Properties["distinguishedName"][0].ToString();
                        sCnName = foundResult.Properties["CN"][0].ToString();
                        string sThisPath = foundResult.Properties["AdsPath"][0].ToString();

                        string sFoundClassName = foundResult.GetDirectoryEntry().SchemaClassName;

                        LoggingWs.LogInfo("LookupFSP The FSP is {0}. Class is {1}", sDistName, sFoundClassName);
                        bRet = true;

                        //  Version 3.1 fix - Pure FSPs can actually be groups as well, rather than converting them to FSPs when their membership to a group is in their parent group,
                        //  groups are also being converted to FSPs when their group membership is in a child group member. It makes for a convoluted data model since groups can
                        //  be FSPs AND ARE ;-0. In this case, the data model is backwards from what MS says, it would be better to place all FSP objects in as "Users" and ensure 
                        //  no resolution of the FSP in this class - this just makes the developers job easier by having the FSPs actually point to real FSPs - but thats the rub ;-) Its 
                        //  not the case that that is happening. Instead an FSP can be a group a member group of a parent group aka normal nesting situation.

                        //  The key query, is what happened here if that group that was a FSP was NOT a security group but a typical distribution list that exists in two windows domains (trusted) or an FDLG
                        if (sFoundClassName.ToLower() == "group")
                        {
                            isGroup = true;

                            // A foreign domain-local group behind an FSP is reported as not
                            // resolved. Callers then ignore it completely.
                            if (IsForeignDomLocalGroup(foundResult.GetDirectoryEntry(), sDomainSam))
                            {
                                LoggingWs.LogInfo("LookupFSP IsForeignDomLocalGroup - Not recording foreign (non-WFE domain) domain local group {0}", foundResult.GetDirectoryEntry().Name);
                                bRet = false;
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in LookupFSP: {0}", e);
            }
            return bRet;
        }

        /// <summary>
        /// Helper function to check if a group is a security group and NOT a foreign domain local group. ( we don't want a DL mail only
        /// distribution list, and we don't want to bring in groups from other domains that we aren tmanaging!).
        /// </summary>
        /// <param name="dirEntry">The directory entry to be checked</param>
        /// <param name="sNestedGroupSam">Full name of the nested group</param>
        /// <returns>bool</returns>
        private bool IsSecurityGroupNotForeignDomLocal(DirectoryEntry dirEntry, out string sNestedGroupSam)
        {
            sNestedGroupSam = string.Empty;
            bool bRet = false;
            try
            {
                // Only group objects with a single Int32 groupType are considered. Anything else
                // returns false.
                if (string.Compare(dirEntry.SchemaClassName, ClassGroup, true) == 0)
                {
                    int iGroupType = 0;
                    if (dirEntry.Properties["groupType"].Count == 1 && dirEntry.Properties["groupType"][0].GetType() == typeof(Int32))
                    {
                        iGroupType = (Int32)dirEntry.Properties["groupType"][0];
                        LoggingWs.LogInfo("group type is {0:x} for {1}", iGroupType, dirEntry.Name);

                        // Both operands widen to long, so the sign bit of the signed groupType
                        // still matches the security-enabled flag 0x80000000.
                        if ((iGroupType & ADS_GROUP_TYPE_SECURITY_ENABLED) == (ADS_GROUP_TYPE_SECURITY_ENABLED))
                        {
                            //  the group name is the AD SAM account name
                            string sGroupName = dirEntry.Properties["samAccountName"][0].ToString();
                            string sGroupNetbiosname = GetNetBiosDomainNameFromRelativeName(dirEntry.Path);
                            sNestedGroupSam = string.Format(@"{0}\{1}", sGroupNetbiosname, sGroupName);

                            // check for whether it's a domain local security group and in our domain
                            if ((iGroupType & ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP) == ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP)
                            {
                                // A domain-local group counts only if its NetBIOS domain equals
                                // the front end's domain exactly, including case. m_WfeDomain must
                                // already be set by InitDomainInfo.
                                if (string.Compare(sGroupNetbiosname, m_WfeDomain) == 0)
                                {
                                    LoggingWs.LogInfo("Group is a WFE-local domlocal group WfeDomain:{0}  DomLocalDomain:{1}  Group:{2}",
                                        m_WfeDomain, sGroupNetbiosname, dirEntry.Name);
                                    bRet = true;
                                }
                                else
                                    LoggingWs.LogInfo("IsSecurityGroupNotForeignDomLocal SKIPPING Group is a WFE-foreign domlocal group WfeDomain:{0}  DomLocalDomain:{1}  Group:{2}",
                                        m_WfeDomain, sGroupNetbiosname, dirEntry.Name);
                            }
                            //  this is not domlocal group
                            else
                            {
                                bRet = true;
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in IsSecurityGroupNotForeignDomLocal: {0}", e);
            }
            return bRet;
        }

        /// <summary>
        /// Determine if the group is a foreign domain local group by examining the groupType bits of the directory entry
        /// </summary>
        /// <param name="dirEntry">The directory entry to be checked</param>
        /// <param name="sFullSamGroupName">group name</param>
        /// <returns>bool true if foreign domain local group</returns>
        private bool IsForeignDomLocalGroup(DirectoryEntry dirEntry, string sFullSamGroupName)
        {
            bool bRet = false;
            try
            {
                LoggingWs.LogInfo("IsForeignDomLocalGroup group {0}", sFullSamGroupName);

                if (string.Compare(dirEntry.SchemaClassName, ClassGroup, true) == 0)
                {
                    int iGroupType = 0;
                    if (dirEntry.Properties["groupType"].Count == 1 && dirEntry.Properties["groupType"][0].GetType() == typeof(Int32))
                    {
                        iGroupType = (Int32)dirEntry.Properties["groupType"][0];
                        LoggingWs.LogInfo("group type is {0:x} for {1}", iGroupType, dirEntry.Name);

                        // Both bits must be set. A domain-local distribution group is not foreign
                        // by this test.
                        if ((iGroupType & ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP) == ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP
                            && (iGroupType & ADS_GROUP_TYPE_SECURITY_ENABLED) == ADS_GROUP_TYPE_SECURITY_ENABLED)
                        {
                            //  can't use IndexOf because items will usually come back as relative names (e.g. dc=,dc= etc.)
                            string sDomainName = Regex.Split(sFullSamGroupName, @"\\")[0];
                            // Case-sensitive comparison against the front-end domain. Any
                            // difference in case makes the group count as foreign.
                            if (string.Compare(sDomainName, m_WfeDomain) != 0)
                                {
                                    LoggingWs.LogInfo("Group is a foreign domlocal group WfeDomain:{0}  DomLocalDomain:{1}  Group:{2}", m_WfeDomain, sDomainName, dirEntry.Name);
                                    bRet = true;
                                }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in IsForeignDomLocalGroup: {0}", e);
            }

            return bRet;
        }

        /// <summary>
        /// Helper methoid to determine if a directory entry is a security object type (object types that don't have groupType we just ignore, that should only be proxy addresses etc.
        /// This function checks the directory entry against a local list of known security object directory entry types.
        /// </summary>
        /// <remarks>This function reacts to distribution lists properly and does not include them as part of the explosion.</remarks>
        /// <param name="dirEntry"></param>
        /// <returns></returns>
        public static bool IsSecurityObject(DirectoryEntry dirEntry)
        {
            bool bRet = false;

            try
            {
                // Contacts and any class not listed here count as non-security and are skipped by
                // every caller.
                if (string.Compare(dirEntry.SchemaClassName, ClassGroup, true) == 0 ||
                string.Compare(dirEntry.SchemaClassName, ClassUser, true) == 0 ||
                string.Compare(dirEntry.SchemaClassName, ClassComputer, true) == 0 ||
                string.Compare(dirEntry.SchemaClassName, ClassFSP, true) == 0 ||
                string.Compare(dirEntry.SchemaClassName, ClassInetOrgPerson, true) == 0)
                {
                    bRet = true;

                    //  Ensure that this is not a distribution list. some groups are also distrubition lists.
                    if (string.Compare(dirEntry.SchemaClassName, ClassGroup, true) == 0)
                    {
                        int iGroupType = 0;
                        if (dirEntry.Properties["groupType"].Count == 1 && dirEntry.Properties["groupType"][0].GetType() == typeof(Int32))
                        {
                            iGroupType = (Int32)dirEntry.Properties["groupType"][0];
                            LoggingWs.LogInfo("group type is {0:x} for {1}", iGroupType, dirEntry.Name);

                            // A group without the security-enabled bit is a distribution list. A
                            // group whose groupType cannot be read is still treated as security.
                            if ((iGroupType & ADS_GROUP_TYPE_SECURITY_ENABLED) == 0)
                            {
                                LoggingWs.LogInfo("Group is a dist group {0}", dirEntry.Name);
                                bRet = false;
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in IsSecurityObject: {0}", e);
            }
            return bRet;
        }

        /// <summary>
        /// Used to determine if a user is in fact a foreign security principal
        /// </summary>
        /// <param name="dirEntry">The member's AD Entry we want to determine if its an FSP</param>
        /// <returns>bool</returns>
        public static bool IsForeignSecurityPrincipal(DirectoryEntry dirEntry)
        {
            bool bRet = false;

            try
            {
                // A null entry simply gives false.
                if (dirEntry != null)
                {
                    bRet = (string.Compare(ClassFSP, dirEntry.SchemaClassName, true) == 0);
                }   // IF It was a directory entry passed in
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in IsForeignSecurityPrincipal: {0}", e);
            }
            return bRet;
        }

        /// <summary>
        /// Helper function to get the SID of a DirectoryEntry object from AD.
        /// The directory entry object will return the sid property in a context exception object if the impersonate account does not have access or is not in the same forest.
        /// Pass the object into the Validate method to make sure you don't get the context exception.
        /// </summary>
        /// <param name="dirEntry">The directory entry who's SID we are trying to pull.</param>
        /// <returns>SID</returns>
        public static Sid DirectoryEntrySid(DirectoryEntry dirEntry)
        {
            Sid sid = null;

            if (dirEntry != null)
            {
                try
                {
                    // Evidently foreign-security-principal objects have some other property, but normally this is the way.
                    // Also it would be better to use "memDirEntry.ObjectSid" but somehow this is not supported anymore.
                    // Possibly they do not contain a synthetic objectsid attribute, but a real one instead.
                    byte[] sidBinaryForm = (byte[])dirEntry.Properties["objectSID"].Value;

                    sid = new Sid(sidBinaryForm);

                    // An invalid SID is turned into null so that callers never format it.
                    if (sid.IsValid == false)
                    {
                        //sid.ToString gives an exception, doh!
                        LoggingWs.LogError("ERROR - SID is invalid {0}", dirEntry.Path);
                        sid = null;
                    }
                }
                catch (System.Exception ex)
                {
                    LoggingWs.LogError("ERROR - exception raised when getting the sid from dir entry {0}", ex);

                    sid = null; // not needed - just explicit
                }
            }

            return sid;
        }

        #region Harness test functions

        /// <summary>
        /// Testing harness stuff for resolving nested domain group members
        /// </summary>
        /// <param name="gm"></param>
        /// <param name="sWinGroup"></param>
        internal void FindGroupMembers(SpSecGroupMembers gm, string sWinGroup)
        {
            try
            {
                Dictionary<string, bool> GroupsBeenExploded = new Dictionary<string, bool>(StringComparer.CurrentCultureIgnoreCase);

                LoggingWs.LogInfo("FindGroupMembers (FGM) ENTER: {0}", sWinGroup);
                //  the big difference here is that we can ahve cross domain group calls with the sam names
                //  each unique DN would be the group.
                DirectoryEntry dirEntryGroup = null;
                // Every call starts with a fresh cycle set, so each root group is expanded
                // independently.
                if (GetDirectoryEntryForGroup(sWinGroup, out dirEntryGroup))
                {
                    ExplodeEnumerateGroupMembers(sWinGroup, dirEntryGroup, gm, null, GroupsBeenExploded);
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in FindGroupMembers: {0}", e);
            }
        }

        /// <summary>
        /// Query for the group name specified
        /// </summary>
        /// <param name="sWinGroup">sWinGroup the windows group name with domain - sam account name is what is queried - unless we run into an FSP</param>
        /// <param name="deGroup">the directory entry - if found</param>
        /// <returns>bool</returns>
        private bool GetDirectoryEntryForGroup(string sWinGroup, out DirectoryEntry deGroup)
        {
            bool bRet = false;
            deGroup = null;
            Domain domainToSearch = null;

            try
            {
                LoggingWs.LogInfo("GetDirectoryEntryForGroup (GDEFG) ENTER: {0}", sWinGroup);
                string sGroupAccountName = string.Empty;
                if (GetDomainAndSamAccountNameForAccount(sWinGroup, out domainToSearch, out sGroupAccountName))
                {
                    DirectorySearcher foundSearcher = new DirectorySearcher(domainToSearch.GetDirectoryEntry());

                    foundSearcher.Filter = string.Format("(samAccountName={0})", EscapeLdapFilterValue(sGroupAccountName));

                    foundSearcher.PropertiesToLoad.Add("distinguishedName");
                    foundSearcher.PropertiesToLoad.Add("CN");
                    foundSearcher.PropertiesToLoad.Add("AdsPath");
                    foundSearcher.PropertiesToLoad.Add("groupType");

                    LoggingWs.LogInfo("GDEFG SearchDomainForUser Directory searcher {0} ==== {1}", domainToSearch.GetDirectoryEntry().Path, foundSearcher.Filter);
                    SearchResult foundResult = foundSearcher.FindOne();

                    if (foundResult == null)
                    {
                        LoggingWs.LogError("GDEFG The search result came back null");
                    }
                    else
                    {
                        // Get a DirectoryEntry object that represents the group.
                        string sThisDistName = foundResult.Properties["distinguishedName"][0].ToString();
                        string sThisPath = foundResult.Properties["AdsPath"][0].ToString();
                        // The entry is built from AdsPath, so it binds to the server that answered
                        // the search.
                        deGroup = new DirectoryEntry(sThisPath);
                        bRet = true;

                        LoggingWs.LogInfo("GDEFG - {0} ****   {1}  *****    {2}", sWinGroup, sThisDistName, sThisPath);
                    }
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in GetDirectoryEntryForGroup: {0}", e);
            }

            return bRet;
        }

        /// <summary>
        /// Query for the user specified
        /// </summary>
        /// <param name="sSamAccountName">sWinGroup the username name with domain - sam account name is what is queried - unless we run into an FSP</param>
        /// <param name="deUser">the directory entry - if found</param>
        /// <returns>bool</returns>
        private bool GetDirectoryEntryForUser(string sSamAccountName, out DirectoryEntry deUser)
        {
            bool bRet = false;
            deUser = null;
            Domain domainToSearch = null;

            try
            {
                LoggingWs.LogInfo("GetDirectoryEntryForUser (GDEFU) ENTER: {0}", sSamAccountName);
                string sUserName = string.Empty;
                if (GetDomainAndSamAccountNameForAccount(sSamAccountName, out domainToSearch, out sUserName))
                {
                    DirectorySearcher foundSearcher = new DirectorySearcher(domainToSearch.GetDirectoryEntry());

                    foundSearcher.Filter = string.Format("(samAccountName={0})", EscapeLdapFilterValue(sUserName));

                    foundSearcher.PropertiesToLoad.Add("distinguishedName");
                    foundSearcher.PropertiesToLoad.Add("CN");
                    foundSearcher.PropertiesToLoad.Add("AdsPath");

                    LoggingWs.LogInfo("GDEFU SearchDomainForUser Directory searcher {0} ==== {1}", domainToSearch.GetDirectoryEntry().Path, foundSearcher.Filter);
                    SearchResult foundResult = foundSearcher.FindOne();

                    if (foundResult == null)
                    {
                        LoggingWs.LogError("GDEFU The search result came back null");
                    }
                    else
                    {
                        // Get a DirectoryEntry object that represents the user.
                        string sThisPath = foundResult.Properties["AdsPath"][0].ToString();
                        deUser = new DirectoryEntry(sThisPath);
                        bRet = true;

                        LoggingWs.LogInfo("GDEFU - {0} ****   {1}", sSamAccountName, sThisPath);
                    }
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in GetDirectoryEntryForUser: {0}", e);
            }

            return bRet;
        }

        #endregion Test Harness stuff

        /// <summary>
        /// Given a SAM account name <[DOMAIN]><SAMACCOUNT>     <- modified implementation - we want to know of the group is foreign domain local!
        /// </summary>
        /// <param name="sSamGroupName">group name</param>
        /// <returns>True or false</returns>
        internal bool IsForeignDomainLocalGroup(string sSamGroupName, out string sGroupCommonName)
        {
            bool bRet = false;
            // Falls back to the name passed in when the group can't be found or has no CN.
            sGroupCommonName = sSamGroupName;
            try
            {
                LoggingWs.LogInfo("IsForeignDomainLocalGroup {0}", sSamGroupName);
                DirectoryEntry deGroup = null;
                if (GetDirectoryEntryForGroup(sSamGroupName, out deGroup))
                {
                    bRet = IsForeignDomLocalGroup(deGroup, sSamGroupName);
                    sGroupCommonName = GetCN(deGroup);

                    if (sGroupCommonName.Length == 0)
                        sGroupCommonName = sSamGroupName;
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in IsForeignDomainLocalGroup: {0}", e);
            }
            return bRet;
        }

        private string GetCN(DirectoryEntry de)
        {
            string sRet = string.Empty;
            try
            {
                LoggingWs.LogInfo("GetCN : {0}", de.Name);

                // Throws if the CN has no value. The catch then returns an empty string, which
                // callers treat as "not found".
                sRet = de.Properties["CN"].Value.ToString();
                LoggingWs.LogInfo("CN: {0}", sRet);
            }
            catch (System.Exception e)
            {
                sRet = string.Empty;

                LoggingWs.LogError("Exception occurred in GetCN: {0}", e);
            }
            return sRet;
        }

        /// <summary>
        /// Returns the display name from an Active Directory DirectoryEntry
        /// </summary>
        /// <param name="de"></param>
        /// <returns></returns>
        private string GetDisplayName(DirectoryEntry de)
        {
            string sRet = string.Empty;
            try
            {
                LoggingWs.LogInfo("GetDisplayName : {0}", de.Name);

                sRet = de.Properties["displayName"].Value.ToString();
                LoggingWs.LogInfo("Display Name: {0}", sRet);
            }
            catch (System.Exception e)
            {
                sRet = string.Empty;

                LoggingWs.LogError("Exception occurred in GetDisplayName: {0}", e);
            }
            return sRet;
        }

        /// <summary>
        /// Given a SAM accoutn name <[DOMAIN]><SAMACCOUNT>
        /// Get the commone name of the object assuming it can be resolved - it not it just returns the sam name
        /// </summary>
        /// <param name="sSamAccountName">The Domain[NETBIOSNAME]\<Account sam name></param>
        /// <param name="sCommonName">The display name or CN of the user. The sam name if it cannot be resolved</param>
        internal void UserResolve(string sSamAccountName, out string sCommonName)
        {
            sCommonName = sSamAccountName;
            try
            {
                LoggingWs.LogInfo("UserResolve sSam: {0}", sSamAccountName);

                DirectoryEntry deUser = null;
                if (GetDirectoryEntryForUser(sSamAccountName, out deUser))
                {
                    // The display name is preferred, then the CN, then the SAM name that was
                    // passed in.
                    sCommonName = GetDisplayName(deUser);

                    if (sCommonName.Length == 0)
                    {
                        sCommonName = GetCN(deUser);
                        if (sCommonName.Length == 0)
                            sCommonName = sSamAccountName;
                    }
                }
            }
            catch (System.Exception e)
            {
                LoggingWs.LogError("Exception occurred in UserResolve: {0}", e);
            }
        }
    }

}
