/*
 * Plain property-bag implementation of a hardware requirement holding an identifier and a WMI
 * query.
 */
using System;

namespace GarriVel.AlienFusion.Domain.impl
{
	public class HardwareRequirement : IHardwareRequirement
	{
		public Guid Guid
		{
			get;
			set;
		}

		public string WmiQuery
		{
			get;
			set;
		}
	}
}
