using System;
using System.Xml.Serialization;

namespace Melretro.SharePoint.Shared
{
    /// <summary>
    /// This object represents a SharePoint WebSite.
    /// </summary>
    [Serializable]
    [XmlRoot("WebSite", IsNullable = false)]
    public class SharePointWebSite
    {
        #region Members for SharePointWebSite
        private string _Title;
        private string _Url;
        private string _ParentUrl;
        private string _Id;
        /// <summary>
        /// Defaults to false until the service marks the root web.
        /// </summary>
        private bool _IsRootWeb;

        #region SharePointWebSite Properties

        /// <summary>
        /// Gets/Sets the Title.
        /// </summary>
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        /// <summary>
        /// Gets/Sets the Id.
        /// </summary>
        public string Id
        {
            // The identifier is carried as a string, not a Guid.
            get { return _Id; }
            set { _Id = value; }
        }

        /// <summary>
        /// Gets/Sets the Url.
        /// </summary>
        public string Url
        {
            get { return _Url; }
            set { _Url = value; }
        }

        /// <summary>
        /// Gets/Sets the ParentUrl.
        /// </summary>
        public string ParentUrl
        {
            get { return _ParentUrl; }
            set { _ParentUrl = value; }
        }

        /// <summary>
        /// Gets/Sets the IsRootWeb. True if the web is the root web in the site collection.
        /// </summary>
        public bool IsRootWeb
        {
            get { return _IsRootWeb; }
            set { _IsRootWeb = value; }
        }
        #endregion
        #endregion
    }
}
