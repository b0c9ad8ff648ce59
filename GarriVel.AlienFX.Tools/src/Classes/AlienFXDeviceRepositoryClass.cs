/*
 * Wraps a discovery service as a device repository with a cached device list. AllDevices fetches
 * the list from DiscoveryService on first read and keeps it until RefreshAllDevices clears the
 * cache. After RegisterForDevicesChangedEvent, each discovery event clears the cache first and
 * then raises the matching event here, so subscribers read a fresh list. DiscoveryService must be
 * set before any member that reads AllDevices or registers for events.
 */
using System;
using System.Collections.Generic;
using GarriVel.AlienFX.Communication;
using GarriVel.AlienFX.DeviceDiscovery;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.AlienFX.Tools.Classes
{
    public class AlienFXDeviceRepositoryClass : AlienFXDeviceRepository, GarriVel.MasterIOBoard.Communication.DeviceDiscovery, IDisposable
    {
        public AlienFXDeviceDiscovery DiscoveryService { get; set; }
        List<AlienFXCapableDevice> allDevices;

        /// <summary>
        /// All devices known by the service
        /// </summary>
        public virtual List<AlienFXCapableDevice> AllDevices
        {
            // A null cache triggers a re-fetch, so setting allDevices to null is how a refresh
            // works.
            get { return allDevices ?? (allDevices = DiscoveryService.AllDevices); }
        }

        public AlienFXCapableDevice MainDevice
        {
            get
            {
                if (AllDevices == null || AllDevices.Count == 0)
                    return null;

                // Picks the device with the lowest DeviceType value. Because the test is a strict
                // less-than, the earliest device in the list wins a tie.
                AlienFXCapableDevice device = AllDevices[0];
                foreach (AlienFXCapableDevice aDevice in AllDevices)
                {
                    if (aDevice.DeviceType < device.DeviceType)
                        device = aDevice;
                }
                return device;
            }
        }

        /// <summary>
        /// Retrieve the device connected to chassis.
        /// </summary>
        public AlienFXCapableDevice ChassisDevice
        {
            get
            {
                if (AllDevices == null || AllDevices.Count == 0)
                    return null;
                // Find returns null when no device has the Chassis type.
                return AllDevices.Find(device => device.DeviceType == DeviceType.Chassis);
            }
        }

        public void RegisterForDevicesChangedEvent()
        {
            DiscoveryService.DevicesAddedRemoved += DeviceDiscoveryDevicesAddedRemoved;
            DiscoveryService.DevicesChanged += DeviceDiscoveryDevicesChanged;
        }

        public void DeviceDiscoveryDevicesChanged()
        {
            // The cache is cleared before subscribers are told, so their next read of AllDevices
            // gets the updated list.
            RefreshAllDevices();
            NotifyDevicesChangeToSubscribers();
        }

        public void DeviceDiscoveryDevicesAddedRemoved()
        {
            RefreshAllDevices();
            NotifyDevicesAddedRemovedToSubscribers();
        }

        public void RefreshAllDevices()
        {
            //This will refresh all devices
            allDevices = null;
        }

        public event DevicesChangedEventHandler DevicesAddedRemoved;

        public event DevicesChangedEventHandler DevicesChanged;

        public void NotifyDevicesAddedRemovedToSubscribers()
        {
            if (DevicesAddedRemoved != null)
            {
                DevicesAddedRemoved();
            }
        }

        void NotifyDevicesChangeToSubscribers()
        {
            if (DevicesChanged != null)
            {
                DevicesChanged();
            }
        }

        #region IDispose

        public void Dispose()
        {
            // Reading AllDevices here can fetch the list again if the cache was just cleared.
            // Devices are disposed before the discovery service.
            foreach (AlienFXCapableDevice device in AllDevices)
            {
                device.Dispose();
            }
            DiscoveryService.Dispose();
        }

        #endregion

        public void Pause()
        {
            DiscoveryService.Pause();
        }

        public void Resume()
        {
            DiscoveryService.Resume();
        }

        public AlienFXCapableDevice GetDevice(string model)
        {
            if (AllDevices == null || AllDevices.Count == 0 || string.IsNullOrEmpty(model))
                return null;
            // The model match ignores case and uses the invariant culture. A null or empty model
            // returns null without searching.
            return AllDevices.Find(x => String.Compare(x.Model, model, StringComparison.InvariantCultureIgnoreCase) == 0);
        }

        public AlienFXCapableDevice GetDeviceFor(string vid, string pid)
        {
            // Returns null when no discovery service is set, instead of throwing.
            if (DiscoveryService != null)
                return DiscoveryService.GetDeviceFor(vid, pid);
            else
                return null;
        }

    }
}
