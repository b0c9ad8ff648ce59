/*
 * Reads the registration list of AppFXData entries from XML. A null result covers an empty name, a
 * missing file and a read or parse error alike. AppFXRegister tells a missing file from an
 * unreadable one by checking File.Exists itself.
 */
using System.Collections.Generic;
using LightFXConfigurator.Classes.Registration;
using System.IO;
using System.Xml.Serialization;
using System.Xml;

namespace LightFXConfigurator.Classes.Serialization
{
    public class ConfigFileListDeserializer : IConfigFileListDeserializer
    {
        #region IConfigFileListDeserializer Members

        public List<AppFXData> Deserialize(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                try
                {
                    using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(List<AppFXData>));
                        XmlTextReader reader = new XmlTextReader(file);
                        // External DTDs and entities referenced by the file are not fetched.
                        reader.XmlResolver = null;

                        List<AppFXData> f = (List<AppFXData>)serializer.Deserialize(reader);

                        return f;
                    }

                }
                catch
                {
                }
            }

            return null;
        }

        #endregion
    }
}
