// Stand-in for Microsoft.Web.Administration (IIS's configuration API), used by IpsaCfg (002): the
// application pools, <applicationPools><add name=...> in the configuration file (see ServerManager).
using System;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    /// <summary>
    /// The identity a pool's worker process runs as. The values are IIS's: IpsaCfg casts them to
    /// int and mixes them with the IIS 6 metabase's numbers.
    /// </summary>
    public enum ProcessModelIdentityType
    {
        LocalSystem = 0,
        LocalService = 1,
        NetworkService = 2,
        SpecificUser = 3,
        ApplicationPoolIdentity = 4
    }

    public enum ManagedPipelineMode
    {
        Integrated = 0,
        Classic = 1
    }

    public enum ObjectState
    {
        Starting = 0,
        Started = 1,
        Stopping = 2,
        Stopped = 3,
        Unknown = 4
    }

    public class ApplicationPoolCollection : ConfigurationElementCollectionBase<ApplicationPool>
    {
        internal ApplicationPoolCollection(XElement container)
            : base(container, "add", x => new ApplicationPool(x))
        {
        }

        /// <summary>
        /// The pool of that name, or null.
        /// </summary>
        public ApplicationPool this[string sName]
        {
            get { return Find(sName); }
        }

        public ApplicationPool Add(string sName)
        {
            ApplicationPool appPool = CreateElement();
            appPool.SetAttributeValue("name", sName);
            return Add(appPool);
        }
    }

    public class ApplicationPool : ConfigurationElement
    {
        internal ApplicationPool(XElement element)
            : base(element)
        {
        }

        public string Name
        {
            get { return GetAttribute("name"); }
        }

        public ManagedPipelineMode ManagedPipelineMode
        {
            get { return (ManagedPipelineMode)Enum.Parse(typeof(ManagedPipelineMode), GetAttribute("managedPipelineMode") ?? "Integrated"); }
            set { SetAttributeValue("managedPipelineMode", value); }
        }

        public bool AutoStart
        {
            get { return GetAttribute("autoStart") != "false"; }
            set { SetAttributeValue("autoStart", value); }
        }

        public string ManagedRuntimeVersion
        {
            get { return GetAttribute("managedRuntimeVersion"); }
            set { SetAttributeValue("managedRuntimeVersion", value); }
        }

        public ProcessModel ProcessModel
        {
            get { return new ProcessModel(Child("processModel")); }
        }

        public Recycling Recycling
        {
            get { return new Recycling(Child("recycling")); }
        }

        /// <summary>
        /// Writes the time (UTC) to the pool's lastRecycle attribute in the file. The pool must be
        /// committed.
        /// </summary>
        public ObjectState Recycle()
        {
            string sNow = DateTime.UtcNow.ToString("o");
            ServerManager.Record("applicationPools", "add", Name, "lastRecycle", sNow);
            SetAttributeValue("lastRecycle", sNow);
            return ObjectState.Started;
        }
    }

    public class ProcessModel : ConfigurationElement
    {
        internal ProcessModel(XElement element)
            : base(element)
        {
        }

        public ProcessModelIdentityType IdentityType
        {
            get { return (ProcessModelIdentityType)Enum.Parse(typeof(ProcessModelIdentityType), GetAttribute("identityType") ?? "ApplicationPoolIdentity"); }
            set { SetAttributeValue("identityType", value); }
        }

        public string UserName
        {
            get { return GetAttribute("userName"); }
            set { SetAttributeValue("userName", value); }
        }

        public string Password
        {
            get { return GetAttribute("password"); }
            set { SetAttributeValue("password", value); }
        }
    }

    public class Recycling : ConfigurationElement
    {
        internal Recycling(XElement element)
            : base(element)
        {
        }

        public PeriodicRestart PeriodicRestart
        {
            get { return new PeriodicRestart(Child("periodicRestart")); }
        }
    }

    public class PeriodicRestart : ConfigurationElement
    {
        internal PeriodicRestart(XElement element)
            : base(element)
        {
        }

        /// <summary>
        /// Written as d.hh:mm:ss, e.g. "1.00:00:00" for a day.
        /// </summary>
        public TimeSpan Time
        {
            get { return TimeSpan.Parse(GetAttribute("time") ?? "00:00:00"); }
            set { SetAttributeValue("time", value); }
        }
    }
}
