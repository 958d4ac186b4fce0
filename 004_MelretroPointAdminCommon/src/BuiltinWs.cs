using Melretro.PointAdmin.Common.wsLists;
using Melretro.PointAdmin.Common.wsVersions;

namespace Melretro.PointAdmin.Common
{
    /// <summary>
    /// Makes clients of SharePoint's own web services (the "built-in" ones under _vti_bin).
    /// </summary>
    public class BuiltinWs
    {
        /// <summary>
        /// A Lists.asmx client for the URL (&lt;web&gt;/_vti_bin/lists.asmx), with the credentials
        /// <see cref="IpsaWs.GetCredentials"/> chooses.
        /// </summary>
        public Lists GetListsWs(string sUrl, AlternateCredentials creds)
        {
            Lists ws = new Lists();
            ws.Url = sUrl;
            ws.Credentials = IpsaWs.GetCredentials(sUrl, creds);
            return ws;
        }

        /// <summary>
        /// A Versions.asmx client for the URL (&lt;web&gt;/_vti_bin/versions.asmx).
        /// </summary>
        public Versions GetVersionsWs(string sUrl, AlternateCredentials creds)
        {
            Versions ws = new Versions();
            ws.Url = sUrl;
            ws.Credentials = IpsaWs.GetCredentials(sUrl, creds);
            return ws;
        }
    }
}
