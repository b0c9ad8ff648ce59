/*
 * Signals other processes through named events to enable or disable quick change. Each method
 * creates its named event, with the same two boolean arguments in both, and sets it.
 */
using GarriVel.AlienFX.Communication;
using GarriVel.Tools;

namespace GarriVel.AlienFX.Tools.Classes
{
    public class QuickChangeNamedEvents
    {
        public void Enable()
        {
            NamedEvent enableQuickChange = new NamedEvent("ENABLE_QUICKCHANGE",
                                            true,
                                            false);
            enableQuickChange.Set();
        }

        public void Disable()
        {
            NamedEvent enableQuickChange = new NamedEvent("DISABLE_QUICKCHANGE",
                                            true,
                                            false);
            enableQuickChange.Set();
        }
    }
}
