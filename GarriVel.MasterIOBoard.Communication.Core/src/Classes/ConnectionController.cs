/*
 * Wraps a LightsAPI device handle so callers get plain true or false results, and builds WMI
 * watchers that report USB device arrival and removal. The factory sets API, and every member
 * below reads it. Connect, force, reset and the S3 calls skip the device while firmware is being
 * written and swallow any exception. Status has no such guard, so API must be set before it is
 * read.
 */
using System;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.MasterIOBoard.Communication.Core.Classes
{
	public class ConnectionControllerClass : System.MarshalByRefObject, ConnectionController, System.IDisposable
	{
        public LightsAPI API { get; set; }

        /// <summary>
        /// Reads straight through API, so an unset API throws here instead of returning a status.
        /// </summary>
        public DeviceStatus Status { get { return API.Status; } }

		/// <summary>
		/// Opens the device, falls back to ForceConnection only if still disconnected, and reports
		/// the final IsConnected; any exception gives false.
		/// </summary>
		public bool ConnectIfNeeded()
		{
		    try
		    {
		        // Returns without touching the device while a firmware write is in progress.
		        if (API.IsWritingFirmware)
                    return false;

                if (!API.IsConnected)
                    API.OpenDevice();

                if (!API.IsConnected)
                    API.ForceConnection();

                return API.IsConnected;
		    }
		    catch
		    {}

		    return false;
		}

        public bool ForceConnection()
        {
            try
            {
                if (API.IsWritingFirmware)
                    return false;

                API.ForceConnection();

                return API.IsConnected;
            }
            catch
            { }

            return false;
        }

        public bool Reset(ResetModifiers modifier)
        {
            try
            {
                if (API.IsWritingFirmware)
                    return false;

                // Only a NoError reply counts as success; any other status gives false.
                return (API.SendResetCommand(modifier) == DeviceStatus.NoError);
            }
		    catch
		    {}

		    return false;
		}

        public void Dispose()
        {
            // A null API, or one that does not implement IDisposable, throws here and the
            // exception is swallowed, so Dispose never throws.
            try { ((System.IDisposable)API).Dispose(); } catch { }
        }

        public void EnteringIntoS3()
        {
            try { API.EnteringIntoS3(); } catch { }
        }

        public void ResumingFromS3()
        {
            try { API.ResumingFromS3(); } catch { }
        }

        /// <summary>
        /// The only member that checks API for null; when it is null both ref values are left as
        /// the caller passed them.
        /// </summary>
        public void ReadPseudoDeviceStatus(ref bool isPseudoDeviceConnected, ref bool isPseudoDeviceON)
        {
            if (API != null)
                API.ReadPseudoDeviceStatus(ref isPseudoDeviceConnected, ref isPseudoDeviceON);
        }

		// Returning null gives an infinite lifetime, so the object lives as long as the factory holds a ref.
        public override object InitializeLifetimeService() { return null; }
	}

    public class USBEventWatcherProviderClass : USBEventWatcherProvider
    {
        // We look for device with a particular name
        const string usbDetectionQuery = @"Select * from Win32_PnPEntity Where Name = 'USB Human Interface Device'";

        const string usbDetectionScope = @"root\CIMV2:Win32_PnPEntity";
        const string condition = @"TargetInstance ISA 'Win32_USBControllerdevice'";

        /// <summary>
        /// Setting EventClassName and Condition after parsing gives, for creation, SELECT * FROM
        /// __InstanceCreationEvent WITHIN 15 WHERE TargetInstance ISA 'Win32_USBControllerdevice'.
        /// </summary>
        System.Management.WqlEventQuery QueryFor(string eventClassName)
        {
            System.Management.WqlEventQuery eventQuery = new System.Management.WqlEventQuery(usbDetectionQuery);
            eventQuery.EventClassName = eventClassName;
            // WITHIN makes WMI poll every 15 seconds, so events can arrive that late.
            eventQuery.WithinInterval = new TimeSpan(0, 0, 15);
            eventQuery.Condition = condition;
            return eventQuery;
        }

        System.Management.ManagementScope Scope
        {
            get
            {
                System.Management.ManagementScope scope = new System.Management.ManagementScope(usbDetectionScope);
                // Each read builds a fresh scope with privileges enabled.
                scope.Options.EnablePrivileges = true;
                return scope;
            }
        }

        /// <summary>
        /// Each read returns a new unstarted watcher that the caller must start, stop and dispose.
        /// </summary>
        public System.Management.ManagementEventWatcher WatcherForInsertion
        {
            get
            {
                return new System.Management.ManagementEventWatcher(Scope, QueryFor("__InstanceCreationEvent"));
            }
        }

        public System.Management.ManagementEventWatcher WatcherForRemoval
        {
            get
            {
                return new System.Management.ManagementEventWatcher(Scope, QueryFor("__InstanceDeletionEvent"));
            }
        }
    }
};
