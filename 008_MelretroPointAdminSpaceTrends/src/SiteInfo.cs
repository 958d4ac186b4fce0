/*
 * Holds one tracked site. ThreadGatherSpaceStats copies its name, URL and AllSubsites into a new
 * SiteInfo, then fills in SpaceUsedMB and LastSnapshot.
 */
using System;

namespace Melretro.PointAdmin.SpaceTrends
{
    public class SiteInfo
    {
        public string FriendlyName = String.Empty;
        public string URL = String.Empty;
        public double SpaceUsedMB = 0.0;
        public DateTime LastSnapshot = Melretro.PointAdmin.SpaceTrends.Main_Form.m_DateTime1980;
        public bool AllSubsites = false;
    }
}
