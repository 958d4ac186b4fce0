namespace Melretro.SharePoint.IpsaCfg
{
    /// <summary>
    /// An IIS application pool and the identity it runs as.
    /// </summary>
    class ApplicationPoolData
    {
        #region ApplicationPoolData Properties

        /// <summary>
        /// Gets/Sets the pool's name.
        /// </summary>
        public string AppPoolName { get; set; }

        /// <summary>
        /// Gets/Sets the account of a SpecificUser pool.
        /// </summary>
        public string AppPoolUser { get; set; }

        /// <summary>
        /// Gets/Sets that account's password.
        /// </summary>
        public string AppPoolPassword { get; set; }

        /// <summary>
        /// Gets/Sets the identity type: a ProcessModelIdentityType on IIS 7, the metabase's value
        /// on IIS 6. IpsaConfiguration reads it as an integer.
        /// </summary>
        public object AppPoolIdentityType { get; set; }

        #endregion
    }
}
