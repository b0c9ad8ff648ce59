/*
 * Code-behind that only loads the XAML layout; ModelCanvas shows this control for the AuroraALX
 * model.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarriVel.AlienFX.ModelResources
{
    public  partial class AuroraALXCanvas : UserControl
    {
        public AuroraALXCanvas()
        {
            this.InitializeComponent();
        }       
    }
}
