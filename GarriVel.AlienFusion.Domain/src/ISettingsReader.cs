/*
 * Reads the full list of setting subgroups.
 */
using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain
{
	public interface ISettingsReader
	{
		IList<ISubGroup> readSubGroups();
	}
}
