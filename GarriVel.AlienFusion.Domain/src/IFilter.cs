/*
 * Checks whether a value is allowed for a setting and whether an item is visible.
 */
using System;

namespace GarriVel.AlienFusion.Domain
{
	public interface IFilter
	{
		bool isValidPossibleValue(Guid setting, int value);
		bool isVisible(Guid id);
	}
}
