using System.Windows.Controls;

namespace GarriVel.AlienFX.ModelResources
{
	/// <summary>
	/// Interaction logic for UnsupportedCanvas.xaml
	/// </summary>
	public partial class UnsupportedCanvas : UserControl
	{
		/// <summary>
		/// The XAML declares only a background image, with no lighting zones.
		/// </summary>
		public UnsupportedCanvas()
		{
			InitializeComponent();
		}
	}
}
