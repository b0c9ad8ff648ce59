/*
 * Service that runs a registered callback when a given setting changes.
 */
using System;

namespace GarriVel.AlienFusion.Domain
{
	public interface ISettingsWatcher : IService
	{
		void add(Guid setting, SettingChanged callback);
	}
}
