/*
 * Reads an AppFXConfiguration from an XML file. It returns null for an empty name, a missing file
 * or any read or parse error.
 */
using System;
using LightFXConfigurator.Classes.Data;
using System.IO;
using System.Xml.Serialization;
using System.Xml;

namespace LightFXConfigurator.Classes.Serialization
{
    public class ConfigFileDeserializer : IConfigFileDeserializer
    {
        #region IConfigFileDeserializer Members

        public AppFXConfiguration Deserialize(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                try
                {
                    // FileShare.Read lets other readers open the file at the same time.
                    using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(AppFXConfiguration), new Type[] { typeof(Category), typeof(Event), typeof(Color) });
                        XmlTextReader reader = new XmlTextReader(file);
                        // With no resolver, external DTDs and entities referenced by the file are
                        // not fetched.
                        reader.XmlResolver = null;

                        AppFXConfiguration result = (AppFXConfiguration)serializer.Deserialize(reader);

                        return result;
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
