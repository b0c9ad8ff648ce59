using System.Windows.Controls;

namespace GarriVel.AlienFX.ModelResources
{
	/// <summary>
	/// Interaction logic for M11xCanvas.xaml
	/// </summary>
	public partial class M11xCanvas : UserControl
	{
		/// <summary>
		/// Zone numbers skip: only 01, 05, 07, 09 and 10 are declared.
		/// </summary>
		public M11xCanvas()
		{
			InitializeComponent();
		}
	}
}
