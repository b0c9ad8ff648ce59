/*
 * A WPF user control defined wholly by its XAML markup, with no added behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarriVel.AlienFX.ModelResources
{
    /// <summary>
    /// Interaction logic for MDSkullcapCanvas.xaml
    /// </summary>
    public partial class MDSkullcapCanvas : UserControl
    {
        public MDSkullcapCanvas()
        {
            // Runs the generated loader for that markup.
            InitializeComponent();
        }
    }
}
