/*
 * Drives the power-plan code that ClassFactory builds against one powrprof store file shared by
 * every test. The static constructor copies the store into a new folder, points POWERPROF_DATA at
 * it and fills the BattMeter flyout key. Each test then builds its own manager, scheme or watcher,
 * and a fresh PowerProf shows what reached the store. Because the store outlives each test, tests
 * that change it put it back: they reactivate Balanced, delete the created plan and restore the
 * changed setting. The watcher tests call the handler stored by the test's Window as the OS would,
 * with WM_POWERBROADCAST messages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using GarriVel.AlienFusion.Domain;
using GarriVel.AlienFusion.Domain.impl;
using Microsoft.Win32;
using Xunit;

/// <summary>016's jobs through ClassFactory, over the powrprof stand-in's store copied for the tests.</summary>
public class PowerSettingsTests {
    /// <summary>
    /// One folder serves the whole class: it holds the copied store and the compiled keep-alive
    /// program.
    /// </summary>
    static readonly string Folder = Parts.NewFolder("power");

    static PowerSettingsTests() {
        // Copying leaves the file shipped beside the test binaries unchanged while the tests write
        // to the store.
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "powerprof.xml"), Path.Combine(Folder, "powerprof.xml"));
        // Set before any ClassFactory object is built; the store is found through this variable,
        // as the repeated-name test shows by swapping it.
        Environment.SetEnvironmentVariable("POWERPROF_DATA", Path.Combine(Folder, "powerprof.xml"));
        // Before any test runs, every personality in Personality.Personalities gets a value under
        // this key, with its GUID string as both name and data.
        RegistryKey flyout = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Applets\SysTray\BattMeter\Flyout");
        foreach (Guid personality in Personality.Personalities.Values)
            flyout.SetValue(personality.ToString(), personality.ToString());
    }

    /// <summary>
    /// First throws InvalidOperationException when no plan carries that personality's Id, so a
    /// missing default plan fails right here.
    /// </summary>
    static IPowerPlan PlanOf(PowerPlanManager manager, Personality personality) => manager.Plans.First(plan => plan.Id == personality.Id);

    [Fact]
    public void PlansAreListedAndOneIsActivated() {
        PowerPlanManager manager = ClassFactory.newPowerPlanManager();
        // The plans come back in this name order, which the Active check below relies on.
        Assert.Equal(new[] { "Balanced", "High performance", "Power saver" }, manager.Plans.Select(plan => plan.Name));
        IPowerPlan saver = PlanOf(manager, Personality.PowerSaver);
        manager.activate(saver);
        Assert.Same(saver, manager.ActivePlan);
        // Only the third plan, Power saver, is active, so activating one plan clears the flag on
        // the others.
        Assert.Equal(new[] { false, false, true }, manager.Plans.Select(plan => plan.Active));
        // A fresh PowerProf reports the same active scheme, so the activation reached the store
        // and did not stay only in the manager.
        Assert.Equal(saver.Id, ClassFactory.newPowerProf().PowerGetActiveScheme());
        // Balanced is made active again so that later tests, which share the store, start from it.
        manager.activate(PlanOf(manager, Personality.Balanced));
    }

    [Fact]
    public void ACreatedPlanIsPreferredForItsPersonalityUntilItIsDeleted() {
        PowerPlanManager manager = ClassFactory.newPowerPlanManager();
        // The new plan takes its personality from the Id it is created from, here the Id of High
        // performance.
        IPowerPlan gaming = manager.create(Personality.HighPerformance.Id, "Gaming");
        Assert.Same(Personality.HighPerformance, gaming.Personality);
        Assert.Contains(gaming, manager.PreferredPlans);
        // With Gaming preferred, the built-in High performance plan is moved into AdditionalPlans.
        Assert.Contains(PlanOf(manager, Personality.HighPerformance), manager.AdditionalPlans);

        // Deleting the built-in Power saver plan leaves the count at four: the three default plans
        // and Gaming are all still there.
        manager.delete(PlanOf(manager, Personality.PowerSaver));
        Assert.Equal(4, manager.Plans.Count);
        manager.delete(gaming);
        // A new manager reads three plans, so deleting Gaming reached the store.
        Assert.Equal(3, ClassFactory.newPowerPlanManager().Plans.Count);
        // Once Gaming is gone, the built-in High performance plan is preferred again.
        Assert.Contains(PlanOf(manager, Personality.HighPerformance), manager.PreferredPlans);
        Assert.Null(manager.getPlan(gaming.Id));
    }

    [Fact]
    public void ASettingIsValidatedChangedCancelledWrittenAndRestored() {
        PowerPlanManager manager = ClassFactory.newPowerPlanManager();
        IPowerPlan balanced = PlanOf(manager, Personality.Balanced);
        // SelectedPlan is set first because Scheme presents the selected plan's settings, so
        // findSetting reads Balanced's values.
        manager.SelectedPlan = balanced;
        ISetting displayOff = manager.Scheme.findSetting(Settings.DisplayOff);
        // Balanced's display timeout starts at 600 on AC and 300 on DC.
        Assert.Equal((600, 300), (displayOff.CurrentACIndex, displayOff.CurrentDCIndex));

        displayOff.CurrentACIndex = 20000;
        // updateSetting refuses 20000 and returns false, and the refused change leaves the manager
        // clean.
        Assert.False(manager.updateSetting(displayOff));
        Assert.False(manager.IsDirty);
        displayOff.CurrentACIndex = 1200;
        Assert.True(manager.updateSetting(displayOff));
        Assert.True(manager.IsDirty);
        // cancel drops the pending change and writes 600 back into the same setting object the
        // test holds.
        manager.cancel();
        Assert.Equal(600, displayOff.CurrentACIndex);

        displayOff.CurrentACIndex = 1200;
        manager.updateSetting(displayOff);
        // update writes the pending change to the store and clears IsDirty; a fresh PowerProf then
        // reads 1200.
        manager.update();
        Assert.False(manager.IsDirty);
        Assert.Equal(1200, ClassFactory.newPowerProf().PowerReadACValueIndex(balanced.Id, Settings.Display, Settings.DisplayOff));
        // restore puts the plan back to its default values, so Balanced's AC timeout is 600 again
        // for the tests that follow.
        balanced.restore();
        Assert.Equal(600, balanced.ACValues[Settings.DisplayOff]);
    }

    [Fact]
    public void HiddenSettingsAndValuesThisMachineCannotUseAreLeftOut() {
        // The scheme leaves out hidden settings such as Personality, and it drops HibernateAfter
        // on this store, while SleepAfter stays.
        IPowerScheme scheme = ClassFactory.newPowerScheme();
        Assert.Null(scheme.findSetting(Settings.Personality));
        Assert.Null(scheme.findSetting(Settings.HibernateAfter));
        Assert.NotNull(scheme.findSetting(Settings.SleepAfter));
        // The sleep button offers only these two values here.
        Assert.Equal(new[] { "Do nothing", "Sleep" }, scheme.findSetting(Settings.SleepButton).asDiscrete.PossibleValues.Select(value => value.Name));
        // Miscellaneous is the first sub-group.
        Assert.Equal("Miscellaneous", scheme.SubGroups[0].Name);
    }

    [Fact]
    public void ADiscreteSettingAfterOneThatEndsOnARepeatedNameKeepsItsValues() {
        // In the private store the Lamp setting repeats its last possible value. The reader must
        // keep a single On for Lamp and still give Fan both of its own values, in their own order.
        string store = Path.Combine(Parts.NewFolder("power"), "powerprof.xml");
        File.WriteAllText(store, "<powerprof active=\"11111111-1111-1111-1111-111111111111\" hibernate=\"true\">"
            + "<scheme id=\"11111111-1111-1111-1111-111111111111\" name=\"Plan\" description=\"\" />"
            + "<subgroup id=\"22222222-2222-2222-2222-222222222222\" name=\"Lid\" description=\"\">"
            + "<setting id=\"33333333-3333-3333-3333-333333333333\" name=\"Lamp\" description=\"\"><possible>Off</possible><possible>On</possible><possible>On</possible></setting>"
            + "<setting id=\"44444444-4444-4444-4444-444444444444\" name=\"Fan\" description=\"\"><possible>On</possible><possible>Off</possible></setting>"
            + "</subgroup></powerprof>");
        // The shared path is saved and set back in finally, because the other tests reach the
        // class's store through this process-wide variable.
        string shared = Environment.GetEnvironmentVariable("POWERPROF_DATA");
        Environment.SetEnvironmentVariable("POWERPROF_DATA", store);
        try {
            // The settings reader is built after the switch, so it reads the private store.
            ISubGroup lid = ClassFactory.newSettingsReader().readSubGroups().Single(subGroup => subGroup.Name == "Lid");
            Assert.Equal(new[] { "Off", "On" }, lid.Settings[0].asDiscrete.PossibleValues.Select(value => value.Name));
            Assert.Equal(new[] { "On", "Off" }, lid.Settings[1].asDiscrete.PossibleValues.Select(value => value.Name));
        } finally {
            Environment.SetEnvironmentVariable("POWERPROF_DATA", shared);
        }
    }

    [Fact]
    public void AnActivePlanThatIsMissingIsAnError() {
        var activator = new PowerPlanActivator { API = ClassFactory.newPowerProf() };
        // An empty plan list has no active plan to select. Assert.Throws needs exactly Exception
        // here, not a subclass of it.
        Assert.Throws<Exception>(() => activator.selectActiveFrom(new System.Collections.Generic.List<IPowerPlan>()));
    }

    [Fact]
    public void TheSuitesSettingsArePublishedWhereTheHardwareIsThere() {
        PublishingManager publishing = ClassFactory.newPublishingManager();
        // Only Display passes verification. Publishing writes the dim level into the store, where
        // the API reads back its name, range, units and per-plan values.
        publishing.publish();
        Assert.Equal(new[] { "Display" }, publishing.VerifiedSubGroups.Select(group => group.Name));
        IPowerProf api = ClassFactory.newPowerProf();
        Assert.Equal("Dim level", api.PowerReadFriendlyName(Guid.Empty, Settings.Display, Settings.DimValue));
        Assert.Equal((0, 10u), (api.PowerReadValueMin(Settings.Display, Settings.DimValue), api.PowerReadValueMax(Settings.Display, Settings.DimValue)));
        Assert.Equal("seconds", api.PowerReadValueUnitsSpecifier(Settings.Display, Settings.DimValue));
        // Publishing also writes values for each plan, as Power saver's DC value of 5 shows.
        Assert.Equal(5, api.PowerReadDCValueIndex(Personality.PowerSaver.Id, Settings.Display, Settings.DimValue));
    }

    /// <summary>
    /// Replaces the settings source, so publish works on exactly the sub-groups the test builds.
    /// </summary>
    class Reader : ISettingsReader {
        public IList<ISubGroup> SubGroups;
        public IList<ISubGroup> readSubGroups() => SubGroups;
    }

    [Fact]
    public void ASubGroupWhoseSettingsNeedMissingHardwareIsNotPublished() {
        var fan = new Range { Id = Guid.NewGuid(), Name = "Fan speed", Description = "", Units = "" };
        // The fan setting needs a Win32_Fan instance; the test expects the query to find none.
        fan.HardwareRequirements.Add(new HardwareRequirement { Guid = fan.Id, WmiQuery = "SELECT * FROM Win32_Fan" });
        var cooling = new SubGroup { Id = Guid.NewGuid(), Name = "Cooling", Description = "", Settings = new List<ISetting> { fan } };
        PublishingManager publishing = ClassFactory.newPublishingManager();
        publishing.Reader = new Reader { SubGroups = new List<ISubGroup> { cooling } };
        publishing.publish();
        // The sub-group stays listed but without its setting, and nothing about it is written, so
        // the friendly-name read comes back empty.
        Assert.Empty(publishing.VerifiedSubGroups.Single().Settings);
        Assert.Equal("", ClassFactory.newPowerProf().PowerReadFriendlyName(Guid.Empty, cooling.Id));
    }

    /// <summary>
    /// Keeps the handler the watcher registers, so the test can call it as the OS would; CoreHandle
    /// is a fixed nonzero value.
    /// </summary>
    class Window : IWindow {
        public WindowEventHandler EventHandler { get; set; }
        public IntPtr CoreHandle => new IntPtr(7);
        public void RegisterEventHandler(IntPtr handle, WindowEventHandler function) => EventHandler = function;
    }

    /// <summary>The window gets the OS's report that a setting changed, with its id and value.</summary>
    static void Report(Window window, int msg, Guid setting, int value) {
        // The 24 bytes hold a POWERBROADCAST_SETTING: the 16-byte setting GUID, a 4-byte data
        // length at offset 16 and the 4-byte value at offset 20.
        IntPtr data = Marshal.AllocHGlobal(24);
        try {
            Marshal.StructureToPtr(setting, data, false);
            Marshal.WriteInt32(data, 16, 4);
            Marshal.WriteInt32(data, 20, value);
            bool handled = false;
            // wParam carries PBT_POWERSETTINGCHANGE and lParam the buffer. The buffer is freed as
            // soon as the call returns, so a handler must copy what it needs before returning.
            window.EventHandler(window.CoreHandle, msg, new IntPtr(SettingsWatcherAPIMap.PBT_POWERSETTINGCHANGE), data, ref handled);
        } finally {
            Marshal.FreeHGlobal(data);
        }
    }

    [Fact]
    public void ASettingChangeReachesTheWatchersCallback() {
        var window = new Window();
        ISettingsWatcher watcher = ClassFactory.newSettingsWatcher(window);
        int value = -1;
        watcher.add(Settings.SleepAfter, setting => value = setting.CurrentIndex);
        watcher.start();
        Assert.True(watcher.isRunning);
        // The message number here is not WM_POWERBROADCAST, so the watcher ignores it and value
        // stays -1.
        Report(window, 0x0100, Settings.SleepAfter, 300);
        Assert.Equal(-1, value);
        // The same data under WM_POWERBROADCAST reaches the callback, which stores 300.
        Report(window, SettingsWatcherAPIMap.WM_POWERBROADCAST, Settings.SleepAfter, 300);
        watcher.stop();
        Assert.Equal(300, value);
        Assert.False(watcher.isRunning);
    }

    /// <summary>The OS's AC/DC power-source setting: 0 on AC, 1 on battery.</summary>
    static readonly Guid PowerSource = new Guid("5d3e9a59-e9d5-4b00-a6bd-ff34ff516548");

    [Fact]
    public void TheGpuPowerLevelFollowsThePowerSource() {
        INvService service = ClassFactory.newNvService();
        // The soft limit is set first, then a report that the machine is on battery; the battery
        // soft level must then hold that limit.
        service.powerMizerChanged(new PowerBroadcastSettingOf(Guid.Empty, (int)NV_LEVEL.NVAPI_PWR_MZR_SOFT_LIMIT_MAX));
        service.powerSourceChanged(new PowerBroadcastSettingOf(PowerSource, 1));
        Assert.Equal(NV_LEVEL.NVAPI_PWR_MZR_SOFT_LIMIT_MAX, new NvAPI().getPowerMizerInfo(NV_PWR_SOURCE.NVAPI_PWR_SOURCE_BATT, NV_SELECT.NVAPI_INDEX_PWR_MZR_SOFT));
    }

    [Fact]
    public void AStatusChangeWithoutDataLeavesTheGpuOnItsPowerSource() {
        var window = new Window();
        ISettingsWatcher watcher = ClassFactory.newSettingsWatcher(window);
        INvService service = ClassFactory.newNvService();
        // powerSourceChanged itself is the callback, so power-source reports reach the service
        // through the watcher.
        watcher.add(PowerSource, service.powerSourceChanged);
        watcher.start();
        Report(window, SettingsWatcherAPIMap.WM_POWERBROADCAST, PowerSource, 1);
        bool handled = false;
        // A PBT_APMPOWERSTATUSCHANGE carries no data, since lParam is zero, and it must neither be
        // read nor move the service off battery.
        window.EventHandler(window.CoreHandle, SettingsWatcherAPIMap.WM_POWERBROADCAST, new IntPtr(SettingsWatcherAPIMap.PBT_APMPOWERSTATUSCHANGE), IntPtr.Zero, ref handled);
        watcher.stop();
        // A level set after the status change lands in the battery slot only while the service
        // still counts the machine as on battery.
        service.powerMizerChanged(new PowerBroadcastSettingOf(Guid.Empty, (int)NV_LEVEL.NVAPI_PWR_MZR_MAX_BATT));
        Assert.Equal(NV_LEVEL.NVAPI_PWR_MZR_MAX_BATT, new NvAPI().getPowerMizerInfo(NV_PWR_SOURCE.NVAPI_PWR_SOURCE_BATT, NV_SELECT.NVAPI_INDEX_PWR_MZR_SOFT));
    }

    /// <summary>
    /// Builds notifications for the service directly, without a window; Id is always Guid.Empty.
    /// </summary>
    class PowerBroadcastSettingOf : IPowerBroadcastSetting {
        public PowerBroadcastSettingOf(Guid setting, int index) { Setting = setting; CurrentIndex = index; }
        public Guid Setting { get; }
        public int CurrentIndex { get; }
        public Guid Id => Guid.Empty;
    }

    [Fact]
    public void TheDisplayIsDimmedAfterTheIdleTimeAndBroughtBack() {
        string calls = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wmi-calls.log");
        // The brightness calls are read from wmi-calls.log beside the binaries; deleting it first
        // leaves only this test's calls in it.
        File.Delete(calls);
        // The dim level is one of the suite's own settings, published when the service starts.
        ClassFactory.newPublishingManager().publish();
        var dim = (DimController)ClassFactory.newDimController();
        dim.DimValue = 3;
        // While TimeExpected is far beyond the idle time, a tick does nothing, so no log file
        // appears.
        dim.TimeExpected = 100000;
        dim.onTime(null);
        Assert.False(File.Exists(calls));
        // With TimeExpected at 1 and a wait of 1100 ms, the next tick finds the idle time exceeded
        // and dims the display.
        dim.TimeExpected = 1;
        Thread.Sleep(1100);
        dim.onTime(null);
        dim.stop();
        // Two calls are expected, first the dimmed brightness and then the restored one, in that
        // order.
        Assert.Equal(new[] { "WmiMonitorBrightnessMethods.WmiSetBrightness(1, 7)", "WmiMonitorBrightnessMethods.WmiSetBrightness(1, 80)" }, File.ReadAllLines(calls));
    }

    [Fact]
    public void AKeptProcessIsStartedAgainOnceItHasExited() {
        string program = Path.Combine(Folder, "keepalive");
        // A small C program that sleeps 30 seconds gives a process to keep alive; gcc builds it
        // into the shared folder.
        File.WriteAllText(program + ".c", "#include <unistd.h>\nint main(void) { sleep(30); return 0; }\n");
        Process.Start("gcc", "-o " + program + " " + program + ".c").WaitForExit();
        var processes = (ProcessController)ClassFactory.newProcessController();
        processes.Name = program;
        processes.CheckUnderSystemUser = true;
        // The first tick starts the program because none is running; the half-second wait lets it
        // appear in the process list.
        processes.OnTime(null);
        Thread.Sleep(500);
        Process first = Process.GetProcessesByName("keepalive").Single();
        // A tick while the program is still running must not start a second copy.
        processes.OnTime(null);
        Assert.Single(Process.GetProcessesByName("keepalive"));
        first.Kill();
        // Waiting for the exit makes sure the next tick finds no running copy.
        first.WaitForExit();
        processes.OnTime(null);
        Thread.Sleep(500);
        Process second = Process.GetProcessesByName("keepalive").Single();
        second.Kill();
        // Different ids show that a new process was started, not the old one found again.
        Assert.NotEqual(first.Id, second.Id);
    }

    [Fact]
    public void TheEventLogGetsTheMessage() {
        string log = Parts.NewFolder("eventlog");
        // Mono's local event log is pointed at this folder and the variable is cleared in finally,
        // so no other test writes there.
        Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + log);
        try {
            ClassFactory.newEventLog().write("Plan activated");
        } finally {
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
        }
        // Exactly one .log file is expected anywhere below the folder.
        Assert.Contains("Plan activated", File.ReadAllText(Directory.GetFiles(log, "*.log", SearchOption.AllDirectories).Single()));
    }
}
