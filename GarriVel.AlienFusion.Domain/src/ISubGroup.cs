/*
 * Named group of settings with an id, a description and hardware requirements that decide whether
 * the group applies.
 */
using System;
using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain
{
	public interface ISubGroup
	{
		List<ISetting> Settings
		{
			get;
			set;
		}

		List<IHardwareRequirement> HardwareRequirements
		{
			get;
		}

		Guid Id
		{
			get;
		}

		string Name
		{
			get;
			set;
		}

		string Description
		{
			get;
			set;
		}
	}
}
