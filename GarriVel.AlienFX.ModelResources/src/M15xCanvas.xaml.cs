using System.Windows.Controls;

namespace GarriVel.AlienFX.ModelResources
{
	/// <summary>
	/// Interaction logic for M15xCanvas.xaml
	/// </summary>
	public partial class M15xCanvas : UserControl
	{
		/// <summary>
		/// Ten zones, each with one led, callout, mask and hotspot.
		/// </summary>
		public M15xCanvas()
		{
			InitializeComponent();
		}
	}
}
