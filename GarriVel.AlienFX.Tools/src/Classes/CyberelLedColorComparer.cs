/*
 * Chassis light comparison that always reports the lights as unequal.
 */
namespace GarriVel.AlienFX.Tools.Classes
{
	public class CyberelLedColorComparer : LedColorComparer
	{
		public bool ChassisLigthsAreEqualTo(VisualizationItem visualization)
		{
			return false;
		}
	}
}
