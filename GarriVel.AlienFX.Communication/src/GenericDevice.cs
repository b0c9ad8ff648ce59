/*
 * Describes a third-party device: its lights keyed by Int32 id, its supported actions as flags,
 * 32-bit and 64-bit communication DLL names, a resource DLL, and an init call taking vendor and
 * product ids.
 */
using System;
using System.Collections.Generic;
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.AlienFX.Communication
{
    [Flags]
    public enum ActionType3rdParty : UInt32
    {
        /// <summary>
        /// Flags, so a device supporting Morph and Color reports 1 | 4 = 5.
        /// </summary>
        Morph = 1 << 0,
        Pulse = 1 << 1,
        Color = 1 << 2
    }


    public interface GenericDevice
    {
        Dictionary<Int32, LightData> Lights { get; }
        ActionType3rdParty SupportedActions { get; }

        String CommunicationDLL32 { get; }
        String CommunicationDLL64 { get; }
        String ResourceDLL { get; }

        bool InitDevice(String vendorId, String productId);
    }


    /// <summary>
    /// Plain numeric status codes, not flags; 0 means success.
    /// </summary>
    public enum ResultValues3rdParty : UInt32
    {
        Success             = 0,
        Failure             = 1,
        ErrorNoInit         = 2,
        ErrorNoDevs         = 3,
        ErrorNoLights       = 4,
        ErrorBuffSize       = 5,
    }
}
