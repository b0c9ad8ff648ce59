/*
 * Loads a model's list of colors from the Colors.xml file stored as a WPF resource in this
 * assembly, in a folder named after the model. The file is read through a pack URI and
 * deserialized with XmlSerializer into a list of ColorData. Any failure gives null, so callers
 * must handle a missing list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Resources;
using System.Xml.Serialization;

namespace GarriVel.AlienFX.ModelResources
{
    public class ColorListReader
    {
        public List<ColorData> ReadColorList(string model)
        {
            try
            {
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                string resourcesPath = String.Format("pack://application:,,,/{0};component/{1}/Colors.xml", assemblyName, model);
                // A Uri cannot parse a pack URI until the pack scheme is registered, so the scheme
                // is registered here unless it is already known.
                if(!UriParser.IsKnownScheme("pack"))
                    UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
                StreamResourceInfo sri = Application.GetResourceStream(new Uri(resourcesPath, UriKind.Absolute));

                XmlSerializer serializer = new XmlSerializer(typeof(List<ColorData>));
                using (sri.Stream)
                    return serializer.Deserialize(sri.Stream) as List<ColorData>; 
            }
            catch
            {
            }
            // The catch swallows every failure, including a missing resource or malformed XML, so
            // null is returned for all of them.
            return null;
        }
    }
}
