/*
 * Loads a device model's thumbnail, the first embedded resource ending in thumb.png, as a
 * BitmapImage. The model comes from the caller or, when none is given, from the device in the same
 * way ModelCanvas picks it. Defined names load the resource assembly by name, and other names need
 * a GenericDevice whose resource DLL path is loaded instead. Any failure returns null.
 */
using System;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Reflection;
using System.Windows.Media.Imaging;
using GarriVel.AlienFX.Communication;

namespace GarriVel.AlienFX.ModelResources.Domain
{
    public static class ThumbReader
    {
        public static BitmapImage GetThumbImage(AlienFXCapableDevice device, string model = "")
        {
            try
            {
                // A model supplied by the caller skips the device check, but an undefined name
                // still needs a GenericDevice for its DLL path.
                if (string.IsNullOrEmpty(model))
                {
                    model = getModel(device);
                }

                Assembly assembly;
                if (ModelValidator.IsModelDefined(model))
                {
                    assembly = ModelResourcesAssemblyRepository.GetModelResourceAssembly(model);
                }
                else
                {
                    var genericDevice = device as GenericDevice;
                    if (genericDevice == null)
                    {
                        return null;
                    }
                    assembly = ModelResourcesAssemblyRepository.GetModelResourceAssembly(model, genericDevice.ResourceDLL);
                }
                if (assembly == null)
                {
                    return null;
                }

                var resourceName = assembly.GetManifestResourceNames().FirstOrDefault(x => x.EndsWith("thumb.png", true, CultureInfo.InvariantCulture));
                if (string.IsNullOrEmpty(resourceName))
                {
                    return null;
                }

                // The resource stream is handed to the image and not disposed here. A null stream
                // makes EndInit throw, and the catch below turns that into null.
                var stream = assembly.GetManifestResourceStream(resourceName);
                return getBitmapImage(stream);
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Uses the same rules as ModelCanvas.getModel: Unsupported for a null device, the device's
        /// model unless it is a GenericDevice whose ResourceDLL file is missing, and Generic in
        /// that case.
        /// </summary>
        private static string getModel(AlienFXCapableDevice device)
        {
            if (device == null)
            {
                return DeviceModels.Unsupported.ToString();
            }

            var genericDevice = device as GenericDevice;
            if (genericDevice == null)
            {
                return device.Model;
            }

            var isFileExist = !File.Exists(genericDevice.ResourceDLL);
            if (!isFileExist)
            {
                return device.Model;
            }

            return DeviceModels.Generic.ToString();
        }

        private static BitmapImage getBitmapImage(Stream stream)
        {
            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = stream;
            bitmapImage.EndInit();
            return bitmapImage;
        }
    }
}
