using System.Windows.Controls;

namespace GarriVel.AlienFX.ModelResources
{
	/// <summary>
	/// Interaction logic for Area51Canvas.xaml
	/// </summary>
	public partial class Area51Canvas : UserControl
	{
		/// <summary>
		/// Zone 2 splits into two led and mask paths sharing one callout.
		/// </summary>
		public Area51Canvas()
		{
			InitializeComponent();
		}
	}
}
