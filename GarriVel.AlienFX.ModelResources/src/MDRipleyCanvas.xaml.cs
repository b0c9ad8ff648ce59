/*
 * Code-behind for a WPF user control whose content is declared entirely in its paired XAML markup.
 */
namespace GarriVel.AlienFX.ModelResources
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for MDRipleyCanvas.xaml
    /// </summary>
    public partial class MDRipleyCanvas : UserControl
    {
        public MDRipleyCanvas()
        {
            // Builds the XAML element tree; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
