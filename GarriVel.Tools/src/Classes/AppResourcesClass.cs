using System;
using System.Windows;

namespace GarriVel.Tools.Classes
{
    public class AppResourcesClass : AppResources
    {
        /// <summary>
        /// Whether a WPF resource exists at the pack URI.
        /// </summary>
        public bool ExistsResourceStream(string uri)
        {
            try
            {
                return Application.GetResourceStream(new Uri(uri, UriKind.Absolute)) != null;
            }
            catch (System.IO.IOException)
            {
                return false;
            }
        }
    }
}
