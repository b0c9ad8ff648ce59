/*
 * Drops balloon requests and clears the tray icon's context menu whatever menu is passed; Icon
 * must be set before ChangeContextMenu is called.
 */
using System.Windows.Forms;

using GarriVel.Tools;

namespace GarriVel.AlienFX.Tools.Classes
{
    #region Class LiteTrayIconOperations
    public class LiteTrayIconOperations : TrayIconOperations
    {
        public TrayIcon Icon { get; set; }

        public void ShowBalloon(string msg, ToolTipIcon iconType)
        {
        }

        public void ChangeContextMenu(ContextMenu menu)
        {
            Icon.ChangeContextMenu(null);
        }
    }
    #endregion
}
