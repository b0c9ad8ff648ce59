using System.Windows.Controls;

namespace GarriVel.AlienFX.ModelResources
{
	/// <summary>
	/// Interaction logic for M17xCanvas.xaml
	/// </summary>
	public partial class M17xCanvas : UserControl
	{
		/// <summary>
		/// Zones 5 and 6 each split into two led paths sharing one mask.
		/// </summary>
		public M17xCanvas()
		{
			InitializeComponent();
		}
	}
}
