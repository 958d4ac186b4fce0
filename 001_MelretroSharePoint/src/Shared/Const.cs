/*
 * Defines string keys for site collection and farm values, plus plain data classes that
 * XmlSerializer turns into XML: database lists, per-property errors, export job status, export
 * file chunks and property-update results. Each class keeps public read/write properties over
 * private fields. XmlRoot, XmlArray and XmlArrayItem attributes fix the element names. Read-only
 * properties such as ByteLength and ContainsErroredProperties are computed on each read and are
 * not written to the XML. String fields that default to string.Empty are written as empty
 * elements, while fields left null are omitted. No type here holds shared state or needs its
 * members called in any order.
 */
using System;
using System.Collections.Generic;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using System.Xml.Serialization;

namespace Melretro.SharePoint.Shared
{
    /// <summary>
    /// Keys are plain strings, several with dotted segments such as Usage.Bandwidth or
    /// Audit.CheckIn. Because they are const, each value is compiled into every assembly that reads
    /// it, so changing one means rebuilding those assemblies too.
    /// </summary>
    public class Const
    {
        public const string SiteCollectionID = "ID";
        public const string SiteCollectionUrl = "Url";
        public const string SiteCollectionPrimaryAdministrator = "SiteCollectionAdministratorPrimary";
        public const string SiteCollectionSecondaryAdministrator = "SiteCollectionAdministratorSecondary";
        public const string SiteCollectionOtherAdministrators = "SiteCollectionAdministratorOthers";
        public const string SiteCollectionSearchServiceName = "SearchService.Name";
        public const string SiteCollectionAllowRSSFeeds = "AllowRSSFeeds";
        public const string SiteCollectionCertificationDate = "CertificationDate";
        public const string SiteCollectionLockIssue = "LockIssue";
        public const string SiteCollectionOwner = "Owner";
        public const string SiteCollectionSecondaryContact = "SecondaryContact";
        public const string SiteCollectionSubWebCount = "SubWebCount";
        public const string SiteCollectionPort = "Port";
        public const string SiteCollectionPortalMember = "PortalMember";
        public const string SiteCollectionPortalName = "PortalName";
        public const string SiteCollectionPortalSubscriptionUrl = "PortalSubscriptionUrl";
        public const string SiteCollectionPortalUrl = "PortalUrl";
        public const string SiteCollectionProtocol = "Protocol";
        public const string SiteCollectionRecycleBinAdminItemCount = "RecycleBin.Admin.Count";
        public const string SiteCollectionRecycleBinEndUserItemCount = "RecycleBin.EndUser.Count";
        public const string SiteCollectionRootWebTitle = "RootWeb.Name";
        public const string SiteCollectionSystemAccount = "SystemAccount.LoginName";
        public const string SiteCollectionUsageBandwidth = "Usage.Bandwidth";
        public const string SiteCollectionUsageDiscussionStorage = "Usage.DiscussionStorage";
        public const string SiteCollectionUsageHits = "Usage.Hits";
        public const string SiteCollectionUsageEnabled = "Usage.Enabled";
        public const string SiteCollectionUsageStorage = "Usage.Storage";
        public const string SiteCollectionUsageVisits = "Usage.Visits";
        public const string SiteCollectionAllowUnsafeUpdates = "AllowUnsafeUpdates";
        public const string SiteCollectionAuditFlags = "Audit.AuditFlags";
        public const string SiteCollectionUseAuditFlagCache = "Audit.UseAuditFlagCache";
        public const string SiteCollectionAuditCheckIn = "Audit.CheckIn";
        public const string SiteCollectionAuditCheckOut = "Audit.CheckOut";
        public const string SiteCollectionAuditChildDelete = "Audit.ChildDelete";
        public const string SiteCollectionAuditCopy = "Audit.Copy";
        public const string SiteCollectionAuditDelete = "Audit.Delete";
        public const string SiteCollectionAuditMove = "Audit.Move";
        public const string SiteCollectionAuditProfileChange = "Audit.ProfileChange";
        public const string SiteCollectionAuditSchemaChange = "Audit.SchemaChange";
        public const string SiteCollectionAuditSearch = "Audit.Search";
        public const string SiteCollectionAuditSecurityChange = "Audit.SecurityChange";
        public const string SiteCollectionAuditUndelete = "Audit.Undelete";
        public const string SiteCollectionAuditUpdate = "Audit.Update";
        public const string SiteCollectionAuditView = "Audit.View";
        public const string SiteCollectionAuditWorkflow = "Audit.Workflow";
        public const string SiteCollectionContentDatabaseName = "ContentDatabase.Name";
        public const string SiteCollectionContentDatabaseNeedsUpgrade = "ContentDatabase.NeedsUpgrade";
        public const string SiteCollectionQuotaInviteUserMax = "Quota.InvitedUserMaximumLevel";
        public const string SiteCollectionQuotaTemplate = "Quota.Template";
        public const string SiteCollectionQuotaStorageMaxLevel = "Quota.StorageMaximumLevel";
        public const string SiteCollectionQuotaStorageWarningLevel = "Quota.StorageWarningLevel";
        public const string SiteCollectionReadLocked = "ReadLocked";
        public const string SiteCollectionReadOnly = "ReadOnly";
        public const string SiteCollectionRootWebDescription = "RootWeb.Description";
        public const string SiteCollectionSyndicationEnabled = "SyndicationEnabled";
        public const string SiteCollectionWebApplicationName = "WebApplication.Name";
        public const string SiteCollectionWebApplicationRecycleBinEnabled = "WebApplication.RecycleBinEnabled";
        public const string SiteCollectionWebApplicationSyndicationEnabled = "WebApplication.WebService.SyndicationEnabled";
        public const string SiteCollectionWriteLocked = "WriteLocked";

        public const string SiteCollectionSPUrlZone = "SPUrlZone";

        /// <summary>
        /// Farm-level keys carry a Farm. prefix, unlike the site collection keys above, which have
        /// no shared prefix.
        /// </summary>
        public const string FarmTotalSiteCollectionCount = "Farm.TotalScCount";
        public const string FarmVisibleSiteCollectionCount = "Farm.VisibleScCount";
    }

    /// <summary>
    /// One database entry; Name is its only member, so each serialized item holds just a Name child
    /// element.
    /// </summary>
    [Serializable,
        XmlRoot(ElementName = "SharePointDatabase", IsNullable = false)]
    public class SharePointDatabase
    {
        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
    }

    /// <summary>
    /// Inherits from GenericResult, so XmlSerializer also writes any public read/write members
    /// declared there alongside this list.
    /// </summary>
    [Serializable,
    XmlRoot(ElementName = "SharePointDatabaseCollection", IsNullable = false)]
    public class SharePointDatabaseCollection : GenericResult
    {
        private List<SharePointDatabase> _SharePointDatabases;

        /// <summary>
        /// The array wrapper and each item share the name SharePointDatabase, so one entry named X
        /// serializes as SharePointDatabase/SharePointDatabase/Name = X, nested under the root
        /// element of the same name.
        /// </summary>
        [System.Xml.Serialization.XmlArray("SharePointDatabase"),
        System.Xml.Serialization.XmlArrayItem("SharePointDatabase")]
        public List<SharePointDatabase> SharePointDatabases
        {
            get { return _SharePointDatabases; }
            set { _SharePointDatabases = value; }
        }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create the object when
        /// reading XML. It leaves the list null, and a null list produces no array element on
        /// output.
        /// </summary>
        public SharePointDatabaseCollection()
        {
        }

        /// <summary>
        /// Keeps the caller's list reference rather than a copy, so later additions to that list
        /// show up in this result.
        /// </summary>
        public SharePointDatabaseCollection(List<SharePointDatabase> sharePointDatabases)
        {
            _SharePointDatabases = sharePointDatabases;
        }
    }

    [Serializable,
    XmlRoot(ElementName = "ErroredProperty", IsNullable = false)]
    public class ErroredProperty
    {
        /// <summary>
        /// All four fields start as string.Empty rather than null, so an unset value is still
        /// written as an empty element instead of being dropped from the XML.
        /// </summary>
        private string _KeyName = string.Empty;
        private string _ExceptionMessage = string.Empty;
        private string _ExceptionFull = string.Empty;
        private string _ParentName = string.Empty;

        public string KeyName
        {
            get { return _KeyName; }
            set { _KeyName = value; }
        }

        public string ExceptionMessage
        {
            get { return _ExceptionMessage; }
            set { _ExceptionMessage = value; }
        }

        public string ExceptionFull
        {
            get { return _ExceptionFull; }
            set { _ExceptionFull = value; }
        }

        public string ParentName
        {
            get { return _ParentName; }
            set { _ParentName = value; }
        }
    }

    [XmlRoot(ElementName = "ExportDataFile", IsNullable = false)]
    public class ExportDataFile
    {
        private string _FileName;

        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }
    }

    /// <summary>
    /// The root element is DataFileCollection rather than the class name. The list inside is
    /// written as a DataFiles element with one DataFile item per entry.
    /// </summary>
    [XmlRoot(ElementName = "DataFileCollection", IsNullable = false)]
    public class ExportDataFileCollection
    {
        private List<ExportDataFile> _ExportDataFiles;

        /// <summary>
        /// Leaves the list null; the serializer fills it when reading XML, and callers otherwise
        /// have to set ExportDataFiles before enumerating.
        /// </summary>
        public ExportDataFileCollection()
        {
        }

        public ExportDataFileCollection(List<ExportDataFile> exportDataFiles)
        {
            _ExportDataFiles = exportDataFiles;
        }

        [System.Xml.Serialization.XmlArray("DataFiles"),
        System.Xml.Serialization.XmlArrayItem("DataFile")]
        public List<ExportDataFile> ExportDataFiles
        {
            get { return _ExportDataFiles; }
            set { _ExportDataFiles = value; }
        }

        /// <summary>
        /// A public GetEnumerator lets foreach iterate an instance directly even though the class
        /// does not implement IEnumerable. It hands out the inner list's enumerator, so with no
        /// list set this throws NullReferenceException.
        /// </summary>
        public IEnumerator<ExportDataFile> GetEnumerator()
        {
            return _ExportDataFiles.GetEnumerator();
        }
    }

    [XmlRoot(ElementName = "ExportDeleteCmpFilesResults", IsNullable = false)]
    public class ExportDeleteCmpFilesResults
    {
        /// <summary>
        /// Both fields start null, so an unset code or message is left out of the XML entirely.
        /// </summary>
        private string _ErrorCode;
        private string _ErrorMessage;

        public string ErrorCode
        {
            get { return _ErrorCode; }
            set { _ErrorCode = value; }
        }

        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }
    }

    [XmlRoot(ElementName = "ExportWebCmpFile", IsNullable = false)]
    public class ExportWebCmpFile
    {
        /// <summary>
        /// Only the error text starts as string.Empty; BytesBase64 starts null and is omitted from
        /// the XML until it is set.
        /// </summary>
        private string _ErrorMessage = string.Empty;
        /// <summary>
        /// ByteStart and ByteEnd are treated as inclusive bounds by ByteLength below.
        /// </summary>
        private int _ByteStart;
        private int _ByteEnd;
        private string _BytesBase64;

        public int ByteStart
        {
            get { return _ByteStart; }
            set { _ByteStart = value; }
        }

        public int ByteEnd
        {
            get { return _ByteEnd; }
            set { _ByteEnd = value; }
        }

        /// <summary>
        /// Counts both ends: ByteStart 0 and ByteEnd 1023 give 1024, and equal bounds give 1.
        /// Having no setter, it is not serialized and is recomputed from the two bounds on each
        /// read.
        /// </summary>
        public int ByteLength
        {
            get { return _ByteEnd - _ByteStart + 1; }
        }
        public string BytesBase64
        {
            get { return _BytesBase64; }
            set { _BytesBase64 = value; }
        }

        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }
    }

    [XmlRoot(ElementName = "ExportWebResult", IsNullable = false)]
    public class ExportWebResult
    {
        /// <summary>
        /// All three fields start null, so a result that sets only Status serializes without
        /// JobName or ErrorMessage elements.
        /// </summary>
        private string _Status;
        private string _JobName;
        private string _ErrorMessage;

        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        public string JobName
        {
            get { return _JobName; }
            set { _JobName = value; }
        }

        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }
    }

    [XmlRoot(ElementName = "ExportWebStatus", IsNullable = false)]
    public class ExportWebStatus
    {
        /// <summary>
        /// A new status object reports Running until Status is overwritten, including after
        /// deserializing XML that has no Status element.
        /// </summary>
        private string _Status = "Running";
        private ExportDataFileCollection _ExportDataFiles;

        public string Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        /// <summary>
        /// As a property, the collection is written under the element name ExportDataFiles with its
        /// DataFiles/DataFile layout inside. Its own DataFileCollection root name applies only when
        /// it is serialized on its own.
        /// </summary>
        public ExportDataFileCollection ExportDataFiles
        {
            get { return _ExportDataFiles; }
            set { _ExportDataFiles = value; }
        }
    }

    /// <summary>
    /// XmlInclude registers List&lt;ErroredProperty&gt; with the serializer for this type,
    /// alongside the root element name.
    /// </summary>
    [XmlRoot(ElementName = "PropertiesUpdateResult", IsNullable = false),
    XmlInclude(typeof(List<ErroredProperty>))]
    public class PropertiesUpdateResult
    {
        private string _ErrorCode = string.Empty;
        private string _ErrorMessage = string.Empty;
        private string _ErrorFull = string.Empty;
        /// <summary>
        /// Success starts true and is independent of the errored list: adding entries to
        /// ErroredPropertyCollection leaves it true, so callers must set both.
        /// </summary>
        private bool _Success = true;
        /// <summary>
        /// The list starts empty rather than null so ContainsErroredProperties can read Count at
        /// once. Assigning null through the setter makes that getter throw NullReferenceException.
        /// </summary>
        private List<ErroredProperty> _ErroredPropertyCollection = new List<ErroredProperty>();

        public string ErrorCode
        {
            get { return _ErrorCode; }
            set { _ErrorCode = value; }
        }

        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }

        public string ErrorFull
        {
            get { return _ErrorFull; }
            set { _ErrorFull = value; }
        }

        public bool Success
        {
            get { return _Success; }
            set { _Success = value; }
        }

        public List<ErroredProperty> ErroredPropertyCollection
        {
            get { return _ErroredPropertyCollection; }
            set { _ErroredPropertyCollection = value; }
        }

        /// <summary>
        /// Read-only, so it is not written to the XML. It becomes true as soon as one entry exists,
        /// whatever Success holds.
        /// </summary>
        public bool ContainsErroredProperties
        {
            get
            {
                if (ErroredPropertyCollection.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
