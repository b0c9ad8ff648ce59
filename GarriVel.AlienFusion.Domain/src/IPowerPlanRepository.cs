/*
 * Store of power plans offering lookup by id, the plan list, all plans, creation from a
 * personality and name, and removal.
 */
using System;
using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain
{
	public interface IPowerPlanRepository
	{
		IPowerPlan byPowerPlanId(Guid id);

		List<IPowerPlan> Plans
		{
			get;
		}

		List<IPowerPlan> allPlans();
		IPowerPlan create(Guid personality, string name);
		void remove(IPowerPlan plan);
	}
}
