/*
 * A WPF user control whose visual content is declared entirely in its XAML file.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarriVel.AlienFX.ModelResources
{
    /// <summary>
    /// Interaction logic for F17SkullcapCanvas.xaml
    /// </summary>
    public partial class F17SkullcapCanvas : UserControl
    {
        public F17SkullcapCanvas()
        {
            // Creates the elements the XAML declares.
            InitializeComponent();
        }
    }
}
