/*
 * Loads a power plan by scheme id, or reads values into an existing plan object.
 */
using System;

namespace GarriVel.AlienFusion.Domain
{
	public interface IPowerPlanReader
	{
		IPowerPlan read(Guid scheme);
		void read(IPowerPlan plan);
	}
}
