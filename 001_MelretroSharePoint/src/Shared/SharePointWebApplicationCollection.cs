using System.Collections.Generic;
using System.Xml.Serialization;

namespace Melretro.SharePoint.Shared
{
    /// <summary>
    /// This object represents a collection of SharePoint WebApplication objects.
    /// </summary>
    [XmlRoot("WebApplicationCollection", IsNullable = false)]
    public class SharePointWebApplicationCollection
    {
        #region Members for SharePointWebApplicationCollection

        /// <summary>
        /// Stays null after the default constructor.
        /// </summary>
        private List<SharePointWebApplication> _SharePointWebApplications;
        #region SharePointWebApplicationCollection Properties
        /// <summary>
        /// Gets/Sets a list of SharePoint Web Applications
        /// </summary>
        [XmlArray("WebApplications"), XmlArrayItem("WebApplication")]
        public List<SharePointWebApplication> SharePointWebApplications
        {
            get { return _SharePointWebApplications; }
            set { _SharePointWebApplications = value; }
        }
        #endregion
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SharePointWebApplicationCollection()
        {
        }

        /// <summary>
        /// Constructor taking a generic list of SharePointWebApplication objects.
        /// </summary>
        /// <param name="sharePointWebApplications"></param>
        public SharePointWebApplicationCollection(List<SharePointWebApplication> sharePointWebApplications)
        {
            // Holds the caller's list rather than a copy.
            _SharePointWebApplications = sharePointWebApplications;
        }
        #endregion


    }
}
