/*
 * Start and stop lifecycle with a flag reporting whether it is running.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface IService
	{
		void start();
		void stop();

		bool isRunning
		{
			get;
		}
	}
}
