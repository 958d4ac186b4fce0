using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Melretro.SharePoint.Shared;
using Melretro.SharePoint.WebService.Security;
using Xunit;

namespace Melretro.PointAdmin.Tests
{
    /// <summary>
    /// The IPSA's web methods, called over SOAP on the hosted service, answer with the sample farm's data.
    /// </summary>
    [Collection("SharePoint host")]
    public class ServiceTests
    {
        private readonly SharePointHost m_Host;
        private readonly string m_sTeamUrl;

        public ServiceTests(SharePointHost host)
        {
            m_Host = host;
            m_sTeamUrl = host.SiteUrl + "/sites/team";
        }

        [Fact]
        public void ConnectionAndFarm()
        {
            IpsaTestClient ws = m_Host.TestClient();
            SharePointFarm farm = SharePointHost.Read<SharePointFarm>(ws.CheckConnection());
            Assert.True(farm.Success, farm.ErrorFull);
            // These are the sample farm's values.
            Assert.Equal("6f1d2c3b-8e4a-4b7f-9c21-5a0e3d4f7b10", farm.FarmGuid);
            Assert.Equal("12.0.0.6421", farm.FarmVersion);

            GenericResult info = SharePointHost.Read<GenericResult>(ws.GetFarmInformation());
            // String1 carries the farm's guid.
            Assert.Equal(farm.FarmGuid, info.String1);
            Assert.Equal("1.10.143", ws.GetMinClientVersion());
            Assert.False(string.IsNullOrEmpty(ws.GetMgmtServiceVersion()));
        }

        [Fact]
        public void EnumerationOfWebApplicationsSitesWebsAndLists()
        {
            Melretro.PointAdmin.Common.SharePointService ws = m_Host.Client();
            Assert.Contains("SharePoint - 8081", m_Host.TestClient().EnumerateWebApplication());

            SharePointSiteCollection sites = SharePointHost.Read<SharePointSiteCollection>(ws.EnumerateSiteCollection(true));
            Assert.Contains(sites.SharePointSites, s => s.Url == m_sTeamUrl && s.Title == "Team Site");

            SharePointWebSiteCollection webs = SharePointHost.Read<SharePointWebSiteCollection>(ws.EnumerateWebSite(m_sTeamUrl, true, int.MaxValue));
            Assert.Contains(webs.SharePointWebSites, w => w.Url == m_sTeamUrl + "/projects/apollo");
            webs = SharePointHost.Read<SharePointWebSiteCollection>(ws.EnumerateWebSites(m_sTeamUrl));
            Assert.Contains(webs.SharePointWebSites, w => w.Title == "Projects");

            SharePointListCollection lists = SharePointHost.Read<SharePointListCollection>(ws.EnumerateLists(m_sTeamUrl));
            Assert.True(lists.Success, lists.ErrorFull);
            Assert.Contains(lists.SharePointLists, l => l.Title == "Confidential" && l.SpBaseType == SpListBaseType.DocumentLibrary);
            Assert.Contains(lists.SharePointLists, l => l.Title == "Tasks" && l.SpBaseType == SpListBaseType.GenericList);
        }

        [Fact]
        public void SqlServersAndTheirDatabases()
        {
            IpsaTestClient ws = m_Host.TestClient();
            SharePointSQLServerInstanceCollection servers = SharePointHost.Read<SharePointSQLServerInstanceCollection>(ws.EnumerateSQLServerInstances());
            Assert.True(servers.Success, servers.ErrorFull);
            Assert.Equal(2, servers.SharePointSQLServerInstances.Count);

            SharePointDatabaseCollection dbs = SharePointHost.Read<SharePointDatabaseCollection>(ws.EnumerateSharePointDatabases(@"SQL01\SHAREPOINT"));
            Assert.Contains(dbs.SharePointDatabases, d => d.Name == "WSS_Content_Team");
            // The archive database is not among this instance's databases.
            Assert.DoesNotContain(dbs.SharePointDatabases, d => d.Name == "WSS_Content_Archive");
        }

        [Fact]
        public void SiteCollectionPropertiesAreReadWrittenAndSized()
        {
            Melretro.PointAdmin.Common.SharePointService ws = m_Host.Client();
            SharePointSiteCollectionProperties props = SharePointHost.Read<SharePointSiteCollectionProperties>(ws.GetSiteCollectionProperties(m_sTeamUrl));
            Assert.True(props.Success, props.ErrorFull);
            // Convert.ToInt64 compares the bag value as a number, whatever type it comes back in.
            Assert.Equal(500L, Convert.ToInt64(props.PropertyBag["Quota.StorageMaximumLevel"]));

            // the bag goes back as it came, but for the description
            props.PropertyBag["RootWeb.Description"] = "Changed by a test";
            string sXml = SharePointHost.Serialize(props);
            // Reads go through the client, the update through the test client.
            PropertiesUpdateResult result = SharePointHost.Read<PropertiesUpdateResult>(m_Host.TestClient().UpdateSiteCollectionProperties(sXml));
            Assert.True(result.Success, result.ErrorFull);

            props = SharePointHost.Read<SharePointSiteCollectionProperties>(ws.GetSiteCollectionProperties(m_sTeamUrl));
            Assert.Equal("Changed by a test", props.PropertyBag["RootWeb.Description"]);
            // The quotas survive the round trip unchanged.
            Assert.Equal(500L, Convert.ToInt64(props.PropertyBag["Quota.StorageMaximumLevel"]));
            Assert.Equal(400L, Convert.ToInt64(props.PropertyBag["Quota.StorageWarningLevel"]));

            // 734003200 bytes is 700 * 1024 * 1024.
            Assert.Equal(734003200L, ws.GetSiteCollectionSize(m_Host.SiteUrl + "/sites/archive"));
        }

        [Fact]
        public void SecurityModelOfASite()
        {
            Melretro.PointAdmin.Common.SharePointService ws = m_Host.Client();
            SpSecRoleDefinitions defs = SharePointHost.Read<SpSecRoleDefinitions>(ws.GetSharePointRoleDefsForSite(m_sTeamUrl));
            Assert.True(defs.Success, defs.ErrorFull);
            // The raw answer is checked as well as its parsed form.
            Assert.Contains("Contribute", ws.GetSharePointRoleDefsForSite(m_sTeamUrl));

            Assert.True(SharePointHost.Read<SpSecPolicyRoles>(ws.GetSharePointWebAppPolicyLevels(m_sTeamUrl)).Success);
            string sPolicies = ws.GetSharePointWebAppPolicies(m_sTeamUrl);
            Assert.True(SharePointHost.Read<SpSecPolicies>(sPolicies).Success);
            Assert.Contains(@"DOMAIN\Contractors", sPolicies);

            string sAdmins = ws.GetSharePointSiteCollectionAdministrators(m_sTeamUrl);
            Assert.True(SharePointHost.Read<SpSecSiteAdministrators>(sAdmins).Success);
            Assert.Contains(@"DOMAIN\bob", sAdmins);

            string sWeb = ws.GetSharePointSubsiteRoleAssignments(m_sTeamUrl + "/projects");
            Assert.True(SharePointHost.Read<SpSecRoleAssignments>(sWeb).Success, sWeb);
            Assert.Contains(@"OTHERDOM\Partners", sWeb);

            string sList = ws.GetSharePointListAndListItemsRoleAssignments(m_sTeamUrl + "/Confidential", false, true, 100);
            Assert.True(SharePointHost.Read<SpSecListRoleAssignments>(sList).Success, sList);
            Assert.Contains("Reorganisation.docx", sList);
        }

        [Fact]
        public void GroupsAndUsers()
        {
            Melretro.PointAdmin.Common.SharePointService ws = m_Host.Client();
            SpSecGroups groups = SharePointHost.Read<SpSecGroups>(ws.GetSharePointGroupsForUser(@"DOMAIN\alice", new string[0], m_sTeamUrl));
            Assert.True(groups.Success, groups.ErrorFull);
            // The raw answer is checked for the group's name as well as parsed.
            Assert.Contains("Team Visitors", ws.GetSharePointGroupsForUser(@"DOMAIN\alice", new string[0], m_sTeamUrl));

            Assert.Contains(@"OTHERDOM\Partners", ws.GetWindowsGroupsInSharePointGroupsAndWebAppPolicy(m_sTeamUrl));

            string sMembers = m_Host.TestClient().GetSharePointGroupMembers("Team Members", m_sTeamUrl, false);
            Assert.True(SharePointHost.Read<SpSecGroupMembers>(sMembers).Success);
            Assert.Contains(@"DOMAIN\carol", sMembers);
            // An unknown group comes back as an error result with its message, not a SOAP fault.
            SpSecGroupMembers unknown = SharePointHost.Read<SpSecGroupMembers>(m_Host.TestClient().GetSharePointGroupMembers("No Such Group", m_sTeamUrl, false));
            Assert.False(unknown.Success);
            Assert.Contains("cannot be found", unknown.ErrorMessage);

            Assert.True(SharePointHost.Read<GenericResult>(m_Host.TestClient().CheckSPUser(@"DOMAIN\alice", m_sTeamUrl)).Success);

            // no Active Directory here: the AD methods answer with their own error, not a fault
            Assert.False(SharePointHost.Read<SpSecGroups>(ws.GetWindowsGroupsForUser(@"DOMAIN\alice", new string[0])).Success);
            // Without Active Directory, no trusted domains are reported.
            Assert.Equal("0", SharePointHost.Read<GenericResult>(ws.NumberTrustedDomains()).String1);
        }

        [Fact]
        public void AlertsAreListedReadUpdatedAndDeleted()
        {
            IpsaTestClient ws = m_Host.TestClient();
            SharePointAlertCollection alerts = SharePointHost.Read<SharePointAlertCollection>(ws.EnumerateAlerts(m_Host.SiteUrl, true, 100));
            Assert.Contains(alerts.SharePointAlerts, a => a.AlertName == "Welcome.docx");

            Guid id = new Guid("7e3b1f90-2a4c-4d5e-8f6a-1b2c3d4e5f03");
            SharePointAlert alert = SharePointHost.Read<SharePointAlert>(ws.GetAlert(id, m_Host.SiteUrl));
            Assert.True(alert.Success, alert.ErrorFull);
            alert.AlertName = "Renamed by a test";
            Assert.True(SharePointHost.Read<GenericResult>(ws.UpdateAlert(alert)).Success);
            Assert.Equal("Renamed by a test", SharePointHost.Read<SharePointAlert>(ws.GetAlert(id, m_Host.SiteUrl)).AlertName);

            Guid idDeleted = new Guid("7e3b1f90-2a4c-4d5e-8f6a-1b2c3d4e5f12");
            Assert.True(SharePointHost.Read<GenericResult>(ws.DeleteSharePointAlert(m_sTeamUrl, idDeleted)).Success);
            alerts = SharePointHost.Read<SharePointAlertCollection>(ws.EnumerateAlerts(m_sTeamUrl, false, 100));
            // The deleted alert no longer shows among the team site's alerts.
            Assert.DoesNotContain(alerts.SharePointAlerts, a => a.AlertId == idDeleted);
            // A second delete of the same id is reported as a failure.
            Assert.False(SharePointHost.Read<GenericResult>(ws.DeleteSharePointAlert(m_sTeamUrl, idDeleted)).Success);
        }

        [Fact]
        public void RecycleBinLosesOnlyOldUploadTestFiles()
        {
            IpsaTestClient ws = m_Host.TestClient();
            GenericResult first = SharePointHost.Read<GenericResult>(ws.CleanRecycleBin(m_Host.SiteUrl, "smu_upload"));
            Assert.True(first.Success, first.ErrorFull);
            // The trailing space keeps counts such as 20 from matching. The second run finds
            // nothing left to delete.
            Assert.Contains("Deleted 2 ", first.InfoMessage);
            GenericResult second = SharePointHost.Read<GenericResult>(ws.CleanRecycleBin(m_Host.SiteUrl, "smu_upload"));
            Assert.Contains("Deleted 0 ", second.InfoMessage);
        }

        [Fact]
        public void ExportOfAWebIsDownloadedAndDeleted()
        {
            IpsaTestClient ws = m_Host.TestClient();
            // 10 * 1024 * 1024 is 10485760.
            ExportWebResult job = SharePointHost.Read<ExportWebResult>(ws.ExportWeb(m_sTeamUrl, true, true, 10 * 1024 * 1024, false));
            Assert.True(string.IsNullOrEmpty(job.ErrorMessage), job.ErrorMessage);

            ExportWebStatus status = null;
            // The status is polled at most 60 times, a second apart, so about a minute, before it
            // is asserted.
            for (int i = 0; i < 60; i++)
            {
                status = SharePointHost.Read<ExportWebStatus>(ws.ExportCheckStatus(job.JobName));
                if (status.Status == "Complete")
                {
                    break;
                }
                Thread.Sleep(1000);
            }
            Assert.Equal("Complete", status.Status);
            // Single throws unless the export came as exactly one data file.
            string sFile = status.ExportDataFiles.ExportDataFiles.Single().FileName;

            long nSize = long.Parse(SharePointHost.Read<GenericResult>(ws.ExportFileSize(job.JobName)).String1);
            Assert.True(nSize > 0);
            // The range is inclusive at both ends: bytes 0 to 9 are 10 bytes.
            ExportWebCmpFile part = SharePointHost.Read<ExportWebCmpFile>(ws.ExportGetCmpFileByByteRange(job.JobName, sFile, 0, 9));
            Assert.Equal(10, Convert.FromBase64String(part.BytesBase64).Length);

            ExportDeleteCmpFilesResults deleted = SharePointHost.Read<ExportDeleteCmpFilesResults>(ws.ExportDeleteCmpFiles(job.JobName));
            Assert.True(string.IsNullOrEmpty(deleted.ErrorMessage), deleted.ErrorMessage);
        }

        [Fact]
        public void PermissionsOfAPartialMaskAreListedOnceUnderTheirOwnNames()
        {
            SpSecBasePermissions bp = new SpSecBasePermissions();
            bp.Value = SpSecBasePermissions._ApplyThemeAndBorder | SpSecBasePermissions._ApplyStyleSheets;
            // The text is one name per line between CRLFs, a blank line, then the count.
            Assert.Equal("\r\nApply Themes and Borders\r\nApply Style Sheets\r\n\r\nThere were 2 permissions found", bp.ToString());
        }

        [Fact]
        public void FoldersOfAPathFromTheRootAreCreatedThere()
        {
            string sFolder = Path.Combine(Path.GetTempPath(), "melretro-test-" + Guid.NewGuid().ToString("N"));
            // Every separator becomes a backslash, the leading one of the rooted temp path too.
            // The folders must still appear where the forward-slash path points.
            Melretro.SharePoint.WebService.Paths.EnsurePathExists((sFolder + "/a/b").Replace('/', '\\'));
            Assert.True(Directory.Exists(Path.Combine(sFolder, "a", "b")));
            // This removes the folder with everything under it.
            Directory.Delete(sFolder, true);
        }

        [Fact]
        public void AnUnknownSiteIsReportedNotFaulted()
        {
            // Swapping the host gives a URL of no known site. The service must answer with Success
            // false, not a SOAP fault.
            string sUnknown = m_Host.SiteUrl.Replace("127.0.0.1", "unknown.example");
            Assert.False(SharePointHost.Read<SharePointSiteCollectionProperties>(m_Host.Client().GetSiteCollectionProperties(sUnknown)).Success);
            SharePointAlert alert = SharePointHost.Read<SharePointAlert>(m_Host.TestClient().GetAlert(Guid.NewGuid(), sUnknown));
            Assert.False(alert.Success);
            Assert.Contains("could not be found", alert.ErrorMessage);
        }
    }
}
