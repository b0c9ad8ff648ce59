/*
 * Writes the registration list as XML, creating the target folder first and replacing any existing
 * file.
 */
using System;
using System.Collections.Generic;
using LightFXConfigurator.Classes.Registration;
using System.Xml.Serialization;
using System.IO;


namespace LightFXConfigurator.Classes.Serialization
{
    public class ConfigFileListSerializer : IConfigFileListSerializer
    {
        #region IConfigFileListSerializer Members

        /// <summary>
        /// Returns false for an empty name or on any error, such as a path with no folder part or a
        /// denied write; the writer is disposed either way.
        /// </summary>
        public bool Serialize(List<AppFXData> list, string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(fileName));

                    XmlSerializer serializer = new XmlSerializer(typeof(List<AppFXData>));
                    using (StreamWriter writer = new StreamWriter(fileName))
                        serializer.Serialize(writer, list);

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
