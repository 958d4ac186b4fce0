using System.Xml.Serialization;

namespace Melretro.SharePoint.Shared
{
    /// <summary>
    /// This object represents a SharePoint Web Application.
    /// </summary>
    [XmlRoot("WebApplication", IsNullable = false)]
    public class SharePointWebApplication
    {
        #region Members for SharePointWebApplication

        /// <summary>
        /// Private Member variables for SharePointWebApplication
        /// </summary>
        private string _Name;
        #region SharePointWebApplication Properties
        /// <summary>
        /// Gets/Sets the Name.
        /// </summary>
        public string Name
        {
            // The only value carried for a web application.
            get { return _Name; }
            set { _Name = value; }
        }
        #endregion

        #endregion
    }
}
