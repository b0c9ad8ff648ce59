/*
 * Levels passed to and returned by the INvAPI PowerMizer calls, numbered from one to seven.
 */
namespace GarriVel.AlienFusion.Domain
{
	public enum NV_LEVEL
	{
		NVAPI_PWR_MZR_HARD_LIMIT_MAX = 1,
		NVAPI_PWR_MZR_HARD_LIMIT_BAL = 2,
		NVAPI_PWR_MZR_MAX_BATT = 3,
		NVAPI_PWR_MZR_SOFT_LIMIT_MAX = 4,
		NVAPI_PWR_MZR_SOFT_LIMIT_BAL = 5,
		NVAPI_ADC_OFF = 6,
		NVAPI_ADC_ON = 7
	}
}
