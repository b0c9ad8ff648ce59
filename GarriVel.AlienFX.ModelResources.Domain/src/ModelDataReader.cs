/*
 * Reads each model's settings from the ModelData.xml resource in its resource assembly and caches
 * them; it also copies a model's SystemLedsZones.xml resource into memory. A single shared
 * instance holds the cache, keyed by the model name exactly as passed, so names that differ only
 * in case are read and stored separately. ReadModelData turns every failure into null, while
 * ReadSystemLedsContent has no catch and lets exceptions from loading and reading reach the
 * caller.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System;
using System.Globalization;
using GarriVel.AlienFX.Communication;

namespace GarriVel.AlienFX.ModelResources.Domain
{
    [Serializable]
    public class ModelDataClass : ModelData
    {
        public string Model { get; set; }

        public bool SupportTempo { get; set; }

        public int MinimumTempo { get; set; }

        public int MaximumTempo { get; set; }

        public int DefaultTempo { get; set; }

        public bool SupportExtendedDuration { get; set; }

        public bool SupportPreview { get; set; }

        public bool SupportGoDark { get; set; }

        public int MinimumBrightness { get; set; }

        public int MaximumBrightness { get; set; }

        public int GoDarkShortcutKeyCode { get; set; }

        public string GoDarkShortcutText { get; set; }
        
        public bool NeedToCheckForALXModel { get; set; }

        public bool SupportKeypad { get; set; }
    }

    public class ModelDataReader
    {
        /// <summary>
        /// Only successful reads are added, so a missing or broken resource is read again on each
        /// call.
        /// </summary>
        private readonly Dictionary<string, ModelData> modelDataList = new Dictionary<string, ModelData>();

        /// <summary>
        /// Private so that Instance is the only object and every caller shares one cache.
        /// </summary>
        private ModelDataReader()
        {
        }

        public ModelData ReadModelData(string model)
        {
            ModelData result = null;
            // Checked first because Dictionary lookups throw on a null key.
            if (string.IsNullOrEmpty(model))
            {
                return null;
            }
            if (modelDataList.ContainsKey(model))
            {
                return modelDataList[model];
            }
            try
            {
                var assembly = ModelResourcesAssemblyRepository.GetModelResourceAssembly(model);

                if (assembly != null)
                {
                    var resourceName = assembly.GetManifestResourceNames().FirstOrDefault(x => x.EndsWith("ModelData.xml", true, CultureInfo.InvariantCulture));

                    if (string.IsNullOrEmpty(resourceName))
                    {
                        return null;
                    }

                    var stream = assembly.GetManifestResourceStream(resourceName);

                    if (stream == null)
                    {
                        return null;
                    }

                    // The stream is disposed before the result is cached; readFromStream returns
                    // null rather than throwing on malformed XML.
                    using (stream)
                    {
                        result = readFromStream(model, stream);
                    }

                    if (result != null)
                    {
                        modelDataList.Add(model, result);
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        public MemoryStream ReadSystemLedsContent(string model)
        {
            if (string.IsNullOrEmpty(model))
            {
                return null;
            }

            var assembly = ModelResourcesAssemblyRepository.GetModelResourceAssembly(model);
            if (assembly != null)
            {
                var resourceName = assembly.GetManifestResourceNames().FirstOrDefault(x => x.EndsWith("SystemLedsZones.xml", true, CultureInfo.InvariantCulture));
                if (string.IsNullOrEmpty(resourceName))
                {
                    return null;
                }

                var stream = assembly.GetManifestResourceStream(resourceName);
                if (stream == null)
                {
                    return null;
                }

                // The whole resource is copied into a new MemoryStream and the resource stream is
                // closed, so the caller gets its own stream, positioned at the start, and must
                // dispose it.
                var bytes = new byte[stream.Length];
                stream.Read(bytes, 0, (int)stream.Length);
                stream.Close();

                return new MemoryStream(bytes);
            }

            return null;
        }

        private ModelData readFromStream(string model, Stream stream)
        {
            try
            {
                var deserializer = new XmlSerializer(typeof(ModelDataClass));
                var result = deserializer.Deserialize(stream) as ModelDataClass;
                if (result != null)
                {
                    // The model name passed in replaces whatever the XML holds, so cache keys and
                    // Model agree.
                    result.Model = model;
                }
                return result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The single shared instance that Instance returns.
        /// </summary>
        private static readonly ModelDataReader instance = new ModelDataReader();

        public static ModelDataReader Instance
        {
            get { return instance; }
        }

    }
}
