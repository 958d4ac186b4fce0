// Stand-in for Microsoft.Web.Administration (IIS's configuration API), used by IpsaCfg (002): the
// web sites, <sites><site name=... id=...> in the configuration file (see ServerManager), with their
// bindings, applications and virtual directories.
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public class SiteCollection : ConfigurationElementCollectionBase<Site>
    {
        internal SiteCollection(XElement container)
            : base(container, "site", x => new Site(x))
        {
        }

        /// <summary>
        /// The site of that name, or null.
        /// </summary>
        public Site this[string sName]
        {
            get { return Find(sName); }
        }
    }

    /// <summary>
    /// A web site. Its name is set with SetAttributeValue("name", ...).
    /// </summary>
    public class Site : ConfigurationElement
    {
        internal Site(XElement element)
            : base(element)
        {
        }

        public string Name
        {
            get { return GetAttribute("name"); }
        }

        public long Id
        {
            get { return long.Parse(GetAttribute("id") ?? "0"); }
            set { SetAttributeValue("id", value); }
        }

        public ConfigurationElementCollectionBase<Binding> Bindings
        {
            get { return new ConfigurationElementCollectionBase<Binding>(Child("bindings"), "binding", x => new Binding(x)); }
        }

        /// <summary>
        /// The &lt;application&gt; elements directly inside the &lt;site&gt;.
        /// </summary>
        public ConfigurationElementCollectionBase<Application> Applications
        {
            get { return new ConfigurationElementCollectionBase<Application>(m_Element, "application", x => new Application(x)); }
        }

        /// <summary>
        /// Writes state="Started" on the site in the file. The site must be committed.
        /// </summary>
        public ObjectState Start()
        {
            ServerManager.Record("sites", "site", Name, "state", ObjectState.Started.ToString());
            SetAttributeValue("state", ObjectState.Started);
            return ObjectState.Started;
        }
    }

    public class Binding : ConfigurationElement
    {
        internal Binding(XElement element)
            : base(element)
        {
        }

        public string Protocol
        {
            get { return GetAttribute("protocol"); }
            set { SetAttributeValue("protocol", value); }
        }

        /// <summary>
        /// "IP:port:host header", e.g. "*:8080:".
        /// </summary>
        public string BindingInformation
        {
            get { return GetAttribute("bindingInformation"); }
            set { SetAttributeValue("bindingInformation", value); }
        }
    }

    public class Application : ConfigurationElement
    {
        internal Application(XElement element)
            : base(element)
        {
        }

        public string Path
        {
            get { return GetAttribute("path"); }
            set { SetAttributeValue("path", value); }
        }

        public string ApplicationPoolName
        {
            get { return GetAttribute("applicationPool"); }
            set { SetAttributeValue("applicationPool", value); }
        }

        public ConfigurationElementCollectionBase<VirtualDirectory> VirtualDirectories
        {
            get { return new ConfigurationElementCollectionBase<VirtualDirectory>(m_Element, "virtualDirectory", x => new VirtualDirectory(x)); }
        }
    }

    public class VirtualDirectory : ConfigurationElement
    {
        internal VirtualDirectory(XElement element)
            : base(element)
        {
        }

        public string Path
        {
            get { return GetAttribute("path"); }
            set { SetAttributeValue("path", value); }
        }

        public string PhysicalPath
        {
            get { return GetAttribute("physicalPath"); }
            set { SetAttributeValue("physicalPath", value); }
        }
    }
}
