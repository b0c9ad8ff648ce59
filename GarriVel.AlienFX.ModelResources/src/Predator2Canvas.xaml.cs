/*
 * Code-behind for a WPF user control whose content is declared entirely in its paired XAML markup.
 */
namespace GarriVel.AlienFX.ModelResources
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for Predator2Canvas.xaml
    /// </summary>
    public partial class Predator2Canvas : UserControl
    {
        public Predator2Canvas()
        {
            // Builds the XAML element tree; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
