/*
 * Tree of subgroups and their settings that can be searched by id, loaded with current values from
 * a plan, and switched for admin or stealth enabling.
 */
using System;
using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain
{
	public interface IPowerScheme
	{
		ISubGroup findGroup(Guid group);
		ISetting findSetting(Guid setting);

		IList<ISubGroup> SubGroups
		{
			get;
		}

		void setCurrentValuesFrom(IPowerPlan plan);

		bool AdminSettingsEnabled
		{
			set;
		}

		bool StealthModeEnabled
		{
			set;
		}
	}
}
