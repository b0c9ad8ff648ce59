/*
 * Setting variant with units, a signed minimum, an unsigned maximum and an increment.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface IRange : ISetting
	{
		string Units
		{
			get;
			set;
		}

		int Min
		{
			get;
		}

		uint Max
		{
			get;
		}

		int Inc
		{
			get;
		}
	}
}
