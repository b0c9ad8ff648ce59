/*
 * Plugs a WMI query helper into the system type reader and returns the detected type as the
 * process exit code.
 */
using GarriVel.Tools.Classes;

namespace DetectPCSystemType {
    class Program {
        static int Main() {
            WmiAPIMap wmiAPIMap = new WmiAPIMap();
            PCSystemTypeReaderClass pcSystemTypeReaderClass = new PCSystemTypeReaderClass();
            pcSystemTypeReaderClass.WmiApiMap = wmiAPIMap;

            return pcSystemTypeReaderClass.PCSystemType;
        }
    }
}
