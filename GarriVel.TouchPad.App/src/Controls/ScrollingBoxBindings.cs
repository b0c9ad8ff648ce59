/*
 * Adds two bindable switches to ScrollingBox that show or collapse its scroll bands, and reports
 * them plus the derived BothScrollsEnabled through INotifyPropertyChanged. Each change callback
 * either reapplies the stored size through the size property setter, rebuilding the grid length in
 * pixels, or sets the grid column or row to zero. The loaded handler runs the same two steps once,
 * because the callbacks do not fire for the default value.
 */
using System;
using System.Windows;
using System.ComponentModel;

namespace GarriVel.TouchPad.App.Controls
{
    public partial class ScrollingBox : INotifyPropertyChanged
    {
        /// <summary>
        /// The default is true, and the callback fires only when the value actually changes.
        /// </summary>
        public static readonly DependencyProperty IsVerticalScrollEnabledProperty =
            DependencyProperty.Register("IsVerticalScrollEnabled", typeof(Boolean),
                typeof(ScrollingBox), new PropertyMetadata(true, IsVerticalScrollEnabledPropertyValueChanged));

        
        public static readonly DependencyProperty IsHorizontalScrollEnabledProperty =
            DependencyProperty.Register("IsHorizontalScrollEnabled", typeof(Boolean),
                typeof(ScrollingBox), new PropertyMetadata(true, IsHorizontalScrollEnabledPropertyValueChanged));

        #region INotifyPropertyChanged Members
        /// <summary>
        /// The empty delegate lets OnPropertyChanged raise the event without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        private void OnPropertyChanged(String property)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
        #endregion

        #region Bindable Properties
        public Boolean IsVerticalScrollEnabled
        {
            get { return (Boolean)GetValue(IsVerticalScrollEnabledProperty); }
            set { SetValue(IsVerticalScrollEnabledProperty, value); }
        }

        private static void IsVerticalScrollEnabledPropertyValueChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var instance = (ScrollingBox)d;
            setGridColumnsSize(instance);
            instance.OnPropertyChanged("IsVerticalScrollEnabled");
            // BothScrollsEnabled is computed, not stored, so it has to be announced whenever
            // either input changes.
            instance.OnPropertyChanged("BothScrollsEnabled");
        }

        public Boolean IsHorizontalScrollEnabled
        {
            get { return (Boolean)GetValue(IsHorizontalScrollEnabledProperty); }
            set { SetValue(IsHorizontalScrollEnabledProperty, value); }
        }

        private static void IsHorizontalScrollEnabledPropertyValueChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var instance = (ScrollingBox)d;
            setGridRowsHeight(instance);
            instance.OnPropertyChanged("IsHorizontalScrollEnabled");
            instance.OnPropertyChanged("BothScrollsEnabled");
        }

        public Boolean BothScrollsEnabled
        {
            get { return IsHorizontalScrollEnabled && IsVerticalScrollEnabled; }
        }


        #endregion
        #region Private Methods
        private void loaded(object sender, RoutedEventArgs e)
        {
            setGridColumnsSize((ScrollingBox)sender);
            setGridRowsHeight((ScrollingBox)sender);
        }

        private static void setGridColumnsSize(ScrollingBox instance)
        {
            if (instance.IsVerticalScrollEnabled)
            {
                // Re-assigning the stored value runs the VerticalSize setter, which rebuilds the
                // column width from the current minimum and factorX.
                instance.VerticalSize = instance.verticalSize;
                return;
            }

            // When disabled, the column collapses while verticalSize keeps its value for later
            // re-enabling.
            instance.scrollsBOX.ColumnDefinitions[1].Width = new GridLength(0);
        }

        private static void setGridRowsHeight(ScrollingBox instance)
        {
            if (instance.IsHorizontalScrollEnabled)
            {
                // This is the row counterpart, sizing from horizontalSize and factorY.
                instance.HorizontalSize = instance.horizontalSize;
                return;
            }

            instance.scrollsBOX.RowDefinitions[1].Height = new GridLength(0);
        }

        #endregion
    }
}
