/*
 * Decides whether the requirements of a subgroup or of a setting are met.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface IRequirementVerifier
	{
		bool IsRequirementMetFor(ISubGroup subGroup);
		bool IsRequirementMetFor(ISetting setting);
	}
}
