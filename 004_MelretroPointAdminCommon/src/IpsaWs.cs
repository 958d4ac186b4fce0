using System;
using System.Net;

namespace Melretro.PointAdmin.Common
{
    /// <summary>
    /// Makes clients of a farm's IPSA management web service.
    /// </summary>
    public class IpsaWs
    {
        /// <summary>
        /// A client of the IPSA at sIpsaUrl (e.g. http://server:8080/SharePointService.asmx) that
        /// calls with the alternate credentials when they are enabled, else as the current user.
        /// </summary>
        public SharePointService GetIpsaWs(string sIpsaUrl, AlternateCredentials creds)
        {
            SharePointService ws = new SharePointService();
            ws.Url = sIpsaUrl;
            ws.Credentials = GetCredentials(sIpsaUrl, creds);
            return ws;
        }

        /// <summary>
        /// With enabled alternate credentials: their cache, holding an NTLM entry for the URL (added
        /// once). Otherwise (also for null) the current user's default credentials.
        /// </summary>
        internal static ICredentials GetCredentials(string sUrl, AlternateCredentials creds)
        {
            if (creds == null || !creds.Enabled)
            {
                return CredentialCache.DefaultCredentials;
            }
            if (creds.Cache.GetCredential(new Uri(sUrl), "NTLM") == null)
            {
                creds.Cache.Add(new Uri(sUrl), "NTLM", new NetworkCredential(creds.UserName, creds.Password, creds.Domain));
            }
            return creds.Cache;
        }
    }
}
