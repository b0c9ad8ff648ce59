/*
 * Loads PNG images and hands back the first decoded frame as an ImageSource, through one shared
 * static instance.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GarriVel.TouchPad.App.Helpers
{
    public class ImageRepository
    {
        private static readonly ImageRepository instance = new ImageRepository();
        public static ImageRepository Instance
        {
            get
            {
                return instance;
            }
        }
        public ImageSource GetImageSource(string path)
        {
            var imageUri = new Uri(path);
            
            // The path must form a valid absolute URI, or new Uri throws; any frames after the
            // first are ignored.
            var pngDecoder = new PngBitmapDecoder(imageUri, BitmapCreateOptions.PreservePixelFormat,BitmapCacheOption.Default);
            return  pngDecoder.Frames[0];
        }
    }
}
