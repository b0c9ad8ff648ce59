using System;
using System.Windows;
using GarriVel.CC_PlugIn;
using GarriVel.TouchPad.App;

// The host's part: create the plug-in, build its control with it, show it in a window, and ask it to close on
// leaving.
static class Program
{
    [STAThread]
    static void Main()
    {
        var application = new Application();
        var plugIn = new TouchpadPlugIn();
        var control = (CommandCenter_UserControl)Activator.CreateInstance(plugIn.UserControlType, (ICommandCenterPlugIn)plugIn);
        var window = new Window { Title = plugIn.PlugInName, Content = control };
        window.Closing += (sender, e) => e.Cancel = !control.Close(false);
        application.Run(window);
    }
}
