/*
 * A WPF user control with no logic of its own; its visuals live in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarriVel.AlienFX.ModelResources
{
    /// <summary>
    /// Interaction logic for F17RipleyNLPCanvas.xaml
    /// </summary>
    public partial class F17RipleyNLPCanvas : UserControl
    {
        public F17RipleyNLPCanvas()
        {
            // Loads the paired markup into this instance.
            InitializeComponent();
        }
    }
}
