/*
 * Writes an AppFXConfiguration to an XML file using the same extra types as ConfigFileDeserializer
 * plus byte[], which XmlSerializer writes as base64 for Image. Unlike ConfigFileListSerializer, it
 * does not create the target folder, so the folder must already exist. Event subscribers are not
 * written.
 */
using System;
using LightFXConfigurator.Classes.Data;
using System.Xml.Serialization;
using System.IO;

namespace LightFXConfigurator.Classes.Serialization
{
    public class ConfigFileSerializer : IConfigFileSerializer
    {
        #region IConfigFileSerializer Members

        /// <summary>
        /// This overwrites the file and returns false on any error. The writer is closed either way.
        /// </summary>
        public bool Serialize(AppFXConfiguration config, string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(AppFXConfiguration), new Type[] { typeof(Category), typeof(Event), typeof(Color), typeof(byte[])});
                    using (StreamWriter writer = new StreamWriter(fileName))
                        serializer.Serialize(writer, config);

                    return true;
                }
                catch (Exception)
                {
                }
            }

            return false;
        }

        #endregion
    }
}
