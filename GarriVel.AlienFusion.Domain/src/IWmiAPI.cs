/*
 * WMI access extended with a factory for monitor brightness control.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface IWmiAPI : GarriVel.Tools.WmiAPI
	{
		IWmiMonitorBrightness getInstanceOfMonitorBrightness();
	}
}
