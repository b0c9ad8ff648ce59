using System;
using System.Runtime.InteropServices;

namespace GarriVel.AlienFusion.Domain.impl
{
	/// <summary>
	/// Win32 constants and imports for receiving power setting change notifications, either through
	/// a window or through a service control handler.
	/// </summary>
	public class SettingsWatcherAPIMap
	{
		/// <summary>
		/// Major version 6 is Windows Vista, the first release with
		/// RegisterPowerSettingNotification.
		/// </summary>
		public const int VISTA_OS_VERSION = 6;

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
        /// RegisterPowerSettingNotification flag: the recipient is a window handle, so
        /// notifications arrive as WM_POWERBROADCAST messages.
        /// </summary>
        public const int DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000;

		/// <summary>
		/// RegisterPowerSettingNotification flag: the recipient is a service status handle returned
		/// by RegisterServiceCtrlHandlerEx.
		/// </summary>
		public const int DEVICE_NOTIFY_SERVICE_HANDLE = 0x00000001;

		public const int SERVICE_WIN32_OWN_PROCESS = 0x00000010;
		public const int SERVICE_RUNNING = 0x00000004;
		public const int SERVICE_ACCEPT_STOP = 0x00000001;
		public const int SERVICE_ACCEPT_SHUTDOWN = 0x00000004;
		public const int SERVICE_ACCEPT_POWEREVENT = 0x00000040;
		public const int SERVICE_CONTROL_POWEREVENT = 0x0000000D;

		/// <summary>
		/// SetLastError is set so that Marshal.GetLastWin32Error can report why a zero handle came
		/// back.
		/// </summary>
		[DllImport("advapi32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		public static extern IntPtr RegisterServiceCtrlHandlerEx(string lpServiceName, ServiceEventHandler cbex, IntPtr context);

		[DllImport("advapi32.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern int SetServiceStatus(IntPtr hServiceStatus, ref SERVICE_STATUS lpServiceStatus);

		/// <summary>
		/// Only the header is declared. In the native structure, DataLength bytes of setting data
		/// follow directly after these fields, so that data must be read from memory past the
		/// header.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct POWERBROADCAST_SETTING
		{
			public Guid PowerSetting;

			public uint DataLength;
		}

		/// <summary>
		///   <b>typedef</b>  <b>struct</b> _SERVICE_STATUS { DWORD dwServiceType; DWORD dwCurrentState; DWORD dwControlsAccepted; DWORD dwWin32ExitCode; DWORD dwServiceSpecificExitCode; DWORD dwCheckPoint; DWORD dwWaitHint; } SERVICE_STATUS, *LPSERVICE_STATUS;
		/// </summary>
		public struct SERVICE_STATUS
		{
			/// <summary>
			///   Type of service
			///   </summary>
			public int serviceType;

			/// <summary>
			///   Current state of the service
			///   </summary>
			public int currentState;

			/// <summary>
			///   This is a bitmask.
			///   Controls accepted and processed by the service
			///   </summary>
			public int controlsAccepted;

			/// <summary>
			///   Error code the service uses to report an error
			///   that occurs when it is starting or stopping
			///   </summary>
			public int win32ExitCode;

			/// <summary>
			///   Service-specific error code returned by the service program
			///   when it detects an error
			///   </summary>
			public int serviceSpecificExitCode;

			/// <summary>
			///   A value that the service increments periodically to report its progress
			///   during a lengthy operation (e.g. StartPending)
			///   </summary>
			public int checkPoint;

			/// <summary>
			///   This value indicates the estimated amount of time (in ms) the calling program
			///   should wait before calling the service. If its status has not changed after
			///   that time elapses, then the program should assume that an error has occurred
			///   and can then take appropriate action.
			///   </summary>
			public int waitHint;
		};

        /// <summary>
        /// The returned handle must later be passed to UnregisterPowerSettingNotification. A zero
        /// handle means failure.
        /// </summary>
        [DllImport("User32", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr RegisterPowerSettingNotification(IntPtr hRecipient, ref Guid PowerSettingGuid, int Flags);

        [DllImport("User32", CallingConvention = CallingConvention.StdCall)]
        public static extern bool UnregisterPowerSettingNotification(IntPtr handle);
	}
}
