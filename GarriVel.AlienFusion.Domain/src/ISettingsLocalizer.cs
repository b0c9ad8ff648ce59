/*
 * Returns a parsed form of a subgroup or setting, which is used before publishing.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface ISettingsLocalizer
	{
		ISubGroup parsed(ISubGroup subGroup);
		ISetting parsed(ISetting setting);
	}
}
