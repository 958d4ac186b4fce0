using System;
using System.IO;
using System.Xml;
using Melretro.PointAdmin.Common;
using Melretro.PointAdmin.Common.BaseForms;
using Xunit;

namespace Melretro.PointAdmin.Tests
{
    /// <summary>
    /// Rules of the shared client layer (004) that the windowed tools rest on.
    /// </summary>
    public class SharedClientLayerTests
    {
        public SharedClientLayerTests()
        {
            PrivateAppData.Use();
        }

        [Fact]
        public void SettingKeysMayHoldUrlsAndSurviveTheFile()
        {
            // A new file name for each run, so the test never rereads a file left by an earlier
            // run. If an assert fails, the file is not deleted.
            string sName = "RulesTest" + Guid.NewGuid().ToString("N") + ".xml";
            // The key holds characters that must be escaped in XML (space, ?, &, <, >), and it has
            // to come back unchanged after a save and a reread.
            string sKey = "Snapshot.http://srv:81/sites/a b?x=1&y=<2>.3.Time";

            XmlSettings settings = new XmlSettings();
            settings.InitializeSettingFileInAppDataFolder(sName, false);
            settings.SetValue(sKey, "129000000000000000");
            settings.SaveSettingsFile();

            XmlSettings reread = new XmlSettings();
            reread.InitializeSettingFileInAppDataFolder(sName, false);
            Assert.Equal("129000000000000000", reread.GetSetting(sKey, "none"));
            // Keys are matched case-sensitively.
            Assert.Equal("none", reread.GetSetting(sKey.ToUpper(), "none"));
            // MakeKey joins its parts with dots, for example ("Site", 3, "URL") gives
            // "Site.3.URL".
            Assert.Equal("Site.3.URL", XmlSettings.MakeKey("Site", 3, "URL"));
            File.Delete(Path.Combine(PrivateAppData.Folder, "Melretro", sName));
        }

        [Fact]
        public void RemovingAPrefixKeepsOtherSitesAndOtherCase()
        {
            XmlSettings settings = new XmlSettings();
            settings.SetValue("Snapshot.http://srv/a.Count", "2");
            settings.SetValue("Snapshot.http://srv/a.1.Time", "1");
            settings.SetValue("Snapshot.http://srv/ab.Count", "1");
            settings.SetValue("snapshot.http://srv/a.Count", "7");

            // The prefix ends with a dot, so ".../ab.Count" of another site does not match. The
            // lowercase "snapshot" key survives because the match is case-sensitive.
            settings.RemoveSettingsStartingWith("Snapshot.http://srv/a.");

            Assert.Equal("", settings.GetSetting("Snapshot.http://srv/a.Count", ""));
            Assert.Equal("", settings.GetSetting("Snapshot.http://srv/a.1.Time", ""));
            Assert.Equal("1", settings.GetSetting("Snapshot.http://srv/ab.Count", ""));
            Assert.Equal("7", settings.GetSetting("snapshot.http://srv/a.Count", ""));
        }

        [Fact]
        public void XmlHelperGivesEmptyOrZeroForMissingValuesAndKnowsTheSpPrefix()
        {
            XmlDocument doc = new XmlDocument();
            // The results are in the SharePoint SOAP namespace, which is what the sp prefix of
            // RunXPathQuery has to stand for to find them.
            doc.LoadXml("<results xmlns='http://schemas.microsoft.com/sharepoint/soap/'>"
                + "<result version='@2.0' size='2000'/><result version='1.0' size='x'/><result version='0.1'/></results>");
            XmlNode first = doc.DocumentElement.FirstChild;

            Assert.Equal("@2.0", XmlHelper.GetPropertySafe(first.Attributes, "version"));
            Assert.Equal("", XmlHelper.GetPropertySafe(first.Attributes, "missing"));
            Assert.Equal("", XmlHelper.GetPropertySafe(null, "version"));
            Assert.Equal(2000, XmlHelper.GetPropertySafeInt32(first.Attributes, "size"));
            // A value that is not a number, like a missing attribute, reads as 0 rather than
            // throwing.
            Assert.Equal(0, XmlHelper.GetPropertySafeInt32(first.NextSibling.Attributes, "size"));
            Assert.Equal(0, XmlHelper.GetPropertySafeInt32(doc.DocumentElement.LastChild.Attributes, "size"));
            // "//" searches from the document root, so all three results are found even though the
            // query starts at the first one.
            Assert.Equal(3, XmlHelper.RunXPathQuery(first, "//sp:result").Count);
        }

        [Fact]
        public void TheIpsaOfASiteIsTheFarmOnItsHostElseTheFirstFarm()
        {
            string sIpsa;
            // AppSettings is static and shared with other tests, so the Farm keys are cleared
            // before the test and again after it. With no farm, the lookup fails and returns an
            // empty address.
            BaseMainForm.AppSettings.RemoveSettingsStartingWith("Farm.");
            Assert.False(IpsaRelated.GetIpsaServiceAddress("http://portal/sites/a", out sIpsa));
            Assert.Equal("", sIpsa);

            BaseMainForm.AppSettings.SetValue("Farm.Count", "2");
            BaseMainForm.AppSettings.SetValue("Farm.1.IPSA", "http://spfarm1:8080/SharePointService.asmx");
            BaseMainForm.AppSettings.SetValue("Farm.2.IPSA", "http://PORTAL:8080/SharePointService.asmx");

            // Hosts are compared without regard to case, so "portal" finds the farm whose IPSA is
            // on PORTAL. A host that no farm matches gets farm 1.
            Assert.True(IpsaRelated.GetIpsaServiceAddress("http://portal/sites/a", out sIpsa));
            Assert.Equal("http://PORTAL:8080/SharePointService.asmx", sIpsa);
            Assert.True(IpsaRelated.GetIpsaServiceAddress("http://intranet.example.com/sites/b", out sIpsa));
            Assert.Equal("http://spfarm1:8080/SharePointService.asmx", sIpsa);
            BaseMainForm.AppSettings.RemoveSettingsStartingWith("Farm.");
        }
    }
}
