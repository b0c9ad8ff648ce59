/*
 * Receives power broadcast settings when the power source or the PowerMizer setting changes.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface INvService
	{
		void powerSourceChanged(IPowerBroadcastSetting setting);
		void powerMizerChanged(IPowerBroadcastSetting setting);
	}
}
