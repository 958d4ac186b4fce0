using System;
using System.Net;

namespace Melretro.PointAdmin.Common
{
   /// <summary>
   /// Holds alternate credential data for WSSUrl 
   /// </summary>
   public class AlternateCredentials
   {
      #region Enabled Property
      private bool m_bEnabled;
      /// <summary>
      /// Whether alternate credentials are enabled
      /// </summary>
      public bool Enabled
      {
         get
         {
            return m_bEnabled;
         }
         set
         {
            m_bEnabled = value;
         }
      }
      #endregion 

      /// <summary>
      /// Clears all credentials
      /// </summary>
      public void ClearCredentials()
      {
         // Only the cache is replaced. Domain, UserName, Password and Enabled keep their values.
         Cache = new CredentialCache();
      }

      /// <summary>
      /// Domain
      /// </summary>
      public string Domain = String.Empty;
      /// <summary>
      /// User Name
      /// </summary>
      public string UserName = String.Empty;
      /// <summary>
      /// Password
      /// </summary>
      public string Password = String.Empty;
      /// <summary>
      /// Credential CCache
      /// </summary>
      public CredentialCache Cache = new CredentialCache();
   }
}
