// Stand-in for device discovery (the USB scan of the lighting devices): it finds the devices that the
// settings file devices.xml (beside the program, or the file DEVICES_DATA names) lists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GarriVel.AlienFX.Communication;
using GarriVel.AlienFX.Communication.Core;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.AlienFX.DeviceDiscovery
{
    public class AlienFXDeviceDiscovery : GarriVel.MasterIOBoard.Communication.DeviceDiscovery, IDisposable
    {
        public AlienFXDeviceDiscovery()
        {
            string file = Environment.GetEnvironmentVariable("DEVICES_DATA") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "devices.xml");
            XElement settings = XDocument.Load(file).Root;
            string log = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(file)), (string)settings.Attribute("log"));
            AllDevices = settings.Elements("device").Select(device => (AlienFXCapableDevice)new SimulatedAlienFXDevice(
                (string)device.Attribute("model"), (string)device.Attribute("vid"), (string)device.Attribute("pid"),
                (DeviceType)Enum.Parse(typeof(DeviceType), (string)device.Attribute("type")), (int?)device.Attribute("firmware") ?? 0,
                (string)device.Attribute("description") ?? "", log)).ToList();
        }

        public List<AlienFXCapableDevice> AllDevices { get; private set; }

        public bool IsPaused { get; private set; }

        public event DevicesChangedEventHandler DevicesAddedRemoved;
        public event DevicesChangedEventHandler DevicesChanged;

        public AlienFXCapableDevice GetDeviceFor(string vid, string pid)
        {
            return AllDevices.Find(device => string.Equals(device.VendorId, vid, StringComparison.OrdinalIgnoreCase)
                && string.Equals(device.ProductId, pid, StringComparison.OrdinalIgnoreCase));
        }

        public void Pause()
        {
            IsPaused = true;
        }

        public void Resume()
        {
            IsPaused = false;
        }

        /// <summary>
        /// A device plugged in or out: the list changes and, unless paused, the subscribers are told.
        /// </summary>
        public void Plug(AlienFXCapableDevice device, bool present)
        {
            if (present)
                AllDevices.Add(device);
            else
                AllDevices.Remove(device);
            if (!IsPaused)
            {
                DevicesAddedRemoved?.Invoke();
                DevicesChanged?.Invoke();
            }
        }

        public void Dispose()
        {
        }
    }

    public static class ObjectFactory
    {
        public static AlienFXDeviceDiscovery NewAlienFXDeviceDiscovery()
        {
            return new AlienFXDeviceDiscovery();
        }
    }
}
