using System;
using System.Xml.Serialization;

namespace Melretro.SharePoint.Shared
{
    /// <summary>
    /// This object represents a SharePoint Farm.
    /// </summary>
    [Serializable]
    [XmlRoot("SharePointFarm", IsNullable = false)]
    public class SharePointFarm : GenericResult
    {
        #region Constructors

        #region SharePointFarm Members

        /// <summary>
        /// All fields stay null until the service fills them in.
        /// </summary>
        private string _FarmTitle;
        private string _Version;
        private string _FarmGuid;
        private string _FarmVersion;
        #endregion

        #region SharePointFarm Properties
        /// <summary>
        /// Gets/Sets the FarmTitle.
        /// </summary>
        public string FarmTitle
        {
            get { return _FarmTitle; }
            set { _FarmTitle = value; }
        }

        /// <summary>
        /// Gets/Sets the .Version.
        /// </summary>
        public string Version
        {
            get { return _Version; }
            set { _Version = value; }
        }

        /// <summary>
        /// Gets/Sets the Farm Guid.
        /// </summary>
        public string FarmGuid
        {
            get { return _FarmGuid; }
            set { _FarmGuid = value; }
        }

        /// <summary>
        /// Gets/Sets the FarmVersion.
        /// </summary>
        public string FarmVersion
        {
            get { return _FarmVersion; }
            set { _FarmVersion = value; }
        }
        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SharePointFarm()
        {
        }
        #endregion
    }
}
