// Stand-in for a lighting device and its USB driver: the connection runs through 003's real
// ConnectionControllerClass over a simulated driver; a present device takes every command, keeps the
// visualizations written to its memory and writes each command as a line to the device log. One that reads its
// colours back (readsColors in devices.xml) compares given lights with the Default visualization it keeps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarriVel.AlienFX.Communication;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.MasterIOBoard.Communication.Core.Classes;

namespace GarriVel.AlienFX.Communication.Core
{
    public class SimulatedLightsAPI : LightsAPI, IDisposable
    {
        readonly SimulatedAlienFXDevice device;

        public SimulatedLightsAPI(SimulatedAlienFXDevice device)
        {
            this.device = device;
        }

        public DeviceStatus Status => device.IsPresent ? DeviceStatus.NoError : DeviceStatus.Missing;
        public bool IsConnected { get; private set; }
        public bool IsWritingFirmware => false;
        public void OpenDevice() { IsConnected = device.IsPresent; }
        public void ForceConnection() { IsConnected = device.IsPresent; }
        public DeviceStatus SendResetCommand(ResetModifiers modifier) { device.Record("Reset " + modifier); return Status; }
        public void EnteringIntoS3() { device.Record("EnteringIntoS3"); IsConnected = false; }
        public void ResumingFromS3() { device.Record("ResumingFromS3"); }
        public void ReadPseudoDeviceStatus(ref bool isPseudoDeviceConnected, ref bool isPseudoDeviceON) { }
        public void Dispose() { IsConnected = false; }
    }

    public class SimulatedAlienFXDevice : AlienFXCapableDevice
    {
        readonly ConnectionControllerClass connection;
        readonly string log;
        readonly int firmware;
        readonly bool readsColors;
        /// <summary>The visualizations kept in the device's memory, by slot.</summary>
        readonly Dictionary<DataID, VisualizationData> stored = new Dictionary<DataID, VisualizationData>();

        public SimulatedAlienFXDevice(string model, string vendorId, string productId, DeviceType type, int firmware, string description, bool readsColors, string log)
        {
            Model = model;
            VendorId = vendorId;
            ProductId = productId;
            DeviceType = type;
            Description = description;
            this.firmware = firmware;
            this.readsColors = readsColors;
            this.log = log;
            IsPresent = true;
            IsInstalled = true;
            connection = new ConnectionControllerClass { API = new SimulatedLightsAPI(this) };
        }

        public DeviceType DeviceType { get; private set; }
        public string VendorId { get; private set; }
        public string ProductId { get; private set; }
        public string Model { get; private set; }
        public string Description { get; private set; }
        public bool IsPresent { get; set; }
        public bool IsInstalled { get; set; }
        public string FirmwareFilesPath { get; set; }

        public string StoredModel { get; private set; }

        internal void Record(string line)
        {
            line = string.Format("{0} {1}", Model, line);
            lock (typeof(SimulatedAlienFXDevice))
                File.AppendAllText(log, line + Environment.NewLine);
        }

        static string Describe(VisualizationData data)
        {
            var extended = data as VisualizationDataEx;
            return string.Format("{0} tempo={1} duration={2} override={3}{4} commands={5}", data.TransitionType, data.Tempo, data.ShortActionDuration,
                data.OverridePowerStatus, extended == null ? "" : " transition=" + extended.LightingTransition,
                string.Join(" ", data.Commands.Select(command => BitConverter.ToString(command).Replace("-", ""))));
        }

        public bool SetVisualization(VisualizationData data)
        {
            if (!IsPresent)
                return false;
            Record("SetVisualization " + Describe(data));
            return true;
        }

        public bool WriteVisualization(DataID id, VisualizationData data)
        {
            if (!IsPresent)
                return false;
            stored[id] = data;
            Record("WriteVisualization " + id + " " + Describe(data));
            return true;
        }

        public bool ClearVisualization(DataID id)
        {
            if (!IsPresent)
                return false;
            stored.Remove(id);
            Record("ClearVisualization " + id);
            return true;
        }

        public bool SetDimligths(bool dimligthsonbattery, DimLigthsMode mode, int brightness)
        {
            if (!IsPresent)
                return false;
            Record(string.Format("SetDimligths {0} {1} {2}", dimligthsonbattery, mode, brightness));
            return true;
        }

        public bool WriteModel(string modelName)
        {
            if (!IsPresent)
                return false;
            StoredModel = modelName;
            Record("WriteModel " + modelName);
            return true;
        }

        public bool ReadModelFromBoard(out string response)
        {
            response = StoredModel ?? Model;
            return IsPresent;
        }

        public bool GetFirmwareVersion(out int version)
        {
            version = firmware;
            return IsPresent;
        }

        public bool CanReadLigthsColors()
        {
            return readsColors;
        }

        /// <summary>
        /// The data holds pairs, a LED's id then its colour (0xAARRGGBB, four bits a channel); each LED's colour is
        /// colour 1 of the first report of the stored Default visualization that lights it.
        /// </summary>
        public bool DefaultLigthsAreEqualTo(List<uint> data)
        {
            VisualizationData lights;
            if (!IsPresent || !stored.TryGetValue(DataID.Default, out lights))
                return false;
            for (int index = 0; index + 1 < data.Count; index += 2)
            {
                byte[] report = lights.Commands.FirstOrDefault(command => ((command[3] << 16 | command[4] << 8 | command[5]) & 1 << (int)data[index]) != 0);
                if (report == null || (data[index + 1] & 0xF0F0F0) != (uint)((report[6] & 0xF0) << 16 | (report[7] & 0xF0) << 8 | report[8] & 0xF0))
                    return false;
            }
            return true;
        }

        public bool WriteFirmware(bool verify)
        {
            Record("WriteFirmware " + verify);
            return false;
        }

        public string LatestFirmwareFile()
        {
            return null;
        }

        public DeviceStatus Status => connection.Status;
        public bool ConnectIfNeeded() => connection.ConnectIfNeeded();
        public bool ForceConnection() => connection.ForceConnection();
        public bool Reset(ResetModifiers modifier) => connection.Reset(modifier);
        public void EnteringIntoS3() => connection.EnteringIntoS3();
        public void ResumingFromS3() => connection.ResumingFromS3();
        public void ReadPseudoDeviceStatus(ref bool isPseudoDeviceConnected, ref bool isPseudoDeviceON) => connection.ReadPseudoDeviceStatus(ref isPseudoDeviceConnected, ref isPseudoDeviceON);

        public void Dispose()
        {
            connection.Dispose();
        }
    }
}
