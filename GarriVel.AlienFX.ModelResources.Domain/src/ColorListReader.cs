/*
 * Loads a model's color list from the XML resource embedded in that model's resource assembly and
 * deserializes it into ColorData entries. A missing assembly, resource or stream, or any
 * exception, yields null instead of a list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

namespace GarriVel.AlienFX.ModelResources.Domain
{
    [Serializable]
    public class ColorData
    {
        public string Name;

        public string ColorToShow;

        public string RealColor;
    }

    public class ColorListReader
    {
        public List<ColorData> ReadColorList(string model)
        {
            try
            {
                // Undefined names and Unsupported both fall back to the Generic resources, so only
                // a failed load returns null.
                if (!ModelValidator.IsSupported(model))
                {
                    model = DeviceModels.Generic.ToString();
                }

                var assembly = ModelResourcesAssemblyRepository.GetModelResourceAssembly(model);
                if (assembly == null)
                {
                    return null;
                }

                // The first manifest resource whose name ends with Colors.xml, ignoring case, is
                // used, and any later match is ignored.
                var resourceName = assembly.GetManifestResourceNames().FirstOrDefault(x => x.EndsWith("Colors.xml", true, CultureInfo.InvariantCulture));
                if (string.IsNullOrEmpty(resourceName))
                {
                    return null;
                }

                using (var stream = assembly.GetManifestResourceStream(resourceName))
                {
                    if (stream == null)
                    {
                        return null;
                    }

                    var deserializer = new XmlSerializer(typeof(List<ColorData>));
                    return deserializer.Deserialize(stream) as List<ColorData>;
                }
            }
            catch
            {

            }
            return null;
        }
    }
}
