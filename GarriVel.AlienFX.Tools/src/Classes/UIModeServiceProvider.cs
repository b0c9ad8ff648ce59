/*
 * Exposes the current UI mode as two flags, each comparing the Mode of a single provider, built
 * once by the static field initializer, against Full or Lite on every read.
 */
using System.Windows;

using GarriVel.CommandCenter.Tools;
using GarriVel.CommandCenter.Tools.Classes;

namespace GarriVel.AlienFX.Tools.Classes
{
    #region Class UIModeServiceProvider
    public static class UIModeServiceProvider
    {
        private static readonly UIModeProvider uiModeProvider = GarriVel.CommandCenter.Tools.Classes.ObjectFactory.NewUIModeProvider();

        public static bool IsFullMode
        {
            get { return uiModeProvider.Mode == UIMode.Full; }
        }

        public static bool IsLiteMode
        {
            get { return uiModeProvider.Mode == UIMode.Lite; }
        }
    }
    #endregion
}
