/*
 * The configurator's calls run in the order they need: Initialize first, then the file is
 * registered under an application name and queried by that same name, and Unregister and Release
 * come last. Every result is printed rather than checked, so a failed step does not stop the later
 * ones.
 */
using System;
using System.IO;
using System.Text;
using LightFXConfigurator.Classes;

// A game's part of the lighting configurator: registers its configuration file, reads its events' colours,
// then unregisters.
class Program
{
    static void Main()
    {
        var configurator = new LightFXConfigurationController();
        Console.WriteLine("Initialize: " + configurator.LFX_CONFIGURATOR_Initialize());

        string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SpaceRace.xml");
        Console.WriteLine("Register: " + configurator.LFX_CONFIGURATOR_RegisterConfigurationFile("SpaceRace", file, LFX_ApplicationType.LFX_ApplicationType_Game));

        // 260 is the capacity given for the returned path.
        LFX_Result result = configurator.LFX_CONFIGURATOR_GetUserConfigurationFilePath("SpaceRace", out StringBuilder userFile, 260);
        Console.WriteLine("User configuration file: " + result + " " + userFile);

        result = configurator.LFX_CONFIGURATOR_GetConfigurationEvent("SpaceRace", 10, out uint[] colors, out uint count);
        // colors may come back null, so an empty array is formatted instead; each colour prints as
        // eight hex digits.
        Console.WriteLine("Event 10: " + result + ", " + count + " colours " + string.Join(" ", Array.ConvertAll(colors ?? new uint[0], c => c.ToString("X8"))));

        var position = LFX_EventPosition.LFX_EventPosition_First;
        // The first pass asks for the first event and each later pass for the next; the loop stops
        // at the first result other than LFX_Success.
        while (configurator.LFX_CONFIGURATOR_GetConfigurationEventAt("SpaceRace", position, out int id, out StringBuilder name, 64, out colors, out count) == LFX_Result.LFX_Success)
        {
            Console.WriteLine("Event " + id + " '" + name + "': " + count + " colours");
            position = LFX_EventPosition.LFX_EventPosition_Next;
        }

        Console.WriteLine("Unregister: " + configurator.LFX_CONFIGURATOR_UnregisterConfigurationFile("SpaceRace"));
        Console.WriteLine("Release: " + configurator.LFX_CONFIGURATOR_Release());
    }
}
