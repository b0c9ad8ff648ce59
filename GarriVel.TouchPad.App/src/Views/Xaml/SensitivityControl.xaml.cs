/*
 * Implements the sensitivity view as a WPF user control that holds the contact area and finger
 * pressure values and forwards user actions to its presenter. The two integer properties raise
 * PropertyChanged only when their value actually changes. Slider events and refresh delegate to
 * the Presenter, which must be assigned from outside after construction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using GarriVel.TouchPad.Domain;
using GarriVel.TouchPad.App.Presenters;

namespace GarriVel.TouchPad.App.Views.Xaml
{
	/// <summary>
    /// This is the implementation for the view that controls the contact area and the finger pressure. 
	/// </summary> 
	public partial class SensitivityControl : System.Windows.Controls.UserControl, SensitivityView
	{	
		public SensitivityControl ()
		{
			InitializeComponent();
			
			// Must follow InitializeComponent, because translate writes to controls that call
			// creates.
			translate ();
		}	
		
        /// <summary>
        /// The empty default handler lets the setters raise the event without a null check, even
        /// when nobody has subscribed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (d, e) => { };
       
        private int contactArea;
        public int ContactArea
        {
            get { return contactArea; }
            set
            {
                // Setting the same value again, for example 5 when it is already 5, raises no
                // notification.
                if (value == contactArea)
                    return;
                contactArea = value;
                PropertyChanged(this, new PropertyChangedEventArgs("ContactArea"));
            }
        }

        private int fingerPressure;
        public int FingerPressure
        {
            get { return fingerPressure; }
            set
            {
                if (value == fingerPressure)
                    return;
                fingerPressure = value;
                PropertyChanged(this, new PropertyChangedEventArgs("FingerPressure"));
            }
        }
        
        /// <summary>
        /// Unlike the slider handlers, this does not check Presenter for null, so a presenter must
        /// be set before it is called.
        /// </summary>
        public void refresh()
        {   Presenter.refresh();
        }

        #region SensitivityView Members

        public SensitivityPresenter Presenter { get; set; }

        #endregion

        #region View Members

        public ViewType Type
        {
            get { return ViewType.Sensitivity; }
        }

        #endregion

        /// <summary>
        /// Event handler wired from the XAML; it passes nothing to the presenter and does nothing
        /// until a presenter is attached.
        /// </summary>
        private void setContactArea(object sender, RoutedEventArgs e)
        {
            if (Presenter == null) return;
            Presenter.setContactArea();
        }

        private void setFingerPressure(object sender, RoutedEventArgs e)
        {
            if (Presenter == null) return;
            Presenter.setFingerPressure();
        }
    }
}
