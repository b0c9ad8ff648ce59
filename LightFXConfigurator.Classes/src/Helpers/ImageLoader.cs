/*
 * Builds WPF BitmapImages from a file or a byte array, decoding fully at EndInit. On any error it
 * shows the exception message in a message box with the application title and returns null.
 */
using System;

using System.Windows.Media.Imaging;
using System.IO;
using System.Windows;

using LightFXConfigurator.Properties;

namespace LightFXConfigurator.Classes.Helpers
{
    public class ImageLoader : IImageLoader
    {
        public BitmapImage FromFile(string fileName)
        {
            // A null or empty name returns null without a message.
            if (string.IsNullOrEmpty(fileName))
                return null;

            try
            {
                BitmapImage bitmap = new BitmapImage();

                bitmap.BeginInit();
                bitmap.UriSource = new Uri(fileName, UriKind.RelativeOrAbsolute);
                using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    bitmap.StreamSource = stream;
                    // OnLoad decodes the image during EndInit, so the stream can be closed after it.
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;

                    bitmap.EndInit();
                }

                return bitmap;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return null;
        }

        public BitmapImage FromBuffer(byte[] buffer)
        {
            // Only null is rejected here. An empty or undecodable buffer reaches the decoder, and
            // its error is shown.
            if (buffer == null)
                return null;

            try
            {
                BitmapImage bitmap = new BitmapImage();

                bitmap.BeginInit();
                bitmap.StreamSource = new MemoryStream(buffer);
                // OnLoad reads the whole stream during EndInit, so the bitmap keeps no reference
                // to the MemoryStream for its pixels.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;

                bitmap.EndInit();

                return bitmap;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return null;
        }
    }
}
