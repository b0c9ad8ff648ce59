/*
 * Wraps the Synaptics COM controls. The constructor creates, initialises and activates the API
 * control and then sets up the device control; after that, property reads and writes go to the
 * device as integers. Flag queries mask a property value, and AdditionalProperty ids are cast to
 * the device enum. The packet handler loads the latest packet, stores the finger position and
 * presence, and raises FingerLocationChanged.
 */
using SYNCTRLLib;
using System;
using System.Windows;

namespace GarriVel.TouchPad.Domain.Classes
{
    public partial class TouchPadAPIClass : TouchPadAPI
    {
        /// <summary>
        /// API control, used at start-up and for persisting state.
        /// </summary>
        private SynAPICtrl synAPI;
        
        /// <summary>
        /// Device control that every property read and write and every packet load goes through.
        /// </summary>
        private SynDeviceCtrl synDevice;

        public TouchPadAPIClass()
        {
            setupAPI();
            // Runs after setupAPI, so the API control is already initialised and active when the
            // device is set up.
            setupDevice();
        }
        
        private void setupAPI()
        {
            synAPI = new SynAPICtrlClass();
            synAPI.Initialize();
            synAPI.Activate();
        }
        
        public int GetPropertyValue(SynDeviceProperty property)
        {
            return synDevice.GetLongProperty(property);
        }

        public int GetPropertyValue(AdditionalProperty property)
        {
            return GetPropertyValue((SynDeviceProperty) property);
        }
        
        public bool GetPropertyFlagValue(SynDeviceProperty property, SynScrollingFlags flag)
        {
            return isAnyBitSet(property, (int) flag);
        }
        
        public bool GetPropertyFlagValue(SynDeviceProperty property, SynGestures flag)
        {
            return isAnyBitSet(property, (int) flag);
        }

        public bool GetPropertyFlagValue(AdditionalProperty property, AdditionalFlag flag)
        {
            return isAnyBitSet(property, (int) flag);
        }

        /// <summary>
        /// The result is true if any bit of the mask is set in the property value.
        /// </summary>
        private bool isAnyBitSet(SynDeviceProperty property, int mask)
        {
            // Example: with the value 0b0110 and the mask 0b0100, the masked result 0b0100 is
            // greater than 0, so the result is true.
            return (GetPropertyValue(property) & mask) > 0;
        }        
        
        private bool isAnyBitSet(AdditionalProperty property, int mask)
        {
            return (GetPropertyValue(property) & mask) > 0;
        }
        
        public void SetProperty(SynDeviceProperty property, int value)
        {
            synDevice.SetLongProperty(property, value);
        }
        
        /// <summary>
        /// Starts with an empty delegate, so it can be raised without a null check.
        /// </summary>
        public event EventHandler FingerLocationChanged = delegate {};
        
        public bool IsFingerPresent { get; private set; }
        
        private void onPacket()
        {
            var packet = new SynPacketCtrlClass();
            synDevice.LoadPacket(packet);
            FingerLocation = new Point(packet.X, packet.Y);
            IsFingerPresent = (packet.FingerState & 8192) > 0;
            // Position and presence are stored before the event is raised, so handlers read the
            // new values.
            FingerLocationChanged(this, EventArgs.Empty);
        }

        public void PersistentState()
        {
            synAPI.PersistState(0);
        }

        public Point FingerLocation { get; private set; }
    }
}
