/*
 * Turns a raw firmware integer into a dotted three-part string by dividing it by 10000 and
 * splitting the four decimals. For example, 12345 gives 1.2345, then major 1, minor 23 and
 * maintenance 45, which makes 1.23.45.
 */
using System;
using GarriVel.AlienFX.Communication;
using GarriVel.Tools;

namespace GarriVel.AlienFX.Tools.Classes
{
  public class FirmwareVersionFormatterClass: FirmwareVersionFormatter
  {
    public string ToString(int version)
    {
      using (var invariantCulture = new InvariantCulture())
      {
        decimal result = Convert.ToDecimal(version) / new decimal(10000);
        string strResult = result.ToString("0.0000");
        var major = ((int)result).ToString();
        var minor = strResult.Substring(strResult.IndexOf('.') + 1, 2);
        var maintenance = strResult.Substring(strResult.Length - 2);
        
        string firmwareVersion = string.Format("{0}.{1}.{2}", major, minor, maintenance);
        
        return firmwareVersion;
      }
    }
  }
}
