using System.Windows.Controls;

namespace GarriVel.AlienFX.ModelResources
{
	/// <summary>
	/// Interaction logic for MercilessCanvas.xaml
	/// </summary>
	public partial class MercilessCanvas : UserControl
	{
		/// <summary>
		/// The XAML declares one zone: led01 with its callout, mask, hotspot.
		/// </summary>
		public MercilessCanvas()
		{
			InitializeComponent();
		}
	}
}
