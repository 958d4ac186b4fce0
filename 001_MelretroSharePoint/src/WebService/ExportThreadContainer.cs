/*
 * Bundles a SharePoint SPExport with a Guid job key, a status file path, a Windows identity and
 * error text, so they can be passed around as one mutable object. It has no logic of its own:
 * every property reads and writes its backing field directly.
 */
using System;
using Microsoft.SharePoint.Deployment;

namespace Melretro.SharePoint.WebService
{
    #region class to hold Export object and some job info

    public class ExportThreadContainer
    {
        private SPExport _Export;
        /// <summary>
        /// Typed as a Guid, not text, despite the name.
        /// </summary>
        private Guid _JobName;
        private string _StatusFile;
        /// <summary>
        /// Stays null until a caller assigns an identity.
        /// </summary>
        private System.Security.Principal.WindowsIdentity _CurrentIdentity;
        private string _Error;

        public SPExport Export
        {
            get { return this._Export; }
            set { _Export = value; }
        }

        public Guid JobName
        {
            get { return this._JobName; }
            set { _JobName = value; }
        }

        public string StatusFile
        {
            get { return _StatusFile; }
            set { _StatusFile = value; }
        }

        public System.Security.Principal.WindowsIdentity CurrentIdentity
        {
            get { return _CurrentIdentity; }
            set { _CurrentIdentity = value; }
        }

        /// <summary>
        /// The exception text of a failed export; null while the export has not failed.
        /// </summary>
        public string Error
        {
            get { return _Error; }
            set { _Error = value; }
        }
    }

    #endregion
}
