/*
 * Forwards balloon and context-menu requests unchanged to the assigned TrayIcon, so Icon must be
 * set before either method is called or the call throws.
 */
using System.Windows.Forms;

using GarriVel.Tools;

namespace GarriVel.AlienFX.Tools.Classes
{
    #region Class FullTrayIconOperations
    public class FullTrayIconOperations : TrayIconOperations
    {
        public TrayIcon Icon { get; set; }

        public void ShowBalloon(string msg, ToolTipIcon iconType)
        {
            Icon.ShowBalloon(msg, iconType);
        }

        public void ChangeContextMenu(ContextMenu menu)
        {
            Icon.ChangeContextMenu(menu);
        }
    }
    #endregion
}
