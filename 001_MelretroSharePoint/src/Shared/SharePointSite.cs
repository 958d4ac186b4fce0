namespace Melretro.SharePoint.Shared
{
    /// <summary>
    /// This object represents a Site Collection in a SharePoint Farm.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("Site", IsNullable = false)]
    public class SharePointSite
    {
        #region Members for SharePointSite

        /// <summary>
        /// Private Member variables for SharePointSite
        /// </summary>
        private string _Url;
        private string _Title;
        /// <summary>
        /// Defaults to port 80 when the caller never sets one.
        /// </summary>
        private int _nWebAppPort = 80;
        private string _SpGuid;
        /// <summary>
        /// Starts empty rather than null, unlike SpGuid.
        /// </summary>
        private string _SpGuidRootWeb = string.Empty;

        #region SharePointSite Properties

        /// <summary>
        /// Gets/Sets the Url.
        /// </summary>
        public string Url
        {
            get { return _Url; }
            set { _Url = value; }
        }

        /// <summary>
        /// Gets/Sets the Title.
        /// </summary>
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        /// <summary>
        /// Gets or sets the port of the web application
        /// </summary>
        public int WebAppPort
        {
            get { return this._nWebAppPort; }
            set { this._nWebAppPort = value; }
        }

        /// <summary>
        /// Gets/Sets the SpGuid.
        /// </summary>
        public string SpGuid
        {
            get { return _SpGuid; }
            set { _SpGuid = value; }
        }

        /// <summary>
        /// Gets/Sets the SpGuidRootWeb.
        /// </summary>
        public string SpGuidRootWeb
        {
            get { return _SpGuidRootWeb; }
            set { _SpGuidRootWeb = value; }
        }
        #endregion
        #endregion
    }
}
