/*
 * Runs the controller's main form over a device layer that reads its devices from an XML file and
 * writes each command it receives to the log that file names, then drives the form as its tray
 * menu, window messages and named events would. ControllerFixture builds one form per test class:
 * it writes the devices file, points DEVICES_DATA at it, saves a theme with default and
 * per-program keyboard lights, writes the settings to the registry and shows the form. The tests
 * share that form and registry key and run in any order, so each first brings the form to a known
 * state and puts back the settings it changes.
 */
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
    /// <summary>
    /// DeviceLog is where the devices record the commands they get; Devices is the XML file that
    /// discovery reads, rewritten by WriteDevices.
    /// </summary>
    public readonly string DeviceLog, Devices;

    /// <summary>The stand-in discovery's devices file gets these devices.</summary>
    public void WriteDevices(string devices) =>
        File.WriteAllText(Devices, "<devices log=\"devices.log\">" + devices + "</devices>");

    public ControllerFixture() {
        // One new folder holds the devices file, its log and the theme file; DEVICES_DATA is set
        // before the form is made and stays set for the whole test class.
        string folder = Parts.NewFolder("controller");
        DeviceLog = Path.Combine(folder, "devices.log");
        Devices = Path.Combine(folder, "devices.xml");
        WriteDevices(Chassis);
        Environment.SetEnvironmentVariable("DEVICES_DATA", Devices);

        // The M17x's own lights, with the blue keyboard as the default values that the chassis holds, and a green
        // keyboard while game.exe has the focus.
        var theme = new ThemeDataset();
        theme.ReadXml(ModelDataReader.Instance.ReadSystemLedsContent("M17x"), XmlReadMode.ReadSchema);
        // The Default values type is new, with ID 10; the per-program keyboard goes under the
        // existing type whose ID is 4.
        AddKeyboard(theme, theme.VisualizationTypes.AddVisualizationTypesRow(10, "Default values", 0, true), "", "#FF0000FF");
        AddKeyboard(theme, theme.VisualizationTypes.FindByVisualizationTypeID(4), "game.exe", "#FF00FF00");
        string themeFile = Path.Combine(folder, "M17x.ath");
        // Written with its schema so the form can read the typed tables back.
        theme.WriteXml(themeFile, XmlWriteMode.WriteSchema);

        // Written before the form is made so it starts enabled, not dark, with API access off and
        // no dimming; the tests that change these values set them back.
        RegistryKey settings = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Cyberel\Cyberel AlienFX");
        settings.CreateSubKey("ActiveTheme").SetValue("Theme", themeFile);
        settings.SetValue("Disabled", 0);
        settings.SetValue("GoDark", 0);
        settings.SetValue("EnableAPIAccess", 0);
        settings.SetValue("DimLigths", "NONECHECKED");

        Form = new ControllerMainForm();
        Form.Show();
    }

    /// <summary>The chassis, which reads its colours back.</summary>
    public const string Chassis = "<device model=\"M17x\" vid=\"187C\" pid=\"0511\" type=\"Chassis\" readsColors=\"true\" />";

    static void AddKeyboard(ThemeDataset theme, ThemeDataset.VisualizationTypesRow type, string application, string color) {
        // The new visualization's ID is the row count plus one, which is fresh as long as the IDs
        // run from 1 without gaps; it hangs under the first Theme row and the first device.
        ThemeDataset.VisualizationsRow visualization = theme.Visualizations.AddVisualizationsRow(theme.Visualizations.Count + 1, type.Name, type,
            theme.Theme[0], application, theme.Devices[0]);
        // Each call adds one Keyboard zone joined to group 1, and one action of type 3 whose first
        // colour is the given one and whose second is #FF000000.
        ThemeDataset.ZonesRow keyboard = theme.Zones.AddZonesRow(visualization, "Keyboard", false, "007F", false, 0, "0000");
        theme.ZonesGroups.AddZonesGroupsRow(keyboard, theme.Groups.FindByID(1));
        theme.Actions.AddActionsRow(keyboard, theme.ActionTypes.FindByActionTypeID(3), color, "#FF000000", 0);
    }

    public void Dispose() {
        // Skipped when the form has already been disposed.
        if (!Form.IsDisposed)
            Form.Close();
    }
}

public class ControllerTests : IClassFixture<ControllerFixture> {
    /// <summary>
    /// The four commands the default theme sends, in hex as the device log writes them; tests
    /// compare whole lines or line endings against it.
    /// </summary>
    const string StartCommands = "commands=0003000000030000FF000000 0001010000600000FFFF0000 000400000000000000000000 000302000100FFFFFF000000";
    readonly ControllerFixture controller;
    /// <summary>Opened anew for each read: under Mono a key that the controller closes no longer shows another handle its values.</summary>
    static RegistryKey settings => Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Cyberel\Cyberel AlienFX");

    public ControllerTests(ControllerFixture controller) {
        this.controller = controller;
    }

    /// <summary>
    /// Reads a private field of the shared form by reflection; a renamed field makes GetField
    /// return null and the test fail with a NullReferenceException.
    /// </summary>
    object Field(string name) => typeof(ControllerMainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller.Form);

    /// <summary>
    /// Calls a private handler with a null sender, as if its menu item had been clicked, so the
    /// handlers used here must not depend on the sender.
    /// </summary>
    void Click(string handler) => typeof(ControllerMainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
        .Invoke(controller.Form, new object[] { null, EventArgs.Empty });

    /// <summary>
    /// Builds a message for the form's handle and hands it straight to the protected WndProc, so it
    /// is handled at once on this thread instead of through the message queue.
    /// </summary>
    void Send(int message, IntPtr wParam, IntPtr lParam) {
        Message m = Message.Create(controller.Form.Handle, message, wParam, lParam);
        typeof(ControllerMainForm).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(controller.Form, new object[] { m });
    }

    string[] LogAfter(System.Action action) {
        // Counts the lines already logged, treating a missing file as empty, and returns only the
        // lines the action adds; if the file still does not exist afterwards, ReadAllLines throws.
        int before = File.Exists(controller.DeviceLog) ? File.ReadAllLines(controller.DeviceLog).Length : 0;
        action();
        return File.ReadAllLines(controller.DeviceLog).Skip(before).ToArray();
    }

    bool Monitoring => (bool)Field("monitoringEnabled");

    /// <summary>
    /// Tests share one form and run in any order, so each starts by turning monitoring on if
    /// another test left it off.
    /// </summary>
    void EnsureEnabled() {
        if (!Monitoring)
            Click("trayIcon_EnableGalraLixItem");
        Assert.True(Monitoring);
    }

    [Fact]
    public void StartSendsTheActiveThemeAndStoresItsDefault() {
        string[] log = File.ReadAllLines(controller.DeviceLog);
        // At start the form both stores the theme's default in the chassis (WriteVisualization
        // Default) and shows it (SetVisualization), with the theme's tempo of 200.
        Assert.Contains("M17x WriteVisualization Default ResetState tempo=200 duration=3 override=False transition=NONE " + StartCommands, log);
        Assert.Contains("M17x SetVisualization ResetState tempo=200 duration=3 override=False transition=NONE " + StartCommands, log);
        var menu = (MenuItem)Field("enableMenuItem");
        Assert.Equal("Disable events", menu.Text);
        // The tray menu holds these items in this order; with monitoring on, the toggle reads
        // Disable events.
        Assert.Equal(new[] { "Editor", "Disable events", "Go Dark (F11)", "-", "Keep status zones on", "Enable API access", "Keep dim lights always", "Dim lights on battery", "-", "Exit" },
            menu.Parent.MenuItems.Cast<MenuItem>().Select(item => item.Text));
    }

    [Fact]
    public void DisablingEventsSendsTheDefaultThemeAndEnablingResumesIt() {
        EnsureEnabled();
        // Disabling turns monitoring off, stores 1 under Disabled and sends the default
        // visualization.
        string[] log = LogAfter(() => Click("trayIcon_EnableGalraLixItem"));
        Assert.False(Monitoring);
        Assert.Equal(1, settings.GetValue("Disabled"));
        Assert.Contains(log, line => line.StartsWith("M17x SetVisualization ResetState"));

        // Enabled again, the chassis already holds the default lights: its stored Default is left alone.
        log = LogAfter(() => Click("trayIcon_EnableGalraLixItem"));
        Assert.True(Monitoring);
        Assert.Equal(0, settings.GetValue("Disabled"));
        Assert.Contains(log, line => line.EndsWith(StartCommands));
        Assert.DoesNotContain(log, line => line.Contains("WriteVisualization"));
    }

    [Fact]
    public void GoDarkKeepsTheStatusZonesOnOnlyWhenAsked() {
        EnsureEnabled();
        // The keep-on item is checked first if another test left it unchecked; while it is
        // checked, the 0x10 bit of the stored GoDark value is clear.
        if (!((MenuItem)Field("keepFixedZonesOnMenuItem")).Checked)
            Click("trayIcon_KeepOnStatusZones");
        Assert.Equal(0, (int)settings.GetValue("GoDark") & 0x10);
        // Going dark sends exactly one visualization, sets bit 1 of GoDark and disables the API
        // item.
        string[] log = LogAfter(() => Click("trayIcon_GoDarkItem"));
        // Every zone black but the power button, which stays white.
        Assert.Equal("M17x SetVisualization ResetState tempo=200 duration=3 override=False transition=NONE commands="
            + "000300000003000000000000 000101000060000000000000 000400000000000000000000 000302000100FFFFFF000000", log.Single());
        Assert.Equal(1, (int)settings.GetValue("GoDark") & 1);
        Assert.False(((MenuItem)Field("apiMenuItem")).Enabled);

        // After enabling again, unchecking the keep-on item sets the 0x10 bit, so the second Go
        // Dark turns off every LED.
        Click("trayIcon_EnableGalraLixItem");
        Click("trayIcon_KeepOnStatusZones");
        Assert.Equal(0x10, (int)settings.GetValue("GoDark") & 0x10);
        log = LogAfter(() => Click("trayIcon_GoDarkItem"));
        // Every LED off, with the LED state reset.
        Assert.Equal("M17x SetVisualization ResetLedState tempo=200 duration=3 override=True transition=NONE commands=0005010FFFFF000000000000 000400000000000000000000", log.Single());
        // Enabling and checking the keep-on item again leaves the form as this test set it up,
        // with the item checked.
        Click("trayIcon_EnableGalraLixItem");
        Click("trayIcon_KeepOnStatusZones");
    }

    [Fact]
    public void TheHotkeyGoesDarkWhileMonitoringAndOtherwiseEnables() {
        EnsureEnabled();
        // The same message sent twice toggles: while monitoring it goes dark and stops monitoring,
        // and while dark it turns monitoring back on and ends dark mode.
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
        // Each click toggles API access and stores 1 or 0 under EnableAPIAccess.
        Click("trayIcon_APIItem");
        Assert.Equal(1, settings.GetValue("EnableAPIAccess"));
        Click("trayIcon_APIItem");
        Assert.Equal(0, settings.GetValue("EnableAPIAccess"));
    }

    [Fact]
    public void DimmingIsSentToTheChassisAndStoredByName() {
        // The always item sends SetDimligths with KEEPCURRENT, stores ALWAYSCHECKED, and disables
        // the battery item while it stays checked.
        string[] log = LogAfter(() => Click("trayIcon_KeepDimligthsalways"));
        Assert.Equal("M17x SetDimligths True KEEPCURRENT 20", log.Single());
        Assert.Equal("ALWAYSCHECKED", settings.GetValue("DimLigths"));
        Assert.False(((MenuItem)Field("dimLigthsOnBattery")).Enabled);
        // A second click unchecks it, so the battery item can be used next.
        LogAfter(() => Click("trayIcon_KeepDimligthsalways"));
        log = LogAfter(() => Click("trayIcon_Dimligthsonbattery"));
        Assert.Equal("M17x SetDimligths True SETMINIMUMONBATTERY 20", log.Single());
        Assert.Equal("BATTERYCHECKED", settings.GetValue("DimLigths"));
        // Unchecking the battery item stores NONECHECKED again, the value the fixture started
        // with.
        Click("trayIcon_Dimligthsonbattery");
        Assert.Equal("NONECHECKED", settings.GetValue("DimLigths"));
    }

    /// <summary>The focus hook tells the form that the program got the focus; the lights follow.</summary>
    string FocusOn(string program) {
        // The name is copied without a terminating zero; the data block holds a tag, the text
        // length and a pointer to the text, each field one pointer size apart, so the form must
        // take the length from the block.
        byte[] name = Encoding.ASCII.GetBytes(program);
        IntPtr text = Marshal.AllocHGlobal(name.Length);
        IntPtr data = Marshal.AllocHGlobal(IntPtr.Size * 3);
        try {
            Marshal.Copy(name, 0, text, name.Length);
            Marshal.WriteIntPtr(data, 0, new IntPtr(6268));
            Marshal.WriteInt32(data, IntPtr.Size, name.Length);
            Marshal.WriteIntPtr(data, IntPtr.Size * 2, text);
            // The lights may reach the log after Send returns, so the log is polled every 100 ms
            // for up to 5 s; if no line comes, the previous last line is returned.
            int before = File.ReadAllLines(controller.DeviceLog).Length;
            Send(0x4A, IntPtr.Zero, data);
            for (int i = 0; i < 50 && File.ReadAllLines(controller.DeviceLog).Length == before; i++)
                Thread.Sleep(100);
        } finally {
            // Freed in finally, so the memory is released even when the handler throws.
            Marshal.FreeHGlobal(text);
            Marshal.FreeHGlobal(data);
        }
        return File.ReadAllLines(controller.DeviceLog).Last();
    }

    [Fact]
    public void TheFocusedApplicationGetsItsOwnLights() {
        EnsureEnabled();
        // The keyboard's LEDs 0 and 1 turn green over the default lights, and back when another program has the focus.
        Assert.Contains("00030000000300FF00000000", FocusOn(@"C:\Games\game.exe"));
        // A program with no visualization of its own brings back the default lights.
        Assert.EndsWith(StartCommands, FocusOn(@"C:\Windows\explorer.exe"));
    }

    [Fact]
    public void SuspendAndResumeReachTheDeviceAndTheLightsAreSentAgain() {
        EnsureEnabled();
        string[] log = LogAfter(() => {
            // The two messages carry 0x0004 and then 0x0012; the log shows them reaching the
            // device as sleep and then resume, followed by the theme sent again.
            Send(0x0218, new IntPtr(0x0004), IntPtr.Zero);
            Send(0x0218, new IntPtr(0x0012), IntPtr.Zero);
        });
        Assert.Equal("M17x EnteringIntoS3", log[0]);
        Assert.Equal("M17x ResumingFromS3", log[1]);
        Assert.EndsWith(StartCommands, log[2]);
    }

    [Fact]
    public void AChassisThatTheDevicesFileGainsWhileRunningGetsTheTheme() {
        EnsureEnabled();
        // The lights controller's IsChassisPresent shows when discovery has noticed the rewritten
        // devices file.
        var lights = (GarriVel.AlienFX.Controller.LightsZoneController)Field("lightZoneController");
        // An empty device list removes the chassis; the loop waits up to 5 s for that to be
        // noticed.
        controller.WriteDevices("");
        for (int i = 0; i < 50 && lights.IsChassisPresent; i++)
            Thread.Sleep(100);
        Assert.False(lights.IsChassisPresent);
        string[] log = LogAfter(() => {
            controller.WriteDevices(ControllerFixture.Chassis);
            for (int i = 0; i < 50 && !lights.IsChassisPresent; i++)
                Thread.Sleep(100);
            // The extra half second gives the theme time to reach the log after the chassis shows
            // up as present.
            Thread.Sleep(500);
        });
        Assert.Contains(log, line => line.StartsWith("M17x SetVisualization") && line.EndsWith(StartCommands));
    }

    [Fact]
    public void AnotherProgramsDisableHoldsThroughAWatchdogRoundUntilItsEnable() {
        EnsureEnabled();
        // Another program's request arrives as the named event DISABLE_CONTROLLER; the form then
        // stops monitoring and stores Disabled as 1.
        new GarriVel.Tools.NamedEvent("DISABLE_CONTROLLER", true, false).Set();
        for (int i = 0; i < 50 && Monitoring; i++)
            Thread.Sleep(100);
        Assert.False(Monitoring);
        Assert.Equal(1, settings.GetValue("Disabled"));

        // The watchdog, which looks every 15 s, leaves the controller off though the user did not disable it.
        ControllerMainForm.DisabledByUser = false;
        // Sixteen seconds outlast one full 15 s round, so the watchdog has looked at least once.
        Thread.Sleep(16000);
        Assert.False(Monitoring);

        // Only ENABLE_CONTROLLER turns monitoring back on.
        new GarriVel.Tools.NamedEvent("ENABLE_CONTROLLER", true, false).Set();
        for (int i = 0; i < 50 && !Monitoring; i++)
            Thread.Sleep(100);
        Assert.True(Monitoring);
    }

    [Fact]
    public void ExitStopsTheWatchdogAndReleasesTheDevicesWithoutStoringADisabledState() {
        // A second form is used here, so closing it leaves the shared form in place for the other
        // tests.
        var form = new ControllerMainForm();
        form.Show();
        var watchdog = (Thread)typeof(ControllerMainForm).GetField("watchDogEnableControllerThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        // Disabled is read before exit, so the test can show that exit leaves the stored value
        // unchanged.
        object disabled = settings.GetValue("Disabled");
        typeof(ControllerMainForm).GetMethod("trayIcon_ExitGalraLix", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        Assert.True(form.IsDisposed);
        // By the time the exit handler returns, the form is disposed and its watchdog thread has
        // ended.
        Assert.False(watchdog.IsAlive);
        Assert.Equal(disabled, settings.GetValue("Disabled"));
    }
}
