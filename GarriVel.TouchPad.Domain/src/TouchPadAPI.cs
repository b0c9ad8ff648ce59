/*
 * Boundary to the touchpad driver: integer property reads and writes, bit-flag queries on a
 * property, live finger position with a change event, and saving the current state.
 * AdditionalProperty overloads let ids outside the device enum use the same reads. Writes take
 * only SynDeviceProperty, so callers cast.
 */
using SYNCTRLLib;
using System;
using System.Windows;

namespace GarriVel.TouchPad.Domain
{
    public interface TouchPadAPI
    {
        int GetPropertyValue(SynDeviceProperty property);

        int GetPropertyValue(AdditionalProperty property);

        bool GetPropertyFlagValue(SynDeviceProperty property, SynScrollingFlags flag);

        bool GetPropertyFlagValue(SynDeviceProperty property, SynGestures flag);

        bool GetPropertyFlagValue(AdditionalProperty property, AdditionalFlag flag);
        
        void SetProperty(SynDeviceProperty property, int value);
        
        event EventHandler FingerLocationChanged;
        
        Point FingerLocation { get; }
        
        bool IsFingerPresent { get; }

        void PersistentState();
    }
}
