/*
 * Settings service that returns fixed defaults: Quasar Blue as the color and Unsupported as the
 * model.
 */
namespace GarriVel.AlienFX.Tools.Classes
{
	public class NullApplicationSettingsService : ApplicationSettingsService
	{
		public string ReadDefaultColor()
		{
			return "Quasar Blue";
		}

		public string ReadModel()
		{
			return "Unsupported";
		}
    }
}
