using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Melretro.SharePoint.Shared
{
    /// <summary>
    /// Class abstracts one SPBasePermissions full mask as well as 
    /// the value of the actual mask summing the ones for each 
    /// group/user associated with an object collection.
    /// </summary>
    [XmlRoot("SharePointPermissionsMask", IsNullable = false)]
    public class SharePointPermissionsMask
    {
        #region SharePointPermissionsMask members
        /// <summary>
        /// Permissions ID, could be site/web/list/item id
        /// </summary>
        public Guid Id
        {
            // Guid.Empty until the owning site, web, list or item identifier is assigned.
            get { return _Id; }
            set { _Id = value; }
        }

        /// <summary>
        /// Node title (could be empty)
        /// </summary>
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }
        /// <summary>
        /// Node url
        /// </summary>
        public string Url
        {
            get { return _Url; }
            set { _Url = value; }
        }
        /// <summary>
        /// Full mask
        /// </summary>
        public ulong SharePointPermissions
        {
            // Held as a raw ulong so that any combination of permission bits survives
            // serialization.
            get { return _SharePointPermissions; }
            set { _SharePointPermissions = value; }
        }
        /// <summary>
        /// Indicates if the node is inheriting permissions
        /// </summary>
        public bool Inheriting
        {
            get { return _Inheriting; }
            // False by default, meaning unique permissions unless the caller sets it.
            set { _Inheriting = value; }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public SharePointPermissionsMask() { }
        #endregion

        #region fields
        private Guid _Id;
        private string _Title;
        private string _Url;
        private ulong _SharePointPermissions;
        private bool _Inheriting;
        #endregion
    }

    /// <summary>
    /// Represents a collection of permission masks (user/group)
    /// </summary>
    [XmlRoot("SharePointPermissionsMask", IsNullable = false)]
    public class SharePointPermissionsMaskCollection
    {
        #region Members for SharePointPermissionsMaskCollection

        /// <summary>
        /// Created eagerly so the collection is never null after construction.
        /// </summary>
        private List<SharePointPermissionsMask> _SharePointPermissions = new List<SharePointPermissionsMask>();
        private string _ErrorMessage = string.Empty;
        private string _ErrorFull = string.Empty;
        /// <summary>
        /// Starts true; callers set it false together with the error texts.
        /// </summary>
        private bool _Success = true;
        #region SharePointPermissionsMaskCollection Properties

        /// <summary>
        /// Gets/Sets a list of SharePoint permission masks
        /// </summary>
        [XmlArray("SharePointAlerts"), XmlArrayItem("SharePointAlert")]
        public List<SharePointPermissionsMask> SharePointPermissions
        {
            // The XML element names are part of the wire format; renaming them breaks clients that
            // read them.
            get { return _SharePointPermissions; }
            set { _SharePointPermissions = value; }
        }

        /// <summary>
        /// Gets/Sets the ErrorMessage
        /// </summary>
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { _ErrorMessage = value; }
        }

        /// <summary>
        /// Gets/Sets the ErrorFull
        /// </summary>
        public string ErrorFull
        {
            get { return _ErrorFull; }
            set { _ErrorFull = value; }
        }
        /// <summary>
        /// Gets/Sets the Success
        /// </summary>
        public bool Success
        {
            get { return _Success; }
            set { _Success = value; }
        }
        #endregion
        #endregion
    }
}
