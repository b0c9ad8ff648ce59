/*
 * Factory contract that builds a power plan from a reader, a scheme and an identifier.
 */
using System;

namespace GarriVel.AlienFusion.Domain
{
	public interface IClassFactory
	{
		IPowerPlan newPowerPlan(IPowerPlanReader reader, IPowerScheme powerScheme, Guid id);
	}
}
