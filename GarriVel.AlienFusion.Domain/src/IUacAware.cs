/*
 * Tells whether admin rights are needed or held, and requests UAC elevation.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface IUacAware
	{
		bool NeedsAdminRights
		{
			get;
		}

		bool HasAdminRights
		{
			get;
		}

		void elevateUAC();
	}
}
