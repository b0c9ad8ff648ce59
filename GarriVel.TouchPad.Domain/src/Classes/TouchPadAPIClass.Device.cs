using SYNCTRLLib;

namespace GarriVel.TouchPad.Domain.Classes
{
    public partial class TouchPadAPIClass
    {
        /// <summary>
        /// Selects the touchpad that the API finds, and follows its finger packets.
        /// </summary>
        private void setupDevice()
        {
            synDevice = new SynDeviceCtrlClass();
            synDevice.Select(synAPI.FindDevice());
            synDevice.OnPacket += onPacket;
        }
    }
}
