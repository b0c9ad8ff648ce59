/*
 * Runs the setup tools' entry points through Parts.RunMain and checks what each leaves in the
 * registry or on disk. Device IDs are installed into both the native and Wow6432Node views and
 * then removed by name. Default entries keep a stored colour, and launcher keys are written,
 * synced and deleted. A program is launched from '#'-split arguments, and the driver loader starts
 * only when no driver folder is found. The tools also return an exit code taken from WMI data and
 * print an error when a '#' field is missing. Registry changes carry over between tests, while the
 * environment and current folder are set back in finally.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

public class SetupToolsTests {
    /// <summary>
    /// The same device list under the native view and under Wow6432Node; each assertion names the
    /// view it expects.
    /// </summary>
    const string Devices = @"SOFTWARE\Cyberel\System\AFXCapableDevices";
    const string WowDevices = @"SOFTWARE\Wow6432Node\Cyberel\System\AFXCapableDevices";

    static RegistryKey Machine => Registry.LocalMachine;

    [Fact]
    public void InstallDeviceIDsThenUninstallRemovesOnlyTheNamedOnes() {
        // The Wow6432Node key is created first so that it exists before the tool runs.
        Machine.CreateSubKey(@"SOFTWARE\Wow6432Node").Close();
        // IDs are comma-separated and may be spread across arguments, as the trailing comma shows;
        // the first is checked in the native view and the second under Wow6432Node.
        Parts.RunMain("InstallDeviceIDs", "InstallDeviceIDs", "VID_187C&PID_0511,", "VID_187C&PID_0512");
        Assert.NotNull(Machine.OpenSubKey(Devices + @"\VID_187C&PID_0511"));
        Assert.NotNull(Machine.OpenSubKey(WowDevices + @"\VID_187C&PID_0512"));

        // An ID that was never installed is passed along with one that was. Only 0511 is removed,
        // from both views, and 0512 stays.
        Parts.RunMain("UninstallDeviceIDs", "UninstallDeviceIDs", "VID_187C&PID_0511,VID_0000&PID_0000");
        Assert.Null(Machine.OpenSubKey(Devices + @"\VID_187C&PID_0511"));
        Assert.Null(Machine.OpenSubKey(WowDevices + @"\VID_187C&PID_0511"));
        Assert.NotNull(Machine.OpenSubKey(Devices + @"\VID_187C&PID_0512"));
    }

    [Fact]
    public void CreateRegistryEntriesKeepsAStoredDefaultColor() {
        // A DefaultColor already stored in the native key must survive; the Wow6432Node key, which
        // has none stored, gets Blue.
        Machine.CreateSubKey(@"SOFTWARE\Cyberel\Cyberel AlienFX").SetValue("DefaultColor", "Red");
        Parts.RunMain("CreateRegistryEntries", "CreateRegistryEntries", "M17x");
        RegistryKey settings = Machine.OpenSubKey(@"SOFTWARE\Cyberel\Cyberel AlienFX");
        Assert.Equal("M17x", settings.GetValue("Model"));
        Assert.Equal("Red", settings.GetValue("DefaultColor"));
        Assert.Equal("Blue", Machine.OpenSubKey(@"SOFTWARE\Wow6432Node\Cyberel\Cyberel AlienFX").GetValue("DefaultColor"));
        Assert.NotNull(Machine.OpenSubKey(Devices));
    }

    [Fact]
    public void CommandCenterEntriesAreWrittenSyncedAndDeleted() {
        Machine.CreateSubKey(@"SOFTWARE\Wow6432Node").Close();
        // The argument is split on '#'; the folder C:\CC\ and the /S switch are built into the
        // launch command.
        Parts.RunMain("CreateRegistryEntries64", "CreateRegistryEntries64", @"x#C:\CC\#/S");
        RegistryKey wow = Machine.OpenSubKey(@"SOFTWARE\Wow6432Node\Cyberel\Command Center");
        Assert.Equal(@"C:\CC\CommandCenter.exe /S", wow.GetValue("S1_KEY"));
        Assert.Equal("Cyberel Command Center", wow.GetValue("S1_KEY_TITLE"));
        // The second key gets the executable path quoted, unlike the first.
        Assert.Equal("\"C:\\CC\\CommandCenter.exe\" /S", Machine.OpenSubKey(@"SOFTWARE\Wow6432Node\ATK0100").GetValue("S1_KEY"));

        RegistryKey native = Machine.CreateSubKey(@"SOFTWARE\Cyberel\Command Center");
        native.SetValue("InstallDir", @"D:\Other\");
        native.SetValue("S1_KEY", "kept");
        // S1_KEY is removed from the Wow6432Node key and the native InstallDir is changed, to show
        // what the sync does. The missing value is filled from the native key, but the InstallDir
        // already there is kept.
        Machine.CreateSubKey(@"SOFTWARE\Wow6432Node\Cyberel\Command Center").DeleteValue("S1_KEY");
        Parts.RunMain("SyncRegistryEntries", "SyncRegistryEntries");
        wow = Machine.OpenSubKey(@"SOFTWARE\Wow6432Node\Cyberel\Command Center");
        Assert.Equal("kept", wow.GetValue("S1_KEY"));
        Assert.Equal(@"C:\CC\", wow.GetValue("InstallDir"));

        Machine.CreateSubKey(@"SOFTWARE\Cyberel\ATK0100").SetValue("S1_KEY", "x");
        // Both launcher keys are deleted entirely, while the native ATK0100 key stays with only
        // S1_KEY removed.
        Parts.RunMain("DeleteRegistryEntriesForCC", "DeleteRegistryEntriesForCC");
        Assert.Null(Machine.OpenSubKey(@"SOFTWARE\Cyberel\Command Center"));
        Assert.Null(Machine.OpenSubKey(@"SOFTWARE\Wow6432Node\Cyberel\Command Center"));
        Assert.Null(Machine.OpenSubKey(@"SOFTWARE\Cyberel\ATK0100").GetValue("S1_KEY"));
    }

    [Fact]
    public void AppLauncherStartsTheProgramWithItsArguments() {
        string file = Path.Combine(Parts.NewFolder("launcher"), "started");
        // The part before '#' is the program and the rest are its arguments, so touch creates the
        // file.
        Parts.RunMain("AppLauncher", "AppLauncher", "touch#" + file);
        Assert.True(File.Exists(file));
    }

    [Fact]
    public void DriverCheckStartsTheLoaderOnlyWhenNoDriverIsInstalled() {
        string root = Parts.NewFolder("windows");
        // A Windows folder tree under a new folder: SystemRoot points at it and the loader sits in
        // its root.
        string store = Directory.CreateDirectory(Path.Combine(root, "system32", "DriverStore", "FileRepository")).FullName;
        RegistryKey version = Machine.CreateSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
        version.SetValue("ProductName", "Windows 7 Professional");
        version.SetValue("BuildLabEx", "7601.amd64fre.win7sp1_rtm");
        version.SetValue("SystemRoot", root);
        string loader = Path.Combine(root, "ELC_LOADER2.EXE");
        // The loader is a shell script that records that it ran by touching a file beside itself.
        File.WriteAllText(loader, "#!/bin/sh\ntouch \"$(dirname \"$0\")/ran\"\n");
        System.Diagnostics.Process.Start("chmod", "+x " + loader).WaitForExit();
        string here = Environment.CurrentDirectory;
        try {
            // The current folder is moved to root for the tool and put back in finally, so later
            // tests are not affected.
            Environment.CurrentDirectory = root;
            // A driver folder in the store means the driver is installed, so the loader must not
            // run; the half-second wait gives a wrongly started loader time to show up.
            Directory.CreateDirectory(Path.Combine(store, "elcusb.inf_amd64_x"));
            Parts.RunMain("DriverCheck", "DriverCheck", "2");
            System.Threading.Thread.Sleep(500);
            Assert.False(File.Exists(Path.Combine(root, "ran")));

            Directory.Delete(Path.Combine(store, "elcusb.inf_amd64_x"));
            Parts.RunMain("DriverCheck", "DriverCheck", "2");
            // The loader runs apart from the tool, so the check polls up to 50 times at 100 ms,
            // five seconds in all.
            for (int i = 0; i < 50 && !File.Exists(Path.Combine(root, "ran")); i++)
                System.Threading.Thread.Sleep(100);
            Assert.True(File.Exists(Path.Combine(root, "ran")));
        } finally {
            Environment.CurrentDirectory = here;
        }
    }

    [Fact]
    public void DetectPCSystemTypeExitsWithTheTypeWmiReports() {
        string data = Path.Combine(Parts.NewFolder("wmi"), "wmi.xml");
        File.WriteAllText(data, "<wmi><Win32_ComputerSystem><PCSystemType type=\"UInt16\">2</PCSystemType></Win32_ComputerSystem>"
            + "<Win32_SystemEnclosure><ChassisTypes type=\"UInt16[]\">3,9</ChassisTypes></Win32_SystemEnclosure></wmi>");
        Environment.SetEnvironmentVariable("WMI_DATA", data);
        try {
            // The expected exit code depends on the OS: it is 2, the PCSystemType in the data,
            // when the major version is 6, and 1 otherwise.
            Assert.Equal(Environment.OSVersion.Version.Major == 6 ? 2 : 1, Parts.RunMain("DetectPCSystemType", "DetectPCSystemType"));
        } finally {
            Environment.SetEnvironmentVariable("WMI_DATA", null);
        }
    }

    [Fact]
    public void MissingHashArgumentsOnlyPrintTheError() {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try {
            // The argument has no '#', so the field the tool needs after it is missing. The test
            // expects the IndexOutOfRangeException message on standard output rather than an
            // exception.
            Parts.RunMain("InstallCOMforCCBiosSupport", "InstallCOMforCCBiosSupport", "no-hash");
        } finally {
            Console.SetOut(console);
        }
        Assert.Contains("Index was outside the bounds of the array", output.ToString());
    }
}
