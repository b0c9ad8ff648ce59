/*
 * Wraps a single process-wide tray icon behind static members. The static constructor creates the
 * icon with the "off" image, the product name as tooltip and balloon title, and the balloon text
 * about communication errors. It also forwards the icon's double-click to the static DoubleClick
 * event. The remaining methods pass straight through to the icon.
 */
using System;
using System.Drawing;

using GarriVel.CommandCenter.Tools.Classes;
using GarriVel.Tools;

namespace GarriVel.AlienFX.Tools
{
    public class AlienFXTrayIcon
    {
        #region fields
        public static readonly TrayIcon Icon;
        #endregion

        #region Constructor
        /// <summary>
        /// Runs before the first use of any static member, so Icon exists before Show or ChangeIcon
        /// is called.
        /// </summary>
        static AlienFXTrayIcon()
        {
            Icon = new TrayIcon();
            Icon.DoubleClick += Icon_DoubleClick;
            Icon.BallonClickedText = Properties.Resources.ControllerCommunicationErrorInfo;
            Icon.ChangeIcon(ImagesLoader.AlienOFFIcon);
            Icon.BalloonTipTitle = ApplicationSettings.ProductName;
            Icon.ChangeToolTip(ApplicationSettings.ProductName);
        }
        #endregion

        #region Methods
        public static void ChangeIcon(Icon icon)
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
        #endregion

        #region Events
        public static event EventHandler DoubleClick;
        private static void Icon_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicks are ignored when nothing has subscribed.
            if (DoubleClick != null)
            {
                DoubleClick(sender, e);
            }
        }
        #endregion
    }
}
