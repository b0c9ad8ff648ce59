/*
 * Screen dimming contract: dim or restore, a dim amount, and whether the screen is dimmed or
 * normal.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface IDimAPI
	{
		void dim();
		void shine();

		int DimValue
		{
			get;
			set;
		}

		bool canDim();

		bool hasDimmed
		{
			get;
		}

		bool isNormal
		{
			get;
		}
	}
}
