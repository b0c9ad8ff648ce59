using System.ComponentModel;
using System.Windows;

namespace GarriVel.AlienFX.Tools
{
    public static class GeneralSettings
    {
        /// <summary>
        /// Evaluated once, on first use, so that the class loads where WPF is absent. It is true only when running inside a visual
        /// designer.
        /// </summary>
        private static readonly System.Lazy<bool> isInDesignMode = new System.Lazy<bool>(() => DesignerProperties.GetIsInDesignMode(
new DependencyObject()));
		
        public static string ProductName
        {
			get { return Properties.Resources.AlienFX; }
        }

        public static bool IsInDesignMode
        {
            get { return isInDesignMode.Value; }
        }
    }
}
