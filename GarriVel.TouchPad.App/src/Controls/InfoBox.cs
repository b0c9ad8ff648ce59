using System.Windows.Controls;

namespace GarriVel.TouchPad.App.Controls
{
    /// <summary>
    /// A "more info" label whose tooltip is the help text.
    /// </summary>
    public class InfoBox : Label
    {
        public string Text
        {
            get { return ToolTip as string; }
            set { ToolTip = value; }
        }

        public string Label
        {
            get { return Content as string; }
            set { Content = value; }
        }
    }

    /// <summary>
    /// The picture of the palm contact that the contact area setting ignores.
    /// </summary>
    public class AccidentalContactBox : Image
    {
    }
}
