using System.Xml.Serialization;


namespace Melretro.SharePoint.Provider
{
    /// <summary>
    /// Provids quick info about the SharePoint farm
    /// - number of site collections
    /// - number of visible site collections
    /// </summary>
    public class SharePointFarmInfo
    {
        /// <summary>
        /// number of total site collections
        /// </summary>
        public int NumberSiteCollectionsTotal;

        /// <summary>
        /// number of visible site collections
        /// </summary>
        public int NumberSiteCollectionsVisible;
    }
}
