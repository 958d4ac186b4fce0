namespace Melretro.SharePoint.Shared
{
    /// <summary>
    /// Enumeration of list base type
    /// </summary>
    public enum SpListBaseType
    {
        /// <summary>
        /// Unspecified list base type
        /// </summary>
        UnspecifiedBaseType = -1,
        /// <summary>
        /// Values mirror SPBaseType, so casting between the two keeps the same meaning.
        /// </summary>
        GenericList = (int)Microsoft.SharePoint.SPBaseType.GenericList,
        DocumentLibrary = (int)Microsoft.SharePoint.SPBaseType.DocumentLibrary,
        /// <summary>
        /// UnspecifiedBaseType at -1 cannot collide with these mirrored values.
        /// </summary>
        Unused = (int)Microsoft.SharePoint.SPBaseType.Unused,
        DiscussionBoard = (int)Microsoft.SharePoint.SPBaseType.DiscussionBoard,
        Survey = (int)Microsoft.SharePoint.SPBaseType.Survey,
        Issue = (int)Microsoft.SharePoint.SPBaseType.Issue,
    }
}
