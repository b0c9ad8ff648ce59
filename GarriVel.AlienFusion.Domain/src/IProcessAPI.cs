/*
 * Finds processes by name, starts a program as the interactive user, and checks whether such a
 * user exists.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface IProcessAPI
	{
		IProcess[] getByName(string name);
		void startAsInteractiveUser(string fullPath);
		bool existInteractiveUser();
	}
}
