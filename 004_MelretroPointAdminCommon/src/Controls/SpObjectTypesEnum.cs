using System;

namespace Melretro.PointAdmin.Common.Controls
{
    /// <summary>
    /// Kinds of SharePoint object in the tools' trees. A flag each, so kinds can be combined
    /// (e.g. the kinds a site browser may show). The tools name some kinds differently; those
    /// names are aliases with the same value, so they must not appear together in one switch.
    /// </summary>
    [Flags]
    public enum SpObjectTypesEnum
    {
        /// <summary>A farm; also SpFarm, otFarm.</summary>
        Farm = 0x1,
        SpFarm = Farm,
        otFarm = Farm,

        /// <summary>A site collection (SPSite); also SPSite, SpSite, otSiteColl.</summary>
        SiteCollection = 0x2,
        SPSite = SiteCollection,
        SpSite = SiteCollection,
        otSiteColl = SiteCollection,

        /// <summary>A web site (SPWeb); also SPWeb, SpWeb, Web.</summary>
        Site = 0x4,
        SPWeb = Site,
        SpWeb = Site,
        Web = Site,

        /// <summary>A list that is not a document library; also List.</summary>
        CustomList = 0x8,
        List = CustomList,

        /// <summary>A document library.</summary>
        DocumentLibrary = 0x10,

        /// <summary>A list item; also SPListItem.</summary>
        ListItem = 0x20,
        SPListItem = ListItem,

        /// <summary>A folder in a list; also SPFolder.</summary>
        FolderItem = 0x40,
        SPFolder = FolderItem,

        /// <summary>A saved configuration snapshot (Site Collection Configuration).</summary>
        Snapshot = 0x80,

        /// <summary>A node that reports an error.</summary>
        Error = 0x100
    }
}
