/*
 * Settings service whose default color is always White, with no registry lookup.
 */
namespace GarriVel.AlienFX.Tools.Classes
{
	public class TorritixApplicationSettingsService : ApplicationSettingsService
	{
		public string ReadDefaultColor()
		{
			return "White";
		}
	}
}
