/*
 * Reads per-model resources embedded in this assembly's manifest and exposes them through a single
 * shared instance. ReadModelData deserializes a model's ModelData.xml into a ModelData object.
 * ReadSystemLedsContent returns the raw bytes of the model's SystemLeds file, whose name includes
 * a zone count chosen per model. Manifest resource names are case-sensitive, so the model name
 * must match the embedded folder's casing.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace GarriVel.AlienFX.ModelResources
{
    public class ModelDataReader
    {
        public const string RESOURCE_NAMESPACE_PREFIX = "GarriVel.AlienFX.ModelResources";

        /// <summary>
        /// The instance is created eagerly when the class is initialized, and the private
        /// constructor keeps it the only one.
        /// </summary>
        private static readonly ModelDataReader instance = new ModelDataReader();

        public static ModelDataReader Instance
        {
            get { return instance; }
        }

        private ModelDataReader()
        {
        }

        /// <summary>
        /// For example, "Aurora" maps to "GarriVel.AlienFX.ModelResources.Aurora.ModelData.xml".
        /// Manifest names are case-sensitive. Returns null if the resource is missing or fails to
        /// deserialize.
        /// </summary>
        public ModelData ReadModelData(string model)
        {
            string resourceName = string.Format("{0}.{1}.ModelData.xml", RESOURCE_NAMESPACE_PREFIX, model);
            Stream stream = GetType().Assembly.GetManifestResourceStream(resourceName);
            if (stream == null) return null;
            ModelData data;
            using (stream)
            {
                data = ReadFromStream(model, stream);
            }
            return data;
        }

        private ModelData ReadFromStream(string model, Stream stream)
        {
            try
            {
                // ModelDataClass is deserialized and returned as ModelData, so it implements that
                // interface. A parse error is swallowed and gives null.
                XmlSerializer serializer = new XmlSerializer(typeof(ModelDataClass));
                ModelDataClass data = serializer.Deserialize(stream) as ModelDataClass;
                if (data != null) data.Model = model;
                return data;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The switch ignores case, but the model name is inserted as given. For example, "Aurora"
        /// gives "GarriVel.AlienFX.ModelResources.Aurora.SystemLeds4Zones.xml" and "M15x" gives
        /// "...M15x.SystemLeds10Zones.xml". Unknown models get "SystemLeds0Zones".
        /// </summary>
        private string getModelSystemLedsNamespace(string model)
        {
            int zones;
            switch (model.ToUpper())
            {
                case "MERCILESS":
                    zones = 1;
                    break;
                case "TANARIS":
                    zones = 2;
                    break;
                case "AREA51":
                case "AREA51ALX":
                    zones = 5;
                    break;
                case "AURORA":
                    zones = 4;
                    break;
                case "AURORAALX":
                    zones = 8;
                    break;
                case "M11X":
                case "M15X":
				case "M17X":
                    zones = 10;
                    break;
                default:
                    zones = 0;
                    break;
            }
            return String.Format("{0}.{1}.SystemLeds{2}Zones.xml", RESOURCE_NAMESPACE_PREFIX, model, zones);
        }
        /// <summary>
        /// Copies the resource into memory and closes the manifest stream, so the caller owns the
        /// returned MemoryStream. It returns null for a null or empty model, or when no matching
        /// resource is embedded.
        /// </summary>
        public MemoryStream ReadSystemLedsContent(String model)
        {
            if (String.IsNullOrEmpty(model))
                return null;
            string systemLedsResources = getModelSystemLedsNamespace(model);                        

            Stream str = GetType().Assembly.GetManifestResourceStream(systemLedsResources);
            if (str == null) return null;

            byte[] bytes = new byte[str.Length];
            str.Read(bytes, 0, (int)str.Length);

            str.Close();

            return new System.IO.MemoryStream(bytes);
        }
    }
}
