/*
 * Code-behind for a WPF user control whose layout lives wholly in its XAML markup.
 */
namespace GarriVel.AlienFX.ModelResources
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for XPS630Canvas.xaml
    /// </summary>
    public partial class XPS630Canvas : UserControl
    {
        public XPS630Canvas()
        {
            // Loads the compiled XAML, so anything the markup names is usable only afterward.
            InitializeComponent();
        }
    }
}
