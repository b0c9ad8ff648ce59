/*
 * Maps the four tapping settings onto device properties. Tap enable and disable-on-external-mouse
 * are whole properties holding 0 or 1, while drag and drag lock are single bits inside the
 * gestures property. Getters read the device each time, and the setters return commands that do
 * nothing until executed.
 */
using SYNCTRLLib;
using System;
using System.Collections.Generic;

namespace GarriVel.TouchPad.Domain.Classes
{
    public class TappingServiceClass : BaseService, TappingService
    {
        /// <summary>
        /// Any nonzero value reads as enabled.
        /// </summary>
        public bool IsTapEnabled { get { return Convert.ToBoolean(api.GetPropertyValue(SynDeviceProperty.SP_TapEnable)); } }

        public bool IsDragEnabled { get { return api.GetPropertyFlagValue(SynDeviceProperty.SP_Gestures, SynGestures.SynGestures_Drag); } }

        public bool IsDragLockEnabled { get { return api.GetPropertyFlagValue(SynDeviceProperty.SP_Gestures, SynGestures.SynGestures_DragLock); } }

        public bool IsDisabledIfMouseAttached { get { return Convert.ToBoolean(api.GetPropertyValue(SynDeviceProperty.SP_DisableTapOnExtMouse)); } }

        public EquatableCommand newCommandToSetIsTapEnabledWith(bool value)
        {
            // Convert.ToInt32 turns true into 1 and false into 0.
            return ObjectFactory.NewSetProperty(api, SynDeviceProperty.SP_TapEnable, Convert.ToInt32(value));
        }
        
        public EquatableCommand newCommandToSetIsDragEnabledWith(bool value)
        {
            // The current gestures value is captured when the command is built. Build and run it
            // before building another gestures command, because a command built earlier still
            // holds the old state of the other bit.
            return ObjectFactory.NewSetFlaggedProperty(api, SynDeviceProperty.SP_Gestures, flaggedValue(SynGestures.SynGestures_Drag, value));
        }
        
        public EquatableCommand newCommandToSetIsDragLockEnabledWith(bool value)
        {
            return ObjectFactory.NewSetFlaggedProperty(api, SynDeviceProperty.SP_Gestures, flaggedValue(SynGestures.SynGestures_DragLock, value));
        }
        
        public EquatableCommand newCommandToSetIsDisabledIfMouseAttachedWith(bool value)
        {
            return ObjectFactory.NewSetProperty(api, SynDeviceProperty.SP_DisableTapOnExtMouse, Convert.ToInt32(value));
        }
        
        private Dictionary<int, bool> flaggedValue(SynGestures gesture, bool value)
        {
            return new Dictionary<int, bool> { { (int) gesture, value } };
        }
    }
}
