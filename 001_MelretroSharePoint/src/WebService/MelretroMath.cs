/*
 * Converts a byte count to whole megabytes; the result stays 0 if logging throws.
 */
namespace Melretro.SharePoint.WebService
{
	public class MelretroMath
	{
		public static long GetMB( long n)
		{
			long lResult = 0;
			try
			{
				LoggingWs.LogInfo("GetMB - {0}", n );
				// Integer division truncates toward zero, so 3,145,727 bytes gives 2, not 3.
				lResult = n / (1024*1024);
			}
			catch ( System.Exception e )
			{
				LoggingWs.LogError("Exception occurred GetMB: {0}", e );
			}
			return lResult;
		}
	}
}
