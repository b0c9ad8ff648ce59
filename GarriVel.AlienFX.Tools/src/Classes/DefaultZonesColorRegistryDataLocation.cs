/*
 * Stores per-zone colors as string values in a fixed subkey of the current user's registry. The
 * base class supplies the key path and root. ColorWriterClass writes each name/color pair it was
 * given.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace GarriVel.AlienFX.Tools.Classes
{
	public abstract class DefaultZonesColorRegistryDataLocation
	{
		protected const string ColorsKeyName = @"Software\Cyberel\Cyberel AlienFX\ZoneColors";

		protected readonly RegistryKey Root = Registry.CurrentUser;
	}

	public class ColorWriterClass : DefaultZonesColorRegistryDataLocation
	{
		private readonly List<KeyValuePair<string, string>> colors;

		public ColorWriterClass(List<KeyValuePair<string, string>> colorListPerZone)
		{
			colors = colorListPerZone;
		}


		public void WriteColors()
		{
			if (colors == null) return;
			try
			{
				// CreateSubKey opens the key, or creates it if it is missing. A repeated zone name
				// overwrites its value, so the later pair wins. Any exception is swallowed, so a
				// failed write leaves no trace.
				using (RegistryKey colorFilesKey = Root.CreateSubKey(ColorsKeyName))
				{
					if (colorFilesKey == null)
						return;

					foreach (KeyValuePair<string, string> pair in colors)
					{
						colorFilesKey.SetValue(pair.Key, pair.Value, RegistryValueKind.String);
					}
				}
			}
			catch
			{
			}
		}
	}
}
