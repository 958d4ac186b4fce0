namespace Melretro.SharePoint.IpsaCfg
{
    /// <summary>
    /// An IIS web site.
    /// </summary>
    class WebSiteData
    {
        #region WebSiteData Properties

        /// <summary>
        /// Gets/Sets the site's name (ServerComment on IIS 6).
        /// </summary>
        public string SiteName { get; set; }

        /// <summary>
        /// Gets/Sets the site's id: a long on IIS 7, the metabase key on IIS 6.
        /// </summary>
        public object SiteId { get; set; }

        /// <summary>
        /// Gets/Sets the HTTP port of the site's binding.
        /// </summary>
        public int SitePort { get; set; }

        /// <summary>
        /// Gets/Sets the site's address: http://host:port on IIS 7, the ADSI path on IIS 6.
        /// </summary>
        public string SiteUrl { get; set; }

        /// <summary>
        /// Gets/Sets the physical folder of the site and the virtual directory.
        /// </summary>
        public string SitePath { get; set; }

        #endregion
    }
}
