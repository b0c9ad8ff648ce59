// Stand-in for device discovery (the USB scan of the lighting devices): it finds the devices that the
// settings file devices.xml (beside the program, or the file DEVICES_DATA names) lists, and watches that file:
// a device that a rewrite of it adds is plugged in, one that it drops is unplugged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using GarriVel.AlienFX.Communication;
using GarriVel.AlienFX.Communication.Core;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.AlienFX.DeviceDiscovery
{
    public class AlienFXDeviceDiscovery : GarriVel.MasterIOBoard.Communication.DeviceDiscovery, IDisposable
    {
        private readonly string file;
        private readonly FileSystemWatcher watcher;
        private bool isPaused;

        public AlienFXDeviceDiscovery()
        {
            file = Path.GetFullPath(Environment.GetEnvironmentVariable("DEVICES_DATA") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "devices.xml"));
            AllDevices = listed();
            watcher = new FileSystemWatcher(Path.GetDirectoryName(file), Path.GetFileName(file));
            watcher.Changed += (sender, e) => refresh();
            watcher.Created += (sender, e) => refresh();
            watcher.Renamed += (sender, e) => refresh();
            watcher.EnableRaisingEvents = true;
        }

        private List<AlienFXCapableDevice> listed()
        {
            XElement settings = XDocument.Load(file).Root;
            string log = Path.Combine(Path.GetDirectoryName(file), (string)settings.Attribute("log"));
            return settings.Elements("device").Select(device => (AlienFXCapableDevice)new SimulatedAlienFXDevice(
                (string)device.Attribute("model"), (string)device.Attribute("vid"), (string)device.Attribute("pid"),
                (DeviceType)Enum.Parse(typeof(DeviceType), (string)device.Attribute("type")), (int?)device.Attribute("firmware") ?? 0,
                (string)device.Attribute("description") ?? "", (bool?)device.Attribute("readsColors") ?? false, log)).ToList();
        }

        private static bool isAt(AlienFXCapableDevice device, string vid, string pid)
        {
            return string.Equals(device.VendorId, vid, StringComparison.OrdinalIgnoreCase)
                && string.Equals(device.ProductId, pid, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The file was written: what it no longer lists is unplugged, what it lists anew plugged in.</summary>
        private void refresh()
        {
            lock (watcher)
            {
                List<AlienFXCapableDevice> now;
                try
                {
                    now = listed();
                }
                catch (Exception e) when (e is IOException || e is XmlException)
                {
                    // Still being written: the end of the write raises another change.
                    return;
                }
                foreach (AlienFXCapableDevice gone in AllDevices.Where(device => !now.Any(listed => isAt(listed, device.VendorId, device.ProductId))).ToList())
                    plug(gone, false);
                foreach (AlienFXCapableDevice added in now.Where(device => GetDeviceFor(device.VendorId, device.ProductId) == null).ToList())
                    plug(added, true);
            }
        }

        public List<AlienFXCapableDevice> AllDevices { get; private set; }

        public event DevicesChangedEventHandler DevicesAddedRemoved;
        public event DevicesChangedEventHandler DevicesChanged;

        public AlienFXCapableDevice GetDeviceFor(string vid, string pid)
        {
            return AllDevices.Find(device => isAt(device, vid, pid));
        }

        public void Pause()
        {
            isPaused = true;
        }

        public void Resume()
        {
            isPaused = false;
        }

        /// <summary>
        /// A device plugged in or out: the list changes and, unless paused, the subscribers are told.
        /// </summary>
        private void plug(AlienFXCapableDevice device, bool present)
        {
            if (present)
                AllDevices.Add(device);
            else
                AllDevices.Remove(device);
            if (!isPaused)
            {
                DevicesAddedRemoved?.Invoke();
                DevicesChanged?.Invoke();
            }
        }

        /// <summary>The file is watched for as long as the program runs.</summary>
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
