/*
 * Provides the settings view for virtual scrolling, where most properties read and write their
 * values straight on the named controls, and only chiral motion is held in a field. User events on
 * those controls are forwarded to the assigned Presenter, which does the actual work.
 * IsScrollingEnabled and IsScrollingEnabledAndChiralMotionDisabled are computed on every read, so
 * each change to one of their inputs also raises PropertyChanged for them to keep bindings
 * current. translate fills every caption from localized resources and runs once, from the
 * constructor.
 */
using GarriVel.CommandCenter.Tools;
using GarriVel.TouchPad.App.Controls;
using GarriVel.TouchPad.App.Presenters;
using GarriVel.TouchPad.App.Views;
using GarriVel.TouchPad.Domain;
using GarriVel.TouchPad.App.Properties;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GarriVel.TouchPad.App.Views
{
    /// <summary>
    /// Interaction logic for VirtualScrollingControl.xaml
    /// </summary>
    public partial class VirtualScrollingControl : UserControl, VirtualScrollingView, Translatable, INotifyPropertyChanged
    {
        public VirtualScrollingControl()
        {
            // InitializeComponent must come first, because translate writes to the named elements
            // that it creates.
            InitializeComponent();
            translate();
        }

        //Properties
        //---------------------------------
        #region Properties

        public bool IsEnabledVerticalScrolling
        {
            // Besides its own name, this also notifies the two computed properties, since they
            // have no storage or change events of their own and depend on this checkbox.
            set { this.isEnabledVerticalScrollingCHK.IsChecked = value; OnPropertyChanged("IsEnabledVerticalScrolling"); OnPropertyChanged("IsScrollingEnabled"); OnPropertyChanged("IsScrollingEnabledAndChiralMotionDisabled"); }
            // Reading requires the checkbox to hold true or false, because .Value on a null
            // IsChecked throws.
            get { return this.isEnabledVerticalScrollingCHK.IsChecked.Value; }
        }

        public bool IsEnabledHorizontalScrolling
        {
            set { this.isEnabledHorizontalScrollingCHK.IsChecked = value; OnPropertyChanged("IsEnabledHorizontalScrolling"); OnPropertyChanged("IsScrollingEnabled"); OnPropertyChanged("IsScrollingEnabledAndChiralMotionDisabled"); }
            get { return this.isEnabledHorizontalScrollingCHK.IsChecked.Value; }
        }

        public Boolean IsScrollingEnabled
        {
            // True when either direction is on, for example vertical on and horizontal off gives
            // true, and only both off gives false.
            get { return (IsEnabledVerticalScrolling || IsEnabledHorizontalScrolling); }
        }

        public bool IsScrollingEnabledAndChiralMotionDisabled {
            // Example: vertical on and chiral motion on gives true && !true, which is false. With
            // chiral motion off it gives true.
            get { return IsScrollingEnabled && !IsEnabledChiralMotion; }
        }

        public bool IsEnabledCoasting
        {
            // No notification is raised here or for edge motion, because no computed property
            // reads coasting or edge motion.
            set { this.isEnabledCoastingCHK.IsChecked = value; }
            get { return this.isEnabledCoastingCHK.IsChecked.Value; }
        }

        public bool IsEnabledEdgeMotion
        {
            set { this.isEnabledEdgeMotionCHK.IsChecked = value; }
            get { return this.isEnabledEdgeMotionCHK.IsChecked.Value; }
        }

        /// <summary>
        /// This is the only setting kept in a field rather than on a control, so nothing on screen
        /// changes when it is set.
        /// </summary>
        private bool isEnabledChiralMotion;
        public bool IsEnabledChiralMotion
        {
            // Only the combined property is notified, so bindings to IsEnabledChiralMotion itself
            // are not told of the change.
            set { isEnabledChiralMotion = value; OnPropertyChanged("IsScrollingEnabledAndChiralMotionDisabled"); }
            get { return isEnabledChiralMotion; }
        }

        public int ScrollingSpeed
        {
            set { this.scrollingSpeedBOX.Value = value; }
            get { return (int)this.scrollingSpeedBOX.Value; }
        }

        public int VerticalScrollSize
        {
            set { this.scrollingRegionsBOX.VerticalSize = value; }
            get { return this.scrollingRegionsBOX.VerticalSize; }
        }

        public int HorizontalScrollSize
        {
            set { this.scrollingRegionsBOX.HorizontalSize = value; }
            get { return this.scrollingRegionsBOX.HorizontalSize; }
        }

        public bool ScrollItemUnderPointer
        {
            set { this.scrollItemUnderPointerRBT.IsChecked = value; }
            // The cast reads the radio button's nullable IsChecked and throws if it is null.
            get { return (bool)this.scrollItemUnderPointerRBT.IsChecked; }
        }

        public bool ScrollSelectedItem
        {
            set { this.scrollSelectedItemRBT.IsChecked = value; }
            get { return (bool)this.scrollSelectedItemRBT.IsChecked; }
        }

        public ViewType Type
        {
            // Always the same value, which identifies this view as the virtual scrolling one.
            get { return ViewType.Virtual_Scrolling; }
        }

        public VirtualScrollingPresenter Presenter { set; get; }

        #endregion

        //Methods
        //---------------------------------
        #region Methods

        public void refresh()
        {
            // Delegates entirely to the Presenter, so it needs Presenter to be set.
            Presenter.refresh();
        }

        private void toggleIsEnabledVerticalScrolling(object sender, RoutedEventArgs e)
        {
            Presenter.toggleIsEnabledVerticalScrolling();
            // A click toggles the checkbox directly and never passes through the
            // IsEnabledVerticalScrolling setter, so the setter's three notifications are repeated
            // here after the Presenter has been told.
            OnPropertyChanged("IsEnabledVerticalScrolling"); OnPropertyChanged("IsScrollingEnabled"); OnPropertyChanged("IsScrollingEnabledAndChiralMotionDisabled");
        }

        private void toggleIsEnabledHorizontalScrolling(object sender, RoutedEventArgs e)
        {
            Presenter.toggleIsEnabledHorizontalScrolling();
            OnPropertyChanged("IsEnabledHorizontalScrolling"); OnPropertyChanged("IsScrollingEnabled"); OnPropertyChanged("IsScrollingEnabledAndChiralMotionDisabled");
        }

        /// <summary>
        /// Like the edge motion handler, this only forwards the toggle, because no computed
        /// property depends on it.
        /// </summary>
        private void toggleIsEnabledCoasting(object sender, RoutedEventArgs e)
        {
            Presenter.toggleIsEnabledCoasting();
        }

        private void toggleIsEnabledEdgeMotion(object sender, RoutedEventArgs e)
        {
            Presenter.toggleIsEnabledEdgeMotion();
        }

        private void toggleScrollItemUnderPointer(object sender, RoutedEventArgs e)
        {
            // Returns without action while no Presenter is assigned. setScrollingSpeed has the
            // same guard, and the other handlers call Presenter directly.
            if (Presenter == null) return;
            Presenter.toggleScrollItemUnderPointer();
        }

        //Scrolling region
        public void SetScrollingRegion(Point start, Point end)
        {
            // The region is passed to the regions box as two corner points, origin first and end
            // second.
            this.scrollingRegionsBOX.OriginPoint = start;
            this.scrollingRegionsBOX.EndPoint = end;
        }

        public void SetCrosshairLocation(Point location)
        {
            this.scrollingRegionsBOX.CrosshairLocation = location;
        }

        public void ShowCrosshair(bool show)
        {
            // Visibility is delegated to the regions box, and the crosshair position is set
            // separately through SetCrosshairLocation.
            this.scrollingRegionsBOX.ShowCrosshair(show);
        }

        private void setScrollingSpeed(object sender, RoutedEventArgs e)
        {
            if (Presenter == null) return;
            Presenter.setScrollingSpeed();
        }

        private void setVerticalValueChanged(object sender, RoutedEventArgs e)
        {
            // Both size handlers only notify the Presenter, and the sizes themselves stay on the
            // regions box, where VerticalScrollSize and HorizontalScrollSize read them.
            Presenter.setVerticalScrollSize();
        }

        private void setHorizontalValueChanged(object sender, RoutedEventArgs e)
        {
            Presenter.setHorizontalScrollSize();
        }

        #endregion

        //Property notification
        //---------------------------------
        #region Property notification

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(String property)
        {
            // With no subscribers the event is null, so raising it without this check would throw.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        #endregion

        //Translatable
        //---------------------------------
        #region Translatable

        public void translate()
        {
            // Section titles are upper-cased, while checkbox texts and help texts keep the casing
            // they have in the resources.
            titleLBL.Content = Properties.Resources.VirtualScrollingTitleText.ToUpper();

            isEnabledVerticalScrollingCHK.Content = Properties.Resources.IsEnabledVerticalScrollingText;
            isEnabledVerticalScrollingHLP.Text = Properties.Resources.IsEnabledVerticalScrollingHelp;

            isEnabledHorizontalScrollingCHK.Content = Properties.Resources.IsEnabledHorizontalScrollingText;
            isEnabledHorizontalScrollingHLP.Text = Properties.Resources.IsEnabledHorizontalScrollingHelp;

            longDistanceTitleLBL.Content = Properties.Resources.LongDistanceTitleText.ToUpper();

            isEnabledCoastingCHK.Content = Properties.Resources.IsEnabledCoastingText;
            isEnabledCoastingHLP.Text = Properties.Resources.IsEnabledCoastingHelp;

            isEnabledEdgeMotionCHK.Content = Properties.Resources.IsEnabledEdgeMotionText;
            isEnabledEdgeMotionHLP.Text = Properties.Resources.IsEnabledEdgeMotionHelp;

            scrollingSpeedBOX.Title = Properties.Resources.ScrollingSpeedTitle.ToUpper();
            scrollingSpeedBOX.Description = Properties.Resources.ScrollingSpeedHelp;
            scrollingSpeedBOX.LowValueDescription = Properties.Resources.ScrollingSpeedMinText;
            scrollingSpeedBOX.HighValueDescription = Properties.Resources.ScrollingSpeedMaxText;

            scrollingRegionTitleLBL.Content = Properties.Resources.ScrollingRegionTitleText.ToUpper();
            scrollingRegionTitleHLP.Text = Properties.Resources.ScrollingRegionTitleHelp;

            scrollingSelectionTitleLBL.Content = Properties.Resources.ScrollingSelectionTitleText.ToUpper();
            scrollingSelectionTitleHLP.Text = Properties.Resources.ScrollingSelectionTitleHelp;
            scrollItemUnderPointerRBT.Content = Properties.Resources.ScrollItemUnderPointerText;
            scrollSelectedItemRBT.Content = Properties.Resources.ScrollSelectedItemText;

            // The chained assignment gives all six help elements the same "more info" label text.
            isEnabledVerticalScrollingHLP.Label = isEnabledHorizontalScrollingHLP.Label = isEnabledCoastingHLP.Label = isEnabledEdgeMotionHLP.Label = scrollingRegionTitleHLP.Label = scrollingSelectionTitleHLP.Label = Properties.Resources.MoreInfoText;
        }

        #endregion
    }
}
