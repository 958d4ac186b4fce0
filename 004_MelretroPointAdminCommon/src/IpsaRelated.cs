using System;
using BBS.TracerX;

namespace Melretro.PointAdmin.Common
{
    /// <summary>
    /// Helpers for talking to the IPSA management web service.
    /// </summary>
    public static class IpsaRelated
    {
        private static readonly Logger Log = Logger.GetLogger("IpsaRelated");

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
