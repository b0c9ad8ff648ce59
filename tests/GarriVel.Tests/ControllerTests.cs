using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GarriVel.AlienFX.ModelResources.Domain;
using GarriVel.AlienFX.Tools;
using GarriVel.GalraLix.Controller;
using Microsoft.Win32;
using Xunit;

/// <summary>The controller as the program starts it: one form over the stand-in chassis, with an active theme.</summary>
public class ControllerFixture : IDisposable {
    public readonly ControllerMainForm Form;
    public readonly string DeviceLog;

    public ControllerFixture() {
        string folder = Parts.NewFolder("controller");
        DeviceLog = Path.Combine(folder, "devices.log");
        File.WriteAllText(Path.Combine(folder, "devices.xml"), "<devices log=\"devices.log\">" + DevicesTests.Chassis + "</devices>");
        Environment.SetEnvironmentVariable("DEVICES_DATA", Path.Combine(folder, "devices.xml"));

        // The M17x's own lights, and a green keyboard while game.exe has the focus.
        var theme = new ThemeDataset();
        theme.ReadXml(ModelDataReader.Instance.ReadSystemLedsContent("M17x"), XmlReadMode.ReadSchema);
        ThemeDataset.VisualizationsRow game = theme.Visualizations.AddVisualizationsRow(3, "Game", theme.VisualizationTypes.FindByVisualizationTypeID(4),
            theme.Theme[0], "game.exe", theme.Devices[0]);
        ThemeDataset.ZonesRow keyboard = theme.Zones.AddZonesRow(game, "Keyboard", false, "007F", false, 0, "0000");
        theme.ZonesGroups.AddZonesGroupsRow(keyboard, theme.Groups.FindByID(1));
        theme.Actions.AddActionsRow(keyboard, theme.ActionTypes.FindByActionTypeID(3), "#FF00FF00", "#FF000000", 0);
        string themeFile = Path.Combine(folder, "M17x.ath");
        theme.WriteXml(themeFile, XmlWriteMode.WriteSchema);

        RegistryKey settings = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Cyberel\Cyberel AlienFX");
        settings.CreateSubKey("ActiveTheme").SetValue("Theme", themeFile);
        settings.SetValue("Disabled", 0);
        settings.SetValue("GoDark", 0);
        settings.SetValue("EnableAPIAccess", 0);
        settings.SetValue("DimLigths", "NONECHECKED");

        Form = new ControllerMainForm();
        Form.Show();
    }

    public void Dispose() {
        if (!Form.IsDisposed)
            Form.Close();
    }
}

public class ControllerTests : IClassFixture<ControllerFixture> {
    const string StartCommands = "commands=0003000000030000FF000000 0001010000600000FFFF0000 000400000000000000000000 000302000100FFFFFF000000";
    readonly ControllerFixture controller;
    readonly RegistryKey settings = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Cyberel\Cyberel AlienFX");

    public ControllerTests(ControllerFixture controller) {
        this.controller = controller;
    }

    object Field(string name) => typeof(ControllerMainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller.Form);

    void Click(string handler) => typeof(ControllerMainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
        .Invoke(controller.Form, new object[] { null, EventArgs.Empty });

    void Send(int message, IntPtr wParam, IntPtr lParam) {
        Message m = Message.Create(controller.Form.Handle, message, wParam, lParam);
        typeof(ControllerMainForm).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(controller.Form, new object[] { m });
    }

    string[] LogAfter(System.Action action) {
        int before = File.Exists(controller.DeviceLog) ? File.ReadAllLines(controller.DeviceLog).Length : 0;
        action();
        return File.ReadAllLines(controller.DeviceLog).Skip(before).ToArray();
    }

    bool Monitoring => (bool)Field("monitoringEnabled");

    void EnsureEnabled() {
        if (!Monitoring)
            Click("trayIcon_EnableGalraLixItem");
        Assert.True(Monitoring);
    }

    [Fact]
    public void StartSendsTheActiveThemeAndStoresItsDefault() {
        string[] log = File.ReadAllLines(controller.DeviceLog);
        Assert.Contains("M17x WriteVisualization Default ResetState tempo=200 duration=3 override=False transition=NONE " + StartCommands, log);
        Assert.Contains("M17x SetVisualization ResetState tempo=200 duration=3 override=False transition=NONE " + StartCommands, log);
        var menu = (MenuItem)Field("enableMenuItem");
        Assert.Equal("Disable events", menu.Text);
        Assert.Equal(new[] { "Editor", "Disable events", "Go Dark (F11)", "-", "Keep status zones on", "Enable API access", "Keep dim lights always", "Dim lights on battery", "-", "Exit" },
            menu.Parent.MenuItems.Cast<MenuItem>().Select(item => item.Text));
    }

    [Fact]
    public void DisablingEventsSendsTheDefaultThemeAndEnablingResumesIt() {
        EnsureEnabled();
        string[] log = LogAfter(() => Click("trayIcon_EnableGalraLixItem"));
        Assert.False(Monitoring);
        Assert.Equal(1, settings.GetValue("Disabled"));
        Assert.Contains(log, line => line.StartsWith("M17x SetVisualization ResetState"));

        log = LogAfter(() => Click("trayIcon_EnableGalraLixItem"));
        Assert.True(Monitoring);
        Assert.Equal(0, settings.GetValue("Disabled"));
        Assert.Contains(log, line => line.EndsWith(StartCommands));
    }

    [Fact]
    public void GoDarkKeepsTheStatusZonesOnOnlyWhenAsked() {
        EnsureEnabled();
        if (!((MenuItem)Field("keepFixedZonesOnMenuItem")).Checked)
            Click("trayIcon_KeepOnStatusZones");
        Assert.Equal(0, (int)settings.GetValue("GoDark") & 0x10);
        string[] log = LogAfter(() => Click("trayIcon_GoDarkItem"));
        // Every zone black but the power button, which stays white.
        Assert.Equal("M17x SetVisualization ResetState tempo=200 duration=3 override=False transition=NONE commands="
            + "000300000003000000000000 000101000060000000000000 000400000000000000000000 000302000100FFFFFF000000", log.Single());
        Assert.Equal(1, (int)settings.GetValue("GoDark") & 1);
        Assert.False(((MenuItem)Field("apiMenuItem")).Enabled);

        Click("trayIcon_EnableGalraLixItem");
        Click("trayIcon_KeepOnStatusZones");
        Assert.Equal(0x10, (int)settings.GetValue("GoDark") & 0x10);
        log = LogAfter(() => Click("trayIcon_GoDarkItem"));
        // Every LED off, with the LED state reset.
        Assert.Equal("M17x SetVisualization ResetLedState tempo=200 duration=3 override=True transition=NONE commands=0005010FFFFF000000000000 000400000000000000000000", log.Single());
        Click("trayIcon_EnableGalraLixItem");
        Click("trayIcon_KeepOnStatusZones");
    }

    [Fact]
    public void TheHotkeyGoesDarkWhileMonitoringAndOtherwiseEnables() {
        EnsureEnabled();
        Send(0x0312, IntPtr.Zero, IntPtr.Zero);
        Assert.False(Monitoring);
        Assert.True(ApplicationSettings.GoDarkModeActive);
        Send(0x0312, IntPtr.Zero, IntPtr.Zero);
        Assert.True(Monitoring);
        Assert.False(ApplicationSettings.GoDarkModeActive);
    }

    [Fact]
    public void APIAccessIsStored() {
        EnsureEnabled();
        Click("trayIcon_APIItem");
        Assert.Equal(1, settings.GetValue("EnableAPIAccess"));
        Click("trayIcon_APIItem");
        Assert.Equal(0, settings.GetValue("EnableAPIAccess"));
    }

    [Fact]
    public void DimmingIsSentToTheChassisAndStoredByName() {
        string[] log = LogAfter(() => Click("trayIcon_KeepDimligthsalways"));
        Assert.Equal("M17x SetDimligths True KEEPCURRENT 20", log.Single());
        Assert.Equal("ALWAYSCHECKED", settings.GetValue("DimLigths"));
        Assert.False(((MenuItem)Field("dimLigthsOnBattery")).Enabled);
        LogAfter(() => Click("trayIcon_KeepDimligthsalways"));
        log = LogAfter(() => Click("trayIcon_Dimligthsonbattery"));
        Assert.Equal("M17x SetDimligths True SETMINIMUMONBATTERY 20", log.Single());
        Assert.Equal("BATTERYCHECKED", settings.GetValue("DimLigths"));
        Click("trayIcon_Dimligthsonbattery");
        Assert.Equal("NONECHECKED", settings.GetValue("DimLigths"));
    }

    [Fact]
    public void TheFocusedApplicationGetsItsOwnLights() {
        EnsureEnabled();
        byte[] name = Encoding.ASCII.GetBytes(@"C:\Games\game.exe");
        IntPtr text = Marshal.AllocHGlobal(name.Length);
        IntPtr data = Marshal.AllocHGlobal(IntPtr.Size * 3);
        try {
            Marshal.Copy(name, 0, text, name.Length);
            Marshal.WriteIntPtr(data, 0, new IntPtr(6268));
            Marshal.WriteInt32(data, IntPtr.Size, name.Length);
            Marshal.WriteIntPtr(data, IntPtr.Size * 2, text);
            int before = File.ReadAllLines(controller.DeviceLog).Length;
            Send(0x4A, IntPtr.Zero, data);
            for (int i = 0; i < 50 && File.ReadAllLines(controller.DeviceLog).Length == before; i++)
                Thread.Sleep(100);
        } finally {
            Marshal.FreeHGlobal(text);
            Marshal.FreeHGlobal(data);
        }
        // The keyboard's LEDs 0 and 1 turn green over the default lights.
        Assert.Contains("00030000000300FF00000000", File.ReadAllLines(controller.DeviceLog).Last());
    }

    [Fact]
    public void SuspendAndResumeReachTheDeviceAndTheLightsAreSentAgain() {
        EnsureEnabled();
        string[] log = LogAfter(() => {
            Send(0x0218, new IntPtr(0x0004), IntPtr.Zero);
            Send(0x0218, new IntPtr(0x0012), IntPtr.Zero);
        });
        Assert.Equal("M17x EnteringIntoS3", log[0]);
        Assert.Equal("M17x ResumingFromS3", log[1]);
        Assert.EndsWith(StartCommands, log[2]);
    }

    [Fact]
    public void APluggedDeviceHasTheThemeSentAgain() {
        EnsureEnabled();
        var discovery = GarriVel.AlienFX.Tools.Classes.ObjectFactory.DiscoveryService;
        var device = new GarriVel.AlienFX.Communication.Core.SimulatedAlienFXDevice("Area51", "187C", "0512", GarriVel.MasterIOBoard.Communication.DeviceType.Ambient, 0, "", controller.DeviceLog);
        string[] log = LogAfter(() => discovery.Plug(device, true));
        discovery.Plug(device, false);
        Assert.Contains(log, line => line.StartsWith("M17x SetVisualization") && line.EndsWith(StartCommands));
    }

    [Fact]
    public void TheControllerSignalsOfOtherProgramsAreFollowed() {
        EnsureEnabled();
        new GarriVel.Tools.NamedEvent("DISABLE_CONTROLLER", true, false).Set();
        for (int i = 0; i < 50 && Monitoring; i++)
            Thread.Sleep(100);
        Assert.False(Monitoring);
        Assert.Equal(1, settings.GetValue("Disabled"));

        // The watchdog enables the controller again, since nobody asked for it to stay off.
        ControllerMainForm.DisabledByUser = false;
        for (int i = 0; i < 200 && !Monitoring; i++)
            Thread.Sleep(100);
        Assert.True(Monitoring);
    }

    [Fact]
    public void ExitStopsTheWatchdogAndReleasesTheDevicesWithoutStoringADisabledState() {
        var form = new ControllerMainForm();
        form.Show();
        var watchdog = (Thread)typeof(ControllerMainForm).GetField("watchDogEnableControllerThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        object disabled = settings.GetValue("Disabled");
        typeof(ControllerMainForm).GetMethod("trayIcon_ExitGalraLix", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        Assert.True(form.IsDisposed);
        Assert.False(watchdog.IsAlive);
        Assert.Equal(disabled, settings.GetValue("Disabled"));
    }
}
