/*
 * Reads a Synaptics control-panel registry value under the local machine key to decide whether the
 * check box for disabling the touchpad when an external mouse is present should be used.
 */
using Microsoft.Win32;

namespace GarriVel.TouchPad.Domain.Classes
{
    public class SynapticRegistryValuesClass : SynapticRegistryValues
    {
        public bool UseChkBoxForDisablingTouchpadIfExternalMouseIsPresent 
        {
            get
            {
                try {
                    using (var data = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Synaptics\SynTPCpl"))
                    {
                        if (data == null)
                            return false;
                        var hideChkBox = data.GetValue("HideChkBoxIfExtMouse");
                        if (hideChkBox == null)
                            return false;
                        // True only when the stored value is 0. A missing key or value gives
                        // false, and so does a non-integer value or an access error, because the
                        // cast exception or error is caught below.
                        return (int) hideChkBox == 0;
                    }
                } catch {
                    return false;
                }
            }
        }
    }
}
