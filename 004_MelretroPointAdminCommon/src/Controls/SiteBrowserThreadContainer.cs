/*
 * Holds five plain get/set properties with no validation or locking: a FarmIpsa string,
 * AlternateCredentials, a SecurityTrim flag, an XML result string and a Success flag.
 */
using System.Web.Services.Protocols;

namespace Melretro.PointAdmin.Common.Controls
{
    public class SiteBrowserThreadContainer
    {
        private string _FarmIpsa;
        private AlternateCredentials _AlternateCredentials;
        private bool _SecurityTrim;
        /// <summary>
        /// Starts false, so Success reads false until something sets it.
        /// </summary>
        private bool _Success;
        /// <summary>
        /// Starts as an empty string rather than null, though the setter still accepts null.
        /// </summary>
        private string _XmlResults = string.Empty;

        public string XmlResults
        {
            get { return _XmlResults; }
            set { _XmlResults = value; }
        }

        public string FarmIpsa
        {
            get { return _FarmIpsa; }
            set { _FarmIpsa = value; }
        }

        public AlternateCredentials AlternateCredentials
        {
            get { return _AlternateCredentials; }
            set { _AlternateCredentials = value; }
        }

        public bool SecurityTrim
        {
            get { return _SecurityTrim; }
            set { _SecurityTrim = value; }
        }

        public bool Success
        {
            get { return _Success; }
            set { _Success = value; }
        }

    }
}
