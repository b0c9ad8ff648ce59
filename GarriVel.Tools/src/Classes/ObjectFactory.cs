/*
 * Creates the shared tools' services. Each call returns a new instance, and the system-type reader
 * gets its own WMI access object.
 */
using Microsoft.Win32;

namespace GarriVel.Tools.Classes
{
    public static class ObjectFactory
    {
        public static AppResources NewAppResources()
        {
            return new AppResourcesClass();
        }

        public static PCSystemTypeReader NewPCSystemTypeReader()
        {
            return new PCSystemTypeReaderClass() { WmiApiMap = new WmiAPIMap() };
        }

        public static RegistryService NewRegistryService(bool writable, RegistryKey hive, string root, string path)
        {
            return new RegistryServiceClass(writable, hive, root, path);
        }
    }
}
