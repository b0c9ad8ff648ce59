/*
 * Reads and builds commands for two sensitivity settings. Contact area maps to the PalmCheck
 * property and finger pressure to the Z finger threshold, both as plain integers.
 */
using SYNCTRLLib;

namespace GarriVel.TouchPad.Domain.Classes
{
    public class SensitivityServiceClass : BaseService, SensitivityService
    {
        public int ContactArea { get { return api.GetPropertyValue(AdditionalProperty.PalmCheck); } }
        
        public int FingerPressure { get { return api.GetPropertyValue(SynDeviceProperty.SP_ZFingerThreshold); } }

        /// <summary>
        /// The command holds the raw value; nothing here checks its range.
        /// </summary>
        public EquatableCommand newCommandToSetContactAreaWith(int newValue)
        {
            return ObjectFactory.NewSetProperty(api, AdditionalProperty.PalmCheck, newValue);
        }
        
        public EquatableCommand newCommandToSetFingerPressureWith(int newValue)
        {
            return ObjectFactory.NewSetProperty(api, SynDeviceProperty.SP_ZFingerThreshold, newValue);
        }
    }
}
