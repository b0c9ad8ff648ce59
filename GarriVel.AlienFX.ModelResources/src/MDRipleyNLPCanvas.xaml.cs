/*
 * Code-behind for a WPF user control whose content is declared entirely in its paired XAML markup.
 */
namespace GarriVel.AlienFX.ModelResources
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for MDRipleyNLPCanvas.xaml
    /// </summary>
    public partial class MDRipleyNLPCanvas : UserControl
    {
        public MDRipleyNLPCanvas()
        {
            // Loads the compiled XAML, so anything the markup names is usable only afterward.
            InitializeComponent();
        }
    }
}
