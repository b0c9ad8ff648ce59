/*
 * Starts the lighting controller. Logging is initialised and enabled first, then visual styles,
 * and then the main form's message loop runs until the form closes.
 */
namespace GarriVel.GalraLix.Controller
{
    using System;
    using System.Windows.Forms;
    using GarriVel.AlienFX.Tools;

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            LogManager.Initialize("AlienFXController");
            LogManager.EnableLog();
            Application.EnableVisualStyles();
            Application.Run(new ControllerMainForm());
        }
    }
}
