using System.Collections.Generic;

namespace GarriVel.AlienFusion.Domain.impl
{
	/// <summary>
	///   Represents one of the predefined set of "modes" on an element (<see cref="ISetting">setting</see>).
	///   The possible values are expected to be read in, and those gathered values will be bound to this type.
	/// </summary>
	public class Discrete : Setting, IDiscrete
	{
		readonly IList<PossibleValue> possibleValues;

		public IList<PossibleValue> PossibleValues
		{
			get
			{
				return possibleValues;
			}
		}

		/// <summary>
		/// The list is created once and cannot be replaced, because there is no setter. Callers
		/// fill it through PossibleValues.
		/// </summary>
		public Discrete()
		{
			possibleValues = new List<PossibleValue>();
		}
	}
}
