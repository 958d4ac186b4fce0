using System;
using System.Xml.Serialization;

namespace Melretro.SharePoint.Shared
{
    /// <summary>
    /// This object represents a SQL Server instance.
    /// </summary>
    [Serializable]
    [XmlRoot("SQLServerInstance", IsNullable = false)]
    public class SharePointSQLServerInstance
    {
        #region Members for SharePointSQLServerInstance

        /// <summary>
        /// Private Member variables for SharePointSQLServerInstance.
        /// </summary>
        private string _Name;
        /// <summary>
        /// Stored and serialized as plain text together with the other fields.
        /// </summary>
        private string _User;
        private string _Password;

        #region SharePointSQLServerInstance Properties
        /// <summary>
        /// Gets/Sets the Name.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Gets/Sets the User.
        /// </summary>
        public string User
        {
            get { return _User; }
            set { _User = value; }
        }

        /// <summary>
        /// Gets/Sets the Password.
        /// </summary>
        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }
        #endregion

        #endregion

    }
}
