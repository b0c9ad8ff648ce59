/*
 * Checks the theme dataset, merge helper, tray icon, packet conversion and model-package readers
 * of the tools library against the theme that the model package ships for one model. Each test
 * starts from its own ThemeDataset, read fresh from that package with its schema, so rows changed
 * in one test never reach another. The tray-icon test reaches a private field and the protected
 * double-click method of the WinForms NotifyIcon by reflection, since nothing public raises that
 * event.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GarriVel.AlienFX.ModelResources.Domain;
using GarriVel.AlienFX.Tools;
using GarriVel.AlienFX.Tools.Classes;
using Xunit;

public class AlienFXToolsTests {
    /// <summary>
    /// Read with ReadSchema so the typed tables, keys and relations come from the package's own
    /// schema; the typed helpers used below, such as GetZonesRows, follow those relations.
    /// </summary>
    static ThemeDataset M17xTheme() {
        var theme = new ThemeDataset();
        theme.ReadXml(ModelDataReader.Instance.ReadSystemLedsContent("M17x"), XmlReadMode.ReadSchema);
        return theme;
    }

    [Fact]
    public void AThemeFileWrittenWithItsSchemaReadsBack() {
        // Writing with WriteSchema puts the schema in the file, which the ReadSchema read below
        // needs to rebuild the same typed tables and relations.
        string file = Path.Combine(Parts.NewFolder("theme"), "m17x.ath");
        M17xTheme().WriteXml(file, XmlWriteMode.WriteSchema);

        var read = new ThemeDataset();
        read.ReadXml(file, XmlReadMode.ReadSchema);
        // The Default visualization is checked: its zones come back in file order, the second zone
        // (index 1) reaches LEDs 5 and 6 through its first group, and the theme keeps its tempo of
        // 200.
        ThemeDataset.VisualizationsRow standard = read.Visualizations.First(v => v.VisualizationTypeID == (int)VisualizationType.Default);
        Assert.Equal("M17x", standard.DevicesRow.Model);
        Assert.Equal(new[] { "Keyboard", "Speakers", "Power button" }, standard.GetZonesRows().Select(z => z.Name));
        Assert.Equal(new[] { 5, 6 }, standard.GetZonesRows()[1].GetZonesGroupsRows()[0].GroupsRow.GetLedsRows().Select(l => l.LedID));
        Assert.Equal(200, read.Theme[0].Tempo);
    }

    [Fact]
    public void MergingAddsTheSourceDeviceAndRemapsItsRows() {
        ThemeDataset target = M17xTheme();
        var source = new ThemeDataset();
        // Merging into an empty dataset gives the source its own copy of the rows, so changing its
        // device below leaves the target untouched.
        source.Merge(M17xTheme());
        // A different PID and model make the source's device a new one for the merge helper rather
        // than a match for the target's device.
        source.Devices[0].PID = "0512";
        source.Devices[0].Model = "Area51";

        new ThemeDatasetMergeHelper().Merge(target, source);

        // The source device is added after the target's own, the visualization types stay at
        // three, and the source's type-1 visualization arrives under the new device with its three
        // zones and its first action's colour.
        Assert.Equal(new[] { "M17x", "Area51" }, target.Devices.Select(d => d.Model));
        Assert.Equal(3, target.VisualizationTypes.Count);
        ThemeDataset.VisualizationsRow merged = target.Visualizations.Single(v => v.DevicesRow.Model == "Area51" && v.VisualizationTypeID == 1);
        Assert.Equal(3, merged.GetZonesRows().Length);
        Assert.Equal("#FF0000FF", merged.GetZonesRows()[0].GetActionsRows()[0].Color1);
        Assert.Equal(8, target.Zones.Count);
    }

    [Fact]
    public void ATrayIconWhoseMenuIsRebuiltRaisesOneDoubleClick() {
        var icon = new TrayIcon();
        int clicks = 0;
        icon.DoubleClick += (sender, e) => clicks++;
        // Rebuilding the menu twice and then counting a single double click shows that a rebuild
        // never leaves the DoubleClick handler attached more than once.
        icon.ChangeContextMenu(new ContextMenu());
        icon.ChangeContextMenu(new ContextMenu());
        // The private _icon field and NotifyIcon's protected OnDoubleClick are reached by
        // reflection, raising the event as a real double click would.
        object notifyIcon = typeof(TrayIcon).GetField("_icon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(icon);
        typeof(NotifyIcon).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(notifyIcon, new object[] { EventArgs.Empty });
        // Released before the assertion, so a failing count still leaves no icon behind.
        icon.Release();
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void PacketsOfAThemeZoneBecomeDeviceCommands() {
        ThemeDataset theme = M17xTheme();
        ThemeDataset.ZonesRow speakers = theme.Zones.Single(z => z.Name == "Speakers");
        var packets = new Packets();
        // The packet is named 1_1 and tied to the speakers zone; every LED of that zone's first
        // group is then added under the same name, and SetActions takes the zone's action rows
        // with its Loop flag.
        var packet = new PacketData("1_1", speakers.ID, speakers.Fixed);
        packets.Add(packet);
        foreach (ThemeDataset.LedsRow led in speakers.GetZonesGroupsRows()[0].GroupsRow.GetLedsRows())
            packets.AddLedToPackets(new Led(led.Name, led.LedID, led.Description), packet.GroupName);
        packet.SetActions(speakers.GetActionsRows(), speakers.Loop);

        // Four commands come out; the second is checked only at byte 1, and the third is built on
        // ActionEnum.HoldAndTurnOff.
        List<byte[]> commands = new PacketConverter().ConvertToByteArray(packets, true, 0);

        // Morph from blue to red on LEDs 5 and 6 of zone 1, the loop, then every other LED off in zone 2.
        Assert.Equal(new byte[] { 0, 1, 1, 0x00, 0x00, 0x60, 0, 0, 0xFF, 0xFF, 0, 0 }, commands[0]);
        Assert.Equal(4, commands[1][1]);
        Assert.Equal(new byte[] { 0, (byte)ActionEnum.HoldAndTurnOff, 2, 0x0F, 0xFF, 0x9F, 0, 0, 0, 0, 0, 0 }, commands[2]);
        Assert.Equal(4, commands.Count);
    }

    [Fact]
    public void ModelDataAndColoursComeFromTheModelPackageWithFallbacks() {
        // A model with model data takes its settings from the package; a model whose ReadModelData
        // is null falls back to a minimum brightness of 100.
        Assert.Equal(20, new ModelSettings("M17x").MinimumBrightness);
        Assert.True(new ModelSettings("M17x").SupportGoDark);
        Assert.Null(ModelDataReader.Instance.ReadModelData("Area51"));
        Assert.Equal(100, new ModelSettings("Area51").MinimumBrightness);

        // A model with its own colour list gets its own Red, the name Unsupported gets a list with
        // a different Red, and a model with neither gives null.
        Assert.Equal("FFF00000", new ColorListReader().ReadColorList("M17x").Single(c => c.Name == "Red").RealColor);
        Assert.Equal("FFFF0000", new ColorListReader().ReadColorList("Unsupported").Single(c => c.Name == "Red").RealColor);
        Assert.Null(new ColorListReader().ReadColorList("Area51"));

        // IsSupported is true for the model the package holds; a lowercase unsupported and Laptop
        // both give false.
        Assert.True(ModelValidator.IsSupported("M17x"));
        Assert.False(ModelValidator.IsSupported("unsupported"));
        Assert.False(ModelValidator.IsSupported("Laptop"));
    }
}
