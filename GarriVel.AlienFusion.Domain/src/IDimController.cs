/*
 * Startable service that takes an expected time and a dim amount and reports whether dimming is
 * possible.
 */
namespace GarriVel.AlienFusion.Domain
{
	public interface IDimController : IService
	{
		int TimeExpected
		{
			set;
		}

		int DimValue
		{
			set;
		}

		bool CanDim
		{
			get;
		}
	}
}
