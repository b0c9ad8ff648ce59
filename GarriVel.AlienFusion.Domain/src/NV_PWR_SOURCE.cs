/*
 * Power source selector for INvAPI calls: AC or battery.
 */
namespace GarriVel.AlienFusion.Domain
{
	public enum NV_PWR_SOURCE
	{
		NVAPI_PWR_SOURCE_AC = 1,
		NVAPI_PWR_SOURCE_BATT = 2
	}
}
