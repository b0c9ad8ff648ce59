/*
 * Tracks the active power plan, either activating a given plan or finding the active one in a
 * list.
 */
using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain
{
	public interface IPowerPlanActivator
	{
		IPowerPlan ActivePlan
		{
			get;
		}

		void activate(IPowerPlan plan);
		void selectActiveFrom(List<IPowerPlan> plans);
	}
}
