// Stand-in for the plug-in contract of the suite's plug-in host (CommandCenter_PlugIn): what a plug-in gives the
// host (its name, icons, version, update link and control type) and the control that the host shows and closes.
using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace GarriVel.CC_PlugIn
{
    public interface IPlugInParameter
    {
    }

    public interface ICommandCenterPlugIn
    {
        string PlugInName { get; }
        ImageSource IconEnabled { get; }
        ImageSource IconDisabled { get; }
        Type UserControlType { get; }
        string Version { get; }
        string UpdateLink { get; }
    }

    public abstract class CommandCenterPlugIn : ICommandCenterPlugIn
    {
        protected string plugInName;
        protected Type ucPlugInType;

        protected CommandCenterPlugIn()
        {
        }

        protected CommandCenterPlugIn(IPlugInParameter[] parameters)
        {
        }

        public string PlugInName { get { return plugInName; } }
        public ImageSource IconEnabled { get; set; }
        public ImageSource IconDisabled { get; set; }
        public Type UserControlType { get { return ucPlugInType; } }
        public abstract string Version { get; }
        public abstract string UpdateLink { get; }
    }

    /// <summary>
    /// The host shows it and asks it to close when the user leaves; false keeps it open.
    /// </summary>
    public class CommandCenter_UserControl : UserControl
    {
        public CommandCenter_UserControl()
        {
        }

        public CommandCenter_UserControl(ICommandCenterPlugIn plugIn)
        {
        }

        public virtual bool Close(bool force)
        {
            return true;
        }
    }
}
