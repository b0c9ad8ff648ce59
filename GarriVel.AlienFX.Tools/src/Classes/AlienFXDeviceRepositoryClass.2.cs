/*
 * Caches the device list from a discovery service, picks the main and chassis devices from it, and
 * relays discovery notifications. DiscoveryService must be set before AllDevices or
 * RegisterForDevicesChangedEvent is used. Each discovery notification clears the cache first, so
 * the next read fetches a fresh list. It then raises this class's matching event.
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
        #region Properties
        public AlienFXDeviceDiscovery DiscoveryService { get; set; }

        /// <summary>
        /// Cached list; null means it has not been fetched yet or has been invalidated.
        /// </summary>
        private List<AlienFXCapableDevice> allDevices;

        public virtual List<AlienFXCapableDevice> AllDevices
        {
            // Lazy fetch; if the discovery service returns null, the cache stays null and is
            // fetched again on the next read.
            get { return allDevices ?? (allDevices = DiscoveryService.AllDevices); }
        }

        public AlienFXCapableDevice MainDevice
        {
            get
            {
                if (AllDevices == null || AllDevices.Count == 0)
                {
                    return null;
                }
                
                // The main device has the lowest numeric DeviceType, and ties keep the earliest
                // one: types 3, 1, 1 select the first device of type 1.
                AlienFXCapableDevice mainDevice = AllDevices[0];

                foreach (AlienFXCapableDevice device in AllDevices)
                {
                    if ((int)device.DeviceType < (int)mainDevice.DeviceType)
                    {
                        mainDevice = device;
                    }
                }

                return mainDevice;
            }
        }

        public AlienFXCapableDevice ChassisDevice
        {
            get
            {
                if (AllDevices == null || AllDevices.Count == 0)
                {
                    return null;
                }

                // Find returns null when no LIGHT_FX_CORE device is present.
                return AllDevices.Find(device => device.DeviceType == GarriVel.MasterIOBoard.Communication.DeviceType.LIGHT_FX_CORE);
            }
        }

        #endregion

        #region Events
        public event DevicesChangedEventHandler DevicesAddedRemoved;

        public event DevicesChangedEventHandler DevicesChanged;

        /// <summary>
        /// Each call adds another pair of handlers, so calling it twice relays every notification
        /// twice.
        /// </summary>
        public void RegisterForDevicesChangedEvent()
        {
            DiscoveryService.DevicesAddedRemoved += DeviceDiscoveryDevicesAddedRemoved;

            DiscoveryService.DevicesChanged += DeviceDiscoveryDevicesChanged;
        }

        public void DeviceDiscoveryDevicesChanged()
        {
            // The cache is dropped before subscribers are told, so any AllDevices read inside
            // their handlers sees the new list.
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
            // Only invalidates the cache; the list is fetched again on the next read of
            // AllDevices.
            allDevices = null;
        }

        public void NotifyDevicesAddedRemovedToSubscribers()
        {
            if (DevicesAddedRemoved != null)
            {
                DevicesAddedRemoved();
            }
        }
        
        private void NotifyDevicesChangeToSubscribers()
        {
            if (DevicesChanged != null)
            {
                DevicesChanged();
            }
        }
        #endregion

        #region Methods
        public void Dispose()
        {
            // Reading AllDevices here fetches the list if the cache is empty; the devices are
            // disposed before the discovery service.
            foreach (AlienFXCapableDevice device in AllDevices)
            {
                device.Dispose();
            }

            DiscoveryService.Dispose();
        }

        /// <summary>
        /// Pause and Resume are forwarded unchanged to the discovery service.
        /// </summary>
        public void Pause()
        {
            DiscoveryService.Pause();
        }

        public void Resume()
        {
            DiscoveryService.Resume();
        }
        #endregion
    }
}
