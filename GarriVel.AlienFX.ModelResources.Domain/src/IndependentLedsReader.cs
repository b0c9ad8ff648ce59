/*
 * Reads a model's independent LED list from its embedded IndependentLeds.xml resource and returns
 * it either as a list or as a bit mask. ReadColorListAsBits builds on ReadColorListAsList, and
 * both keep only Keypad entries. Any failure gives null from the list method and 0 from the mask
 * method.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

namespace GarriVel.AlienFX.ModelResources.Domain
{
    public enum IndepedentLedType
    {
        Keypad,
    }

    public class IndependentLedsReader
    {
        /// <summary>
        /// Sets bit LedID for each Keypad LED, so IDs 0 and 3 give 0b1001 = 9. C# masks a uint
        /// shift count to its low five bits, so an ID of 32 sets bit 0 again.
        /// </summary>
        public uint ReadColorListAsBits(string model, IndepedentLedType type)
        {
            uint result = 0;
            try
            {
                var colorList = ReadColorListAsList(model, type);
                if (colorList != null)
                {
                    foreach (var led in colorList.Where(led => led.Type == IndepedentLedType.Keypad))
                    {
                        result |= 1u << led.LedID;
                    }
                }
            }
            catch{ }

            return result;
        }

        public List<IndependentLed> ReadColorListAsList(string model, IndepedentLedType type)
        {
            try
            {
                // Unlike ColorListReader, this uses the model name as given, with no Generic
                // fallback.
                var assembly = ModelResourcesAssemblyRepository.GetModelResourceAssembly(model);
                if (assembly == null)
                {
                    return null;
                }

                var resourceName = assembly.GetManifestResourceNames().FirstOrDefault(x => x.EndsWith("IndependentLeds.xml", true, CultureInfo.InvariantCulture));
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

                    var deserializer = new XmlSerializer(typeof(List<IndependentLed>));
                    var result = deserializer.Deserialize(stream) as List<IndependentLed>;
                    if (result != null)
                    {
                        return result.Where(led => led.Type == IndepedentLedType.Keypad).ToList();
                    }
                }
            }
            catch
            {

            }
            return null;
        }
    }
}
