using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Melretro.SharePoint.Shared
{
    /// <summary>
    /// A generic list of SharePointAlert objects.
    /// This object supports serialization and implements an enumerator.
    /// </summary>
    [Serializable]
    [XmlRoot("SharePointAlertCollection", IsNullable = false)]
    public class SharePointAlertCollection
    {
        #region Members for SharePointAlertCollection
        /// <summary>
        /// Stays null after the default constructor until a list is assigned.
        /// </summary>
        private List<SharePointAlert> _SharePointAlerts;
        private string _ErrorMessage = string.Empty;

        #region SharePointAlertCollection Properties
        /// <summary>
        /// Gets/Sets a list of SharePoint Alerts
        /// </summary>
        [XmlArray("SharePointAlerts"), XmlArrayItem("SharePointAlert")]
        public List<SharePointAlert> SharePointAlerts{
            get { return _SharePointAlerts; }
            set { _SharePointAlerts = value; }
        }

        /// <summary>
        /// Returns an enumerator for the collection
        /// </summary>
        /// <returns>An enumerator over the SharePointAlert objects</returns>
        public IEnumerator<SharePointAlert> GetEnumerator(){
            // Throws NullReferenceException when no list has been assigned, for example after the
            // default constructor.
            return _SharePointAlerts.GetEnumerator();
        }

        /// <summary>
        /// Gets or sets an ErrorMessage string
        /// </summary>
        public string ErrorMessage{
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }
        #endregion
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SharePointAlertCollection()
        {
        }

        /// <summary>
        /// Constructor taking a generic list or SharePointAlert objects as input.
        /// </summary>
        /// <param name="sharePointAlertList"></param>
        public SharePointAlertCollection(List<SharePointAlert> sharePointAlertList)
        {
            // Keeps the caller's list, so later changes to that list show through this collection.
            _SharePointAlerts=sharePointAlertList;
        }
        #endregion

    }
}
