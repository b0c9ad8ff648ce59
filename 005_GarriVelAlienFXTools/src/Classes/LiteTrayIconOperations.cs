using System.Windows.Forms;

using GarriVel.Tools;

namespace GarriVel.AlienFX.Tools.Classes
{
    #region Class LiteTrayIconOperations
    /// <summary>
    /// Reduced tray behaviour: balloons are dropped, and the context menu is always cleared
    /// whatever menu is passed in.
    /// </summary>
    public class LiteTrayIconOperations : TrayIconOperations
    {
        public void ShowBalloon(string msg, IconType iconType)
        {
        }

        public void ChangeContextMenu(ContextMenu menu)
        {
            TrayIcon.ChangeContextMenu(null);
        }
    }
    #endregion
}
