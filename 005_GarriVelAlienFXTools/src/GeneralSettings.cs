using System.ComponentModel;
using System.Windows;

namespace GarriVel.AlienFX.Tools
{
    public static class GeneralSettings
    {
        /// <summary>
        /// Evaluated once when the class loads. It is true only when running inside a visual
        /// designer.
        /// </summary>
        private static readonly bool isInDesignMode = DesignerProperties.GetIsInDesignMode(
new DependencyObject());
		
        public static string ProductName
        {
			get { return Properties.Resources.AlienFX; }
        }

        public static bool IsInDesignMode
        {
            get { return isInDesignMode; }
        }
    }
}
