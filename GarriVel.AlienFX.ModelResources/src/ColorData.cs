/*
 * Serializable holder of three public strings describing one named color.
 */
using System;

namespace GarriVel.AlienFX.ModelResources
{
    [Serializable]
    public class ColorData
    {
        public string Name;
        public string ColorToShow;
        public string RealColor;

    }
}
