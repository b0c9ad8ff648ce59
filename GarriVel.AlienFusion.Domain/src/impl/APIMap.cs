/*
 * Win32 constants and User32 declarations for power broadcast window messages, last-input
 * tracking, and registering for power-setting notifications.
 */
using System;
using System.Runtime.InteropServices;

namespace GarriVel.AlienFusion.Domain.impl
{
	public class APIMap
	{
		public const int VISTA_OS_VERSION = 6;

		/// <summary>
		/// Window message id of WM_POWERBROADCAST, whose wParam carries one of the PBT_ event codes
		/// below.
		/// </summary>
		public const int WM_POWERBROADCAST = 0x0218;

		/// <summary>
		///    Power setting change event has been received.
		///
		///    Specified in WM_POWERBROADCAST
		///
		///    The lParam parameter is a pointer to a POWERBROADCAST_SETTING structure.
		/// </summary>
		public const int PBT_POWERSETTINGCHANGE = 0x8013;

		public const int PBT_APMPOWERSTATUSCHANGE = 0x000A;

        /// <summary>
        /// Recipient flags for RegisterPowerSettingNotification: a window handle versus a service
        /// status handle.
        /// </summary>
        public const int DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000;

		public const int DEVICE_NOTIFY_SERVICE_HANDLE = 0x00000001;

		[DllImport("User32", CallingConvention = CallingConvention.StdCall)]
		public static extern bool GetLastInputInfo(ref LASTINPUTINFO ii);

		/// <summary>
		/// Native header of a power-setting broadcast; the setting's data, DataLength bytes long,
		/// follows it directly in memory.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct POWERBROADCAST_SETTING
		{
			public Guid PowerSetting;

			public uint DataLength;
		}

		/// <summary>
		/// The caller must set size to the byte size of this struct before calling
		/// GetLastInputInfo; time then receives the tick count of the last input.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct LASTINPUTINFO
		{
			public int size;
			public int time;
		}

		[DllImport("User32", CallingConvention = CallingConvention.StdCall)]
		public static extern IntPtr RegisterPowerSettingNotification(IntPtr hRecipient, ref Guid PowerSettingGuid, int Flags);

		[DllImport("User32", CallingConvention = CallingConvention.StdCall)]
		public static extern bool UnregisterPowerSettingNotification(IntPtr handle);
	}
}
