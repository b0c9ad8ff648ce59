/*
 * Maps a range of data coordinates, set by OriginPoint and EndPoint, onto the pixel area of
 * viewportBOX, places a crosshair marker for a data point inside it, and lets the user drag to
 * resize two bands whose sizes are kept in data units. Setting either corner recomputes the scale
 * factors and then the crosshair margin. Each crosshair placement checks whether the marker centre
 * has entered the bottom or right band and switches that band's storyboards. A drag begins in
 * startResizing, continues through mouseMoved while the left button is held, and writes
 * VerticalSize or HorizontalSize, which convert back to grid pixels.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace GarriVel.TouchPad.App.Controls
{
    public partial class ScrollingBox : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// These are the corners of the data range: originPoint.X maps to the viewport's left edge
        /// and endPoint.Y to its top edge, and the factors are pixels per data unit on each axis.
        /// </summary>
        private Point originPoint, endPoint;
        private double factorX, factorY;

        /// <summary>
        /// The crosshair target is held in data units; the half sizes centre the marker's box on
        /// that point instead of putting its corner there.
        /// </summary>
        private Point crosshairLocation;
        private double halfCrossWidth, halfCrossHeight;

        private readonly Storyboard horizontalScrollONAnimation;
        private readonly Storyboard horizontalScrollOFFAnimation;
        private Boolean isHorizontalScrollON;

        private readonly Storyboard verticalScrollONAnimation;
        private readonly Storyboard verticalScrollOFFAnimation;
        private Boolean isVerticalScrollON;

        /// <summary>
        /// This is the drag state captured by startResizing: which axis is locked, where the
        /// pointer started in scrollingBOX, and both sizes at that moment, so each move is computed
        /// from the start rather than summed step by step.
        /// </summary>
        private Boolean hScrollOnly, vScrollOnly;
        private Point dragOrigin;
        private Double hScrollHeight, vScrollWidth;
        private Boolean resizing;

        /// <summary>
        /// Band sizes are in data units, not pixels; the VerticalSize and HorizontalSize setters
        /// convert them.
        /// </summary>
        private Int32 verticalSize, horizontalSize;

        /// <summary>
        /// Starting with an empty delegate lets the resize code invoke it with no subscribers and
        /// no null check.
        /// </summary>
        private RoutedEventHandler VerticalValueChangedEvent = delegate { };
        private RoutedEventHandler HorizontalValueChangedEvent = delegate { };

        #region Constructor
        public ScrollingBox()
        {
            // The marker size and storyboards are read only after InitializeComponent has built
            // the named elements and resources; FindResource throws if a key is missing.
            this.InitializeComponent();

            halfCrossWidth = crosshairBOX.Width / 2;
            halfCrossHeight = crosshairBOX.Height / 2;

            horizontalScrollONAnimation = (Storyboard)FindResource("HorizontalScrollON");
            horizontalScrollOFFAnimation = (Storyboard)FindResource("HorizontalScrollOFF");

            verticalScrollONAnimation = (Storyboard)FindResource("VerticalScrollON");
            verticalScrollOFFAnimation = (Storyboard)FindResource("VerticalScrollOFF");

        }
        #endregion

        #region Public Properties
        public Point OriginPoint
        {
            get { return originPoint; }
            set
            {
                originPoint = value;
                // Factors are updated before the position because the position is scaled by them.
                calculateFactors();
                calculateCrosshairPosition();
            }
        }

        public Point EndPoint
        {
            get { return endPoint; }
            set
            {
                endPoint = value;
                calculateFactors();
                calculateCrosshairPosition();
            }
        }

        public Point CrosshairLocation
        {
            get { return crosshairLocation; }
            set
            {
                this.crosshairLocation = value;
                calculateCrosshairPosition();
            }
        }
        #endregion

        #region Calc
        /// <summary>
        /// Pixels per data unit are the viewport size (control Width or Height minus viewportBOX
        /// margins) over the absolute data span, so either corner order works. For example, Width
        /// 300 with side margins of 10 gives 280, and origin.X 0 with end.X 1400 gives 280 / 1400 =
        /// 0.2. A zero span yields 1.0, so nothing is divided by zero.
        /// </summary>
        private void calculateFactors()
        {
            var hSize = Width - viewportBOX.Margin.Left - viewportBOX.Margin.Right;
            var vSize = Height - viewportBOX.Margin.Top - viewportBOX.Margin.Bottom;
            var originalSize = originPoint.X - endPoint.X;

            factorX = originalSize == 0 ? 1.0d : Math.Abs(hSize / originalSize);

            originalSize = originPoint.Y - endPoint.Y;
            factorY = originalSize == 0 ? 1.0d : Math.Abs(vSize / originalSize);
        }

        private void calculateCrosshairPosition()
        {
            // Y is measured down from endPoint.Y, so larger data Y values sit higher on screen.
            // With factorX 0.2 and a 20-pixel-wide marker, X 700 from origin 0 gives a left margin
            // of 700 * 0.2 - 10 = 130, which centres the marker at pixel 140.
            var x = (crosshairLocation.X - originPoint.X);
            var y = (endPoint.Y - crosshairLocation.Y);

            var leftMargin = x * factorX - halfCrossWidth;
            var topMargin = y * factorY - halfCrossHeight;
            crosshairBOX.Margin = new Thickness(leftMargin, topMargin, 0, 0);

            // Every placement re-evaluates both band thresholds.
            startAnimations();

        }

        #endregion

        #region Animations
        /// <summary>
        /// The flags make each storyboard start only when the state changes, not on every move. The
        /// opposite storyboard is stopped first, which needs each one begun as controllable, and
        /// Compose lets opacity continue from its current value.
        /// </summary>
        private void startAnimations()
        {
            var margin = crosshairBOX.Margin;
            // The marker's centre line is compared with the top of the horizontal band, which is
            // the viewport height minus the hScroll height; crossing below it turns the horizontal
            // storyboard on.
            if (margin.Top + halfCrossHeight > viewportBOX.RenderSize.Height-hScroll.RenderSize.Height)
            {
                if (!isHorizontalScrollON)
                {
                    isHorizontalScrollON = true;
                    horizontalScrollOFFAnimation.Stop(this);
                    horizontalScrollONAnimation.Begin(this, HandoffBehavior.Compose, true);
                }
            }
            else
            {
                if (isHorizontalScrollON)
                {
                    isHorizontalScrollON = false;
                    horizontalScrollONAnimation.Stop(this);
                    horizontalScrollOFFAnimation.Begin(this, HandoffBehavior.Compose, true);
                }
            }

            // The same test runs across for the vertical band at the right edge, using the
            // marker's centre column.
            if (crosshairBOX.Margin.Left + halfCrossWidth > viewportBOX.RenderSize.Width-vScroll.RenderSize.Width)
            {
                if (!isVerticalScrollON)
                {
                    isVerticalScrollON = true;
                    verticalScrollOFFAnimation.Stop(this);
                    verticalScrollONAnimation.Begin(this, HandoffBehavior.Compose, true);
                }
            }
            else
            {
                if (isVerticalScrollON)
                {
                    isVerticalScrollON = false;
                    verticalScrollONAnimation.Stop(this);
                    verticalScrollOFFAnimation.Begin(this, HandoffBehavior.Compose, true);
                }
            }

        }
        #endregion

        #region Events
        /// <summary>
        /// Pointer moves do nothing unless a drag begun by startResizing is active.
        /// </summary>
        void mouseMoved(object sender, MouseEventArgs e)
        {
            if (resizing)
            {
                resize(e);
            }
        }
        #endregion

        #region Public Methods
        public void ShowCrosshair(Boolean show)
        {
            crosshairBOX.Visibility = show ? Visibility.Visible : Visibility.Hidden;
            if (!show)
            {
                // Hiding parks the crosshair at the top-left data corner, and the setter re-runs
                // the band checks so the storyboards follow that position.
                CrosshairLocation = new Point(originPoint.X, endPoint.Y);
            }
        }
        #endregion

        #region Private Methods
        private void resize(MouseEventArgs e)
        {
            // Once the left button is no longer pressed, this clears the drag flag, so the drag
            // ends on the first move after release.
            if (!continuesResizing(e))
            {
                return;
            }

            var currPos = e.GetPosition(scrollingBOX);
            // Both axes are tried; each setter returns early when startResizing locked the drag to
            // the other axis.
            setVScrollWidthFrom(currPos);
            setHScrollHeightFrom(currPos);
        }

        private void setHScrollHeightFrom(Point currPos)
        {
            if (vScrollOnly)
            {
                return;
            }

            // Pixel distance is converted back to data units, and moving up (smaller Y) makes the
            // band taller. For example, factorY 0.5 and a 20-pixel upward drag add 40 to the
            // starting size, so 100 becomes 140 before clamping.
            var delta = (dragOrigin.Y - currPos.Y) / factorY;
            var newHeight = this.hScrollHeight + delta;
            if (newHeight < MinimumHorizontalSize)
            {
                newHeight = MinimumHorizontalSize;
            }
            else if (newHeight > MaximumHorizontalSize)
            {
                newHeight = MaximumHorizontalSize;
            }
            // The clamped value is truncated to an integer, and the event is raised on every move
            // step even when the size did not change.
            HorizontalSize = (Int32)newHeight;
            HorizontalValueChangedEvent(this, new RoutedEventArgs());
        }

        private void setVScrollWidthFrom(Point currPos)
        {
            if (hScrollOnly)
            {
                return;
            }

            // Moving left grows the band; with factorX 0.2, a 10-pixel move left adds 50 data
            // units.
            var delta = (dragOrigin.X - currPos.X) / factorX;
            var newWidth = this.vScrollWidth + delta;
            if (newWidth < MinimumVerticalSize)
            {
                newWidth = MinimumVerticalSize;
            }
            else if (newWidth > MaximumVerticalSize)
            {
                newWidth = MaximumVerticalSize;
            }
            VerticalSize = (Int32)newWidth;
            VerticalValueChangedEvent(this,new RoutedEventArgs());
        }

        private Boolean continuesResizing(MouseEventArgs e)
        {
            // The assignment inside the return both updates the drag flag and reports it.
            return resizing = (e.LeftButton != MouseButtonState.Released);
        }

        private void startResizing(object sender, MouseButtonEventArgs e)
        {
            // Pressing vArrowFRM locks the drag to HorizontalSize and hArrowFRM locks it to
            // VerticalSize; any other sender leaves both unlocked, so one drag resizes both bands.
            hScrollOnly = sender == vArrowFRM;
            vScrollOnly = sender == hArrowFRM;
            dragOrigin = e.GetPosition(scrollingBOX);
            // These snapshots are the bases that each move's delta is added to.
            hScrollHeight = horizontalSize;
            vScrollWidth = verticalSize;
            resizing = true;
        }
        #endregion

        #region Public Members
        public Int32 MinimumVerticalSize
        {
            get;
            set;
        }

        public Int32 MaximumVerticalSize
        {
            get;
            set;
        }

        public Int32 MinimumHorizontalSize
        {
            get;
            set;
        }

        public Int32 MaximumHorizontalSize
        {
            get;
            set;
        }

        public Int32 VerticalSize
        {
            get { return verticalSize; }
            set
            {
                verticalSize = value;
                // Only the part above the minimum is shown, scaled to pixels: value 150 with
                // minimum 100 and factorX 0.2 gives a 10-pixel column, and the minimum itself
                // gives zero.
                scrollsBOX.ColumnDefinitions[1].Width = new GridLength((value - MinimumVerticalSize) * factorX);
            }
        }

        public Int32 HorizontalSize
        {
            get { return horizontalSize; }
            set
            {
                horizontalSize = value;
                // Row height follows the same rule using factorY.
                scrollsBOX.RowDefinitions[1].Height = new GridLength((value - MinimumHorizontalSize) * factorY);
            }
        }

        #endregion

        #region Custom Events
        /// <summary>
        /// Explicit accessors route subscriptions to the private delegate fields that the resize
        /// setters invoke.
        /// </summary>
        public event RoutedEventHandler VerticalValueChanged
        {
            add { VerticalValueChangedEvent += value; }
            remove { VerticalValueChangedEvent -= value; }
        }
        public event RoutedEventHandler HorizontalValueChanged
        {
            add { HorizontalValueChangedEvent += value; }
            remove { HorizontalValueChangedEvent -= value; }
        }
        #endregion
    }
}
