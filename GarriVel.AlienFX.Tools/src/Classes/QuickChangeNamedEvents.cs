/*
 * Tells other processes to turn the quick-change feature on or off by setting the matching
 * system-wide named event, which is created by name on each call.
 */
using GarriVel.Tools;

namespace GarriVel.AlienFX.Tools.Classes
{
    public class QuickChangeNamedEvents
    {
        public void Enable()
        {
            NamedEvent namedEvent = new NamedEvent(@"ENABLE_QUICKCHANGE", true, false);
            namedEvent.Set();
            
        }

        public void Disable()
        {
            NamedEvent namedEvent = new NamedEvent(@"DISABLE_QUICKCHANGE", true, false);
            namedEvent.Set();
           
        }
    }
}
