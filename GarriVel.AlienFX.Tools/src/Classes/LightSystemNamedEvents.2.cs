/*
 * Signals other processes through named events: leaving dark mode, entering dark mode and
 * configuration updated. Each method creates the event by name with the same two boolean arguments
 * and sets it. GoLigth uses the EXIT_GODARK name.
 */
using GarriVel.AlienFX.Communication;
using GarriVel.Tools;

namespace GarriVel.AlienFX.Tools.Classes
{
    public static class LightSystemNamedEvents
    {
        public static void GoLigth()
        {
            NamedEvent evt = new NamedEvent("EXIT_GODARK",
                                            true,
                                            false);
            evt.Set();
        }

        public static void GoDark()
        {
            NamedEvent evt = new NamedEvent("ENTER_GODARK",
                                            true,
                                            false);
            evt.Set();
        }
        public static void SendActiveThemeNotification()
        {
            NamedEvent evt = new NamedEvent("CONFIGURATION_UPDATED",
                                                    true,
                                                    false);
            evt.Set();
        }
    }
}
