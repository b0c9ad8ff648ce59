/*
 * Loads a model's thumbnail image from the Thumbs folder of this assembly's WPF resources. It
 * first looks up the image name in the embedded Thumbs.xml, which maps models to images through
 * Thumb elements with Model and Image attributes. When no entry matches, or the index is missing,
 * the name "Unsupported" is used instead. Any failure while building the image gives null.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Media.Imaging;
using System.Xml;

namespace GarriVel.AlienFX.ModelResources
{
    public static class ThumbReader
    {
        public static BitmapImage GetThumbImage(string model)
        {
            try
            {
                string thumbName = getThumbName(model);
                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
                string imagePath = String.Format("pack://application:,,,/{0};component/Thumbs/{1}.png", assemblyName, thumbName);                

                return new BitmapImage(new Uri(imagePath, UriKind.Absolute));
            }
            catch
            {}
            return null;
        }
        private static string getThumbName(string model)
        {
            // This is a manifest resource, unlike the pack resource the image is loaded from, so
            // it is read with GetManifestResourceStream.
            string resourceName = "GarriVel.AlienFX.ModelResources.Thumbs.Thumbs.xml";
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
            if (stream == null)
                return DeviceModels.Unsupported.ToString();

            XmlTextReader reader = new System.Xml.XmlTextReader(stream);                
            // With no resolver set, the reader does not fetch external entities or DTDs that the
            // XML refers to.
            reader.XmlResolver = null;

            while (reader.Read())
            {
                if (reader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    if ((reader.Name == "Thumb") && reader.HasAttributes)
                    {
                        // Attributes are read in document order, and the break only stops the
                        // current Thumb element. Model must come before Image for the
                        // case-sensitive model check to take effect.
                        while (reader.MoveToNextAttribute())
                        {
                            if(reader.Name== "Model")
                            {
                                string thumbModel = reader.Value;
                                if(model!=thumbModel)
                                    break; // not matching 
                            }                            
                            if (reader.Name == "Image")
                            {
                                return reader.Value;
                            }
                        }
                    }                   
                }
            }

            // This also covers reaching the end of the file without a matching Thumb, so the
            // caller then loads Unsupported.png.
            return DeviceModels.Unsupported.ToString();
        }
    }
}
