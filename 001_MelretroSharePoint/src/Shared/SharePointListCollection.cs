using System.Collections.Generic;
using System.Xml.Serialization;

namespace Melretro.SharePoint.Shared
{
    /// <summary>
    /// This object represents a collection of SharePoint lists.
    /// </summary>
    [XmlRoot("ListCollection", IsNullable = false)]
    public class SharePointListCollection : GenericResult
    {
        #region SharePointLists properties
        /// <summary>
        /// Gets/Sets the library list.
        /// </summary>
        [XmlArray("DocmentLibraries")]
        [XmlArrayItem("DocmentLibrary")]
        public List<SharePointList> SharePointLists
        {
            // The XML element names differ from the property name; renaming them changes the wire
            // format clients parse.
            get { return _sharePointLists; }
            set { _sharePointLists = value; }
        }

        #endregion

        #region fields
        private List<SharePointList> _sharePointLists;
        #endregion

        #region constructors
        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        public SharePointListCollection()
        {
        }

        /// <summary>
        /// Constructor taking a collection of lists as a parameter.
        /// </summary>
        public SharePointListCollection(List<SharePointList> sharePointLists)
        {
            // Holds the list passed in rather than a copy of it.
            _sharePointLists = sharePointLists;
        }

        #endregion
    }
}
