using System.Windows.Controls;

namespace GarriVel.AlienFX.ModelResources
{
	/// <summary>
	/// Interaction logic for TanarisCanvas.xaml
	/// </summary>
	public partial class TanarisCanvas : UserControl
	{
		public TanarisCanvas()
		{
			// Named elements such as led01 stay null until InitializeComponent runs.
			InitializeComponent();
		}
	}
}
