using System;
using BBS.TracerX;

namespace Melretro.PointAdmin.Common 
{
   /// <summary>
   /// handle conversions between some common types without exceptions
   /// </summary>
   public class ConvertSafe
   {
      protected static readonly BBS.TracerX.Logger Log = BBS.TracerX.Logger.GetLogger("ConvertSafe");

      public ConvertSafe()
      {
      }

      /// <summary>
      /// A null input gives 0, not nDefault. Fractional values are rounded. Format, cast and
      /// overflow failures give nDefault.
      /// </summary>
      public static int ToInt32(object o, int nDefault)
      {
         int nRet = nDefault;
         try {
            nRet = Convert.ToInt32(o);
         } catch (Exception) {
         }
         return nRet;
      }

      /// <summary>
      /// The range is inclusive, and out-of-range input yields the default, not a clamped value.
      /// For example, ("250", 5, 0, 100) returns 5.
      /// </summary>
      public static int ToInt32(object o, int nDefault, int nMin, int nMax)
      {
         int nRet = nDefault;
         try {
            nRet = Convert.ToInt32(o);

            if (nRet < nMin || nRet > nMax)
               nRet = nDefault;
         } catch (Exception) {
         }
         return nRet;
      }

      public static long ToInt64(object o, long nDefault, long nMin, long nMax)
      {
         long nRet = nDefault;
         try {
            nRet = Convert.ToInt64(o);

            if (nRet < nMin || nRet > nMax)
               nRet = nDefault;
         } catch (Exception) {
         }
         return nRet;
      }

      /// <summary>
      /// The input is a file time in 100-nanosecond ticks, and the result is UTC. A null string
      /// parses as 0, giving the file-time epoch rather than the fallback.
      /// </summary>
      public static DateTime ToDateTimeFromInt64(string sInt64Time)
      {
         using(Logger.CallEnder e = Log.InfoCall()) {
      
            DateTime tReturnDate = new DateTime(1980, 1, 1);
            try {
               tReturnDate = DateTime.FromFileTimeUtc(Convert.ToInt64(sInt64Time));
            } catch (Exception ex) {
               Log.ErrorFormat("Exception occurred ToDateTimeFromInt64: {0}", ex);
               //ignore
            }
            return tReturnDate;
         }
      }

      /// <summary>
      /// Strings other than "true" or "false" (any case) give the default. Nonzero numbers give
      /// true, and null gives false.
      /// </summary>
      public static bool ToBoolean(object o, bool bDefault)
      {
         bool bRet = bDefault;
         try {
            bRet = Convert.ToBoolean(o);
         } catch (Exception) {
         }
         return bRet;
      }

      /// <summary>
      /// Maps a specified string value to its enumerator constant value
      /// </summary>
      /// <param name="value">String to convert to enum value.</param>
      /// <param name="EnumType">Type of the Enum</param>
      /// <param name="DoStringCorrection">Lower case and trim the two strings before compare.</param>
      /// <param name="DefaultVal">Value to return if the value is not found in the enumeration.</param>
      /// <returns></returns>
      public static int StringToEnum(string value, Type EnumType, bool DoStringCorrection, int DefaultVal)
      {
         // Both arrays are sorted by value, so index i pairs a name with its value. The cast needs
         // an int-based enum. A null value throws.
         string[] EnumStrings = Enum.GetNames(EnumType);
         int[] EnumInts = (int[])Enum.GetValues(EnumType);

         if (DoStringCorrection) {
            for (int i = 0; i < EnumInts.Length; i++) {
               if (EnumStrings[i].ToLower().Trim() == value.ToLower().Trim()) {
                  return EnumInts[i];
               }
            }
         } else {
            for (int i = 0; i < EnumInts.Length; i++) {
               if (EnumStrings[i] == value) {
                  return EnumInts[i];
               }
            }
         }
         return DefaultVal;
      }
   }
}
