/*
 * Service that keeps a named process running under either the interactive user or the system user.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface IProcessController : IService
	{
		string Name
		{
			get;
			set;
		}

		bool CheckUnderSystemUser
		{
			set;
		}

		void ensureIsRunningUnderInteractiveUser();
		void ensureIsRunningUnderSystemUser();
	}
}
