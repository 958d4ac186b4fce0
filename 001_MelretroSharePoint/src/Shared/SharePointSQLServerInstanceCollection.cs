using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Melretro.SharePoint.Shared
{
    /// <summary>
    /// This object represents a collection of SharePoint SQLServerInstance objects.
    /// </summary>
    [Serializable]
    [XmlRoot("SQLServerInstanceCollection", IsNullable = false)]
    public class SharePointSQLServerInstanceCollection :GenericResult
    {
        #region Members for SharePointSQLServerInstanceCollection
        /// <summary>
        /// Stays null after the default constructor.
        /// </summary>
        private List<SharePointSQLServerInstance> _SharePointSQLServerInstances;

        #region SharePointSQLServerInstanceCollection Properties
        /// <summary>
        /// Gets/Sets a list of SQL Server instances
        /// </summary>
        [XmlArray("SQLServerInstance"), XmlArrayItem("SQLServerInstance")]
        public List<SharePointSQLServerInstance> SharePointSQLServerInstances
        {
            // The array and its items share the element name SQLServerInstance; renaming either
            // changes the XML clients read.
            get { return _SharePointSQLServerInstances; }
            set { _SharePointSQLServerInstances = value; }
        }
        #endregion
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SharePointSQLServerInstanceCollection()
        {
        }

        /// <summary>
        /// Constructor taking a generic list of SharePointSQLServerInstances.
        /// </summary>
        /// <param name="sharePointSQLServerInstances"></param>
        public SharePointSQLServerInstanceCollection(List<SharePointSQLServerInstance> sharePointSQLServerInstances)
        {
            // Holds the caller's list rather than a copy.
            _SharePointSQLServerInstances = sharePointSQLServerInstances;
        }
        #endregion


    }
}
