/*
 * Holds one registration-list entry: the application name, the path of its original configuration
 * file and its type. Entries are read and written with XmlSerializer.
 */
using System;

namespace LightFXConfigurator.Classes.Registration
{
    [Serializable]
    public class AppFXData : IAppFXData
    {
        #region IAppFXData Members

        public string Name { get; set; }

        public string OriginalConfigFile { get; set; }

        public LFX_ApplicationType AppType { get; set; }

        #endregion

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create entries while
        /// reading.
        /// </summary>
        public AppFXData()
        { }

        public AppFXData(string name, string file, LFX_ApplicationType appType)
        {
            Name = name;
            OriginalConfigFile = file;
            AppType = appType;
        }

     }
}
