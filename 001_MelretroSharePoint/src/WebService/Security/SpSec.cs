/*
 * Defines the types that carry SharePoint security data as XML. Each plural class derives from
 * GenericResult, so it carries the Success flag and the error and info strings alongside a List of
 * entries. Each singular class holds one group, role definition, policy role, policy, role
 * assignment or group member. The XmlRoot, XmlArray and XmlArrayItem attributes set the element
 * names, so renaming a property or an attribute argument changes the XML shape that consumers
 * parse. Each container exposes a public GetEnumerator over its list, and apart from
 * RoleAssignmentTypeToString and SpSecRoleDefinition.ToString, which turn values into display
 * text, every member only stores a value.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Collections.Generic;
using Melretro.SharePoint.Shared;

namespace Melretro.SharePoint.WebService.Security
{
    /// <summary>
    /// Wraps a list of SpSecGroup together with the GenericResult status fields. When serialized as
    /// the root, the outer element is SpSecGroups, the XmlArray attribute wraps the list in an
    /// inner SpSecGroups element, and each entry is written as SpSecGroup.
    /// </summary>
    [Serializable()]
    [XmlRoot(ElementName = "SpSecGroups", IsNullable = false)]
    public class SpSecGroups : GenericResult
    {
        /// <summary>
        /// Starts as an empty list, so a fresh result enumerates to nothing. The setter can replace
        /// it, and if it is given null, GetEnumerator throws NullReferenceException.
        /// </summary>
        private List<SpSecGroup> m_Groups = new List<SpSecGroup>();

        [XmlArray("SpSecGroups")]
        [XmlArrayItem("SpSecGroup")]
        public List<SpSecGroup> Groups
        {
            get { return m_Groups; }
            set { m_Groups = value; }
        }

        /// <summary>
        /// A public GetEnumerator is enough for C# foreach to iterate this container without
        /// implementing IEnumerable. It hands out the live list's enumerator, so adding or removing
        /// groups inside that loop makes List throw InvalidOperationException.
        /// </summary>
        public IEnumerator<SpSecGroup> GetEnumerator()
        {
            return m_Groups.GetEnumerator();
        }
    }
    

    /// <summary>
    /// Describes one group a principal belongs to. Inside SpSecGroups the element name comes from
    /// XmlArrayItem, so this XmlRoot applies only when a group is serialized on its own.
    /// </summary>
    [Serializable()]
    [XmlRoot(ElementName = "SpSecGroup", IsNullable = false)]
    public class SpSecGroup
    {
        private String m_LoginName = String.Empty;
        private List<String> m_ParentGroups = new List<string>();
        private bool m_DirectMember = false;
        private bool m_IsSpGroup = false;
        /// <summary>
        /// IsMember starts true while DirectMember and IsSpGroup start false. A group built without
        /// setting any flag therefore reads as a membership that is neither direct nor a SharePoint
        /// group.
        /// </summary>
        private bool m_IsMember = true;

        public String LoginName
        {
            get { return m_LoginName; }
            set { m_LoginName = value; }
        }

        [XmlArray("SpSecParentGroups")]
        [XmlArrayItem("SpSecParentGroup")]
        public List<String> ParentGroups
        {
            get { return m_ParentGroups; }
            set { m_ParentGroups = value; }
        }

        public bool DirectMember
        {
            get { return m_DirectMember; }
            set { m_DirectMember = value; }
        }

        public bool IsSpGroup
        {
            get { return m_IsSpGroup; }
            set { m_IsSpGroup = value; }
        }

        public bool IsMember
        {
            get { return m_IsMember; }
            set { m_IsMember = value; }
        }
    }

    [Serializable]
    [XmlRoot(ElementName = "SpSecRoleDefinitions", IsNullable = false)]
    public class SpSecRoleDefinitions : GenericResult
    {
        /// <summary>
        /// Has no initializer, so it is false until set. When deserializing XML that lacks a Unique
        /// element, XmlSerializer leaves it false as well.
        /// </summary>
        private bool m_Unique;

        private List<SpSecRoleDefinition> m_RoleDefs = new List<SpSecRoleDefinition>();

        [XmlArray("SpSecRoleDefinitions")]
        [XmlArrayItem("SpSecRoleDefinition")]
        public List<SpSecRoleDefinition> RoleDefinitions
        {
            get { return m_RoleDefs; }
            set { m_RoleDefs = value; }
        }

        public IEnumerator<SpSecRoleDefinition> GetEnumerator()
        {
            return m_RoleDefs.GetEnumerator();
        }

        public bool Unique
        {
            get { return m_Unique; }
            set { m_Unique = value; }
        }
    }

    [Serializable]
    [XmlRoot(ElementName = "SpSecRoleDefinition", IsNullable = false)]
    public class SpSecRoleDefinition
    {
        /// <summary>
        /// Each role definition creates its own SpSecBasePermissions, so BasePermissions is
        /// non-null unless a caller assigns null.
        /// </summary>
        private SpSecBasePermissions m_BasePermissions = new SpSecBasePermissions();
        private String m_Name = String.Empty;
        private String m_Id = String.Empty;
        private String m_RoleType = String.Empty;
        private String m_Description = String.Empty;

        public SpSecBasePermissions BasePermissions
        {
            get { return m_BasePermissions; }
            set { m_BasePermissions = value; }
        }

        public String Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public String Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public String RoleType
        {
            get { return m_RoleType; }
            set { m_RoleType = value; }
        }

        public String Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        /// <summary>
        /// Returns Name, so a role definition shown in a list control or concatenated into text
        /// appears by its name. With no name set this yields the empty string rather than null,
        /// unless Name was set to null.
        /// </summary>
        public override String ToString()
        {
            return m_Name;
        }
    }


    /// <summary>
    /// Container for policy roles; it follows the same list-plus-GenericResult pattern and element
    /// naming as SpSecGroups.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "SpSecPolicyRoles", IsNullable = false)]
    public class SpSecPolicyRoles : GenericResult
    {
        private List<SpSecPolicyRole> m_PolicyRoles = new List<SpSecPolicyRole>();

        [XmlArray("SpSecPolicyRoles")]
        [XmlArrayItem("SpSecPolicyRole")]
        public List<SpSecPolicyRole> PolicyRoles
        {
            get { return m_PolicyRoles; }
            set { m_PolicyRoles = value; }
        }

        public IEnumerator<SpSecPolicyRole> GetEnumerator()
        {
            return m_PolicyRoles.GetEnumerator();
        }
    }

    [Serializable]
    [XmlRoot(ElementName = "SpSecPolicyRole", IsNullable = false)]
    public class SpSecPolicyRole
    {
        /// <summary>
        /// DenyMask and GrantMask are created as separate instances for each object. Changing one
        /// mask therefore leaves the other, and those of other policy roles, untouched unless a
        /// caller assigns a shared instance.
        /// </summary>
        private SpSecBasePermissions m_DenyMask = new SpSecBasePermissions();
        private SpSecBasePermissions m_GrantMask = new SpSecBasePermissions();
        private String m_Name = String.Empty;
        private String m_RoleType = String.Empty;
        private String m_Description = String.Empty;
        private String m_Id = String.Empty;
        private Boolean m_IsSiteAdmin = false;
        private Boolean m_IsSiteAuditor = false;

        public SpSecBasePermissions DenyMask
        {
            get { return m_DenyMask; }
            set { m_DenyMask = value; }
        }

        public SpSecBasePermissions GrantMask
        {
            get { return m_GrantMask; }
            set { m_GrantMask = value; }
        }

        public String Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public String RoleType
        {
            get { return m_RoleType; }
            set { m_RoleType = value; }
        }
        
        public String Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public String Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public Boolean IsSiteAdmin
        {
            get { return m_IsSiteAdmin; }
            set { m_IsSiteAdmin = value; }
        }

        public Boolean IsSiteAuditor
        {
            get { return m_IsSiteAuditor; }
            set { m_IsSiteAuditor = value; }
        }
    }

    /// <summary>
    /// Container for policies, using the same list-plus-status pattern, with each entry written as
    /// an SpSecPolicy element.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "SpSecPolicies", IsNullable = false)]
    public class SpSecPolicies : GenericResult
    {
        private List<SpSecPolicy> m_Policies = new List<SpSecPolicy>();

        [XmlArray("SpSecPolicies")]
        [XmlArrayItem("SpSecPolicy")]
        public List<SpSecPolicy> Policies
        {
            get { return m_Policies; }
            set { m_Policies = value; }
        }

        public IEnumerator<SpSecPolicy> GetEnumerator()
        {
            return m_Policies.GetEnumerator();
        }
    }

    [Serializable]
    [XmlRoot(ElementName = "SpSecPolicy", IsNullable = false)]
    public class SpSecPolicy
    {
        private String m_DisplayName = String.Empty;
        private String m_UserName = String.Empty;
        private Boolean m_IsSystemUser = false;
        private Boolean m_IsWebAppPolicy = false;
        /// <summary>
        /// Has no initializer, so Zone holds the default value of SpSecUrlZone until it is
        /// assigned.
        /// </summary>
        private SpSecUrlZone m_SPUrlZone;
        private List<String> m_PolicyRoleBindings = new List<string>();
        private Boolean m_AppliesToUser = false;

        public String DisplayName
        {
            get { return m_DisplayName; }
            set { m_DisplayName = value; }
        }

        public String UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }

        public Boolean IsSystemUser
        {
            get { return m_IsSystemUser; }
            set { m_IsSystemUser = value; }
        }

        public Boolean IsWebAppPolicy
        {
            get { return m_IsWebAppPolicy; }
            set { m_IsWebAppPolicy = value; }
        }

        public SpSecUrlZone Zone
        {
            get { return m_SPUrlZone; }
            set { m_SPUrlZone = value; }
        }

        public List<string> PolicyRoleBindings
        {
            get { return m_PolicyRoleBindings; }
            set { m_PolicyRoleBindings = value; }
        }

        public Boolean AppliesToUser
        {
            get { return m_AppliesToUser; }
            set { m_AppliesToUser = value; }
        }
    }

    /// <summary>
    /// Holds administrator names as plain strings, each written as an SpSecSiteAdministrator
    /// element inside an SpSecSiteAdministrators wrapper.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "SpSecSiteAdministrators", IsNullable = false)]
    public class SpSecSiteAdministrators : GenericResult
    {
        private List<String> m_SiteCollAdmins = new List<string>();

        [XmlArray("SpSecSiteAdministrators")]
        [XmlArrayItem("SpSecSiteAdministrator")]
        public List<String> SiteCollAdmins
        {
            get { return m_SiteCollAdmins; }
            set { m_SiteCollAdmins = value; }
        }

        public IEnumerator<String> GetEnumerator()
        {
            return m_SiteCollAdmins.GetEnumerator();
        }
    }

    /// <summary>
    /// Describes the security of one scope: its role assignments, whether they are inherited, its
    /// identifying and location strings, the read and write security values with their blocked
    /// flags, and the calculated effective permissions.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "SpSecRoleAssignments", IsNullable = false)]
    public class SpSecRoleAssignments : GenericResult
    {
        private List<SpSecRoleAssignment> m_RoleAssignments = new List<SpSecRoleAssignment>();
        private bool m_Inherited;

        private String m_Id = String.Empty;
        private String m_Title = String.Empty;
        private String m_ListItemId = String.Empty;
        /// <summary>
        /// Starts at -1 rather than the int default of 0, so a reader can tell a base type that was
        /// never set apart from one that was assigned 0.
        /// </summary>
        private int m_BaseType = -1;
        private String m_ParentWebSpGuid = String.Empty;
        private String m_RootFolderUrl = String.Empty;
        private bool m_IsFolder;
        private String m_Url = String.Empty;
        private String m_Creator = String.Empty;
        private String m_FolderPath = String.Empty;
        /// <summary>
        /// ReadSecurity and WriteSecurity have no initializer and stay 0 until assigned.
        /// </summary>
        private int m_ReadSecurity;
        private int m_WriteSecurity;
        private bool m_ReadSecurityWasBlocked;
        private bool m_WriteSecurityWasBlocked;
        private bool m_WriteSecurityAllUsersWasBlocked;
        private String m_ParentURL = String.Empty;
        private String m_ParentListId = String.Empty;

        /// <summary>
        /// Created at construction, so the effective-permissions object exists before any
        /// calculation fills it in.
        /// </summary>
        private SpSecBasePermissions m_CalculatedEffectiveBasePermissions = new SpSecBasePermissions();

        /// <summary>
        /// The wrapper and its items are both named SpSecRoleAssignment, so the list serializes as
        /// SpSecRoleAssignment elements nested inside an SpSecRoleAssignment element. Clients
        /// parsing this XML rely on that shape.
        /// </summary>
        [XmlArray("SpSecRoleAssignment")]
        [XmlArrayItem("SpSecRoleAssignment")]
        public List<SpSecRoleAssignment> RoleAssignments
        {
            get { return m_RoleAssignments; }
            set { m_RoleAssignments = value; }
        }

        public IEnumerator<SpSecRoleAssignment> GetEnumerator()
        {
            return m_RoleAssignments.GetEnumerator();
        }

        public bool Inherited
        {
            get { return m_Inherited; }
            set { m_Inherited = value; }
        }

        public String Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public String Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        public String ListItemId
        {
            get { return m_ListItemId; }
            set { m_ListItemId = value; }
        }

        public int BaseType
        {
            get { return m_BaseType; }
            set { m_BaseType = value; }
        }

        public String ParentWebSpGuid
        {
            get { return m_ParentWebSpGuid; }
            set { m_ParentWebSpGuid = value; }
        }

        public String RootFolderUrl
        {
            get { return m_RootFolderUrl; }
            set { m_RootFolderUrl = value; }
        }

        public bool IsFolder
        {
            get { return m_IsFolder; }
            set { m_IsFolder = value; }
        }

        public String Url
        {
            get { return m_Url; }
            set { m_Url = value; }
        }

        public String Creator
        {
            get { return m_Creator; }
            set { m_Creator = value; }
        }

        public String FolderPath
        {
            get { return m_FolderPath; }
            set { m_FolderPath = value; }
        }

        public int ReadSecurity
        {
            get { return m_ReadSecurity; }
            set { m_ReadSecurity = value; }
        }

        public int WriteSecurity
        {
            get { return m_WriteSecurity; }
            set { m_WriteSecurity = value; }
        }

        public bool ReadSecurityWasBlocked
        {
            get { return m_ReadSecurityWasBlocked; }
            set { m_ReadSecurityWasBlocked = value; }
        }

        public bool WriteSecurityWasBlocked
        {
            get { return m_WriteSecurityWasBlocked; }
            set { m_WriteSecurityWasBlocked = value; }
        }

        public bool WriteSecurityAllUsersWasBlocked
        {
            get { return m_WriteSecurityAllUsersWasBlocked; }
            set { m_WriteSecurityAllUsersWasBlocked = value; }
        }

        public String ParentURL
        {
            get { return m_ParentURL; }
            set { m_ParentURL = value; }
        }

        public String ParentListId
        {
            get { return m_ParentListId; }
            set { m_ParentListId = value; }
        }
        
        /// <summary>
        /// Indicates the effective base permissions for the specified security scope.
        /// </summary>
        public SpSecBasePermissions CalculatedEffectiveBasePermissions
        {
            get { return m_CalculatedEffectiveBasePermissions; }
            set { m_CalculatedEffectiveBasePermissions = value; }
        }
    }

    /// <summary>
    /// One principal's assignment: the member, its common name, and the bound role definitions. The
    /// bindings are kept both as a list and as RoleDefBindingsString, which is stored separately
    /// and never built from the list here.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "SpSecRoleAssignment", IsNullable = false)]
    public class SpSecRoleAssignment
    {
        private String m_Member = String.Empty;
        private String m_PrincipalCommonName = String.Empty;
        private List<String> m_RoleDefBindings = new List<string>();
        private String m_RoleDefBindingsString = String.Empty;
        /// <summary>
        /// Defaults to User, whereas SpSecGroupMember.MemberType defaults to Unknown. An assignment
        /// whose type is never set therefore prints as Windows user through
        /// RoleAssignmentTypeToString.
        /// </summary>
        private RoleAssignmentType m_RoleAssignmentType = RoleAssignmentType.User;
        private Boolean m_AppliesToUser = false;
        /// <summary>
        /// TotalPermissions has no initializer, so it holds EmptyMask until set.
        /// </summary>
        private SpBasePermissionsCopied m_TotalPermissions;

        public String Member
        {
            get { return m_Member; }
            set { m_Member = value; }
        }

        public String PrincipalCommonName
        {
            get { return m_PrincipalCommonName; }
            set { m_PrincipalCommonName = value; }
        }

        public List<string> RoleDefBindings
        {
            get { return m_RoleDefBindings; }
            set { m_RoleDefBindings = value; }
        }

        public String RoleDefBindingsString
        {
            get { return m_RoleDefBindingsString; }
            set { m_RoleDefBindingsString = value; }
        }

        public RoleAssignmentType Type
        {
            get { return m_RoleAssignmentType; }
            set { m_RoleAssignmentType = value; }
        }

        public Boolean AppliesToUser
        {
            get { return m_AppliesToUser; }
            set { m_AppliesToUser = value; }
        }

        public SpBasePermissionsCopied TotalPermissions
        {
            get { return m_TotalPermissions; }
            set { m_TotalPermissions = value; }
        }

        /// <summary>
        /// Helper function to convert the enum to a string.
        /// </summary>
        /// <param name="rat"></param>
        /// <returns></returns>
        public static String RoleAssignmentTypeToString(RoleAssignmentType rat)
        {
            // Starts from the fallback text. Any value not matched below, including
            // RoleAssignmentType.Unknown, returns unknown.
            string sTemp = "unknown";

            switch (rat)
            {
                case RoleAssignmentType.WindowsGroup:
                    sTemp = "Windows group";
                    break;
                // User maps to user text, so RoleAssignmentTypeToString(RoleAssignmentType.User)
                // returns Windows user.
                case RoleAssignmentType.User:
                    sTemp = "Windows user";
                    break;
                case RoleAssignmentType.SharePointGroup:
                    sTemp = "SharePoint group";
                    break;
                // WindowsGroupNA gets the Windows group label with (N/A) appended, which keeps it
                // distinct from a plain WindowsGroup in displayed text.
                case RoleAssignmentType.WindowsGroupNA:
                    sTemp = "Windows group (N/A)";
                    break;
                default:
                    break;
            }

            return sTemp;
        }
    }


    /// <summary>
    /// Splits a list's security into ListRoleAssignments for the list itself and
    /// ListItemRoleAssignments, which holds one SpSecRoleAssignments per item.
    /// </summary>
    [Serializable()]
    [XmlRoot(ElementName = "SpSecListRoleAssignments", IsNullable = false)]
    public class SpSecListRoleAssignments : GenericResult
    {
        private List<SpSecRoleAssignments> m_ListItemRoleAssignments = new List<SpSecRoleAssignments>();
        private SpSecRoleAssignments m_ListRoleAssignments = new SpSecRoleAssignments();

        [XmlArray("SpSecRoleAssignmentsListItems")]
        [XmlArrayItem("SpSecRoleAssignments")]
        public List<SpSecRoleAssignments> ListItemRoleAssignments
        {
            get { return m_ListItemRoleAssignments; }
            set { m_ListItemRoleAssignments = value; }
        }

        /// <summary>
        /// Enumerates only the item-level entries. The list-level ListRoleAssignments is not
        /// yielded, so a caller using foreach over this object must read it separately.
        /// </summary>
        public IEnumerator<SpSecRoleAssignments> GetEnumerator()
        {
            return m_ListItemRoleAssignments.GetEnumerator();
        }

        public SpSecRoleAssignments ListRoleAssignments
        {
            get { return m_ListRoleAssignments; }
            set { m_ListRoleAssignments = value; }
        }
    }

    [Serializable()]
    [XmlRoot(ElementName = "SpSecListDomainGroups", IsNullable = false)]
    public class SpSecListDomainGroups : GenericResult
    {
        private List<String> m_ListGroups = new List<String>();

        /// <summary>
        /// The outer element is SpSecDomainGroup and each name is written as an SpSecDomainGroups
        /// element. These names are what consumers of the XML see, so changing them alters the
        /// format.
        /// </summary>
        [XmlArray("SpSecDomainGroup")]
        [XmlArrayItem("SpSecDomainGroups")]
        public List<string> DomainGroups
        {
            get { return m_ListGroups; }
            set { m_ListGroups = value; }
        }

        public IEnumerator<String> GetEnumerator()
        {
             return m_ListGroups.GetEnumerator();
        }
    }
    
    /// <summary>
    /// Container for the members of a group, with each entry written as an SpSecGroupMember
    /// element.
    /// </summary>
    [Serializable()]
    [XmlRoot(ElementName = "SpSecGroupMembers", IsNullable = false)]
    public class SpSecGroupMembers : GenericResult
    {
        private List<SpSecGroupMember> m_GroupMembers = new List<SpSecGroupMember>();

        [XmlArray("SpSecGroupMembers")]
        [XmlArrayItem("SpSecGroupMember")]
        public List<SpSecGroupMember> GroupMembers
        {
            get { return m_GroupMembers; }
            set { m_GroupMembers = value; }
        }

        public IEnumerator<SpSecGroupMember> GetEnumerator()
        {
            return m_GroupMembers.GetEnumerator();
        }
    }

    [Serializable()]
    [XmlRoot(ElementName = "SpSecGroupMember", IsNullable = false)]
    public class SpSecGroupMember
    {
        private String m_Name = String.Empty;
        private String m_Login = String.Empty;
        private String m_ViaGroup = String.Empty;
        /// <summary>
        /// Starts as Unknown, which RoleAssignmentTypeToString renders as unknown until a member
        /// type is assigned.
        /// </summary>
        private RoleAssignmentType m_MemberType = RoleAssignmentType.Unknown;

        public String Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        
        public String Login
        {
            get { return m_Login; }
            set { m_Login = value; }
        }

        public string ViaGroup
        {
            get { return m_ViaGroup; }
            set { m_ViaGroup = value; }
        }

        public RoleAssignmentType MemberType
        {
            get { return m_MemberType; }
            set { m_MemberType = value; }
        }
    }
}
