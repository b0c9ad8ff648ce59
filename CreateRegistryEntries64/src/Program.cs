using Microsoft.Win32;
using System;

namespace CreateRegistryEntries
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                string arguments = "";
                foreach (String s in args)
                {
                    // Rejoining with single spaces restores a path that the shell split at its
                    // spaces, so the '#' fields below survive intact.
                    arguments += " " + s;
                }
                string longString = arguments.Trim();
                // Fields are separated by '#': "x#C:\App\#-min" gives installdir "C:\App\" and
                // extraPath "-min". Without a '#', strs[1] throws, and the catch below only prints
                // the message.
                string[] strs = longString.Split(new char[] { '#' });
                // installdir must end with a backslash, because it is joined directly to
                // "CommandCenter.exe".
                string installdir = strs[1];
                string extraPath = "";
                if (strs.Length >= 3)
                {
                    extraPath = strs[2];
                }
                // Entries are only written on 64 bit versions
                if (!Environment.Is64BitOperatingSystem)
                    return;

                // Add key known as the ATK interface for Power Manager on 64 bit versions
                // There was a key key specified for the ATK driver that isn't reported properly to
                // the operating system on 64 bit runtimes.  If it doesn't exist, our services can't
                // start, so here we force its creation.
                 setRegistryValue("SOFTWARE\\Wow6432Node", "ATK0100", "S1_KEY", string.Format("\"{0}CommandCenter.exe\" {1}", installdir, extraPath), RegistryValueKind.String); 

                // add the command center run key so that we can run
                createSubKey("SOFTWARE\\Wow6432Node\\", "Cyberel");
                // Trim drops the trailing space left when extraPath is empty.
                setRegistryValue("SOFTWARE\\Wow6432Node\\Cyberel", "Command Center", "S1_KEY", string.Format("{0}CommandCenter.exe {1}", installdir, extraPath).Trim(), RegistryValueKind.String);
                // This overload does not create keys, so it depends on the call above having
                // created "Command Center".
                setRegistryValue("SOFTWARE\\Wow6432Node\\Cyberel\\Command Center", "S1_KEY_TITLE", "Cyberel Command Center", RegistryValueKind.String);
                setRegistryValue("SOFTWARE\\Wow6432Node\\Cyberel\\Command Center", "InstallDir", installdir, RegistryValueKind.String);

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// This does nothing if the key does not exist.
        /// </summary>
        private static void setRegistryValue(string keyName, string valueName, object value, RegistryValueKind type)
        {
            RegistryKey parent = Registry.LocalMachine.OpenSubKey(keyName, true);
            if (parent == null)
                return;

            parent.SetValue(valueName, value, type);
            parent.Close();
        }

        /// <summary>
        /// This creates the subkey first and sets no value if that fails.
        /// </summary>
        private static void setRegistryValue(string keyName,
            string subKey, string valueName, object value, RegistryValueKind type)
        {
            if (!createSubKey(keyName, subKey))
                return;

            setRegistryValue(string.Format("{0}\\{1}", keyName, subKey),
                valueName, value, type);
        }

        /// <summary>
        /// This returns false when the parent is missing or creation throws, and true when the
        /// subkey already exists.
        /// </summary>
        private static bool createSubKey(string keyName, string subKey)
        {
            RegistryKey parent = Registry.LocalMachine.OpenSubKey(keyName, true);
            if (parent == null)
                return false;

            try
            {
                parent.CreateSubKey(subKey).Close();
            }
            catch
            {
                return false;
            }
            finally
            {
                parent.Close();
            }
            return true;
        }
    }
}
