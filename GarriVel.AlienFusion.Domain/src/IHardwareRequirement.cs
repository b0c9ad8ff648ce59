/*
 * Pairs an identifier with a WMI query string that describes required hardware.
 */
using System;

namespace GarriVel.AlienFusion.Domain
{
	public interface IHardwareRequirement
	{
		Guid Guid
		{
			get;
			set;
		}

		string WmiQuery
		{
			get;
			set;
		}
	}
}
