namespace Melretro.PointAdmin.QuickLink
{
    /// <summary>
    /// The rule for the names of sites and folders in Configure Sites.
    /// </summary>
    public static class AddSite
    {
        /// <summary>
        /// A name is valid when it is not empty or blank and has no backslash: the saved path
        /// ("Sites\Team\Docs") joins the names with backslashes. Null (a label left unchanged) is
        /// not valid.
        /// </summary>
        public static bool IsValidText(string sText)
        {
            return sText != null && sText.Trim().Length > 0 && sText.IndexOf('\\') < 0;
        }
    }
}
