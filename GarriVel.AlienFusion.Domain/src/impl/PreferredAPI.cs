/*
 * Stores each personality's preferred plan id as a string value, named after the personality id,
 * under a single HKLM registry key.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using IntPtr = System.IntPtr;

namespace GarriVel.AlienFusion.Domain.impl
{
	public class PreferredAPI : IPreferredAPI
	{
		/// <summary>
		/// In a 64-bit process the Wow6432Node branch is inserted, so the path depends on the
		/// process's bitness.
		/// </summary>
		readonly string root = String.Format("{0}{1}{2}", "SOFTWARE\\", IntPtr.Size == 8 ? "Wow6432Node\\" : "", "Microsoft\\Windows\\CurrentVersion\\Applets\\SysTray\\BattMeter\\Flyout");

		public Dictionary<Guid, Guid> getAll()
		{
			var result = new Dictionary<Guid, Guid>();
			using (var key = Registry.LocalMachine.OpenSubKey(root))
			{
				foreach (Guid personality in Personality.Personalities.Values)
				{
					// Every personality needs a stored value: a missing value makes ToString throw
					// on null, and a duplicate personality id makes Add throw.
					result.Add(personality, new Guid(key.GetValue(personality.ToString()).ToString()));
				}
			}
			return result;
		}

		public void update(Guid personality, Guid preferredPlan)
		{
			using (var key = Registry.LocalMachine.OpenSubKey(root, true))
			{
				// Written as ExpandString; opening the key for writing needs write access to HKLM.
				key.SetValue(personality.ToString(), preferredPlan.ToString(), RegistryValueKind.ExpandString);
			}
		}
	}
}
