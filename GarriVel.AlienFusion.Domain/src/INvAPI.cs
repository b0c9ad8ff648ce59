/*
 * GPU power wrapper exposing a status, an initialization check, PowerMizer support, and reading or
 * setting limits per power source.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface INvAPI
	{
		NV_STATUS Status
		{
			get;
		}

		bool canInitialize();
		bool isPowerMizerSupported();
		void setPowerMizerSoftLimit(NV_PWR_SOURCE source, NV_LEVEL level);
		NV_LEVEL getPowerMizerInfo(NV_PWR_SOURCE source, NV_SELECT select);
	}
}
