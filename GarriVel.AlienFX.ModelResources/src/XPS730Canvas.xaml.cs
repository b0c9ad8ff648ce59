/*
 * Code-behind for a WPF user control whose layout lives wholly in its XAML markup.
 */
namespace GarriVel.AlienFX.ModelResources
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for XPS730Canvas.xaml
    /// </summary>
    public partial class XPS730Canvas : UserControl
    {
        public XPS730Canvas()
        {
            // Builds the XAML element tree; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
