/*
 * Setting command that changes only chosen bits of a property. The constructor reads the device's
 * current value, sets or clears each listed bit, and passes the result to SetProperty as a whole
 * value.
 */
using System.Collections.Generic;
using SYNCTRLLib;

namespace GarriVel.TouchPad.Domain.Classes
{
    public class SetFlaggedProperty : SetProperty
    {
        public SetFlaggedProperty(TouchPadAPI api, SynDeviceProperty property, Dictionary<int, bool> flags)
            : base(api, property, setPropertyFlags(api.GetPropertyValue(property), flags)) {}

        public SetFlaggedProperty(TouchPadAPI api, AdditionalProperty property, Dictionary<int, bool> flags)
            : base(api, property, setPropertyFlags(api.GetPropertyValue(property), flags)) {}

        /// <summary>
        /// Example: current 0b1010 with {0x1: true, 0x8: false} gives 0b1010 | 0x1 = 0b1011, then
        /// 0b1011 &amp; ~0x8 = 0b0011. A key with several bits sets or clears all of them. An empty
        /// dictionary leaves the value unchanged, so the command is redundant.
        /// </summary>
        private static int setPropertyFlags(int propertyValue, Dictionary<int, bool> flags)
        {
            foreach (var flag in flags)
                propertyValue = flag.Value ? propertyValue | flag.Key : propertyValue & ~flag.Key;
            return propertyValue;
        }
    }
}
