/*
 * WPF user control that exposes a double Value as a registered dependency property, so the value
 * can take part in WPF binding.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarriVel.TouchPad.App.Controls
{
	public partial class FingerPressureBox : UserControl
	{
		private static readonly DependencyProperty ValueProperty = DependencyProperty.Register ("Value", typeof(double), typeof(FingerPressureBox));
		public FingerPressureBox ()
		{
			InitializeComponent();
		}
		public double Value {
			// Reads the stored object and unboxes it to double.
			get { return (double) GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}
	}
}
