/*
 * Registers the touchpad as a command-center plug-in: both constructors run Initialize, which sets
 * the plug-in name, loads one button icon for both enabled and disabled states and resolves the
 * control type to host.
 */
using GarriVel.CC_PlugIn;

namespace GarriVel.TouchPad.App {
    public class TouchpadPlugIn : CommandCenterPlugIn {
        public TouchpadPlugIn() {
            Initialize();
        }
		public TouchpadPlugIn(IPlugInParameter[] parameters) : base(parameters) {
			Initialize();
		}
		
		protected void Initialize() {
            plugInName = "AlienTouch"; // Changing this will mess up user's you've shipped the plugin to, don't change this!
            try {
                IconEnabled = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(@"pack://application:,,,/Touchpad;component/Media/TouchPlugInButton.png", System.UriKind.Absolute));
                IconDisabled = IconEnabled;
                ucPlugInType = System.Type.GetType("GarriVel.TouchPad.App.TouchPadPluginCtrl");
            }
            catch(System.Exception) {
                return;        
            }
		}


		public override string Version {
			get {
		        return "";
			}
		}
		public override string UpdateLink {
			get {
				return "http://www.cyberel.com";
			}
		}
    }
}
