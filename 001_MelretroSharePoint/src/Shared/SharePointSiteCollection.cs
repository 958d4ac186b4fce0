using System.Collections.Generic;
using System.Xml.Serialization;

namespace Melretro.SharePoint.Shared
{
    /// <summary>
    /// This object represents a collection of SharePoint Site objects.
    /// </summary>
    [XmlRoot("SiteCollection", IsNullable = false)]
    public class SharePointSiteCollection : GenericResult
    {
        #region Members for SharePointSiteCollection
        /// <summary>
        /// Stays null after the default constructor.
        /// </summary>
        private List<SharePointSite> _SharePointSites;

        #region SharePointSiteCollection Properties
        /// <summary>
        /// Gets/Sets the list of SharePoint Sites in this collection
        /// </summary>
        [XmlArray("Sites"), XmlArrayItem("Site")]
        public List<SharePointSite> SharePointSites
        {
            get { return _SharePointSites; }
            set { _SharePointSites = value; }
        }

        /// <summary>
        /// Returns an enumerator for the collection
        /// </summary>
        /// <returns>An enumerator for the collection</returns>
        public IEnumerator<SharePointSite> GetEnumerator()
        {
            // Throws NullReferenceException when no list has been assigned.
            return _SharePointSites.GetEnumerator();
        }
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public SharePointSiteCollection()
        {
        }

        /// <summary>
        /// Constructor that takes a list
        /// </summary>
        /// <param name="sharePointSites">List of SharePoint sites to initialize the collection</param>
        public SharePointSiteCollection(List<SharePointSite> sharePointSites)
        {
            // Holds the caller's list rather than a copy.
            _SharePointSites = sharePointSites;
        }
        #endregion
    }
}
