/*
 * Shows a Windows Forms message box while callers use only the suite's own icon, button and result
 * enums. The shorter Show overloads fall through to the full one, which fills in an Error icon and
 * an OK button when none are given.
 */
using System.Windows.Forms;

namespace GarriVel.Tools
{
    public enum MsgBoxIcon
    {
        None,
        Information,
        Question,
        Warning,
        Error
    }

    public enum MsgBoxButtons
    {
        OK,
        YesNo
    }

    public enum MsgBoxResult
    {
        None,
        OK,
        Yes,
        No
    }

    /// <summary>
    /// The suite's message box: a title, a text, an icon and the buttons to answer with.
    /// </summary>
    public static class MsgBox
    {
        public static MsgBoxResult Show(string title, string text)
        {
            return Show(title, text, MsgBoxIcon.Error);
        }

        public static MsgBoxResult Show(string title, string text, MsgBoxIcon icon)
        {
            return Show(title, text, icon, MsgBoxButtons.OK);
        }

        public static MsgBoxResult Show(string title, string text, MsgBoxIcon icon, MsgBoxButtons buttons)
        {
            // Each suite icon maps to the MessageBoxIcon of the same name. None, or any value
            // outside the enum, gives no icon.
            MessageBoxIcon boxIcon = icon == MsgBoxIcon.Information ? MessageBoxIcon.Information
                : icon == MsgBoxIcon.Question ? MessageBoxIcon.Question
                : icon == MsgBoxIcon.Warning ? MessageBoxIcon.Warning
                : icon == MsgBoxIcon.Error ? MessageBoxIcon.Error : MessageBoxIcon.None;
            // MessageBox.Show takes the text before the caption, the reverse of this method's
            // parameter order. Any value other than YesNo gives a single OK button.
            DialogResult result = MessageBox.Show(text, title,
                buttons == MsgBoxButtons.YesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.OK, boxIcon);
            // Any result other than Yes, No or OK becomes None.
            return result == DialogResult.Yes ? MsgBoxResult.Yes
                : result == DialogResult.No ? MsgBoxResult.No
                : result == DialogResult.OK ? MsgBoxResult.OK : MsgBoxResult.None;
        }
    }
}
