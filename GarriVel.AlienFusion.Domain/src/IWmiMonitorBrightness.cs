/*
 * Sets monitor brightness to a level, or restores it.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface IWmiMonitorBrightness
	{
		void setBrightness(int level);
		void restoreBrightness();
	}
}
