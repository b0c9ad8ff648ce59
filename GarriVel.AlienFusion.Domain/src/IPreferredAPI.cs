/*
 * Reads and writes the preferred plan id for each personality id.
 */
using System;
using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain
{
	public interface IPreferredAPI
	{
		Dictionary<Guid, Guid> getAll();
		void update(Guid personality, Guid preferredPlan);
	}
}
