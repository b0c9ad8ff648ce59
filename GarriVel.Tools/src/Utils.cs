using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace GarriVel.Tools
{
    public static class Utils
    {
        /// <summary>
        /// Splits a colour written as "#AARRGGBB" or "AARRGGBB" ("RRGGBB" is opaque) into its components.
        /// </summary>
        public static void GetColorComponents(string color, out byte a, out byte r, out byte g, out byte b)
        {
            string hex = color.TrimStart('#');
            uint value = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (hex.Length <= 6)
                value |= 0xFF000000;
            a = (byte)(value >> 24);
            r = (byte)(value >> 16);
            g = (byte)(value >> 8);
            b = (byte)value;
        }

        /// <summary>
        /// Reads hexadecimal text such as the "X4" zone flags.
        /// </summary>
        public static int ConvertHexToInt(string hex)
        {
            return int.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The first element below the given one, in the visual tree, whose Name is the one given; null when none.
        /// </summary>
        public static object GetDescendantByName(DependencyObject element, string name)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);
                if ((child as FrameworkElement)?.Name == name)
                    return child;
                object found = GetDescendantByName(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
