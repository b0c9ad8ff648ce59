/*
 * Reports the platform, the operating system and whether hibernation is allowed.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface ISysInfoAPI
	{
		Platform platform
		{
			get;
		}

		OS os
		{
			get;
		}

		bool isHibernateAllowed
		{
			get;
		}
	}
}
