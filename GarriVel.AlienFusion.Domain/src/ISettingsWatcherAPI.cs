/*
 * Native hooks for watching power events: registering a named service event handler, starting or
 * stopping the watch, decoding broadcast data pointers into settings, and registering or
 * unregistering change notifications for each setting.
 */
using System;

namespace GarriVel.AlienFusion.Domain
{
	public interface ISettingsWatcherAPI
	{
		IntPtr registerEventHandler(string name, ServiceEventHandler function);
		bool watchPowerEvents(IntPtr eventHandler);
		bool requestStop(IntPtr eventHandler);
		IPowerBroadcastSetting getPowerBroadcastSetting(IntPtr eventData);
		IPowerBroadcastSetting getPowerStatusChangeBroadcastSetting(IntPtr eventData);
		IntPtr registerSettingChange(IntPtr handle, Guid setting, int flags);
		void unregisterSettingChange(IntPtr handle);
	}
}
