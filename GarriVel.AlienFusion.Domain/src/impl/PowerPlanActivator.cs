/*
 * Keeps the single current plan and flips Active flags when the active scheme changes. activate
 * writes the new scheme to the system API and then records it, while selectActiveFrom asks the API
 * which scheme is active and picks the matching plan from a list.
 */
using System;
using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain.impl
{
	public class PowerPlanActivator : IPowerPlanActivator
	{
		private IPowerProf api;
		IPowerPlan plan;

		public IPowerProf API
		{
			set
			{
				api = value;
			}
		}

		public IPowerPlan ActivePlan
		{
			get
			{
				return plan;
			}
		}

		IPowerPlan getActiveFrom(IEnumerable<IPowerPlan> plans)
		{
			var active_scheme = api.PowerGetActiveScheme();
			foreach (var plan in plans)
			{
				if (plan.Id == active_scheme)
				{
					return plan;
				}
			}
			// Thrown when no plan in the list has the system's active scheme id, which includes an
			// empty list.
			throw new Exception("could not find active plan");
		}

	   public void activate(IPowerPlan newPlan)
		{
			api.PowerSetActiveScheme(newPlan.Id);
			switchFor(newPlan);
		}

		public void selectActiveFrom(List<IPowerPlan> plans)
		{
			var activePlan = getActiveFrom(plans);
			switchFor(activePlan);
		}

		/// <summary>
		/// The lock is static, so the check-and-swap is serialized across all activator instances.
		/// </summary>
		static readonly object activation = new Object();
		void switchFor(IPowerPlan newPlan)
		{
			lock (activation)
			{
				// This is a reference comparison, so selecting the same plan object again changes
				// no flags.
				if(plan==newPlan)
				{
					return;
				}
				newPlan.Active = true;
				if (plan != null)
				{
					plan.Active = false;
				}
				plan = newPlan;
			}
		}
	}
}
