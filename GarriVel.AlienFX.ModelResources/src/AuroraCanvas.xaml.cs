/*
 * Code-behind that only loads the XAML layout; ModelCanvas shows it for Aurora.
 */
using System.Windows.Controls;

namespace GarriVel.AlienFX.ModelResources
{
    public partial class AuroraCanvas : UserControl
    {
        public AuroraCanvas()
        {
            this.InitializeComponent();
        }
    }
}
