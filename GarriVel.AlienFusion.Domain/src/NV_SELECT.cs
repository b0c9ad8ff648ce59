/*
 * Selects which PowerMizer index INvAPI reads: hard, soft or ADC.
 */
namespace GarriVel.AlienFusion.Domain
{
	public enum NV_SELECT
	{
		NVAPI_INDEX_PWR_MZR_HARD = 1,
		NVAPI_INDEX_PWR_MZR_SOFT = 2,
		NVAPI_INDEX_ADC = 3
	}
}
