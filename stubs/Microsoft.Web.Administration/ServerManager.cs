// Stand-in for Microsoft.Web.Administration (IIS's configuration API), used by IpsaCfg (002):
// ServerManager, which reads and writes the IIS configuration file.
//
// CONFIGURATION FILE
// Environment variable MELRETRO_IIS_CONFIG holds its path; not set: <ApplicationData>/Melretro/
// applicationHost.xml. A missing file is an empty IIS. It is read when a ServerManager is created
// and written by CommitChanges; ApplicationPool.Recycle and Site.Start write at once, like the
// runtime actions they stand for. The shape follows IIS's applicationHost.config:
//
// <configuration>
//   <system.applicationHost>
//     <applicationPools>
//       <add name="IpsaPool" managedPipelineMode="Classic" managedRuntimeVersion="v2.0" autoStart="true"
//            lastRecycle="2024-05-01T10:00:00.0000000Z">            lastRecycle: the time of the last Recycle (UTC)
//         <processModel identityType="SpecificUser" userName="DOMAIN\svc" password="..."/>
//         <recycling><periodicRestart time="1.00:00:00"/></recycling>
//       </add>
//     </applicationPools>
//     <sites>
//       <site name="IPSA" id="1" state="Started">                   state: Started once Site.Start ran
//         <bindings><binding protocol="http" bindingInformation="*:8080:"/></bindings>
//         <application path="/" applicationPool="IpsaPool">
//           <virtualDirectory path="/" physicalPath="/srv/ipsa"/>
//         </application>
//       </site>
//     </sites>
//   </system.applicationHost>
// </configuration>
//
// Enums are written by name (identityType LocalSystem, LocalService, NetworkService, SpecificUser,
// ApplicationPoolIdentity; managedPipelineMode Integrated, Classic). Names compare case-insensitively.
using System;
using System.IO;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// The IIS configuration as read from the configuration file when this object was created.
    /// </summary>
    public class ServerManager : IDisposable
    {
        #region Fields

        public const string EnvironmentVariable = "MELRETRO_IIS_CONFIG";

        private readonly string m_sFile;
        private readonly XDocument m_Document;

        #endregion

        #region Construction

        public ServerManager()
        {
            m_sFile = Environment.GetEnvironmentVariable(EnvironmentVariable);
            if (string.IsNullOrEmpty(m_sFile))
            {
                m_sFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Melretro", "applicationHost.xml");
            }
            m_Document = File.Exists(m_sFile) ? XDocument.Load(m_sFile) : new XDocument(new XElement("configuration"));
        }

        public void Dispose()
        {
        }

        #endregion

        #region Configuration

        public ApplicationPoolCollection ApplicationPools
        {
            get { return new ApplicationPoolCollection(Section("applicationPools")); }
        }

        public SiteCollection Sites
        {
            get { return new SiteCollection(Section("sites")); }
        }

        /// <summary>
        /// Writes every change made through this object to the configuration file.
        /// </summary>
        public void CommitChanges()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_sFile)));
            m_Document.Save(m_sFile);
        }

        /// <summary>
        /// &lt;configuration&gt;&lt;system.applicationHost&gt;&lt;sName&gt;, added when missing.
        /// </summary>
        private XElement Section(string sName)
        {
            XElement host = new ConfigurationElement(m_Document.Root).Child("system.applicationHost");
            return new ConfigurationElement(host).Child(sName);
        }

        /// <summary>
        /// Sets an attribute on the named pool or site in the file itself, leaving other changes
        /// that are not committed aside. Throws when the file does not hold that pool or site.
        /// </summary>
        internal static void Record(string sSection, string sItemName, string sName, string sAttribute, string sValue)
        {
            ServerManager serverManager = new ServerManager();
            ConfigurationElement element = new ConfigurationElementCollectionBase<ConfigurationElement>(serverManager.Section(sSection),
                sItemName, x => new ConfigurationElement(x)).Find(sName);
            if (element == null)
            {
                throw new InvalidOperationException(string.Format("The configuration file holds no {0} named {1}.", sItemName, sName));
            }
            element.SetAttributeValue(sAttribute, sValue);
            serverManager.CommitChanges();
        }

        #endregion
    }
}
