/*
 * Defines the shared contracts of the lighting tools: a callback that receives a changed Action,
 * the byte-sized action codes, a disposable device source that also performs discovery, and a
 * reader for the default color setting.
 */
using System;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.AlienFX.Communication;
using GarriVel.Tools;

namespace GarriVel.AlienFX.Tools
{
    public delegate void ActionDataChangedEventHandler(Action newAction);

	public enum ActionEnum : byte
	{
		Morph = 1,
		Pulse = 2,
		SetColor = 3,
		Loop = 4,
		HoldAndTurnOff = 5,
        /// <summary>
        /// When this code is a zone's first action, Visualization.GetGroupFromZone treats that zone
        /// as an alternate zone.
        /// </summary>
        PlayPowerStatus = 15,
        Keypad = 255
    }

	public interface AlienFXDeviceRepository : GarriVel.MasterIOBoard.Communication.DeviceDiscovery, IDisposable
	{
        System.Collections.Generic.List<AlienFXCapableDevice> AllDevices
        {
            get;
        }

        AlienFXCapableDevice MainDevice
        {
            get;
        }

        AlienFXCapableDevice ChassisDevice
        {
            get;
        }

        AlienFXCapableDevice GetDevice(string model);
        AlienFXCapableDevice GetDeviceFor(string vid, string pid);
	}

	public interface ApplicationSettingsService
	{
		string ReadDefaultColor();
	}
}
