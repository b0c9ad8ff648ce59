/*
 * Signals system-wide named events so other processes can react to leaving go-dark mode, entering
 * it, or a change to the active theme. Each call creates the event by name and sets it.
 */
using GarriVel.Tools;

namespace GarriVel.AlienFX.Tools.Classes
{
    public static class LightSystemNamedEvents
    {
        public static void GoLigth()
        {
            NamedEvent namedEvent = new NamedEvent(@"EXIT_GODARK", true, false);
            namedEvent.Set();
            
        }

        public static void GoDark()
        {
            NamedEvent namedEvent = new NamedEvent(@"ENTER_GODARK", true, false);
            namedEvent.Set();
          
        }

        public static void SendActiveThemeNotification()
        {
            NamedEvent namedEvent = new NamedEvent(@"CONFIGURATION_UPDATED", true, false);
            namedEvent.Set();
        }
    }
}
