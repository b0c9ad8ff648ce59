/*
 * Minimal logging sink that writes one message string.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface ILog
	{
		void write(string msg);
	}
}
