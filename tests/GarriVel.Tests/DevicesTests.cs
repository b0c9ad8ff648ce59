/*
 * Checks that the communication service built over device discovery reports the chassis as missing
 * and sends nothing when the devices file lists no device. ServiceFor writes the devices file in a
 * new folder, points DEVICES_DATA at it only while the repository registers for device changes and
 * the service is made, and hands back the path of the log where sent commands would appear.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarriVel.AlienFX.DeviceDiscovery;
using GarriVel.AlienFX.Tools;
using GarriVel.AlienFX.Tools.Classes;
using GarriVel.MasterIOBoard.Communication;
using Xunit;

public class DevicesTests {
    /// <summary>A communication service over the stand-in devices that the given lines describe.</summary>
    internal static CommunicationServiceClass ServiceFor(string devices, out string log) {
        string folder = Parts.NewFolder("devices");
        log = Path.Combine(folder, "devices.log");
        File.WriteAllText(Path.Combine(folder, "devices.xml"), "<devices log=\"devices.log\">" + devices + "</devices>");
        Environment.SetEnvironmentVariable("DEVICES_DATA", Path.Combine(folder, "devices.xml"));
        try {
            var repository = new AlienFXDeviceRepositoryClass { DiscoveryService = new AlienFXDeviceDiscovery() };
            repository.RegisterForDevicesChangedEvent();
            return CommunicationServiceClassFactory.New(repository);
        } finally {
            // Cleared even when construction throws, so the variable never outlasts the
            // construction.
            Environment.SetEnvironmentVariable("DEVICES_DATA", null);
        }
    }

    [Fact]
    public void WithNoDeviceTheChassisIsMissingAndNothingIsSent() {
        CommunicationServiceClass service = ServiceFor("", out string log);
        Assert.Equal(DeviceStatus.Missing, service.ChassisStatus);
        // With no chassis, SetVisualization and ConnectIfNeeded return false while Reset still
        // returns true, and no log file is created because nothing reached a device.
        Assert.False(service.SetVisualization("0511", service.NewVisualizationData(ResetModifiers.ResetState, 100, 0, false, new List<byte[]>())));
        Assert.False(service.ConnectIfNeeded());
        Assert.True(service.Reset(ResetModifiers.ResetLedState));
        Assert.False(File.Exists(log));
    }
}
