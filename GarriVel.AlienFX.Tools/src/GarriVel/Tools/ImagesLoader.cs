/*
 * Lazily loads and caches the AlienON and AlienOFF pictures from embedded PNG resources, each both
 * as a WPF ImageSource and as a Windows Forms Icon. Each getter loads on first use and stores the
 * result in its static field. The loaders return null on any failure, so a failed load leaves the
 * field null and the next access tries again.
 */
using System.Windows.Media;
using System.Reflection;
using System.Drawing;
using System.Windows;


namespace GarriVel.Tools
{
    public static class ImagesLoader
    {
        // Kept as object, so that the icons load where WPF is absent.
        private static object _alienONHead;
        private static Icon _alienONIcon;

        // Kept as object, so that the icons load where WPF is absent.
        private static object _alienOFFHead;
        private static Icon _alienOFFIcon;


        /// <summary>
        /// The cached object is cast to ImageSource only here, when the property is read.
        /// </summary>
        public static ImageSource AlienONHead
        {
            get
            {
                if (null == _alienONHead)
                {
                    _alienONHead = LoadImage("AlienON");
                }

                return (ImageSource)_alienONHead;
            }
        }

        public static Icon AlienONIcon
        {
            get
            {
                if (_alienONIcon == null)
                {
                    _alienONIcon = LoadIcon("AlienON");
                }

                return _alienONIcon;
            }
        }

        public static ImageSource AlienOFFHead
        {
            get
            {
                if (null == _alienOFFHead)
                {
                    _alienOFFHead = LoadImage("AlienOFF");
                }

                return (ImageSource)_alienOFFHead;
            }
        }


        public static Icon AlienOFFIcon
        {
            get
            {
                if (_alienOFFIcon == null)
                {
                    _alienOFFIcon = LoadIcon("AlienOFF");
                }

                return _alienOFFIcon;
            }
        }

        private static ImageSource LoadImage(string imageName)
        {
            try
            {
                Assembly executing = Assembly.GetExecutingAssembly();
                // The resource name must match exactly. For example, AlienON maps to
                // GarriVel.AlienFX.Tools.Images.AlienON.png.
                string fileName = string.Format("GarriVel.AlienFX.Tools.Images.{0}.png", imageName);

                // ImageSourceConverter decodes the resource stream; a missing resource or
                // undecodable data lands in the catch and yields null.
                return (ImageSource)new ImageSourceConverter().ConvertFrom(executing.GetManifestResourceStream(fileName));
            }
            catch
            {
                return null;
            }
        }

        private static Icon LoadIcon(string imageName)
        {
            try
            {
                Assembly executing = Assembly.GetExecutingAssembly();
                string fileName = string.Format("GarriVel.AlienFX.Tools.Images.{0}.png", imageName);


                // The icon is built from the same PNG resource as the image, converted through a
                // bitmap and its icon handle.
                Bitmap bitmap = new Bitmap(executing.GetManifestResourceStream(fileName));

                return System.Drawing.Icon.FromHandle(bitmap.GetHicon());
            }
            catch
            {
                return null;
            }
        }
    }
}
