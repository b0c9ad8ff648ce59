/*
 * Publishes a new subgroup or setting, or revises the existing current one with incoming data.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface ISettingsPublisher
	{
		void publish(ISubGroup subGroup);
		void revise(ISubGroup current, ISubGroup subGroup);
		void publish(ISetting setting);
		void revise(ISetting current, ISetting setting);
	}
}
