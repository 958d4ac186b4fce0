using System.Collections.Generic;
using System.Xml.Serialization;

namespace Melretro.SharePoint.Shared
{
    /// <summary>
    /// This object represents a SharePoint List.
    /// </summary>
    [XmlRoot("List", IsNullable = false)]
    public class SharePointList
    {
        #region SharePointList properties
        /// <summary>
        /// Gets/Sets the SpBaseType.
        /// </summary>
        public SpListBaseType SpBaseType
        {
            // The enum default is zero, not UnspecifiedBaseType, unless a caller sets this value.
            get { return _SpBaseType; }
            set { _SpBaseType = value; }
        }

        /// <summary>
        /// Gets/Sets the Hidden.
        /// </summary>
        public bool Hidden {
            get { return this._Hidden; }
            set { this._Hidden = value; }
        }

        /// <summary>
        /// Gets/Sets the Title.
        /// </summary>
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        /// <summary>
        /// Gets/Sets the List ID.
        /// </summary>
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// Gets/Sets the ListUrl.
        /// </summary>
        public string ListUrl
        {
            get { return _ListUrl; }
            set { _ListUrl = value; }
        }

        /// <summary>
        /// Gets/Sets the SPWebUrl.
        /// </summary>
        public string SPWebUrl
        {
            get { return _SPWebUrl; }
            set { _SPWebUrl = value; }
        }
        #endregion

        #region fields
        private string _Title;
        private string _ListUrl;
        private string _SPWebUrl;
        private string _ID;
        private SpListBaseType _SpBaseType;
        /// <summary>
        /// Lists are treated as visible unless marked hidden.
        /// </summary>
        private bool _Hidden = false;
        #endregion
    }
}
