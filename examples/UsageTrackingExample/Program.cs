/*
 * A controller named by the process records two feature events and one module span; the printed
 * log path is built from the same process name. The tracking status is then read, enabled, and
 * read again.
 */
using System;
using System.IO;
using UsageTacking.Domain;
using UsageTacking.Domain.Classes;
using UsageTacking.Domain.Classes.Helpers;

// A caller's part of usage tracking: logs feature and module use, then reads and sets the tracking status.
class Program
{
    static void Main()
    {
        string process = "UsageTrackingExample";
        var controller = new UsageTrackingControllerClass(process);
        // start serves as the first feature's time and as the module span's beginning.
        DateTime start = DateTime.Now;
        controller.LogFeatureUsage(Modules.AlienFX, Features.AlienFXControllerGoDark, start);
        controller.LogFeatureUsage(Modules.AlienFX, Features.AlienFXControllerExit, DateTime.Now);
        controller.LogModuleUsage(Modules.AlienFX, start, DateTime.Now);
        Console.WriteLine("Log written to " + Path.Combine(LogsPathProvider.LogPath, process + "." + LogsPathProvider.EXTENSION));

        var status = new UsageTrackingStatusClass();
        Console.WriteLine("Usage tracking enabled: " + status.IsUsageTrackingEnabled());
        status.SetUsageTrackingStatus(true);
        Console.WriteLine("After enabling it: " + status.IsUsageTrackingEnabled());
    }
}
