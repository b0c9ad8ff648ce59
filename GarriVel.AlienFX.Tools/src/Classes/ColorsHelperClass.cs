/*
 * Maps a color shown in the interface to the color actually sent to the device for the current
 * model. ReadModel loads the model's color table into the static Colors list, and both lookups
 * search that list. A color with no entry, or any color before a table is loaded, is returned
 * unchanged.
 */
using GarriVel.Tools;
using System.Collections.Generic;
using GarriVel.AlienFX.ModelResources.Domain;
using System.Windows.Media;

namespace GarriVel.AlienFX.Tools.Classes
{
    public class ColorsHelperClass
    {
        private static string currentModel;
        private static readonly ColorListReader colorReader = new ColorListReader();

        public static List<ColorData> Colors { get; private set; }

        public static void ReadModel(string model)
        {
            ReadModel(model, false);
        }
        public static void ReadModel(string model, bool force)
        {
            // Re-reading is skipped when the model matches the last one read, unless force is
            // true.
            if (!force && currentModel == model)
            {
                return;
            }
            Colors = colorReader.ReadColorList(model);
            currentModel = model;
        }

        public static Color FindRealColorFromColorToShow(Color colorToShow)  //Returns Real Color to be sent to the device.
        {
            ColorData colorData = findRealColor(colorToShow.ToString());
            if (colorData == null)
                return colorToShow;
            byte A, R, G, B;
            Utils.GetColorComponents(colorData.RealColor, out A, out R, out G, out B);
            return Color.FromArgb(A, R, G, B);
        }

        public static string FindRealColorFromColorToShow(string colorToShow)  //Returns Real Color to be sent to the device.
        {
            ColorData colorData = findRealColor(colorToShow);
            if (colorData != null)
                return colorData.RealColor;
            else
                return colorToShow;
        }

        private static ColorData findRealColor(string colorToShow) //Returns Real Color to be sent to the device.
        {
            if (Colors == null)
                return null;
            // The match is exact and case-sensitive, without the '#'. A WPF Color such as opaque
            // red becomes "#FFFF0000", then "FFFF0000", so table entries must use that uppercase
            // AARRGGBB form.
            return Colors.Find(x => x.ColorToShow == colorToShow.Replace("#", ""));
        }
    }
}
