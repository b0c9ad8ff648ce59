/*
 * One power setting within a subgroup: its id, name, description, hardware requirements,
 * enablement, and default and current AC/DC value indexes. The isDiscrete and isRange flags tell
 * which of asDiscrete or asRange applies, while isUacControlled and isValid report admin control
 * and validity.
 */
using System;
using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain
{
	public interface ISetting
	{
		ISubGroup SubGroup
		{
			get;
			set;
		}

		List<IHardwareRequirement> HardwareRequirements
		{
			get;
			set;
		}

		Guid Id
		{
			get;
			set;
		}

		bool Visible
		{
			get;
		}

		bool Enabled
		{
			get;
			set;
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

		int DefaultDCIndex
		{
			get;
		}

		int DefaultACIndex
		{
			get;
		}

		int CurrentDCIndex
		{
			get;
			set;
		}

		int CurrentACIndex
		{
			get;
			set;
		}

		bool isDiscrete
		{
			get;
		}

		IDiscrete asDiscrete
		{
			get;
		}

		bool isRange
		{
			get;
		}

		IRange asRange
		{
			get;
		}

		bool isUacControlled
		{
			get;
		}

		bool isValid
		{
			get;
		}
	}
}
