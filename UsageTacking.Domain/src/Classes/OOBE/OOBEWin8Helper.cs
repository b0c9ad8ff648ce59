/*
 * Windows 8 OOBE checks. Setup counts as passed when the OOBE Stats key in HKLM holds an
 * EndTimeStamp value. Acceptance comes from the boolean value that follows the checkbox2 element
 * in userchoices.xml. Any failure gives false.
 */
namespace UsageTacking.Domain.Classes.OOBE
{
    using System.IO;
    using System.Text;
    using System.Xml;

    using GarriVel.Tools.Classes;

    using Microsoft.Win32;

    public class OOBEWin8Helper : OOBEWinHelper
    {
        private const string StatsPath = @"Microsoft\Windows\CurrentVersion\OOBE\Stats";

        private const string EndTimeStamp = "EndTimeStamp";

        public override bool OOBEPassed()
        {
            try
            {
                var registryService = new RegistryServiceClass(false, Registry.LocalMachine, RootPath, StatsPath);
                object regVal = registryService.GetRegistryValue(EndTimeStamp);
                // Only the presence of the value matters; the timestamp itself is never read.
                return regVal != null;
            }
            catch
            {
            }

            return false;
        }

        public override bool OOBEAccepted()
        {
            if (!File.Exists(UserChoicesPath))
            {
                return false;
            }

            try
            {
                using (var reader = new StreamReader(UserChoicesPath, Encoding.UTF8))
                using (XmlReader xmlReader = XmlReader.Create(reader))
                {
                    xmlReader.MoveToContent();
                    // Scans elements in document order until the first checkbox2. It then reads
                    // forward to the first node named value and returns its content parsed as an
                    // xs:boolean, such as "true", "false", "1" or "0". Content that is not a
                    // boolean throws and ends in false.
                    while (xmlReader.Read())
                    {
                        if (xmlReader.NodeType == XmlNodeType.Element)
                        {
                            if (xmlReader.Name != "checkbox2")
                            {
                                continue;
                            }
                            while (xmlReader.Read())
                            {
                                if (xmlReader.Name == "value")
                                {
                                    return xmlReader.ReadElementContentAsBoolean();
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // Reached when the file has no checkbox2 element followed by a node named value.
            return false;
        }
    }
}
