using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using GarriVel.AlienFX.DeviceDiscovery;
using GarriVel.AlienFX.ModelResources.Domain;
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
            Environment.SetEnvironmentVariable("DEVICES_DATA", null);
        }
    }

    internal const string Chassis = "<device model=\"M17x\" vid=\"187C\" pid=\"0511\" type=\"Chassis\" firmware=\"10203\" />";

    [Fact]
    public void AThemeSentToTheChassisReachesTheDeviceAsItsPackets() {
        CommunicationServiceClass service = ServiceFor(Chassis, out string log);
        var theme = new ThemeDataset();
        theme.ReadXml(ModelDataReader.Instance.ReadSystemLedsContent("M17x"), XmlReadMode.ReadSchema);
        ThemeDataset.ZonesRow keyboard = theme.Zones.First(z => z.Name == "Keyboard");
        var packets = new Packets { new PacketData("1_0", keyboard.ID, keyboard.Fixed) };
        foreach (ThemeDataset.LedsRow led in keyboard.GetZonesGroupsRows()[0].GroupsRow.GetLedsRows())
            packets.AddLedToPackets(new Led(led.Name, led.LedID, led.Description), "1_0");
        packets[0].SetActions(keyboard.GetActionsRows(), keyboard.Loop);
        List<byte[]> commands = new PacketConverter().ConvertToByteArray(packets, false, 0);

        Assert.Equal(DeviceStatus.NoError, service.ChassisStatus);
        Assert.True(service.SetVisualization("0511", service.NewVisualizationData(ResetModifiers.ResetState, theme.Theme[0].Tempo, 0.5, false, commands)));
        Assert.True(service.ReadFirmwareVersion(out string firmware));

        Assert.Equal("M17x SetVisualization ResetState tempo=200 duration=0.5 override=False transition=NONE commands=0003000000030000FF000000", File.ReadAllLines(log).Single());
        Assert.Equal("1.02.03", firmware);
    }

    [Fact]
    public void WithNoDeviceTheChassisIsMissingAndNothingIsSent() {
        CommunicationServiceClass service = ServiceFor("", out string log);
        Assert.Equal(DeviceStatus.Missing, service.ChassisStatus);
        Assert.False(service.SetVisualization("0511", service.NewVisualizationData(ResetModifiers.ResetState, 100, 0, false, new List<byte[]>())));
        Assert.False(service.ConnectIfNeeded());
        Assert.True(service.Reset(ResetModifiers.ResetLedState));
        Assert.False(File.Exists(log));
    }
}
