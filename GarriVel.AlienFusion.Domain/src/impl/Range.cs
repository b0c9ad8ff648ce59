/*
 * Setting whose value is a number between Min and Max; it is valid only when both its current AC
 * and DC indexes lie within those bounds.
 */
namespace GarriVel.AlienFusion.Domain.impl
{
	/// <summary>
	///   Represents a continuous range of possible values for a setting (<see cref="ISetting">setting</see>)
	/// </summary>
	public class Range : Setting, IRange
	{
		string units;
		int min;
		uint max;
		int inc;

		public string Units
		{
			get
			{
				return units;
			}
			set
			{
				units = value;
			}
		}

		public int Min
		{
			get
			{
				return min;
			}
			internal set
			{
				min = value;
			}
		}

		public uint Max
		{
			get
			{
				return max;
			}
			internal set
			{
				max = value;
			}
		}

		public int Inc
		{
			get
			{
				return inc;
			}
			internal set
			{
				inc = value;
			}
		}

		protected override bool validate()
		{
			// Adds the bounds check to the base validity rules, and both must hold.
			return base.validate() && valuesAreWithinRange();
		}

		bool valuesAreWithinRange()
		{
			return valueIsWithinRange(CurrentACIndex) && valueIsWithinRange(CurrentDCIndex);
		}

		bool valueIsWithinRange(int index)
		{
			// The comparison is done in long so that a uint Max above int.MaxValue stays exact;
			// for example, min 0 and max 100 accept 0 and 100 but reject -1 and 101.
			return index >= min && index <= (long)max;
		}
	}
}
