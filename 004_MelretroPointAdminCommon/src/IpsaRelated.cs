using System;
using System.Collections.Generic;
using BBS.TracerX;
using Melretro.PointAdmin.Common.BaseForms;
using Melretro.SharePoint.Shared;

namespace Melretro.PointAdmin.Common
{
    /// <summary>
    /// Helpers for talking to the IPSA management web service.
    /// </summary>
    public static class IpsaRelated
    {
        private static readonly Logger Log = Logger.GetLogger("IpsaRelated");

        #region Farm list

        /// <summary>
        /// The farm list of the settings (BaseMainForm.AppSettings): "Farm.Count" farms, farm n
        /// (from 1) with its IPSA address under "Farm.n.IPSA". Empty addresses are left out.
        /// </summary>
        public static List<string> GetIpsaAddresses()
        {
            List<string> listIpsa = new List<string>();
            int nFarms = ConvertSafe.ToInt32(BaseMainForm.AppSettings.GetSetting("Farm.Count", "0"), 0, 0, 10000);
            for (int i = 1; i <= nFarms; i++)
            {
                string sIpsa = BaseMainForm.AppSettings.GetSetting(XmlSettings.MakeKey("Farm", i, "IPSA"), string.Empty).Trim();
                if (sIpsa.Length > 0)
                {
                    listIpsa.Add(sIpsa);
                }
            }
            return listIpsa;
        }

        /// <summary>
        /// Replaces the farm list of the settings and saves the settings file.
        /// </summary>
        public static void SaveIpsaAddresses(IList<string> listIpsa)
        {
            BaseMainForm.AppSettings.RemoveSettingsStartingWith("Farm.");
            for (int i = 1; i <= listIpsa.Count; i++)
            {
                BaseMainForm.AppSettings.SetValue(XmlSettings.MakeKey("Farm", i, "IPSA"), listIpsa[i - 1]);
            }
            BaseMainForm.AppSettings.SetValue("Farm.Count", listIpsa.Count.ToString());
            BaseMainForm.AppSettings.SaveSettingsFile();
        }

        /// <summary>
        /// The IPSA of the farm that serves the site: the IPSA runs on the farm's own server, so it
        /// is the farm whose IPSA address has the site's host name; failing that, the first farm
        /// of the list. False (and "") when the farm list is empty.
        /// </summary>
        public static bool GetIpsaServiceAddress(string sSiteUrl, out string sIpsaUrl)
        {
            using (Log.InfoCall())
            {
                List<string> listIpsa = GetIpsaAddresses();
                sIpsaUrl = (listIpsa.Count > 0) ? listIpsa[0] : string.Empty;
                Uri uriSite;
                if (Uri.TryCreate(sSiteUrl, UriKind.Absolute, out uriSite))
                {
                    foreach (string sIpsa in listIpsa)
                    {
                        Uri uriIpsa;
                        if (Uri.TryCreate(sIpsa, UriKind.Absolute, out uriIpsa)
                            && string.Equals(uriIpsa.Host, uriSite.Host, StringComparison.OrdinalIgnoreCase))
                        {
                            sIpsaUrl = sIpsa;
                            break;
                        }
                    }
                }
                Log.InfoFormat("IPSA for {0}: {1}", sSiteUrl, sIpsaUrl);
                return sIpsaUrl.Length > 0;
            }
        }

        #endregion

        #region Service

        /// <summary>
        /// A client of the IPSA (see <see cref="IpsaWs.GetIpsaWs"/>) once its connection test
        /// (CheckConnection) has succeeded; otherwise false, with the reason in sErrorMessage.
        /// </summary>
        public static bool GetIpsaServiceWithErrorMsg(string sIpsaUrl, AlternateCredentials creds, out SharePointService ws,
            out string sErrorMessage)
        {
            using (Log.InfoCall())
            {
                ws = null;
                try
                {
                    SharePointService wsCandidate = new IpsaWs().GetIpsaWs(sIpsaUrl, creds);
                    SharePointFarm farm;
                    if (!DeserializeObject<SharePointFarm>(wsCandidate.CheckConnection(), out farm))
                    {
                        sErrorMessage = string.Format("The management service at {0} gave an answer that could not be read.", sIpsaUrl);
                    }
                    else if (!farm.Success)
                    {
                        sErrorMessage = string.Format("The management service at {0} reported an error: {1}", sIpsaUrl, farm.ErrorMessage);
                    }
                    else
                    {
                        sErrorMessage = string.Empty;
                        ws = wsCandidate;
                    }
                }
                catch (Exception ex)
                {
                    sErrorMessage = string.Format("The management service at {0} could not be reached: {1}", sIpsaUrl, ex.Message);
                }
                if (ws == null)
                {
                    Log.ErrorFormat("{0}", sErrorMessage);
                }
                return ws != null;
            }
        }

        /// <summary>
        /// Like <see cref="GetIpsaServiceWithErrorMsg"/>; the reason of a failure is only logged.
        /// </summary>
        public static bool GetIpsaService(string sIpsaUrl, AlternateCredentials creds, out SharePointService ws)
        {
            string sErrorMessage;
            return GetIpsaServiceWithErrorMsg(sIpsaUrl, creds, out ws, out sErrorMessage);
        }

        #endregion

        /// <summary>
        /// Reads an object from the XML string a web method returned. The string is read through its
        /// UTF-8 bytes, as the service itself reads its XML, since it starts with a byte-order mark.
        /// </summary>
        /// <returns>true when the XML held a T</returns>
        public static bool DeserializeObject<T>(string xml, out T oOut)
        {
            using (Log.InfoCall())
            {
                return Melretro.SharePoint.WebService.SharePointService.CollectionFromXml<T>(xml, out oOut);
            }
        }
    }
}
