/*
 * A labelled slider control: it shows a title, a description and captions for the low and high
 * ends around an inner slider, exposes that slider's range and step settings as whole-number
 * properties, and re-raises the slider's value changes as its own ValueChanged event with the
 * control as sender.
 */
using System.Windows;
using System.Windows.Controls;

namespace GarriVel.TouchPad.App.Controls {
	public partial class SlideBox : UserControl {
		/// <summary>
		/// Starting with an empty delegate lets valueSLD_ValueChanged raise the event with no null
		/// check, even when no one has subscribed.
		/// </summary>
		public event RoutedEventHandler ValueChanged = delegate { };
		/// <summary>
		/// Stored as a dependency property, so Value can take part in WPF binding and styling.
		/// </summary>
		private static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(SlideBox));

		public SlideBox() {
			InitializeComponent();
		}

		public string Title {
			get { return (string)titleLBL.Content; }
			set { titleLBL.Content = value; }
		}

		public string Description {
			get { return (string)descriptionLBL.Content; }
			set { descriptionLBL.Content = value; }
		}

		public string LowValueDescription {
			get { return (string)lowValueDescriptionLBL.Content; }
			set { lowValueDescriptionLBL.Content = value; }
		}

		public string HighValueDescription {
			get { return (string)highValueDescriptionLBL.Content; }
			set { highValueDescriptionLBL.Content = value; }
		}

		public double Value {
			get { return (double)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		/// <summary>
		/// The slider works in doubles, so the cast drops any fraction, for example a minimum of
		/// 2.7 reads back as 2.
		/// </summary>
		public int Minimum {
			get { return (int)valueSLD.Minimum; }
			set { valueSLD.Minimum = value; }
		}

		public int Maximum {
			get { return (int)valueSLD.Maximum; }
			set { valueSLD.Maximum = value; }
		}

		public int SmallChange {
			get { return (int)valueSLD.SmallChange; }
			set { valueSLD.SmallChange = value; }
		}

		public int LargeChange {
			get { return (int)valueSLD.LargeChange; }
			set { valueSLD.LargeChange = value; }
		}

		public int TickFrequency {
			get { return (int)valueSLD.TickFrequency; }
			set { valueSLD.TickFrequency = value; }
		}

		public bool IsSnapToTickEnabled {
			get { return valueSLD.IsSnapToTickEnabled; }
			set { valueSLD.IsSnapToTickEnabled = value; }
		}

		/// <summary>
		/// The original routed event arguments pass through unchanged, but listeners see this
		/// control as the sender rather than the inner slider.
		/// </summary>
		private void valueSLD_ValueChanged(object sender, RoutedEventArgs e) {
			ValueChanged(this, e);
		}
	}
}
