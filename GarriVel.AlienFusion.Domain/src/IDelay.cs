/*
 * Abstraction for pausing the caller for a given number of milliseconds.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface IDelay
	{
		void sleep(long miliseconds);
	}
}
