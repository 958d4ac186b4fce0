using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Melretro.SharePoint.Shared
{
    /// <summary>
    /// This object represents a collection of SharePointWebSite objects.
    /// </summary>
    [Serializable]
    [XmlRoot("WebSiteCollection", IsNullable = false)]
    public class SharePointWebSiteCollection
    {
        #region Members for SharePointWebSiteCollection
        /// <summary>
        /// Created eagerly, so a default-constructed collection serializes an empty list rather
        /// than none.
        /// </summary>
        private List<SharePointWebSite> _SharePointWebSites = new List<SharePointWebSite>();
        private string _ErrorMessage = string.Empty;

        #region SharePointWebSiteCollection Properties
        /// <summary>
        /// Gets/Sets a list of SharePoint WebSites
        /// </summary>
        [XmlArray("WebSites"), XmlArrayItem("WebSite")]
        public List<SharePointWebSite> SharePointWebSites
        {
            get { return _SharePointWebSites; }
            set { _SharePointWebSites = value; }
        }

        /// <summary>
        /// Gets/Sets an ErrorMessage string
        /// </summary>
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }
        #endregion
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SharePointWebSiteCollection()
        {
        }

        /// <summary>
        /// Constructor taking a generic list of SharePointWebSites
        /// </summary>
        /// <param name="sharePointWebSites"></param>
        public SharePointWebSiteCollection(List<SharePointWebSite> sharePointWebSites)
        {
            // Replaces the eager list; passing null leaves the collection null.
            _SharePointWebSites = sharePointWebSites;
        }
        #endregion
    }
}
