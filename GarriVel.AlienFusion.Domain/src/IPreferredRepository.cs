/*
 * Keeps preferred plans separate from additional plans, and accepts additions in bulk or one at a
 * time, as well as removals.
 */
using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain
{
	public interface IPreferredRepository
	{
		List<IPowerPlan> PreferredPlans
		{
			get;
		}

		List<IPowerPlan> AdditionalPlans
		{
			get;
		}

		void addAll(List<IPowerPlan> plans);
		void add(IPowerPlan preferred);
		void remove(IPowerPlan deleted);
	}
}
