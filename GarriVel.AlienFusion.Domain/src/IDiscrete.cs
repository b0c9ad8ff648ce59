/*
 * Setting variant whose value is chosen from a list of possible values.
 */
using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain
{
	public interface IDiscrete : ISetting
	{
		IList<PossibleValue> PossibleValues
		{
			get;
		}
	}
}
