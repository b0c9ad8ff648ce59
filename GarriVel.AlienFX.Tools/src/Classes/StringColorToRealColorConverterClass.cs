/*
 * Looks up a color for a device model, by name or by eight-digit hex code, in that model's color
 * list and turns the matched entry's stored code into a WPF Color, or returns one fixed fallback
 * color on failure.
 */
#region

using System.Collections.Generic;
using GarriVel.Tools;
using System.Text.RegularExpressions;
using System.Windows.Media;
using GarriVel.AlienFX.ModelResources.Domain;

#endregion

namespace GarriVel.AlienFX.Tools.Classes
{
    public class StringColorToRealColorConverterClass : StringColorToRealColorConverter
    {
        #region Methods

        public Color Convert(string color, DeviceModels model)
        {
            // Fallback returned both when no list loads for the model and when no entry matches.
            Color error = new Color
                              {
                                  A = 255,
                                  R = 0x00,
                                  G = 0x00,
                                  B = 0xf0
                              };

            var colorListReader = new ColorListReader();
            List<ColorData> colorList = colorListReader.ReadColorList(model.ToString());
            if (colorList == null) return error;

            // Input of exactly eight hex digits, e.g. "FF00FF00", is matched against ColorToShow;
            // anything else, e.g. "Red", against Name; both ignore case.
            ColorData colorData = (Regex.IsMatch(color, @"^[0-9A-F]{8}$", RegexOptions.IgnoreCase))
                ? colorList.Find(x => string.Compare(x.ColorToShow, color, System.StringComparison.InvariantCultureIgnoreCase) == 0)
                : colorList.Find(x => string.Compare(x.Name, color, System.StringComparison.InvariantCultureIgnoreCase) == 0);

            if (colorData == null) return error;

            byte colorA;
            byte colorR;
            byte colorG;
            byte colorB;

            // Components always come from the entry's ColorToShow, even when it was matched by
            // name.
            Utils.GetColorComponents(colorData.ColorToShow, out colorA, out colorR, out colorG, out colorB);
            return new Color {A = colorA, R = colorR, G = colorG, B = colorB};
        }

        #endregion
    }
}
