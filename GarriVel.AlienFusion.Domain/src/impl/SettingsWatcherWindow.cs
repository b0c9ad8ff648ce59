/*
 * Settings watcher variant that receives power notifications through a window rather than a
 * service handle. It registers its eventHandler on the client window, forwards every message to
 * the base handler, and supplies the window-handle registration flag and the WM_POWERBROADCAST
 * message id.
 */
using GarriVel.AlienFusion.Domain.impl;
using System;
using IntPtr = System.IntPtr;

namespace GarriVel.AlienFusion.Domain.impl
{
	public class SettingsWatcherWindow : SettingsWatcher
	{
		private IntPtr handle = IntPtr.Zero;
		private IWindow client;
		public IWindow Client
		{
			set
			{
				client = value;
			}
		}

		public override IntPtr ClientHandle
		{
			get
			{
				if (handle != IntPtr.Zero)
				{
					return handle;
				}
				// The handle is cached after the first non-zero value; a zero handle is fetched
				// again on the next access.
				return handle = client.CoreHandle;
			}
		}

		public IntPtr eventHandler(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			handlePowerSettingChangeEvent(msg, wParam, lParam);
			// Always returns zero and leaves handled untouched.
			return IntPtr.Zero;
		}

		protected override bool registerEventHandler()
		{
			client.RegisterEventHandler(ClientHandle, eventHandler);
			return true;
		}

		public override int RegisterSettingFlag
		{
			get
			{
				return SettingsWatcherAPIMap.DEVICE_NOTIFY_WINDOW_HANDLE;
			}
		}

		public override int ControlFlag
		{
			get
			{
				return APIMap.WM_POWERBROADCAST;
			}
		}
	}
}
