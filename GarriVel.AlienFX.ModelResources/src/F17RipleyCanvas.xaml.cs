/*
 * A WPF user control whose content comes entirely from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarriVel.AlienFX.ModelResources
{
    /// <summary>
    /// Interaction logic for F17RipleyCanvas.xaml
    /// </summary>
    public partial class F17RipleyCanvas : UserControl
    {
        public F17RipleyCanvas()
        {
            // Builds the element tree the XAML declares.
            InitializeComponent();
        }
    }
}
