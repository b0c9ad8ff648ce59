/*
 * Copies a lighting action to the clipboard as text and rebuilds one from clipboard text,
 * returning false or null instead of throwing when the clipboard or the text cannot be used.
 */
using GarriVel.Tools;
using System;
using System.Windows;
using System.Windows.Media;

namespace GarriVel.AlienFX.Tools.Classes
{
    public class ClipboardHelperClass : ClipboardHelper
    {
        public bool CopyAction(Action action)
        {
            try
            {
                Clipboard.SetText(action.ToString());
            }
            catch
            {
                return false;
            }
            return true;
        }

        public Action GetAction(int tempo, double shortActionDuration)
        {
            Action action = null;
            try
            {
                // Expects exactly four ';'-separated fields: action type name, first color, second
                // color and duration name. Any other count, or any parse failure, yields null. The
                // new action gets ID -1 and the caller's tempo and short-action duration.
                var parts = Clipboard.GetText().Split(new[] { ';' });
                if (parts.Length != 4) return null;
                var actionType = (ActionEnum)Enum.Parse(typeof(ActionEnum), parts[0]);
                byte alpha, r, g, b;
                Utils.GetColorComponents(parts[1], out alpha, out r, out g, out b);
                var color1 = Color.FromArgb(alpha, r, g, b);
                Utils.GetColorComponents(parts[2], out alpha, out r, out g, out b);
                var color2 = Color.FromArgb(alpha, r, g, b);
                var duration = (DurationEnum)Enum.Parse(typeof(DurationEnum), parts[3]);
                action = new Action(-1, actionType, color1, color2, tempo, shortActionDuration, duration);
            }
            catch
            {
            }
            return action;
        }
    }
}
