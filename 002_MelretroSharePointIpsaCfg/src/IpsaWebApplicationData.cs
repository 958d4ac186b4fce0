namespace Melretro.SharePoint.IpsaCfg
{
    /// <summary>
    /// What IpsaConfiguration sets up for the IPSA: the application pool, the web site and the
    /// virtual directory.
    /// </summary>
    class IpsaWebApplicationData
    {
        #region IpsaWebApplicationData Properties

        /// <summary>
        /// Gets/Sets the application pool.
        /// </summary>
        public ApplicationPoolData ApplicationPool { get; set; }

        /// <summary>
        /// Gets/Sets the web site. On IIS 6, VirtualDirectoryExists replaces it with the looked-up site.
        /// </summary>
        public WebSiteData WebSite { get; set; }

        /// <summary>
        /// Gets/Sets the virtual directory's name, without slashes, e.g. "IPSA".
        /// </summary>
        public string VirtualDirectory { get; set; }

        #endregion
    }
}
