/*
 * Filters a list of subgroups down to those that pass verification.
 */
using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain
{
	public interface IRequirementsVerifier
	{
		IList<ISubGroup> GetVerified(IList<ISubGroup> subGroups);
	}
}
