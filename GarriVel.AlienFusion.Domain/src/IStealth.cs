/*
 * Gets or sets whether stealth mode is on.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface IStealth
	{
		bool IsOnStealth
		{
			get;
			set;
		}
	}
}
