using System;

namespace Melretro.PointAdmin.Common
{
   /// <summary>
   /// Globals for this namespace space and the dlls.
   /// </summary>
    public class CoreGlobalsSptk
    {
        public CoreGlobalsSptk()
        {
        }
      /// <summary>
      /// Description text for all products
      /// </summary>
      public class Description
      {
         public Description()
         {
         }

         /// <summary>
         /// These are writable statics, so any code can replace the text at run time.
         /// </summary>
         public static String DescriptionSpaceTrends = "Track storage utilization and growth trends for sites, libraries and folders";
         public static String DescriptionSecurityReporter = "Reports on every account that has access to selected SharePoint content.";
      }

      /// <summary>
      /// Miscellanious static classes
      /// </summary>
      public class Misc
      {
         /// <summary>
         /// The version of the executing assembly.
         /// </summary>
         public static string ActualVersionString
         {
             get
             {
                // This is the version of the assembly containing this class, which need not be the
                // running executable.
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
             }
         }

         public Misc()
         {
         }
         /// <summary>
         /// Partial filename used for TestFile inserted by SiteMonitor
         /// </summary>
         public static String SiteMonitorTestFileBaseName = "zzzMelretroSiteMonitorTest_1AB4DF81_";
         /// <summary>
         /// Extension to use for TestFile inserted by SiteMonitor
         /// </summary>
         public static String SiteMonitorTestFileExtension = ".txt";
         /// <summary>
         /// Minimum MOSS Extension version in numeric format
         /// </summary>
         public static int MinVersionBuild = 194;
         /// <summary>
         /// Minimum MOSS Extension version in string format
         /// </summary>
         public static String MinVersionString = "2.0.194";
      }



   }
}
