/*
 * Exercises the configurator's register, query and unregister calls, the configuration reader, and
 * the configuration file serializer against a small event file. Config describes one program at
 * version 1.5, where event 10 has two colours and event 11 has one; it is written to a new file
 * each time. Registration keeps a list of registered programs under the common application data
 * folder, shared by every run, so each test registers under a fresh GUID-based name and cleans up
 * after itself. Calls made before Initialize or after Release answer LFX_Error_NoInit.
 */
using System;
using System.IO;
using System.Text;
using LightFXConfigurator.Classes;
using LightFXConfigurator.Classes.Data;
using LightFXConfigurator.Classes.Serialization;
using Xunit;

public class LightFXConfiguratorTests {
    /// <summary>
    /// Colours are stored as unsigned decimals: 4294901760 is 0xFFFF0000, 255 is 0xFF and 65280 is
    /// 0xFF00.
    /// </summary>
    const string Config = "<AppFXConfiguration><Name>Game</Name><Version>1.5</Version><Events>"
        + "<Event><ID>10</ID><EventName>Shield low</EventName><Category>1</Category><Colors><Color><Value>4294901760</Value></Color><Color><Value>255</Value></Color></Colors></Event>"
        + "<Event><ID>11</ID><EventName>Boost</EventName><Category>1</Category><Colors><Color><Value>65280</Value></Color></Colors></Event>"
        + "</Events></AppFXConfiguration>";

    static string NewConfigFile() {
        string file = Path.Combine(Parts.NewFolder("appfx"), "game.xml");
        File.WriteAllText(file, Config);
        return file;
    }

    [Fact]
    public void AGameRegistersReadsItsEventsAndUnregisters() {
        // A fresh name for each run keeps this program from clashing with entries already in the
        // shared list.
        string app = "Game" + Guid.NewGuid().ToString("N");
        var configurator = new LightFXConfigurationController();
        // Registration is refused with LFX_Error_NoInit until Initialize has succeeded.
        Assert.Equal(LFX_Result.LFX_Error_NoInit, configurator.LFX_CONFIGURATOR_RegisterConfigurationFile(app, NewConfigFile(), LFX_ApplicationType.LFX_ApplicationType_Game));
        Assert.Equal(LFX_Result.LFX_Success, configurator.LFX_CONFIGURATOR_Initialize());
        Assert.Equal(LFX_Result.LFX_Success, configurator.LFX_CONFIGURATOR_RegisterConfigurationFile(app, NewConfigFile(), LFX_ApplicationType.LFX_ApplicationType_Game));

        // A buffer of four characters is too small for the path and gives LFX_Error_BuffSize; with
        // 1024 the path comes back, and that file already exists after registration.
        Assert.Equal(LFX_Result.LFX_Error_BuffSize, configurator.LFX_CONFIGURATOR_GetUserConfigurationFilePath(app, out StringBuilder userFile, 4));
        Assert.Equal(LFX_Result.LFX_Success, configurator.LFX_CONFIGURATOR_GetUserConfigurationFilePath(app, out userFile, 1024));
        Assert.True(File.Exists(userFile.ToString()));

        // The user's copy is what is read; a read of the original does not stay in its place.
        File.WriteAllText(userFile.ToString(), Config.Replace("<Value>65280</Value>", "<Value>42</Value>"));
        var reader = new AppFXConfigurationReader();
        // With the last argument true, the reader takes the registered file and still sees 65280;
        // without it, the reader reads the user's copy, edited to 42.
        Assert.Equal(LFX_Result.LFX_Success, reader.GetConfigurationEvent(app, 11, out uint[] colors, out uint count, true));
        Assert.Equal(65280u, colors[0]);
        Assert.Equal(LFX_Result.LFX_Success, reader.GetConfigurationEvent(app, 11, out colors, out count));
        Assert.Equal(42u, colors[0]);

        // Event 10 gives both of its colours and a count of 2.
        Assert.Equal(LFX_Result.LFX_Success, configurator.LFX_CONFIGURATOR_GetConfigurationEvent(app, 10, out colors, out count));
        Assert.Equal(new uint[] { 0xFFFF0000, 0xFF }, colors);
        Assert.Equal(2u, count);

        Assert.Equal(LFX_Result.LFX_Success, configurator.LFX_CONFIGURATOR_GetConfigurationEventAt(app, LFX_EventPosition.LFX_EventPosition_First, out int id, out StringBuilder name, 64, out colors, out count));
        Assert.Equal((10, "Shield low"), (id, name.ToString()));
        // With a two-character name buffer, the next event fails with LFX_Error_BuffSize but still
        // reports ID 11, and the position does not move: the following call with 64 returns event
        // 11 again.
        Assert.Equal(LFX_Result.LFX_Error_BuffSize, configurator.LFX_CONFIGURATOR_GetConfigurationEventAt(app, LFX_EventPosition.LFX_EventPosition_Next, out id, out name, 2, out colors, out count));
        Assert.Equal(11, id);
        Assert.Equal(LFX_Result.LFX_Success, configurator.LFX_CONFIGURATOR_GetConfigurationEventAt(app, LFX_EventPosition.LFX_EventPosition_Next, out id, out name, 64, out colors, out count));
        Assert.Equal((11, "Boost"), (id, name.ToString()));
        // Past the last event, Next gives LFX_Failure.
        Assert.Equal(LFX_Result.LFX_Failure, configurator.LFX_CONFIGURATOR_GetConfigurationEventAt(app, LFX_EventPosition.LFX_EventPosition_Next, out id, out name, 64, out colors, out count));

        // Unregistering deletes the folder of the user's copy, after which the program's events
        // are no longer found.
        Assert.Equal(LFX_Result.LFX_Success, configurator.LFX_CONFIGURATOR_UnregisterConfigurationFile(app));
        Assert.False(Directory.Exists(Path.GetDirectoryName(userFile.ToString())));
        Assert.Equal(LFX_Result.LFX_Failure, configurator.LFX_CONFIGURATOR_GetConfigurationEvent(app, 10, out colors, out count));
        // After Release, the configurator answers LFX_Error_NoInit again.
        Assert.Equal(LFX_Result.LFX_Success, configurator.LFX_CONFIGURATOR_Release());
        Assert.Equal(LFX_Result.LFX_Error_NoInit, configurator.LFX_CONFIGURATOR_GetConfigurationEvent(app, 10, out colors, out count));
    }

    [Fact]
    public void AMissingFileAnUnknownApplicationAndAnUnknownEventFail() {
        var configurator = new LightFXConfigurationController();
        configurator.LFX_CONFIGURATOR_Initialize();
        string app = "Game" + Guid.NewGuid().ToString("N");
        // A configuration file that does not exist makes registration fail, so the program has no
        // user path and the returned builder is empty.
        Assert.Equal(LFX_Result.LFX_Failure, configurator.LFX_CONFIGURATOR_RegisterConfigurationFile(app, "/nonexistent/game.xml", LFX_ApplicationType.LFX_ApplicationType_App));
        Assert.Equal(LFX_Result.LFX_Failure, configurator.LFX_CONFIGURATOR_GetUserConfigurationFilePath(app, out StringBuilder userFile, 1024));
        Assert.Equal("", userFile.ToString());
        // Even when registered properly, the program has no event 99.
        configurator.LFX_CONFIGURATOR_RegisterConfigurationFile(app, NewConfigFile(), LFX_ApplicationType.LFX_ApplicationType_App);
        Assert.Equal(LFX_Result.LFX_Failure, configurator.LFX_CONFIGURATOR_GetConfigurationEvent(app, 99, out uint[] colors, out uint count));
        // A name that climbs out of its folder through .. segments is refused.
        Assert.Equal(LFX_Result.LFX_Failure, configurator.LFX_CONFIGURATOR_RegisterConfigurationFile(@"..\..\outside", NewConfigFile(), LFX_ApplicationType.LFX_ApplicationType_App));

        // A list that cannot be read fails a registration and is left as it is, with the others' entries.
        string list = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Cyberel", "CommandCenter", "AlienFX", "AppFX", "RegisteredApps.xml");
        string registered = File.ReadAllText(list);
        // The list is cut to its first half, leaving XML that the registration cannot read.
        File.WriteAllText(list, registered.Substring(0, registered.Length / 2));
        Assert.Equal(LFX_Result.LFX_Failure, configurator.LFX_CONFIGURATOR_RegisterConfigurationFile("Other" + app, NewConfigFile(), LFX_ApplicationType.LFX_ApplicationType_App));
        Assert.Equal(registered.Substring(0, registered.Length / 2), File.ReadAllText(list));
        // The whole list is restored and the program registered above is removed, so later runs
        // start from the same list.
        File.WriteAllText(list, registered);
        configurator.LFX_CONFIGURATOR_UnregisterConfigurationFile(app);
    }

    [Fact]
    public void AConfigurationFileRoundTrips() {
        // One event's colour is changed before saving, so the copy shows that the serializer
        // writes the current values.
        AppFXConfiguration config = new ConfigFileDeserializer().Deserialize(NewConfigFile());
        config.Events[1].Colors[0].Value = 0x12345678;
        string copy = Path.Combine(Parts.NewFolder("appfx"), "copy.xml");
        Assert.True(new ConfigFileSerializer().Serialize(config, copy));
        AppFXConfiguration read = new ConfigFileDeserializer().Deserialize(copy);
        // Version reads back as the decimal 1.5, together with the changed colour.
        Assert.Equal((1.5m, "Boost", 0x12345678u), (read.Version, read.Events[1].EventName, read.Events[1].Colors[0].Value));
        // A file that does not exist deserializes to null.
        Assert.Null(new ConfigFileDeserializer().Deserialize(Path.Combine(Parts.NewFolder("appfx"), "none.xml")));
    }
}
