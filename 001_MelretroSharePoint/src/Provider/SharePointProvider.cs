/*
 * Reads SharePoint site-collection settings into a flat, string-keyed Hashtable and writes edited
 * bags back. It also lists alerts and sub-webs recursively up to a row cap, updates one alert, and
 * computes a user's effective permissions by reopening an object under that user's token. On the
 * read path, SCPropertiesGet opens the site and passes each key to SCPropertyGet and to the
 * administrator and audit-flag helpers; a key that fails holds an ErroredProperty instead of its
 * value. SPPropertiesUpdate takes the same bag, finds the site by its "ID" entry, writes the keys
 * it knows as writable and reports the rest. Failures are logged through LoggingWs and are mostly
 * returned in result objects rather than thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Principal;
using System.Web.Services;
using System.DirectoryServices;
using Microsoft.SharePoint.Administration;
using System.Resources;
using Microsoft.SharePoint;
using Melretro.SharePoint.Provider;
using Melretro.SharePoint.WebService;
using Melretro.SharePoint.Shared;
using System.Diagnostics;
using Microsoft.VisualBasic;

namespace Melretro.SharePoint.Provider
{
    /// <summary>
    /// Holds no instance state. The only shared state it touches is the process-wide
    /// SPSecurity.CatchAccessDeniedException flag, which SCPropertiesGet and GetPermissions switch
    /// off and put back in a finally block. Most public calls open and dispose their own SPSite
    /// from a URL or ID. AlertGet and GetPermissions instead work on live SharePoint objects passed
    /// in by the caller.
    /// </summary>
    public static class SharePointProvider
    {
        #region constants

        private const int MaxEffectivePermissionsCount = 2000;
        #endregion constants

        #region Site collections

        /// <summary>
        /// Returns a property bag for the site collection at siteUrl. One failing key does not stop
        /// the others, because SCPropertyGet and the two helpers catch their own exceptions. The
        /// catch below is reached only when the site cannot be opened or when an exception escapes
        /// a helper's own catch. It fills the error fields and sets Success to false, and keys
        /// added before that point stay in the bag.
        /// </summary>
        public static SharePointSiteCollectionProperties SCPropertiesGet(String siteUrl)
        {
            // Created before the try so the catch can record errors on it; it is returned on both
            // the success and the failure path.
            SharePointSiteCollectionProperties retVal = new SharePointSiteCollectionProperties();
            // Saved so the finally block can put the process-wide flag back exactly as it was,
            // whatever happens in between.
            bool catchDeniedFlag = SPSecurity.CatchAccessDeniedException;
            try
            {

                // With the flag off, SharePoint raises access-denied conditions as exceptions
                // instead of handling them itself. A denied read therefore lands in the
                // per-property catch blocks and is recorded against its key.
                SPSecurity.CatchAccessDeniedException = false;
                using (SPSite SPSite = new SPSite(siteUrl))
                {
                    if (SPSite == null)
                    {
                        LoggingWs.LogError("The site object was null - {0}", siteUrl);
                        throw new ApplicationException(String.Format("Site collection not found for url {0}.", siteUrl));
                    }

                    // An alias to the result's own Hashtable, so every helper below writes
                    // straight into the returned object. Hashtable.Add rejects a key that is
                    // already present, so each key may be requested only once per call.
                    Hashtable propertyBag = retVal.PropertyBag;
                    // This entry matters beyond display. SPPropertiesUpdate casts it back to a
                    // Guid to reopen the site, so a bag without a usable ID cannot be written
                    // back.
                    SCPropertyGet(propertyBag, "ID", SPSite);
                    SCPropertyGet(propertyBag, "Url", SPSite);
                    // Adds SiteCollectionAdministratorPrimary and
                    // SiteCollectionAdministratorOthers, and adds
                    // SiteCollectionAdministratorSecondary only when there are two or more
                    // administrators.
                    SCPropertiesGetSiteCollAdmins(retVal, SPSite);
                    // Adds one boolean Audit.<flag> entry per tested mask bit. The combined mask
                    // is stored separately as text under Audit.AuditFlags further down.
                    SCPropertiesGetAuditFlags(retVal, SPSite);
                    SCPropertyGet(propertyBag, "SearchService.Name", SPSite);
                    SCPropertyGet(propertyBag, "AllowRSSFeeds", SPSite);
                    SCPropertyGet(propertyBag, "CertificationDate", SPSite);
                    SCPropertyGet(propertyBag, "LockIssue", SPSite);
                    SCPropertyGet(propertyBag, "SubWebCount", SPSite);
                    SCPropertyGet(propertyBag, "Port", SPSite);
                    SCPropertyGet(propertyBag, "PortalMember", SPSite);
                    SCPropertyGet(propertyBag, "PortalName", SPSite);
                    SCPropertyGet(propertyBag, "PortalSubscriptionUrl", SPSite);
                    SCPropertyGet(propertyBag, "PortalUrl", SPSite);
                    SCPropertyGet(propertyBag, "Protocol", SPSite);
                    SCPropertyGet(propertyBag, "RecycleBin.EndUser.Count", SPSite);
                    SCPropertyGet(propertyBag, "RecycleBin.Admin.Count", SPSite);
                    SCPropertyGet(propertyBag, "RootWeb.Name", SPSite);
                    SCPropertyGet(propertyBag, "SystemAccount.LoginName", SPSite);
                    SCPropertyGet(propertyBag, "Usage.Bandwidth", SPSite);
                    SCPropertyGet(propertyBag, "Usage.DiscussionStorage", SPSite);
                    SCPropertyGet(propertyBag, "Usage.Hits", SPSite);
                    // The value comes from SPWebService.AdministrationService, not from this site,
                    // so it does not depend on siteUrl.
                    SCPropertyGet(propertyBag, "Usage.Enabled", SPSite);
                    SCPropertyGet(propertyBag, "Usage.Storage", SPSite);
                    SCPropertyGet(propertyBag, "Usage.Visits", SPSite);
                    SCPropertyGet(propertyBag, "AllowUnsafeUpdates", SPSite);
                    SCPropertyGet(propertyBag, "Audit.AuditFlags", SPSite);
                    SCPropertyGet(propertyBag, "Audit.UseAuditFlagCache", SPSite);
                    SCPropertyGet(propertyBag, "ContentDatabase.Name", SPSite);
                    SCPropertyGet(propertyBag, "ContentDatabase.NeedsUpgrade", SPSite);
                    SCPropertyGet(propertyBag, "ReadLocked", SPSite);
                    SCPropertyGet(propertyBag, "ReadOnly", SPSite);
                    SCPropertyGet(propertyBag, "RootWeb.Description", SPSite);
                    SCPropertyGet(propertyBag, "SyndicationEnabled", SPSite);
                    SCPropertyGet(propertyBag, "WebApplication.Name", SPSite);
                    SCPropertyGet(propertyBag, "WebApplication.WebService.SyndicationEnabled", SPSite);
                    SCPropertyGet(propertyBag, "WebApplication.RecycleBinEnabled", SPSite);
                    SCPropertyGet(propertyBag, "WriteLocked", SPSite);
                    SCPropertyGet(propertyBag, "Quota.InvitedUserMaximumLevel", SPSite);
                    SCPropertyGet(propertyBag, "Quota.Template", SPSite);
                    SCPropertyGet(propertyBag, "Quota.StorageMaximumLevel", SPSite);
                    SCPropertyGet(propertyBag, "Quota.StorageWarningLevel", SPSite);
                    SCPropertyGet(propertyBag, "SPUrlZone", SPSite);
                    SCPropertyGet(propertyBag, "Owner", SPSite);
                    SCPropertyGet(propertyBag, "SecondaryContact", SPSite);
                }
            }
            catch (Exception ex)
            {
                retVal.ErrorMessage = ex.Message;
                retVal.ErrorFull = ex.ToString();
                retVal.Success = false;
                LoggingWs.LogError("Error getting site collect properties. Error: {0}", ex.ToString());
            }
            finally
            {
                // Runs on success and on failure alike, so an exception cannot leave the flag
                // switched off for later SharePoint code in the same process.
                SPSecurity.CatchAccessDeniedException = catchDeniedFlag;
            }

            return retVal;
        }

        private static void SCPropertiesGetSiteCollAdmins(SharePointSiteCollectionProperties _SiteCollectionProperties, SPSite _SPSite)
        {
            try
            {
                // Empty when the administrators cannot be read, because GetScAdmins swallows its
                // own errors. In that case Primary and Others are stored as empty strings and
                // Secondary is not added.
                List<string> lAdmins = GetScAdmins(_SPSite);
                // Sorted with the default string comparer, which fixes the order of everyone after
                // the owner and secondary contact, so Others comes out alphabetical.
                lAdmins.Sort();

                string admin1 = string.Empty;
                string sOwnerLogin = string.Empty;
                string sSecondary = string.Empty;
                // Both outputs stay empty when the site has no owner or contact, or when reading
                // them fails. The length checks below then keep an empty login from matching
                // anything.
                GetOwnerSecondaryContactLoginSafe(_SPSite, out sOwnerLogin, out sSecondary);
                List<string> lAdminsOrdered = new List<string>();

                // Two passes over the same list: pass 0 can only add the owner and pass 1 only the
                // secondary contact, which forces owner-then-contact order wherever they sort.
                // Matching ignores case through ToLower. The string stored is the owner's or
                // contact's own login, not the administrator entry it matched.
                for (int i = 0; i <= 1; i++)
                {
                    foreach (string sAdmin in lAdmins)
                    {
                        if (i == 0 && sAdmin.ToLower() == sOwnerLogin.ToLower() && sOwnerLogin.Length > 0)
                        {
                            lAdminsOrdered.Add(sOwnerLogin);
                        }
                        if (i == 1 && sAdmin.ToLower() == sSecondary.ToLower() && sSecondary.Length > 0)
                        {
                            lAdminsOrdered.Add(sSecondary);
                        }
                    }
                }
                // Appends every administrator not already placed, keeping the sorted order.
                // Contains compares strings exactly, including case.
                foreach (string sAdmin in lAdmins)
                {
                    if (!lAdminsOrdered.Contains(sAdmin))
                    {
                        lAdminsOrdered.Add(sAdmin);
                    }
                }

                // Index 0 is the owner when the owner is an administrator; otherwise it is the
                // first sorted administrator. With no administrators at all, the key still gets an
                // empty string.
                if (lAdminsOrdered.Count >= 1)
                {
                    admin1 = lAdminsOrdered[0];
                }
                _SiteCollectionProperties.PropertyBag.Add("SiteCollectionAdministratorPrimary", admin1);
                admin1 = string.Empty;

                // How many leading ordered entries are reported as Primary and Secondary; it
                // doubles as the start index for Others.
                int iTextVarsCount = 2;

                if (lAdminsOrdered.Count >= 2)
                {
                    if (sSecondary.Length == 0)
                    {
                        _SiteCollectionProperties.PropertyBag.Add("SiteCollectionAdministratorSecondary", sSecondary);
                        iTextVarsCount--;
                    }
                    else
                    {
                        admin1 = lAdminsOrdered[1];
                        _SiteCollectionProperties.PropertyBag.Add("SiteCollectionAdministratorSecondary", admin1);
                    }
                }

                string adminOthers = string.Empty;
                // Joins the entries from iTextVarsCount onward with "; ". With exactly two
                // administrators and a contact login, 2 is not at least 3, so Others stays empty.
                if (lAdminsOrdered.Count >= iTextVarsCount + 1)
                {
                    for (int i = iTextVarsCount; i < lAdminsOrdered.Count; i++)
                    {
                        if (adminOthers.Length > 0)
                        {
                            adminOthers += "; ";
                        }
                        adminOthers += lAdminsOrdered[i];
                    }
                }
                _SiteCollectionProperties.PropertyBag.Add("SiteCollectionAdministratorOthers", adminOthers);
            }
            catch (Exception ex)
            {
                LoggingWs.LogError("Exception occurred SCPropertiesGetSiteCollAdmins: {0}", ex);
            }
        }

        /// <summary>
        /// Turns the site's audit mask into one boolean bag entry per flag, named
        /// Audit.&lt;flag&gt;. The mask is read once and each flag is tested against that snapshot.
        /// If reading the mask throws, the error is logged and none of these keys are added.
        /// </summary>
        private static void SCPropertiesGetAuditFlags(SharePointSiteCollectionProperties _SiteCollectionProperties, SPSite _SPSite)
        {
            try
            {
                SPAuditMaskType auditMask = _SPSite.Audit.AuditFlags;

                // (mask & flag) == flag is true when every bit of that flag value is set in the
                // mask. Example: a mask of CheckIn | View stores true for Audit.CheckIn and
                // Audit.View and false for the other twelve keys.
                bool auditCheckIn = ((auditMask & SPAuditMaskType.CheckIn) == SPAuditMaskType.CheckIn);
                _SiteCollectionProperties.PropertyBag.Add("Audit.CheckIn", auditCheckIn);
                bool auditCheckOut = ((auditMask & SPAuditMaskType.CheckOut) == SPAuditMaskType.CheckOut);
                _SiteCollectionProperties.PropertyBag.Add("Audit.CheckOut", auditCheckOut);
                bool auditChildDelete = ((auditMask & SPAuditMaskType.ChildDelete) == SPAuditMaskType.ChildDelete);
                _SiteCollectionProperties.PropertyBag.Add("Audit.ChildDelete", auditChildDelete);
                bool auditCopy = ((auditMask & SPAuditMaskType.Copy) == SPAuditMaskType.Copy);
                _SiteCollectionProperties.PropertyBag.Add("Audit.Copy", auditCopy);
                bool auditDelete = ((auditMask & SPAuditMaskType.Delete) == SPAuditMaskType.Delete);
                _SiteCollectionProperties.PropertyBag.Add("Audit.Delete", auditDelete);
                bool auditMove = ((auditMask & SPAuditMaskType.Move) == SPAuditMaskType.Move);
                _SiteCollectionProperties.PropertyBag.Add("Audit.Move", auditMove);
                bool auditProfileChange = ((auditMask & SPAuditMaskType.ProfileChange) == SPAuditMaskType.ProfileChange);
                _SiteCollectionProperties.PropertyBag.Add("Audit.ProfileChange", auditProfileChange);
                bool auditSchemaChange = ((auditMask & SPAuditMaskType.SchemaChange) == SPAuditMaskType.SchemaChange);
                _SiteCollectionProperties.PropertyBag.Add("Audit.SchemaChange", auditSchemaChange);
                bool auditSearch = ((auditMask & SPAuditMaskType.Search) == SPAuditMaskType.Search);
                _SiteCollectionProperties.PropertyBag.Add("Audit.Search", auditSearch);
                bool auditSecurityChange = ((auditMask & SPAuditMaskType.SecurityChange) == SPAuditMaskType.SecurityChange);
                _SiteCollectionProperties.PropertyBag.Add("Audit.SecurityChange", auditSecurityChange);
                bool auditUndelete = ((auditMask & SPAuditMaskType.Undelete) == SPAuditMaskType.Undelete);
                _SiteCollectionProperties.PropertyBag.Add("Audit.Undelete", auditUndelete);
                bool auditUpdate = ((auditMask & SPAuditMaskType.Update) == SPAuditMaskType.Update);
                _SiteCollectionProperties.PropertyBag.Add("Audit.Update", auditUpdate);
                bool auditView = ((auditMask & SPAuditMaskType.View) == SPAuditMaskType.View);
                _SiteCollectionProperties.PropertyBag.Add("Audit.View", auditView);
                bool auditWorkflow = ((auditMask & SPAuditMaskType.Workflow) == SPAuditMaskType.Workflow);
                _SiteCollectionProperties.PropertyBag.Add("Audit.Workflow", auditWorkflow);
            }
            catch (Exception ex)
            {
                LoggingWs.LogError("Exception occurred SCPropertiesGetAuditFlags: {0}", ex);
            }
        }

        /// <summary>
        /// Maps one bag key to the matching SPSite value and adds it under that same key; sizes
        /// pass through MelretroMath.GetMB before storing. If reading the value throws, nothing has
        /// been added yet, so the catch stores an ErroredProperty under the key instead, and
        /// readers of the bag must expect either type. A key that is already present makes both the
        /// Add and the Add in the catch throw, so that exception leaves this method.
        /// </summary>
        private static void SCPropertyGet(Hashtable propertyBag, string key, SPSite spSite)
        {
            try
            {
                switch (key)
                {
                    case "ID":
                        propertyBag.Add(key, spSite.ID);
                        break;
                    case "Url":
                        propertyBag.Add(key, spSite.Url);
                        break;
                    case "AllowRSSFeeds":
                        propertyBag.Add(key, spSite.AllowRssFeeds);
                        break;
                    case "SearchService.Name":
                        // A site with no search service instance gets an empty string rather than
                        // an error entry.
                        if (spSite.SearchServiceInstance == null)
                        {
                            propertyBag.Add(key, string.Empty);
                        }
                        else
                        {
                            propertyBag.Add(key, spSite.SearchServiceInstance.Name);
                        }
                        break;
                    case "CertificationDate":
                        propertyBag.Add(key, spSite.CertificationDate);
                        break;
                    case "LockIssue":
                        propertyBag.Add(key, spSite.LockIssue);
                        break;
                    case "RecycleBin.EndUser.Count":
                        break;
                    case "RecycleBin.Admin.Count":
                        propertyBag.Add(key, spSite.RecycleBin.Count);
                        break;
                    case "SubWebCount":
                        // Counts AllWebs, the collection of webs of the whole site collection,
                        // rather than only the root's direct children.
                        propertyBag.Add(key, spSite.AllWebs.Count);
                        break;
                    case "Port":
                        propertyBag.Add(key, spSite.Port);
                        break;
                    case "PortalMember":
                        propertyBag.Add(key, spSite.RootWeb.PortalMember);
                        break;
                    case "PortalName":
                        propertyBag.Add(key, spSite.PortalName);
                        break;
                    case "PortalSubscriptionUrl":
                        propertyBag.Add(key, spSite.RootWeb.PortalSubscriptionUrl);
                        break;
                    case "PortalUrl":
                        propertyBag.Add(key, spSite.PortalUrl);
                        break;
                    case "Protocol":
                        propertyBag.Add(key, spSite.Protocol);
                        break;
                    case "RootWeb.Name":
                        // The key is named Name, but the value stored is the root web's Title.
                        propertyBag.Add(key, spSite.RootWeb.Title);
                        break;
                    case "SystemAccount.LoginName":
                        propertyBag.Add(key, spSite.SystemAccount.LoginName);
                        break;
                    case "Usage.Bandwidth":
                        propertyBag.Add(key, MelretroMath.GetMB(spSite.Usage.Bandwidth));
                        break;
                    case "Usage.DiscussionStorage":
                        propertyBag.Add(key, MelretroMath.GetMB(spSite.Usage.DiscussionStorage));
                        break;
                    case "Usage.Hits":
                        propertyBag.Add(key, spSite.Usage.Hits);
                        break;
                    case "Usage.Storage":
                        propertyBag.Add(key, MelretroMath.GetMB(spSite.Usage.Storage));
                        break;
                    case "Usage.Visits":
                        propertyBag.Add(key, spSite.Usage.Visits);
                        break;
                    case "Usage.Enabled":
                        SPUsageSettings spUsageSettings = SPWebService.AdministrationService.UsageSettings;
                        // When UsageSettings is null, the key is left out of the bag altogether
                        // rather than stored as empty.
                        if (spUsageSettings != null)
                        {
                            propertyBag.Add(key, spUsageSettings.UsageProcessingEnabled);
                        }
                        break;
                    case "AllowUnsafeUpdates":
                        propertyBag.Add(key, spSite.AllowUnsafeUpdates);
                        break;
                    case "Audit.AuditFlags":
                        // Stored as the enum's text via ToString. SPPropertiesUpdate skips this
                        // key, so the mask cannot be written back through it.
                        propertyBag.Add(key, spSite.Audit.AuditFlags.ToString());
                        break;
                    case "Audit.UseAuditFlagCache":
                        propertyBag.Add(key, spSite.Audit.UseAuditFlagCache);
                        break;
                    case "ContentDatabase.Name":
                        propertyBag.Add(key, spSite.ContentDatabase.Name);
                        break;
                    case "ContentDatabase.NeedsUpgrade":
                        propertyBag.Add(key, spSite.ContentDatabase.NeedsUpgrade);
                        break;
                    case "Quota.InvitedUserMaximumLevel":
                        propertyBag.Add(key, spSite.Quota.InvitedUserMaximumLevel);
                        break;
                    case "Quota.Template":
                        // Stored as the name of the template whose ID matches the site's quota ID,
                        // or an empty string when none matches.
                        string spQuotaTemplateName = GetScQuotaTemplate(spSite);
                        propertyBag.Add(key, spQuotaTemplateName);
                        break;
                    case "Quota.StorageMaximumLevel":
                        // Quota levels are stored in GetMB form. SPPropertiesUpdate reads them
                        // back as long values and multiplies by 1024 * 1024 before writing, so
                        // both sides must agree on the unit.
                        propertyBag.Add(key, MelretroMath.GetMB(spSite.Quota.StorageMaximumLevel));
                        break;
                    case "Quota.StorageWarningLevel":
                        propertyBag.Add(key, MelretroMath.GetMB(spSite.Quota.StorageWarningLevel));
                        break;
                    case "ReadLocked":
                        propertyBag.Add(key, spSite.ReadLocked);
                        break;
                    case "ReadOnly":
                        propertyBag.Add(key, spSite.ReadOnly);
                        break;
                    case "RootWeb.Description":
                        propertyBag.Add(key, spSite.RootWeb.Description);
                        break;
                    case "SyndicationEnabled":
                        propertyBag.Add(key, spSite.SyndicationEnabled);
                        break;
                    case "WebApplication.Name":
                        // Delegated so that an empty web-application name can fall back to
                        // DefaultServerComment; the helper records its own error entry.
                        SCPropertyGetWebAppName(spSite, propertyBag, key);
                        break;
                    case "WebApplication.RecycleBinEnabled":
                        propertyBag.Add(key, spSite.WebApplication.RecycleBinEnabled);
                        break;
                    case "WebApplication.WebService.SyndicationEnabled":
                        propertyBag.Add(key, spSite.WebApplication.SyndicationEnabled);
                        break;
                    case "WriteLocked":
                        propertyBag.Add(key, spSite.WriteLocked);
                        break;
                    case "SPUrlZone":
                        // The zone is stored as its enum name, not its number.
                        propertyBag.Add(key, spSite.Zone.ToString());
                        break;
                    case "Owner":
                        string owner = string.Empty;
                        if (spSite.Owner != null)
                        {
                            if (spSite.Owner.Email != null && spSite.Owner.Email.Length > 0)
                            {
                                owner = string.Format(" ({0})", spSite.Owner.Email);
                            }
                            if (spSite.Owner.LoginName != null && spSite.Owner.LoginName.Length > 0)
                            {
                                owner = string.Format("{0}{1}", spSite.Owner.LoginName, owner);
                            }
                        }
                        else
                        {
                            LoggingWs.LogInfo("Owner  was null");
                        }
                        propertyBag.Add(key, owner);
                        break;
                    // Same formatting as Owner, applied to the secondary contact.
                    case "SecondaryContact":
                        string secondaryContact = string.Empty;
                        if (spSite.SecondaryContact != null)
                        {
                            if (spSite.SecondaryContact.Email != null && spSite.SecondaryContact.Email.Length > 0)
                            {
                                secondaryContact = string.Format(" ({0})", spSite.SecondaryContact.Email);
                            }
                            if (spSite.SecondaryContact.LoginName != null && spSite.SecondaryContact.LoginName.Length > 0)
                            {
                                secondaryContact = string.Format("{0}{1}", spSite.SecondaryContact.LoginName, secondaryContact);
                            }
                        }
                        else
                        {
                            LoggingWs.LogInfo("secondary contact was null");
                        }
                        propertyBag.Add(key, secondaryContact);
                        break;
                    // An unrecognised key adds nothing to the bag and creates no error entry; it
                    // is only logged.
                    default:
                        LoggingWs.LogError("PropertyBag key not found {0}", key);
                        break;
                }
            }
            catch (Exception ex)
            {
                // The failure is recorded for this key alone, so the caller's remaining
                // SCPropertyGet calls still run.
                LoggingWs.LogError("Error getting site collection property {0}. Error: {1}", key, ex.ToString());
                ErroredProperty erroredProperty = SCPropertyErrorGet(key, ex);
                propertyBag.Add(erroredProperty.KeyName, erroredProperty);
            }

        }

        /// <summary>
        /// Finds the name of the quota template whose QuotaID equals the site's quota ID by
        /// scanning the web service's templates. The loop does not stop at a match, so with several
        /// equal IDs the last one wins; with none, the result is empty. Exceptions are not caught
        /// here. They reach SCPropertyGet's catch and become an error entry for Quota.Template.
        /// </summary>
        private static string GetScQuotaTemplate(SPSite spSite)
        {
            string retVal = string.Empty;
            SPQuotaTemplateCollection spQuotaTemplates = spSite.WebApplication.WebService.QuotaTemplates;
            UInt16 quotaId = spSite.Quota.QuotaID;
            foreach (SPQuotaTemplate aTemplate in spQuotaTemplates)
            {
                if (aTemplate.QuotaID == quotaId)
                {
                    retVal = aTemplate.Name;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reads the owner and secondary-contact logins without letting a failure escape. Both
        /// outputs are emptied first, so a null user or an exception leaves them empty. If only the
        /// contact read fails, the owner keeps the value already read. Failures are logged at info
        /// level as warnings.
        /// </summary>
        private static void GetOwnerSecondaryContactLoginSafe(SPSite _SPSite, out string sOwnerLogin, out string sSecondary)
        {
            sOwnerLogin = string.Empty;
            sSecondary = string.Empty;

            try
            {
                LoggingWs.LogInfo("GetOwnerSecondaryContactLoginSafe: entering method");
                if (_SPSite.Owner != null && _SPSite.Owner.LoginName != null)
                {
                    sOwnerLogin = _SPSite.Owner.LoginName;
                }
                if (_SPSite.SecondaryContact != null && _SPSite.SecondaryContact.LoginName != null)
                {
                    sSecondary = _SPSite.SecondaryContact.LoginName;
                }
            }
            catch (Exception ex)
            {
                LoggingWs.LogInfo("WARNING: error getting owner info {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Stores the web application's Name, or DefaultServerComment when Name is null or empty;
        /// if that is null too, the value is an empty string. Its own catch records an
        /// ErroredProperty under the key, in the same way as SCPropertyGet.
        /// </summary>
        private static void SCPropertyGetWebAppName(SPSite spSite, Hashtable propertyBag, string key)
        {
            try
            {
                string webAppName = string.Empty;
                if (spSite.WebApplication.Name == null || spSite.WebApplication.Name.Length == 0)
                {
                    LoggingWs.LogInfo("spSite.WebApplication.Name was null or blank, using DefaultServerComment instead");
                    if (spSite.WebApplication.DefaultServerComment != null)
                    {
                        webAppName = spSite.WebApplication.DefaultServerComment;
                    }
                }
                else
                {
                    webAppName = spSite.WebApplication.Name;
                }
                propertyBag.Add(key, webAppName);
            }
            catch (Exception ex)
            {
                LoggingWs.LogError("SCPropertyGetWebAppName: Error getting site collection property {0}. Error: {1}", key, ex.ToString());
                ErroredProperty erroredProperty = SCPropertyErrorGet(key, ex);
                propertyBag.Add(erroredProperty.KeyName, erroredProperty);
            }

        }

        /// <summary>
        /// Collects the login names of the root web's site administrators in enumeration order. An
        /// exception stops the loop but keeps the logins gathered before it, so the caller may get
        /// a partial or empty list, never null.
        /// </summary>
        private static List<string> GetScAdmins(SPSite spSite)
        {
            List<string> lAdmins = new List<string>();
            try
            {
                int i = 0;
                foreach (SPUser spUser in spSite.RootWeb.SiteAdministrators)
                {
                    // The pre-increment numbers administrators from 1 in the log.
                    LoggingWs.LogInfo("Adding administrator #{0}  -->{1}<--", ++i, spUser.LoginName.ToString());
                    lAdmins.Add(spUser.LoginName);
                }
            }
            catch (Exception ex)
            {
                LoggingWs.LogError("Error getting site collection property Administrators. Error: {0}", ex.ToString());
            }
            return lAdmins;
        }

        /// <summary>
        /// Writes an edited bag back to the site collection named by the bag's ID entry. Each
        /// writable key is compared with the current value and set only when it differs. Each key
        /// has its own catch, so one bad value is listed in ErroredPropertyCollection and the rest
        /// still run. Read-only keys are skipped, unknown keys are reported, and AllowUnsafeUpdates
        /// from the bag is applied last. If the ID cannot be read or the site cannot be opened,
        /// Success is set to false with the error text.
        /// </summary>
        public static PropertiesUpdateResult SPPropertiesUpdate(SharePointSiteCollectionProperties sCProperties)
        {
            PropertiesUpdateResult propertiesUpdateResult = new PropertiesUpdateResult();
            // Nullable so the restore steps after the loop run only for settings that were
            // actually captured.
            bool? rootUnsafeEnabled = null;
            bool? digestEnabled = null;
            try
            {

                // The cast throws when ID is missing or is not a Guid, for example an
                // ErroredProperty stored by SCPropertyGet. That ends in the outer catch with
                // nothing written.
                Guid siteId = (Guid)sCProperties.PropertyBag["ID"];
                using (SPSite SPSite = new SPSite(siteId))
                {
                    if (SPSite != null)
                    {
                        // Unsafe updates on the site and root web, plus a disabled form digest on
                        // the web application, let the setters below run without SharePoint's
                        // request security validation. The root web's flag and the digest setting
                        // are captured first so they can be restored; the site's own flag is set
                        // from the bag afterwards instead.
                        SPSite.AllowUnsafeUpdates = true;
                        rootUnsafeEnabled = SPSite.RootWeb.AllowUnsafeUpdates;
                        SPSite.RootWeb.AllowUnsafeUpdates = true;
                        digestEnabled = SPSite.WebApplication.FormDigestSettings.Enabled;
                        SPSite.WebApplication.FormDigestSettings.Enabled = false;

                        // Hashtable enumeration order is undefined, so the writes happen in no
                        // fixed order and must not depend on one another.
                        foreach (DictionaryEntry pair in sCProperties.PropertyBag)
                        {
                            switch (pair.Key.ToString())
                            {
                                case "ContentDatabase.Name":
                                    try
                                    {
                                        // A null value makes ToString throw; this case's catch
                                        // records that as an error for the key.
                                        if (SPSite.ContentDatabase.Name != pair.Value.ToString())
                                        {
                                            SPSite.ContentDatabase.Name = pair.Value.ToString();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LoggingWs.LogError("Error updating property {0}. Error: {1}", pair.Key.ToString(), ex.ToString());
                                        propertiesUpdateResult.ErroredPropertyCollection.Add(SCPropertyErrorGet(pair.Key.ToString(), ex));
                                    }
                                    break;
                                case "ContentDatabase.NeedsUpgrade":
                                    try
                                    {
                                        // Unboxing with (bool) throws InvalidCastException when
                                        // the value is not a boxed bool, such as an
                                        // ErroredProperty read back from SCPropertyGet. The catch
                                        // then reports the key and the loop moves on.
                                        if (SPSite.ContentDatabase.NeedsUpgrade != (bool)pair.Value)
                                        {
                                            SPSite.ContentDatabase.NeedsUpgrade = (bool)pair.Value;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LoggingWs.LogError("Error updating property {0}. Error: {1}", pair.Key.ToString(), ex.ToString());
                                        propertiesUpdateResult.ErroredPropertyCollection.Add(SCPropertyErrorGet(pair.Key.ToString(), ex));
                                    }
                                    break;
                                case "LockIssue":
                                    try
                                    {
                                        // Unlike the other string keys, a null value is skipped
                                        // here rather than reported, leaving the lock issue
                                        // unchanged.
                                        if (pair.Value != null && SPSite.LockIssue != pair.Value.ToString())
                                        {
                                            SPSite.LockIssue = pair.Value.ToString();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LoggingWs.LogError("Error updating property {0}. Error: {1}", pair.Key.ToString(), ex.ToString());
                                        propertiesUpdateResult.ErroredPropertyCollection.Add(SCPropertyErrorGet(pair.Key.ToString(), ex));
                                    }
                                    break;
                                case "Quota.InvitedUserMaximumLevel":
                                    try
                                    {
                                        // Unboxing with (int) needs exactly a boxed int; a boxed
                                        // long or other numeric type throws and is reported.
                                        if (SPSite.Quota.InvitedUserMaximumLevel != (int)pair.Value)
                                        {
                                            SPSite.Quota.InvitedUserMaximumLevel = (int)pair.Value;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LoggingWs.LogError("Error updating property {0}. Error: {1}", pair.Key.ToString(), ex.ToString());
                                        propertiesUpdateResult.ErroredPropertyCollection.Add(SCPropertyErrorGet(pair.Key.ToString(), ex));
                                    }
                                    break;
                                case "Quota.StorageMaximumLevel":
                                    try
                                    {
                                        // The incoming value must be a boxed long in the unit
                                        // GetMB produces. It is compared with the current level
                                        // converted the same way, and on a difference it is
                                        // multiplied by 1024 * 1024 for the write; for example,
                                        // 500 becomes 524,288,000. In the default unchecked
                                        // context, values above long.MaxValue / 1048576 wrap
                                        // silently in that product.
                                        if (MelretroMath.GetMB(SPSite.Quota.StorageMaximumLevel) != (long)pair.Value)
                                        {
                                            SPSite.Quota.StorageMaximumLevel = (long)pair.Value * 1024 * 1024;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LoggingWs.LogError("Error updating property {0}. Error: {1}", pair.Key.ToString(), ex.ToString());
                                        propertiesUpdateResult.ErroredPropertyCollection.Add(SCPropertyErrorGet(pair.Key.ToString(), ex));
                                    }
                                    break;
                                case "Quota.StorageWarningLevel":
                                    try
                                    {
                                        // Same conversion as the maximum level: 400 is written as
                                        // 419,430,400.
                                        if (MelretroMath.GetMB(SPSite.Quota.StorageWarningLevel) != (long)pair.Value)
                                        {
                                            SPSite.Quota.StorageWarningLevel = (long)pair.Value * 1024 * 1024;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LoggingWs.LogError("Error updating property {0}. Error: {1}", pair.Key.ToString(), ex.ToString());
                                        propertiesUpdateResult.ErroredPropertyCollection.Add(SCPropertyErrorGet(pair.Key.ToString(), ex));
                                    }
                                    break;
                                case "ReadLocked":
                                    try
                                    {
                                        if (SPSite.ReadLocked != (bool)pair.Value)
                                        {
                                            SPSite.ReadLocked = (bool)pair.Value;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LoggingWs.LogError("Error updating property {0}. Error: {1}", pair.Key.ToString(), ex.ToString());
                                        propertiesUpdateResult.ErroredPropertyCollection.Add(SCPropertyErrorGet(pair.Key.ToString(), ex));
                                    }
                                    break;
                                case "ReadOnly":
                                    try
                                    {
                                        if (SPSite.ReadOnly != (bool)pair.Value)
                                        {
                                            SPSite.ReadOnly = (bool)pair.Value;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LoggingWs.LogError("Error updating property {0}. Error: {1}", pair.Key.ToString(), ex.ToString());
                                        propertiesUpdateResult.ErroredPropertyCollection.Add(SCPropertyErrorGet(pair.Key.ToString(), ex));
                                    }
                                    break;
                                case "RootWeb.Description":
                                    try
                                    {
                                        // SPWeb property changes persist only after Update, so the
                                        // root web is saved right after its description changes.
                                        // This is the only case here that calls Update.
                                        if (SPSite.RootWeb.Description != pair.Value.ToString())
                                        {
                                            SPSite.RootWeb.Description = pair.Value.ToString();
                                            SPSite.RootWeb.Update();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LoggingWs.LogError("Error updating property {0}. Error: {1}", pair.Key.ToString(), ex.ToString());
                                        propertiesUpdateResult.ErroredPropertyCollection.Add(SCPropertyErrorGet(pair.Key.ToString(), ex));
                                    }
                                    break;
                                case "SyndicationEnabled":
                                    try
                                    {
                                        if (SPSite.SyndicationEnabled != (bool)pair.Value)
                                        {
                                            SPSite.SyndicationEnabled = (bool)pair.Value;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LoggingWs.LogError("Error updating property {0}. Error: {1}", pair.Key.ToString(), ex.ToString());
                                        propertiesUpdateResult.ErroredPropertyCollection.Add(SCPropertyErrorGet(pair.Key.ToString(), ex));
                                    }
                                    break;
                                case "Audit.UseAuditFlagCache":
                                    try
                                    {
                                        if (SPSite.Audit.UseAuditFlagCache != (bool)pair.Value)
                                        {
                                            SPSite.Audit.UseAuditFlagCache = (bool)pair.Value;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LoggingWs.LogError("Error updating property {0}. Error: {1}", pair.Key.ToString(), ex.ToString());
                                        propertiesUpdateResult.ErroredPropertyCollection.Add(SCPropertyErrorGet(pair.Key.ToString(), ex));
                                    }
                                    break;
                                case "WebApplication.Name":
                                    try
                                    {
                                        // A null value throws in ToString and is reported; an
                                        // empty string is compared and written like any other
                                        // name.
                                        if (SPSite.WebApplication.Name != pair.Value.ToString())
                                        {
                                            SPSite.WebApplication.Name = pair.Value.ToString();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LoggingWs.LogError("Error updating property {0}. Error: {1}", pair.Key.ToString(), ex.ToString());
                                        propertiesUpdateResult.ErroredPropertyCollection.Add(SCPropertyErrorGet(pair.Key.ToString(), ex));
                                    }
                                    break;
                                case "WriteLocked":
                                    try
                                    {
                                        if (SPSite.WriteLocked != (bool)pair.Value)
                                        {
                                            SPSite.WriteLocked = (bool)pair.Value;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        LoggingWs.LogError("Error updating property {0}. Error: {1}", pair.Key.ToString(), ex.ToString());
                                        propertiesUpdateResult.ErroredPropertyCollection.Add(SCPropertyErrorGet(pair.Key.ToString(), ex));
                                    }
                                    break;
                                case "WebApplication.RecycleBinEnabled":
                                    try
                                    {
                                        if (SPSite.WebApplication.RecycleBinEnabled != (bool)pair.Value)
                                        {
                                            SPSite.WebApplication.RecycleBinEnabled = (bool)pair.Value;
                                        }

                                    }
                                    catch (Exception ex)
                                    {
                                        LoggingWs.LogError("Error updating property {0}. Error: {1}", pair.Key.ToString(), ex.ToString());
                                        propertiesUpdateResult.ErroredPropertyCollection.Add(SCPropertyErrorGet(pair.Key.ToString(), ex));
                                    }
                                    break;
                                // Read-only or derived keys produced by SCPropertiesGet pass
                                // through without action, so they raise no error when a bag is
                                // read and sent back. AllowUnsafeUpdates is listed here because it
                                // is applied separately after the loop.
                                case "Owner":
                                case "SecondaryContact":
                                case "AllowUnsafeUpdates":
                                case "Audit.AuditFlags":
                                case "SiteCollectionAdministratorPrimary":
                                case "SiteCollectionAdministratorSecondary":
                                case "SiteCollectionAdministratorOthers":
                                case "AllowRSSFeeds":
                                case "CertificationDate":
                                case "ID":
                                case "Port":
                                case "PortalMember":
                                case "PortalName":
                                case "PortalSubscriptionUrl":
                                case "PortalUrl":
                                case "Protocol":
                                case "RecycleBin.EndUser.Count":
                                case "RecycleBin.Admin.Count":
                                case "RootWeb.Name":
                                case "SearchService.Name":
                                case "SubWebCount":
                                case "SystemAccount.LoginName":
                                case "Url":
                                case "Usage.Bandwidth":
                                case "Usage.DiscussionStorage":
                                case "Usage.Hits":
                                case "Usage.Storage":
                                case "Usage.Visits":
                                case "SPUrlZone":
                                    break;
                                // Any key without a case above, whatever produced it, is reported
                                // as not found; no exception is involved.
                                default:
                                    {
                                        ErroredProperty erroredProperty = new ErroredProperty();
                                        erroredProperty.KeyName = pair.Key.ToString();
                                        erroredProperty.ExceptionMessage = string.Format("Property not found: {0}", pair.Key.ToString());
                                        // ExceptionFull repeats the message because there is no
                                        // exception object to print.
                                        erroredProperty.ExceptionFull = erroredProperty.ExceptionMessage;
                                        propertiesUpdateResult.ErroredPropertyCollection.Add(erroredProperty);
                                    }
                                    break;
                            }
                        }

                        // Puts the web application's form-digest setting and the root web's
                        // unsafe-update flag back to the values captured before the loop.
                        if (digestEnabled.HasValue)
                        {
                            SPSite.WebApplication.FormDigestSettings.Enabled = digestEnabled.Value;
                        }
                        //restore rootweb unsafe update setting
                        if (rootUnsafeEnabled.HasValue)
                        {
                            SPSite.RootWeb.AllowUnsafeUpdates = rootUnsafeEnabled.Value;
                        }
                        try
                        {
                            // The site's flag is not restored from a saved value; it is set from
                            // the bag, so this entry is how the caller controls it. A missing or
                            // non-bool entry makes the cast throw, which is recorded under
                            // AllowUnsafeUpdates and leaves the flag at true.
                            SPSite.AllowUnsafeUpdates = (bool)(sCProperties.PropertyBag["AllowUnsafeUpdates"]);
                        }
                        catch (Exception ex)
                        {
                            LoggingWs.LogError("Error updating property {0}. Error: {1}", "AllowUnsafeUpdates", ex.ToString());
                            propertiesUpdateResult.ErroredPropertyCollection.Add(SCPropertyErrorGet("AllowUnsafeUpdates", ex));
                        }
                    }
                    else
                    {
                        throw new ApplicationException(string.Format("Site collection not found for site Id {0}", siteId));
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingWs.LogError("Error updating site collection properties. Error: {0}", ex.ToString());
                propertiesUpdateResult.ErrorMessage = ex.Message;
                propertiesUpdateResult.ErrorFull = ex.ToString();
                propertiesUpdateResult.Success = false;
            }
            return propertiesUpdateResult;
        }

        /// <summary>
        /// Packs a key name with the exception's short message and full text. The per-key catches
        /// in SCPropertyGet, SCPropertyGetWebAppName and SPPropertiesUpdate use it, so errors have
        /// the same shape on the read and write paths.
        /// </summary>
        private static ErroredProperty SCPropertyErrorGet(string property, Exception ex)
        {
            ErroredProperty erroredProperty = new ErroredProperty();
            erroredProperty.KeyName = property;
            erroredProperty.ExceptionMessage = ex.Message;
            erroredProperty.ExceptionFull = ex.ToString();
            return erroredProperty;
        }

        /// <summary>
        /// Runs an audit query built from the site with no further restrictions added and returns
        /// its entries. On any failure the error is logged and null is returned, so callers must
        /// check for null.
        /// </summary>
        public static SPAuditEntryCollection SCAuditEntriesGet(String siteUrl)
        {
            SPAuditEntryCollection auditEntries = null;
            try
            {
                using (SPSite SPSite = new SPSite(siteUrl))
                {
                    SPAuditQuery query = new SPAuditQuery(SPSite);
                    auditEntries = SPSite.Audit.GetEntries(query);
                }
            }
            catch (Exception ex)
            {
                LoggingWs.LogError("Error getting site audit entry collection. Error: {0}", ex.ToString());
            }
            return auditEntries;
        }

        /// <summary>
        /// Returns the root web's AllUsers collection, or null after logging when the site cannot
        /// be opened or read.
        /// </summary>
        public static SPUserCollection SCUsersGet(String siteUrl)
        {
            SPUserCollection siteUsers = null;
            try
            {
                using (SPSite SPSite = new SPSite(siteUrl))
                {
                    siteUsers = SPSite.RootWeb.AllUsers;
                }
            }
            catch (Exception ex)
            {
                LoggingWs.LogError("Error getting site user collection. Error: {0}", ex.ToString());
            }
            return siteUsers;
        }

        #endregion Site collections

        #region Security
        /// <summary>
        /// Opens the web that siteUrl addresses and looks the login up in its AllUsers collection.
        /// There is no catch, so any exception from opening the site or from the lookup goes to the
        /// caller.
        /// </summary>
        private static SPUser SPUserGet(String loginName, String siteUrl)
        {
            SPUser user = null;
            using (SPSite spSite = new SPSite(siteUrl))
            using (SPWeb web = spSite.OpenWeb())
            {
                user = web.AllUsers[loginName];
            }
            return user;
        }
        /// <summary>
        /// Returns the base permissions that the user identified by token holds on a web, list or
        /// list item. It reduces the object to a web, a list ID and an item ID, and reopens the
        /// same web as that user. It then finds the list and item there again and reads
        /// EffectiveBasePermissions. It throws unless the token is the current user's or the
        /// current context may enumerate permissions. Inside the user's context, a missing list,
        /// denied access or an ArgumentException yields an empty mask instead of an exception.
        /// </summary>
        internal static SPBasePermissions GetPermissions(SPUserToken token, ISecurableObject securableObject)
        {
            // 0 is the empty permission mask, returned whenever the object cannot be found or read
            // as the user.
            SPBasePermissions retVal = 0;

            SPWeb spWeb = null;
            Guid spListGuid = Guid.Empty;
            // 0 stands for "no item"; real item IDs are positive, which the > 0 test below relies
            // on.
            int spListItemId = 0;
            if (securableObject is SPList)
            {
                SPList spList = (SPList)securableObject;
                spWeb = spList.ParentWeb;
                spListGuid = spList.ID;
            }
            else if (securableObject is SPListItem)
            {
                SPListItem item = (SPListItem)securableObject;
                SPList list = item.ParentList;
                spWeb = list.ParentWeb;
                spListGuid = list.ID;
                spListItemId = item.ID;
            }
            else if (securableObject is SPWeb)
            {
                spWeb = (SPWeb)securableObject;
            }
            else
            {
                // Any other securable type is rejected before anything is opened; this exception
                // is outside the try below and reaches the caller.
                throw new ArgumentException();
            }


            // Either the token belongs to the current context's user, or the current context must
            // hold EnumeratePermissions on the object. Otherwise the call refuses to read another
            // user's permissions and throws.
            if (spWeb.CurrentUser.UserToken == token || securableObject.DoesUserHavePermissions(SPBasePermissions.EnumeratePermissions))
            {
                string siteUrl = spWeb.Site.Url;
                string spWebUrl = spWeb.ServerRelativeUrl;
                // Opening the site with the token makes every read below run as that user, so
                // EffectiveBasePermissions reflects their rights rather than the caller's.
                using (SPSite spSite = new SPSite(siteUrl, token))
                using (SPWeb userWeb = spSite.OpenWeb(spWebUrl))
                {
                    SPList userList = null;
                    // Same save-and-restore as in SCPropertiesGet. With the flag off, a denied
                    // read raises UnauthorizedAccessException, which the catch below turns into
                    // the empty mask.
                    bool catchDeniedFlag = SPSecurity.CatchAccessDeniedException;
                    SPSecurity.CatchAccessDeniedException = false;
                    try
                    {
                        ISecurableObject userSecurableObject = null;
                        // The object is located again by ID so that permissions come from objects
                        // opened with the token. An item is found by item ID inside the list, a
                        // list by its ID, and a web needs no lookup.
                        if (Guid.Empty != spListGuid)
                        {
                            userList = userWeb.Lists[spListGuid];

                            // is a list item
                            if (userList != null)
                            {
                                if (spListItemId > 0)
                                {
                                    userSecurableObject = userList.GetItemById(spListItemId);
                                }
                                else
                                {
                                    userSecurableObject = userList;
                                }
                            }
                        }
                        else
                        {
                            // is a web
                            userSecurableObject = userWeb;
                        }

                        // A list that is not found in the user's web leaves this null, which gives
                        // the empty mask.
                        if (userSecurableObject == null)
                        {
                            return retVal;
                        }
                        else
                        {
                            retVal = userSecurableObject.EffectiveBasePermissions;
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // Access denied while opening the list or item as the user counts as no
                        // permissions there; the finally block still restores the flag.
                        return retVal;
                    }
                    catch (ArgumentException)
                    {
                        return retVal;
                    }
                    finally
                    {
                        userWeb.Dispose();
                        spSite.Dispose();
                        SPSecurity.CatchAccessDeniedException = catchDeniedFlag;
                    }
                }
            }
            else
            {
                throw new UnauthorizedAccessException();
            }


            return retVal;
        }
        #endregion Security


        /// <summary>
        /// Copies one SPAlert into a SharePointAlert for the web service. AlertType becomes
        /// "custom", "list" or "item"; any other type is logged and left unset. AppliesTo is the
        /// list title plus, for item alerts, a backslash and the item name: list Tasks and item
        /// Plan give Tasks\Plan. Daily alerts fill FrequencyHour, Weekly alerts also fill the day
        /// of week, and Immediate alerts fill neither. An exception is logged and the object is
        /// returned with only the fields set before it.
        /// </summary>
        public static SharePointAlert AlertGet(SPAlert spAlert, SPWeb spWeb)
        {
            SharePointAlert sharepointAlert = new SharePointAlert();
            try
            {
                sharepointAlert.AlertId = spAlert.ID;
                sharepointAlert.AlertName = spAlert.Title;
                if (spAlert.AlertType == SPAlertType.Custom)
                {
                    sharepointAlert.AlertType = "custom";
                }
                else if (spAlert.AlertType == SPAlertType.List)
                {
                    sharepointAlert.AlertType = "list";
                }
                else if (spAlert.AlertType == SPAlertType.Item)
                {
                    sharepointAlert.AlertType = "item";
                }
                else
                {
                    LoggingWs.LogError("AlertGet: Error getting alert type: {0}", spAlert.AlertType.ToString());
                }
                sharepointAlert.SpWebUrl = spWeb.Url;
                SPList spList = spAlert.List;
                // a custom alert has no list
                string scope = (spList != null) ? spList.Title : string.Empty;
                string spItemName = GetItemNameSafe(spAlert);
                if (spItemName.Length > 0)
                {
                    scope += "\\" + spItemName;
                }
                sharepointAlert.AppliesTo = scope;
                sharepointAlert.EventType = spAlert.EventType.ToString();
                // filterindex is an optional alert property; it is copied as text only when
                // present, otherwise FilterIndex keeps its default.
                if (spAlert.Properties["filterindex"] != null)
                {
                    sharepointAlert.FilterIndex = spAlert.Properties["filterindex"].ToString();
                }
                sharepointAlert.Frequency = spAlert.AlertFrequency.ToString();
                if (spAlert.AlertFrequency == SPAlertFrequency.Daily)
                {
                    // ToShortTimeString formats with the current culture. AlertDateHourGet later
                    // parses this text with DateTime.Parse, which also uses the current culture.
                    sharepointAlert.FrequencyHour = spAlert.AlertTime.ToShortTimeString();
                }
                else if (spAlert.AlertFrequency == SPAlertFrequency.Weekly)
                {
                    sharepointAlert.FrequencyDayOfWeek = spAlert.AlertTime.DayOfWeek;
                    sharepointAlert.FrequencyHour = spAlert.AlertTime.ToShortTimeString();
                }
                // A missing user leaves Recipient at its default and is only logged.
                if (spAlert.User == null)
                {
                    LoggingWs.LogInfo("The user was null");
                }
                else
                {
                    sharepointAlert.Recipient = spAlert.User.LoginName;
                }
                sharepointAlert.Status = spAlert.Status.ToString();
                sharepointAlert.DynamicRecipient = spAlert.DynamicRecipient;
                sharepointAlert.Filter = spAlert.Filter;
                sharepointAlert.ListUrl = spAlert.List.DefaultViewUrl;
            }
            catch (Exception ex)
            {
                LoggingWs.LogError("Exception occurred AlertGet: {0}", ex.ToString());
            }
            return sharepointAlert;
        }

        /// <summary>
        /// For item alerts, returns the item's DisplayName, or its Title when DisplayName is empty.
        /// List and custom alerts, a missing item, or an exception while reading it all give an
        /// empty string, which AlertGet treats as having no item part.
        /// </summary>
        private static string GetItemNameSafe(SPAlert spAlert)
        {
            string retVal = string.Empty;
            try
            {
                if (spAlert.AlertType == SPAlertType.Item)
                {
                    SPListItem spItem = spAlert.Item;
                    if (spItem != null)
                    {
                        if (spItem.DisplayName != null && spItem.DisplayName.Length > 0)
                        {
                            retVal = spItem.DisplayName;
                        }
                        else if (spItem.Title != null && spItem.Title.Length > 0)
                        {
                            retVal = spItem.Title;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                LoggingWs.LogInfo("Exception occurred GetItemNameSafe: {0}", ex);
            }
            return retVal;
        }

        private static bool GetItemSafe(SPAlert alert, out SPListItem item)
        {
            bool retVal = false;
            item = null;
            try
            {
                if (alert.Item != null)
                {
                    item = alert.Item;
                    retVal = true;
                }
            }
            catch
            {
            }
            return retVal;
        }

        /// <summary>
        /// Collects alerts from the web at spWebSiteUrl and, when includeSubWebs is true, from its
        /// sub-webs depth-first, stopping once maxRows alerts are gathered. A web contributes
        /// alerts only when sLogin holds ManageAlerts there, but its sub-webs are searched either
        /// way. Unlike most methods here, errors are logged and rethrown, so one unreadable sub-web
        /// fails the whole call.
        /// </summary>
        public static List<SharePointAlert> AlertsGet(String spWebSiteUrl, bool includeSubWebs, int maxRows, String sLogin)
        {

            List<SharePointAlert> colAlerts = new List<SharePointAlert>();
            // A negative cap turns the limit off; 0 is kept as is and yields an empty result.
            if (maxRows < 0)
            {
                maxRows = Int32.MaxValue;
            }

            try
            {
                using (SPSite spSite = new SPSite(spWebSiteUrl))
                using (SPWeb web = spSite.OpenWeb())
                {
                    LoggingWs.LogInfo("About to enum alerts on site {0}", web.Url);
                    if (web.Alerts == null)
                    {
                        LoggingWs.LogInfo("The alerts member was null {0}", web.Url);
                    }
                    LoggingWs.LogInfo("The current user is {0}", sLogin);


                    // With a cap of 0 the count test fails and nothing is collected; this is how a
                    // recursive call made after the cap was reached comes back empty.
                    if (web.DoesUserHavePermissions(sLogin, SPBasePermissions.ManageAlerts) && colAlerts.Count < maxRows)
                    {
                        // Every alert of the web is taken, whoever it belongs to; the loop stops
                        // as soon as the cap is reached.
                        foreach (SPAlert spAlert in web.Alerts)
                        {
                            colAlerts.Add(AlertGet(spAlert, web));
                            LoggingWs.LogInfo("Adding alert {0}", spAlert.Title.ToString());
                            if (colAlerts.Count >= maxRows)
                            {
                                break;
                            }
                        }
                    }


                    if (includeSubWebs && web.Webs.Count > 0 && colAlerts.Count < maxRows)
                    {
                        // Sub-webs are visited from the last index to the first, so their alerts
                        // follow the parent's in reverse index order.
                        for (Int32 i = (web.Webs.Count - 1); i >= 0; i--)
                        {
                            // The remaining capacity is passed down, so a recursive call never
                            // returns more than still fits. Example: a cap of 10 with 7 already
                            // gathered gives a sub-web cap of 3. Once the list is full, later
                            // sub-webs get 0 and return nothing.
                            Int32 maxRowsNew = maxRows - colAlerts.Count; // decreasing max number of alerts to avoid unnecessary checking
                            // Each sub-web from the Webs collection is disposed after use; the
                            // recursive call opens its own site from the URL.
                            using (SPWeb subWeb = web.Webs[i])
                            {
                                List<SharePointAlert> colSubAlerts = AlertsGet(subWeb.Url, includeSubWebs, maxRowsNew, sLogin);
                                if (colSubAlerts.Count > 0 && colAlerts.Count < maxRows)
                                {
                                    foreach (SharePointAlert sharepointSubAlert in colSubAlerts)
                                    {
                                        colAlerts.Add(sharepointSubAlert);
                                        if (colAlerts.Count >= maxRows)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                LoggingWs.LogError("Exception occurred GetWebSiteAlerts: {0}", ex.ToString());
                // Rethrown after logging, so the caller sees the failure instead of a partial
                // list.
                throw ex;
            }
                return colAlerts;
        }

        /// <summary>
        /// Applies edits from a SharePointAlert to the stored alert found by AlertId in the web at
        /// SpWebUrl, then saves with Update(false), which sends no confirmation mail. The title is
        /// always overwritten; recipient, event type and schedule change only for recognised
        /// values. Errors are caught into the returned GenericResult with Success false rather than
        /// thrown.
        /// </summary>
        public static GenericResult AlertUpdate(SharePointAlert alert)
        {
            GenericResult result = new GenericResult();
            // The identity is only written to the log and trace; it plays no part in the update
            // itself.
            WindowsIdentity currIdentity = WindowsIdentity.GetCurrent();
            LoggingWs.LogIdentity("UpdateAlerts");

            Trace.WriteLine(string.Format("The current identity is {0}", currIdentity.Name));
            Trace.WriteLine(string.Format("Updating alert id {0}", alert.AlertId.ToString()));
            Trace.WriteLine(string.Format("Updating alert name {0}", alert.AlertName));
            try
            {
                using (SPSite spSite = new SPSite(alert.SpWebUrl))
                using (SPWeb spWeb = spSite.OpenWeb())
                {
                    SPAlert spAlert = spWeb.Alerts[alert.AlertId];

                    spAlert.Title = alert.AlertName;

                    // An empty Recipient keeps the current user, and so does a null result from
                    // SPUserGet. Recipient itself must not be null, because its Length is read
                    // directly.
                    if (alert.Recipient.Length > 0)
                    {
                        SPUser spUser = SPUserGet(alert.Recipient, alert.SpWebUrl);
                        if (spUser != null)
                        {
                            spAlert.User = SPUserGet(alert.Recipient, alert.SpWebUrl);
                        }
                    }

                    // The event type is changed only for list and custom alerts. Each case sets
                    // SPEventType, the "eventtypeindex" property and EventTypeBitmask together; an
                    // unrecognised string changes none of them.
                    if (spAlert.AlertType != SPAlertType.Item)
                    {
                        switch (alert.EventType)
                        {
                            case "Add":
                                spAlert.EventType = SPEventType.Add;
                                spAlert.Properties["eventtypeindex"] = "1";
                                spAlert.EventTypeBitmask = 1;
                                break;
                            case "All":
                                spAlert.EventType = SPEventType.All;
                                spAlert.Properties["eventtypeindex"] = "0";
                                spAlert.EventTypeBitmask = -1;
                                break;
                            case "Delete":
                                spAlert.EventType = SPEventType.Delete;
                                spAlert.Properties["eventtypeindex"] = "3";
                                spAlert.EventTypeBitmask = 4;
                                break;
                            case "Discussion":
                                spAlert.EventType = SPEventType.Discussion;
                                spAlert.Properties["eventtypeindex"] = "4";
                                spAlert.EventTypeBitmask = 4080;
                                break;
                            case "Modify":
                                spAlert.EventType = SPEventType.Modify;
                                spAlert.Properties["eventtypeindex"] = "2";
                                spAlert.EventTypeBitmask = 2;
                                break;

                        }
                    }
                    // Daily and Weekly recompute AlertTime from FrequencyHour (and, for Weekly,
                    // FrequencyDayOfWeek); Immediate only switches the frequency. Any other string
                    // leaves the schedule as it was.
                    switch (alert.Frequency)
                    {
                        case "Daily":
                            spAlert.AlertFrequency = SPAlertFrequency.Daily;
                            spAlert.AlertTime = AlertDateHourGet(alert.FrequencyHour);
                            break;
                        case "Immediate":
                            spAlert.AlertFrequency = SPAlertFrequency.Immediate;
                            break;
                        case "Weekly":
                            spAlert.AlertFrequency = SPAlertFrequency.Weekly;
                            spAlert.AlertTime = AlertDateDayGet((int)alert.FrequencyDayOfWeek, alert.FrequencyHour);
                            break;
                    }

                    spAlert.Update(false);
                    result.InfoMessage = "Alert updated.";
                }
            }
            catch (Exception ex)
            {
                result.ErrorMessage = string.Format("Error updating alert {0}, error: {1}", alert.AlertId.ToString(), ex.Message);
                result.ErrorFull = ex.ToString();
                result.Success = false;
                LoggingWs.LogError("Exception occurred AlertUpdate: {0}", ex.ToString());
            }
            return result;

        }
        /// <summary>
        /// Turns a time-of-day string into today's date at that time. It parses today's short date
        /// plus the text, measures the seconds from midnight today, wraps a negative offset by one
        /// day of 86400 seconds, and rebuilds the time from midnight. Example: "9:30 AM" gives
        /// 34200 seconds, which is today at 09:30; an offset of -3600 would give 82800 seconds,
        /// which is 23:00 today. Text that does not parse throws FormatException into AlertUpdate's
        /// catch.
        /// </summary>
        private static DateTime AlertDateHourGet(string hourToRunAlert)
        {
            // ToShortDateString and DateTime.Parse both use the current culture, so the date part
            // round-trips; the time text must also be in a form that culture accepts.
            DateTime alertDateTime = DateTime.Parse(DateTime.Now.ToShortDateString() + " " + hourToRunAlert);
            DateTime dtZero = DateTime.Today;
            // Difference counted in whole seconds; the week settings are required by DateDiff's
            // signature and play no part for a seconds interval.
            long lDiff = DateAndTime.DateDiff(DateInterval.Second, dtZero, alertDateTime, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1);
            if (lDiff < 0)
            {
                alertDateTime = dtZero.AddSeconds(86400 + lDiff);
            }
            else
            {
                alertDateTime = dtZero.AddSeconds(lDiff);
            }
            return alertDateTime;
        }

        /// <summary>
        /// Moves the time from AlertDateHourGet forward to the next day whose DayOfWeek number
        /// (Sunday = 0) equals dayOfWeekToRunAlert, with today counting as a match. Example: Monday
        /// (1) requested on a Thursday (4) gives a diff of -3, so 7 - 3 = 4 days are added.
        /// Thursday requested on a Thursday adds 0.
        /// </summary>
        private static DateTime AlertDateDayGet(int dayOfWeekToRunAlert, string hourToRunAlert)
        {
            DateTime alertDateTime = AlertDateHourGet(hourToRunAlert);
            int diff = dayOfWeekToRunAlert - (int)(alertDateTime.DayOfWeek);


            if (diff < 0)
            {
                alertDateTime = alertDateTime.AddDays(7 + diff);
            }
            else
            {
                alertDateTime = alertDateTime.AddDays(diff);
            }
            return alertDateTime;
        }

        /// <summary>
        /// Lists the web at spWebSiteUrl and, when includeSubWebs is true, its sub-webs depth-first
        /// as flat SharePointWebSite records, capped at maxRows (negative means no limit). A web is
        /// listed only when sLogin holds SharePointService.SP_MIN_PERMISSIONS_REQUIRED there, yet
        /// its sub-webs are still searched. The recursion and cap work as in AlertsGet: sub-webs in
        /// reverse index order, each given the remaining capacity, with errors logged and rethrown.
        /// </summary>
        public static List<SharePointWebSite> GetWebSite(String spWebSiteUrl, bool includeSubWebs, int maxRows, String sLogin)
        {
            List<SharePointWebSite> colWebSites = new List<SharePointWebSite>();
            if (maxRows < 0)
            {
                maxRows = Int32.MaxValue;
            }

            try
            {
                using (SPSite spSite = new SPSite(spWebSiteUrl))
                using (SPWeb web = spSite.OpenWeb())
                {
                    LoggingWs.LogInfo("About to enum website {0}", web.Url);
                    if (web.Alerts == null)
                    {
                        LoggingWs.LogInfo("The website member was null {0}", web.Url);
                    }
                    LoggingWs.LogInfo("The current user is {0}", sLogin);


                    // The parent record is added before any sub-web records, so each web precedes
                    // its descendants in the result.
                    if (web.DoesUserHavePermissions(sLogin, SharePointService.SP_MIN_PERMISSIONS_REQUIRED) && colWebSites.Count < maxRows)
                    {
                        SharePointWebSite ws = new SharePointWebSite();
                        ws.Title = web.Title;
                        ws.Url = web.Url;
                        ws.Id = web.ID.ToString();
                        ws.IsRootWeb = web.IsRootWeb;

                        // ParentUrl is empty for a web with no parent web, which marks the top of
                        // the hierarchy in the flat list.
                        if (web.ParentWeb == null)
                        {
                            ws.ParentUrl = string.Empty;
                        }
                        else
                        {
                            ws.ParentUrl = web.ParentWeb.Url;
                        }

                        colWebSites.Add(ws);

                    }


                    if (includeSubWebs && web.Webs.Count > 0 && colWebSites.Count < maxRows)
                    {
                        for (Int32 i = (web.Webs.Count - 1); i >= 0; i--)
                        {
                            // Same cap arithmetic as AlertsGet: a cap of 5 with 2 already listed
                            // gives the sub-web call a cap of 3.
                            Int32 maxRowsNew = maxRows - colWebSites.Count; // decreasing max number of web sites to avoid unnecessary checking
                            using (SPWeb subWeb = web.Webs[i])
                            {
                                List<SharePointWebSite> colSubWebSites = GetWebSite(subWeb.Url, includeSubWebs, maxRowsNew, sLogin);
                                if (colSubWebSites.Count > 0 && colWebSites.Count < maxRows)
                                {
                                    foreach (SharePointWebSite sharepointSubWebSite in colSubWebSites)
                                    {
                                        colWebSites.Add(sharepointSubWebSite);
                                        if (colWebSites.Count >= maxRows)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                LoggingWs.LogError("Exception occurred GetWebSite: {0}", ex.ToString());
                // Rethrown after logging, so the caller sees the failure instead of a partial
                // list.
                throw ex;
            }
            return colWebSites;
        }

    }
}
