/*
 * Keeps one tray icon shared by the whole process and exposes it through static methods. The
 * static constructor creates the icon once and sets its balloon text, initial off-state image,
 * balloon title and tooltip. Double-clicks on the icon are passed on through the static
 * DoubleClick event.
 */
using System;
using GarriVel.CommandCenter.Tools.Classes;
using GarriVel.Tools;

namespace GarriVel.AlienFX.Tools
{
    public class AlienFXTrayIcon
    {
        public static readonly TrayIcon Icon;
        public static event EventHandler DoubleClick;
        static AlienFXTrayIcon()
        {
            Icon = new TrayIcon();
            Icon.DoubleClick += Icon_DoubleClick;
            Icon.BallonClickedText = Properties.Resources.ControllerCommunicationErrorInfo;
            Icon.ChangeIcon(ImagesLoader.AlienOFFIcon);
            Icon.BalloonTipTitle = ApplicationSettings.ProductName;
            Icon.ChangeToolTip(ApplicationSettings.ProductName);
        }

        public static void ChangeIcon(System.Drawing.Icon icon)
        {
            Icon.ChangeIcon(icon);
        }

        public static void ChangeToolTip(string message)
        {
            Icon.ChangeToolTip(message);
        }

        public static void Show()
        {
            Icon.Show();
        }

        public static void Release()
        {
            Icon.Release();
        }

        /// <summary>
        /// Re-raises the click with the original sender; the null check skips it when nothing is
        /// subscribed.
        /// </summary>
        static void Icon_DoubleClick(object sender, EventArgs e)
        {
            if (DoubleClick != null)
            {
                DoubleClick(sender, e);
            }
        }
    }
}
