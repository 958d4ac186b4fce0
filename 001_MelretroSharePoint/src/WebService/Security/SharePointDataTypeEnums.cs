using System;

namespace Melretro.SharePoint.WebService.Security
{
    /// <summary>
    /// Principal role assignment type.
    /// </summary>
    public enum RoleAssignmentType
    {
        /// <summary>Windows Group</summary>
        WindowsGroup = 0,
        /// <summary>User</summary>
        User = 1,
        /// <summary>SharePoint Group</summary>
        SharePointGroup = 2,
        /// <summary>Invalid Windows Group</summary>
        WindowsGroupNA = 3,
        /// <summary>Unknown</summary>
        Unknown = 4
    }

    /// <summary>
    /// Flags to specify SharePoint permission types migrated (these are translatable in SharePoint)
    /// and those that are not translatable and need to be migrated manually.
    /// </summary>
    [Flags]
    public enum SpBasePermissionsCopied : ulong
    {
        /// <summary>0000000000000000</summary>
        EmptyMask = 0x0,
        /// <summary>0000000000000001</summary>
        ViewListItems = 0x1,
        /// <summary>0000000000000010</summary>
        AddListItems = 0x2,
        /// <summary>0000000000000100</summary>
        EditListItems = 0x4,
        /// <summary>0000000000001000</summary>
        DeleteListItems = 0x8,
        /// <summary>0000000000010000</summary>
        ApproveItems = 0x10,
        /// <summary>0000000000100000</summary>
        OpenItems = 0x20,
        /// <summary>0000000001000000</summary>
        ViewVersions = 0x40,
        /// <summary>0000000010000000</summary>
        DeleteVersions = 0x80,
        /// <summary>0000000100000000</summary>
        CancelCheckout = 0x100,
        /// <summary>0000001000000000</summary>
        ManagePersonalViews = 0x200,
        /// <summary>0000100000000000</summary>
        ManageLists = 0x800,
        /// <summary>0001000000000000</summary>
        ViewFormPages = 0x1000,
        /// <summary>0000000000000000 0000000000000001 0000000000000000 0000000000000000</summary>
        Open = 0x10000,
        /// <summary>0000000000000000 0000000000000010 0000000000000000 0000000000000000</summary>
        ViewPages = 0x20000,
        /// <summary>0000000000000000 0000000000000100 0000000000000000 0000000000000000</summary>
        AddAndCustomizePages = 0x40000,
        /// <summary>0000000000000000 0000000000001000 0000000000000000 0000000000000000</summary>
        ApplyThemeAndBorder = 0x80000,
        /// <summary>0000000000000000 0000000000010000 0000000000000000 0000000000000000</summary>
        ApplyStyleSheets = 0x100000,
        /// <summary>0000000000000000 0000000000100000 0000000000000000 0000000000000000</summary>
        ViewUsageData = 0x200000,
        /// <summary>0000000000000000 0000000001000000 0000000000000000 0000000000000000</summary>
        CreateSSCSite = 0x400000,
        /// <summary>0000000000000000 0000000010000000 0000000000000000 0000000000000000</summary>
        ManageSubwebs = 0x800000,
        /// <summary>0000000000000000 0000000100000000 0000000000000000 0000000000000000</summary>
        CreateGroups = 0x1000000,
        /// <summary>0000000000000000 0000001000000000 0000000000000000 0000000000000000</summary>
        ManagePermissions = 0x2000000,
        /// <summary>0000000000000000 0000010000000000 0000000000000000 0000000000000000</summary>
        BrowseDirectories = 0x4000000,
        /// <summary>0000000000000000 0000100000000000 0000000000000000 0000000000000000</summary>
        BrowseUserInfo = 0x8000000,
        /// <summary>0000000000000000 0001000000000000 0000000000000000 0000000000000000</summary>
        AddDelPrivateWebParts = 0x10000000,
        /// <summary>0000000000000000 0010000000000000 0000000000000000 0000000000000000</summary>
        UpdatePersonalWebParts = 0x20000000,
        /// <summary>0000000000000000 0100000000000000 0000000000000000 0000000000000000</summary>
        ManageWeb = 0x40000000,
        /// <summary>0000000000010000 0000000000000000 0000000000000000 0000000000000000</summary>
        UseClientIntegration = 0x1000000000,
        /// <summary>0000000000100000 0000000000000000 0000000000000000 0000000000000000</summary>
        UseRemoteAPIs = 0x2000000000,
        /// <summary>0000010000000000 0000000000000000 0000000000000000 0000000000000000</summary>
        ManageAlerts = 0x4000000000,
        /// <summary>0000100000000000 0000000000000000 0000000000000000 0000000000000000</summary>
        CreateAlerts = 0x8000000000,
        /// <summary>0001000000000000 0000000000000000 0000000000000000 0000000000000000</summary>
        EditMyUserInfo = 0x10000000000,
        /// <summary>0100000000000000 0000000000000000 0000000000000000 0000000000000000</summary>
        EnumeratePermissions = 0x4000000000000000,
        /// <summary>0111111111111111 1111111111111111 1111111111111111 1111111111111111</summary>
        FullMask = 0x7FFFFFFFFFFFFFFF
    }

    /// <summary>
    /// Helper 32bit error definitions
    /// </summary>
    public static class Win32Errors
    {
        /// <summary>
        /// ERROR_SUCCESS
        /// </summary>
        public const UInt32 ERROR_SUCCESS = 0;

        /// <summary>
        /// NERR_SUCCESS
        /// </summary>
        public const UInt32 NERR_SUCCESS = 0;

        /// <summary>
        /// ERROR_NOT_ENOUGH_MEMORY
        /// </summary>
        public const UInt32 ERROR_NOT_ENOUGH_MEMORY = 8;

        /// <summary>
        /// ERROR_SESSION_CREDENTIAL_CONFLICT
        /// </summary>
        public const UInt32 ERROR_SESSION_CREDENTIAL_CONFLICT = 1219;

        /// <summary>
        /// ERROR_INVALID_SID
        /// </summary>
        public const UInt32 ERROR_INVALID_SID = 1337;
    }

    /// <summary>
    /// SharePoint security URI zone enumerator
    /// </summary>
    public enum SpSecUrlZone
    {
        /// <summary>
        /// Default zone
        /// </summary>
        Default = (int)Microsoft.SharePoint.Administration.SPUrlZone.Default,
        /// <summary>
        /// Intranet
        /// </summary>
        Intranet = (int)Microsoft.SharePoint.Administration.SPUrlZone.Intranet,
        /// <summary>
        /// Internet
        /// </summary>
        Internet = (int)Microsoft.SharePoint.Administration.SPUrlZone.Internet,
        /// <summary>
        /// Custom zone
        /// </summary>
        Custom = (int)Microsoft.SharePoint.Administration.SPUrlZone.Custom,
        /// <summary>
        /// Extranet zone
        /// </summary>
        Extranet = (int)Microsoft.SharePoint.Administration.SPUrlZone.Extranet,
        /// <summary>
        /// All zones
        /// </summary>
        AllZones = 1000
    }

    /// <summary>
    /// This enumeration is the raw .NET copy of 
    /// the Win32 SID_NAME_USE enumeration
    /// </summary>
    public enum SID_NAME_USE
    {
        /// <summary>SidTypeUser</summary>
        SidTypeUser = 1,
        /// <summary>SidTypeGroup</summary>
        SidTypeGroup = 2,
        /// <summary>SidTypeDomain</summary>
        SidTypeDomain = 3,
        /// <summary>SidTypeAlias</summary>
        SidTypeAlias = 4,
        /// <summary>SidTypeWellKnownGroup</summary>
        SidTypeWellKnownGroup = 5,
        /// <summary>SidTypeDeletedAccount</summary>
        SidTypeDeletedAccount = 6,
        /// <summary>SidTypeInvalid</summary>
        SidTypeInvalid = 7,
        /// <summary>SidTypeUnknown</summary>
        SidTypeUnknown = 8,
        /// <summary>SidTypeComputer</summary>
        SidTypeComputer = 9,
    }
}
