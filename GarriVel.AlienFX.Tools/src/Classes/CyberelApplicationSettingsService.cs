/*
 * Reads the default color name from HKEY_LOCAL_MACHINE. Falls back to Quasar Blue when the key or
 * value is missing, empty or not a string, or when the read throws.
 */
using Microsoft.Win32;

namespace GarriVel.AlienFX.Tools.Classes
{
	public class CyberelApplicationSettingsService : ApplicationSettingsService
	{
		public string ReadDefaultColor()
		{
			try
			{
				var defaultColor = ReadColorFromRegistry();
				return string.IsNullOrEmpty(defaultColor) ? "Quasar Blue" : defaultColor;
			}
			catch { return "Quasar Blue"; }
		}

		public virtual string ReadColorFromRegistry()
		{
			using (var key = Registry.LocalMachine.OpenSubKey(@"Software\Cyberel\Cyberel AlienFX", false))
			{
				if (key == null) return null;
				return key.GetValue("DefaultColor") as string;
			}
		}
	}
}
