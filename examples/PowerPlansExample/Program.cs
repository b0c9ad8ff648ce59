using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using GarriVel.AlienFusion.Domain;
using GarriVel.AlienFusion.Domain.impl;
using Microsoft.Win32;

// A caller's part of the power settings domain: the power plans, then the watchers and services.
class Program
{
    /// <summary>The window that the watcher hooks, as the tray program's would be.</summary>
    class Window : IWindow
    {
        public WindowEventHandler EventHandler { get; set; }
        public IntPtr CoreHandle { get { return new IntPtr(1); } }
        public void RegisterEventHandler(IntPtr handle, WindowEventHandler function) { EventHandler = function; }
    }

    static void Main()
    {
        // The battery meter's preferred plans, as Windows keeps them: each personality's own plan.
        RegistryKey flyout = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Applets\SysTray\BattMeter\Flyout");
        foreach (Guid personality in Personality.Personalities.Values)
            if (flyout.GetValue(personality.ToString()) == null)
                flyout.SetValue(personality.ToString(), personality.ToString());

        PowerPlanManager manager = ClassFactory.newPowerPlanManager();
        foreach (IPowerPlan plan in manager.Plans)
            Console.WriteLine("Plan: {0}{1}", plan.Name, plan.Active ? " (active)" : "");

        IPowerPlan saver = manager.Plans.First(plan => plan.Personality == Personality.PowerSaver);
        manager.activate(saver);
        Console.WriteLine("Activated: " + manager.ActivePlan.Name);

        IPowerPlan created = manager.create(Personality.HighPerformance.Id, "Gaming");
        Console.WriteLine("Created: {0}, preferred: {1}", created.Name, string.Join(", ", manager.PreferredPlans.Select(plan => plan.Name)));

        manager.SelectedPlan = created;
        ISetting displayOff = manager.Scheme.findSetting(Settings.DisplayOff);
        displayOff.CurrentACIndex = 1200;
        manager.updateSetting(displayOff);
        manager.update();
        Console.WriteLine("Display off after (AC) in {0}: {1} s", created.Name, ClassFactory.newPowerProf().PowerReadACValueIndex(created.Id, Settings.Display, Settings.DisplayOff));

        manager.delete(created);
        Console.WriteLine("Deleted: {0}; plans: {1}", created.Name, string.Join(", ", manager.Plans.Select(plan => plan.Name)));

        // The suite's own settings are published into the OS's, where this machine has the hardware for them.
        PublishingManager publishing = ClassFactory.newPublishingManager();
        publishing.publish();
        Console.WriteLine("Published: {0}", string.Join(", ", publishing.VerifiedSubGroups.SelectMany(group => group.Settings).Select(setting => setting.Name)));

        // A setting change that the OS tells the window reaches the watcher's callback.
        var window = new Window();
        ISettingsWatcher watcher = ClassFactory.newSettingsWatcher(window);
        watcher.add(Settings.DisplayOff, setting => Console.WriteLine("Watcher: display off after is now {0} s", setting.CurrentIndex));
        watcher.start();
        IntPtr data = Marshal.AllocHGlobal(24);
        Marshal.StructureToPtr(Settings.DisplayOff, data, false);
        Marshal.WriteInt32(data, 16, 4);
        Marshal.WriteInt32(data, 20, 900);
        bool handled = false;
        window.EventHandler(window.CoreHandle, SettingsWatcherAPIMap.WM_POWERBROADCAST, new IntPtr(SettingsWatcherAPIMap.PBT_POWERSETTINGCHANGE), data, ref handled);
        Marshal.FreeHGlobal(data);
        watcher.stop();

        // The dim controller dims the display after the idle time; WMI records what it was sent.
        var dim = (DimController)ClassFactory.newDimController();
        dim.TimeExpected = 1;
        dim.DimValue = 3;
        dim.start();
        Thread.Sleep(2500);
        dim.stop();
        Console.WriteLine("Dim controller: see wmi-calls.log beside the program");

        // The process controller (here for the service, under the system user) starts the program again once it
        // has exited: here a small program built for it.
        string program = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "keepalive");
        System.IO.File.WriteAllText(program + ".c", "#include <unistd.h>\nint main(void) { sleep(30); return 0; }\n");
        Process.Start("gcc", "-o " + program + " " + program + ".c").WaitForExit();
        var processes = (ProcessController)ClassFactory.newProcessController();
        processes.Name = program;
        processes.CheckUnderSystemUser = true;
        processes.OnTime(null);
        Thread.Sleep(500);
        Process first = Process.GetProcessesByName("keepalive").First();
        first.Kill();
        first.WaitForExit();
        processes.OnTime(null);
        Thread.Sleep(500);
        Process second = Process.GetProcessesByName("keepalive").First();
        Console.WriteLine("Process controller: keepalive {0} exited and {1} was started", first.Id, second.Id);
        second.Kill();
        Environment.Exit(0);
    }
}
