/*
 * Exercises usage tracking end to end: each test writes through the real classes, then reads back
 * what landed, either the per-process XML log under the logs path or the current user's registry
 * value.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using UsageTacking.Domain;
using UsageTacking.Domain.Classes;
using UsageTacking.Domain.Classes.Helpers;
using UsageTacking.Domain.Dataset;
using Xunit;

public class UsageTrackingTests {
    [Fact]
    public void FeatureAndModuleUsesLandInTheProcessLogAcrossRuns() {
        // A fresh process name per run keeps the log file unique, so earlier runs cannot add rows
        // to the expected count of two.
        string process = "test-" + Guid.NewGuid().ToString("N");
        DateTime start = new DateTime(2026, 1, 2, 3, 4, 5);
        // Two separate controller instances write to the same process log, and the test expects
        // both rows, so the second write must add to the file the first created.
        new UsageTrackingControllerClass(process).LogFeatureUsage(Modules.AlienFX, Features.AlienFXControllerGoDark, start);
        new UsageTrackingControllerClass(process).LogModuleUsage(Modules.Touchpad, start, start.AddMinutes(1));

        var log = new UsageTrackingDataset();
        log.ReadXml(Path.Combine(LogsPathProvider.LogPath, process + ".log"));
        var rows = log.Logs.Rows.Cast<System.Data.DataRow>().ToList();
        Assert.Equal(2, rows.Count);
        Assert.Equal(new object[] { (int)LogItemType.FeatureUsage, (int)Modules.AlienFX, (int)Features.AlienFXControllerGoDark, start, start },
            new[] { rows[0]["RecordType"], rows[0]["ModuleID"], rows[0]["FeatureID"], rows[0]["StartTime"], rows[0]["EndTime"] });
        // Module rows carry Features.ModuleUsage as their feature, and only their end time is
        // checked.
        Assert.Equal(new object[] { (int)LogItemType.ModuleUsage, (int)Modules.Touchpad, (int)Features.ModuleUsage, start.AddMinutes(1) },
            new[] { rows[1]["RecordType"], rows[1]["ModuleID"], rows[1]["FeatureID"], rows[1]["EndTime"] });
    }

    [Fact]
    public void AStoredChoiceWinsAndWithoutOneTheSetupConsentIsStored() {
        var status = new UsageTrackingStatusClass();
        status.SetUsageTrackingStatus(true);
        Assert.True(status.IsUsageTrackingEnabled());

        // Removing the stored value forces the fallback that reads setup consent.
        Registry.CurrentUser.CreateSubKey(@"Software\Cyberel\Command Center").DeleteValue("TorritixDataCollectionAccepted");
        // No Windows setup consent can be read here, so tracking is off, and that answer is kept.
        Assert.False(status.IsUsageTrackingEnabled());
        Assert.Equal("False", Registry.CurrentUser.OpenSubKey(@"Software\Cyberel\Command Center").GetValue("TorritixDataCollectionAccepted"));
    }
}
