/*
 * A user control that exposes its name label and LED shape; ModelCanvas reports clicks on it as
 * clicks on that Path.
 */
using System.Windows.Controls;

namespace GarriVel.AlienFX.ModelResources.Domain.Controls
{
    public partial class LEDGadgetControl : UserControl
    {
        public Label Label
        {
            get { return nameLBL; }
        }

        public System.Windows.Shapes.Path Path
        {
            get { return ledPath; }
        }

        public LEDGadgetControl()
        {
            InitializeComponent();
        }
    }
}
