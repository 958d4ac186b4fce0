using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Melretro.SharePoint.IpsaCfg;
using Melretro.SqlAdminToolset.Core;
using Xunit;

namespace Melretro.PointAdmin.Tests
{
    /// <summary>
    /// The jobs of IpsaCfg (002), run through its command-line handler against an IIS
    /// configuration file of each test's own (MELRETRO_IIS_CONFIG).
    /// </summary>
    public class IpsaCfgTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own folder and
        /// configuration file.
        /// </summary>
        private readonly string m_sFolder = Path.Combine(Path.GetTempPath(), "melretro-ipsacfg-" + Guid.NewGuid().ToString("N"));
        private readonly string m_sConfigFile;
        private string m_sOutput;

        public IpsaCfgTests()
        {
            PrivateAppData.Use();
            Directory.CreateDirectory(m_sFolder);
            m_sConfigFile = Path.Combine(m_sFolder, "applicationHost.xml");
            // IpsaCfg reads and writes this file instead of the machine's IIS configuration.
            Environment.SetEnvironmentVariable("MELRETRO_IIS_CONFIG", m_sConfigFile);
        }

        public void Dispose()
        {
            // This is cleared so that a later test in the same process does not write into the
            // deleted folder.
            Environment.SetEnvironmentVariable("MELRETRO_IIS_CONFIG", null);
            Directory.Delete(m_sFolder, true);
        }

        [Fact]
        public void ConfigureTwiceCreatesThePoolSiteAndVirtualDirectoryOnce()
        {
            string[] args = Args("/identity:SpecificUser", "/user:CONTOSO\\ipsa", "/password:secret");
            // The second run must find the pool, site and virtual directory already there.
            // Single() below fails if anything was added twice.
            Assert.Equal(0, Run(args));
            Assert.Equal(0, Run(args));

            XElement pool = Config().Descendants("add").Single();
            Assert.Equal("IpsaPool", pool.Attribute("name").Value);
            Assert.Equal("CONTOSO\\ipsa", pool.Element("processModel").Attribute("userName").Value);
            XElement site = Config().Descendants("site").Single();
            Assert.Equal("*:8091:", site.Descendants("binding").Single().Attribute("bindingInformation").Value);
            Assert.Equal(new[] { "/", "/IPSA" }, site.Elements("application").Select(a => a.Attribute("path").Value));
            // The message comes from the second run.
            Assert.Contains("Virtual directory /IPSA already exists.", m_sOutput);
            Assert.Contains("web site IPSA: id 1, port 8091", m_sOutput);
        }

        [Fact]
        public void ChecksAndRecycleAnswerFromTheConfigurationFile()
        {
            // The site has id 7, so Site gives it port 8097. The output must report that port
            // rather than the /port:8091 argument.
            WriteConfig(Site("IPSA", 7, "/IPSA"));

            Assert.Equal(0, Run(Args()));

            Assert.Contains("Application pool IpsaPool already exists.", m_sOutput);
            Assert.Contains("Web site IPSA already exists.", m_sOutput);
            Assert.Contains("Virtual directory /IPSA already exists.", m_sOutput);
            Assert.Contains("web site IPSA: id 7, port 8097", m_sOutput);
            Assert.Equal(2, Config().Descendants("application").Count());
            // lastRecycle on the pool's entry shows that the recycle step wrote to the file.
            Assert.NotNull(Config().Descendants("add").Single().Attribute("lastRecycle"));
        }

        [Fact]
        public void AnotherSitesVirtualDirectoryIsNotTheIpsas()
        {
            // Here the site named Other owns /IPSA. The IPSA site must still get its own /IPSA
            // application, because the check is per site.
            WriteConfig(Site("Other", 1, "/IPSA") + Site("IPSA", 2));

            Assert.Equal(0, Run(Args()));

            XElement site = Config().Descendants("site").Single(s => s.Attribute("name").Value == "IPSA");
            Assert.Equal(new[] { "/", "/IPSA" }, site.Elements("application").Select(a => a.Attribute("path").Value));
        }

        [Theory]
        [InlineData("/port:http")]
        [InlineData("/vdir:")]
        [InlineData("/identity:Nobody")]
        [InlineData("/identity:SpecificUser")]
        [InlineData("/colour:red")]
        public void BadArgumentsShowTheUsageAndReturnMinusOne(string sBadArgument)
        {
            // Each bad argument is rejected before any work is done. Examples are a port that is
            // not a number, an empty vdir, an unknown identity, SpecificUser without /user and
            // /password, and an unknown switch.
            Assert.Equal(-1, Run(Args(sBadArgument)));

            Assert.Contains("/pool:name", m_sOutput);
            // A rejected run never creates the configuration file.
            Assert.False(File.Exists(m_sConfigFile));
        }

        /// <summary>
        /// The arguments of a good run, with those given put in place of (or beside) the default.
        /// </summary>
        private string[] Args(params string[] changes)
        {
            string[] defaults = { "/pool:IpsaPool", "/identity:NetworkService", "/site:IPSA", "/port:8091", "/path:" + m_sFolder, "/vdir:IPSA" };
            Func<string, string> name = s => s.Split(':')[0];
            // A change replaces the default with the same name before the colon; otherwise it is
            // added. For example, Args("/port:http") keeps the other five defaults and ends with
            // "/port:http".
            return defaults.Where(d => !changes.Any(c => name(c) == name(d))).Concat(changes).ToArray();
        }

        /// <summary>
        /// Runs IpsaCfg as its Program does, catching what it prints.
        /// </summary>
        private int Run(string[] args)
        {
            TextWriter stdout = Console.Out;
            TextWriter stderr = Console.Error;
            StringWriter output = new StringWriter();
            // Both streams go to one writer, so m_sOutput holds messages and errors in the order
            // they were printed.
            Console.SetOut(output);
            Console.SetError(output);
            try
            {
                return ToolStartup.ToolMain(args, "IPSA Configuration", "IpsaCfg", string.Empty, true, useGUI => new CommandLineHandler());
            }
            finally
            {
                // The console is restored in finally so that an exception does not leave later
                // tests writing into this writer.
                Console.SetOut(stdout);
                Console.SetError(stderr);
                m_sOutput = output.ToString();
            }
        }

        private XElement Config()
        {
            return XDocument.Load(m_sConfigFile).Root;
        }

        private void WriteConfig(string sSites)
        {
            File.WriteAllText(m_sConfigFile, "<configuration><system.applicationHost><applicationPools>" +
                "<add name='IpsaPool'><processModel identityType='NetworkService'/></add></applicationPools>" +
                "<sites>" + sSites + "</sites></system.applicationHost></configuration>");
        }

        /// <summary>
        /// A site on port 8090 + id with its root application and, if named, one more.
        /// </summary>
        private string Site(string sName, int nId, string sApplication = null)
        {
            string sApp = "<application path='{0}' applicationPool='IpsaPool'><virtualDirectory path='/' physicalPath='" + m_sFolder + "'/></application>";
            // The port is 8090 + id, so Site("IPSA", 7) binds "*:8097:".
            return string.Format("<site name='{0}' id='{1}'><bindings><binding protocol='http' bindingInformation='*:{2}:'/></bindings>", sName, nId, 8090 + nId)
                + string.Format(sApp, "/") + ((sApplication == null) ? string.Empty : string.Format(sApp, sApplication)) + "</site>";
        }
    }
}
