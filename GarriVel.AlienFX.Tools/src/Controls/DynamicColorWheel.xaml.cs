/*
 * A WPF control that draws a ring of colour segments, one PathRadioButton per colour read for a
 * model, and keeps the chosen colour or colour pair in the two gradient stops of pathColor's fill.
 * RefreshLayout builds the ring: it computes the geometry of segment 0 once and gives every button
 * the same segment lists plus its own rotation angle. Checking or clicking a segment rotates the
 * indicator disc to it, writes its colour into the stop chosen by colorToChange and raises
 * SelectedColorChanged. Morph actions use two colours, chosen with the two selector buttons or by
 * right-clicking; every other action uses one colour written to both stops. SetData reads
 * radioButtons, so RefreshLayout or CleanLayout must have run before it.
 */
using GarriVel.Tools;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using GarriVel.AlienFX.ModelResources.Domain;
using GarriVel.AlienFX.Tools.Classes;
using Line = GarriVel.AlienFX.Tools.Classes.Line;
using MessageBox = System.Windows.MessageBox;

namespace GarriVel.AlienFX.Tools.Controls
{
    /// <summary>
    /// Lógica de interacción para DynamicColorWheel.xaml
    /// </summary>
    public partial class DynamicColorWheel : UserControl
    {
        /// <summary>
        /// Converts the radian angles of the segment maths into the degrees used by
        /// RotateTransform.
        /// </summary>
        const double RADIANSTODEGREE = 180 / Math.PI;
        #region Properties

        /// <summary>
        /// Morph gives two colours and every other action one; the layout is only reset when that
        /// count changes, so Pulse after SetColor keeps the current selection.
        /// </summary>
        public ActionEnum ActionType
        {
            get { return actionType; }
            set
            {
                actionType = value;
                int newActionType = 1;
                if (value == ActionEnum.Morph)
                {
                    newActionType = 2;
                }
                if (newActionType == numberOfColors) return;
                numberOfColors = newActionType;
                showRightControls();
            }
        }

        public Color PrimaryColor
        {
            get
            {
                // The cast expects Fill to be a GradientBrush; stop 0 holds the primary colour and
                // stop 1 the secondary.
                var fill = (GradientBrush)pathColor.Fill;
                return fill.GradientStops[0].Color;
            }
            set
            {
                var fill = (GradientBrush)pathColor.Fill;
                fill.GradientStops[0].Color = value;
            }
        }

        public Color SecondaryColor
        {
            get
            {
                var fill = (GradientBrush)pathColor.Fill;
                return fill.GradientStops[1].Color;
            }
            set
            {
                var fill = (GradientBrush)pathColor.Fill;
                fill.GradientStops[1].Color = value;
            }
        }
        #endregion
        #region Global Vars

        private List<ColorData> colors;
        private List<RadioButton> radioButtons;
        /// <summary>
        /// Cleared while selectPrimaryColor checks a button from code, so no SelectedColorChanged
        /// is raised for it.
        /// </summary>
        private bool fireColorChangeEvent = true;

        /// <summary>
        /// segments is the colour count and segmentsWidth the angle of one segment in radians.
        /// </summary>
        private double segments;
        private double segmentsWidth;
        private RotateTransform transform;

        /// <summary>
        /// numberOfColors is 1 or 2; colorToChange is 0 for the primary stop and 1 for the
        /// secondary.
        /// </summary>
        private int numberOfColors;
        private ActionEnum actionType;
        private int colorToChange;
        #endregion
        #region Constructor

        public DynamicColorWheel()
        {
            InitializeComponent();
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Also used by refreshLayout when the model has no colours.
        /// </summary>
        public void CleanLayout()
        {
            cleanRadioButtonList();

            // One-colour mode first, so both halves are cleared.
            ActionType = ActionEnum.SetColor;
            setColor(Colors.Transparent);
        }

        public void SetData(Action data, bool isBlackAllowed)
        {
            // Passing through SetColor first means a Morph action always changes the count to 2,
            // so showRightControls resets the selector to the primary colour.
            ActionType = ActionEnum.SetColor;
            var blackKeyStr = Brushes.Black.ToString();
            // The last button whose brush text matches black is enabled only when black is
            // allowed.
            var lastBlack = radioButtons.FindLast(radio => radio.Foreground.ToString() == blackKeyStr);
            if (lastBlack != null)
                lastBlack.IsEnabled = isBlackAllowed;
            ActionType = data.Type;
            PrimaryColor = data.Color1;
            // In one-colour mode the secondary stop mirrors the primary.
            SecondaryColor = numberOfColors == 2 ? data.Color2 : data.Color1;
            selectPrimaryColor();
        }

        public void RefreshLayout(string model)
        {
            RefreshLayout(model, null);
        }

        public void RefreshLayout(string model, List<string> colorsToExclude)
        {
            // colors is the very list held by ColorsHelperClass.Colors, so the removals below
            // change that shared list too.
            ColorsHelperClass.ReadModel(model, true);
            colors = ColorsHelperClass.Colors;
            if (colors == null) return;
            if (colorsToExclude != null && colorsToExclude.Count > 0)
                foreach (var color in colorsToExclude)
                    colors.RemoveAll(colorData => colorData.ColorToShow == color);
            refreshLayout();
        }
        #endregion
        #region Private Methods

        private void selectColorItem(PathRadioButton element, bool rotateIndicator)
        {
            // A sender that is not a PathRadioButton is ignored.
            if (element == null) return;
            if (rotateIndicator)
                rotateIndicatorTo(element.Angle);
            var color = ((SolidColorBrush)element.Foreground).Color;
            setColor(color);

            if (!fireColorChangeEvent) return;
            onSelectedColorChanged(PrimaryColor, SecondaryColor);
        }

        private void onSelectedColorChanged(Color primaryColor, Color secondaryColor)
        {
            if (SelectedColorChanged != null)
                SelectedColorChanged(primaryColor, secondaryColor);
        }

        private void refreshLayout()
        {
            if (colors == null || colors.Count == 0)
            {
                CleanLayout();
                return;
            }
            calculateSegmentData();
            // Width and Height must be set explicitly; with unset sizes WPF returns NaN and the
            // whole geometry becomes NaN.
            var origin = new Point((Width) / 2, (Height) / 2);
            double externalRadius, internalRadius;
            List<Segment> segmentList, darkSegmentList;
            // The out arguments are given in the opposite order to the parameters, and
            // createColorItem swaps them back, so PathRadioButton.SetData gets Width/2 as the
            // external and Width/3 as the internal radius.
            calculateRadiusesAndSegmentLists(origin, out externalRadius, out internalRadius, out segmentList, out darkSegmentList);
            cleanRadioButtonList();

            // Buttons are added in colour order, so radioButtons[i] matches colors[i], which
            // selectPrimaryColor relies on.
            for (int i = 0; i < segments; i++)
                createColorItem(origin, i, internalRadius, externalRadius, segmentList, darkSegmentList);
        }

        private void cleanRadioButtonList()
        {
            // The first call only creates the list.
            if (radioButtons == null)
            {
                radioButtons = new List<RadioButton>();
                return;
            }
            radioButtons.ForEach(item => LayoutRoot.Children.Remove(item));
            radioButtons.Clear();
        }

        /// <summary>
        /// All items share the same segment lists; each one differs only in brush and rotation
        /// angle.
        /// </summary>
        private void createColorItem(Point origin, int i, double externalRadius, double internalRadius, List<Segment> segmentList, List<Segment> darkSegmentList)
        {
            var item = new PathRadioButton();
            LayoutRoot.Children.Add(item);
            radioButtons.Add(item);
            item.Foreground = getBrushFromIndex(i);
            item.SetData(externalRadius, internalRadius);
            item.SetPath(segmentList, darkSegmentList);
            // Angle in degrees: with 8 colours segmentsWidth is π/4, so item 2 is placed at 90°.
            item.SetDataForPositioning(origin, Width, i * segmentsWidth * RADIANSTODEGREE);
            item.VerticalAlignment = VerticalAlignment.Top;
            item.HorizontalAlignment = HorizontalAlignment.Left;
            item.Checked += colorItem_Checked;
            item.Click += colorItem_Click;
            item.MouseRightButtonUp += colorItem_MouseRightButtonUp;
        }

        private void calculateSegmentData()
        {
            // Called only with a non-empty list; 8 colours give a segmentsWidth of π/4.
            segments = colors.Count;
            segmentsWidth = (2 * Math.PI) / segments;
        }

        private void calculateRadiusesAndSegmentLists(Point origin, out double internalRadius, out double externalRadius, out List<Segment> segmentList, out List<Segment> darkSegmentList)
        {
            // Three rings: for Width 240 the outer radius is 120, the middle 100 and the inner 80.
            externalRadius = (Width) / 2;
            var outerCircle = new Size(externalRadius, externalRadius);
            var middleRadius = (Width) / 2.4;
            var middleCircle = new Size(middleRadius, middleRadius);
            internalRadius = (Width) / 3;
            var innerCircle = new Size(internalRadius, internalRadius);

            var start = getPointForStep(0, origin, externalRadius);
            var arrow = getPointForStep(1, origin, externalRadius);

            var innerEnd = getPointForStep(0, origin, internalRadius);
            var innerStart = getPointForStep(1, origin, internalRadius);

            // The middle ring points are shifted 0.3 of a segment, which slants the shape's two
            // side edges.
            var midArrow = getPointForStep(1.3, origin, middleRadius);
            var midEnd = getPointForStep(0.3, origin, middleRadius);

            getSegmentList(start,arrow, outerCircle, midArrow, innerStart,innerEnd, innerCircle,midEnd, middleCircle, out segmentList, out darkSegmentList);
        }

        private void getSegmentList(Point externalStart, Point externalEnd, Size externalSize, Point arrowPoint, Point internalEnd, Point internalStart, Size internalSize, Point featherPoint, Size middleSize, out List<Segment> segmentList, out List<Segment> darkSegmentList)
        {
            // Outline: outer arc from step 0 to step 1, in to the middle ring at step 1.3, to the
            // inner ring at step 1, back along the inner arc to step 0, out to the middle ring at
            // step 0.3, and closed at the start.
            segmentList = new List<Segment>
                               {
                                   new StartPoint(externalStart),
                                   new Arc(externalEnd, externalSize, SweepDirection.Clockwise),
                                   new Line(arrowPoint),
                                   new Line(internalEnd),
                                   new Arc(internalStart, internalSize, SweepDirection.Counterclockwise),
                                   new Line(featherPoint),
                                   new Line(externalStart)
                               };

            // Shadow: the inner half of the same outline, closed by an arc back along the middle
            // ring.
            darkSegmentList = new List<Segment>
                {
                    new StartPoint(arrowPoint),
                    new Line(internalEnd),
                    new Arc(internalStart, internalSize, SweepDirection.Counterclockwise),
                    new Line(featherPoint),
                    new Arc(arrowPoint, middleSize, SweepDirection.Clockwise),
                };
        }

        private Point getPointForStep(double i, Point origin, double radius)
        {
            // Angle is measured from the +X axis and, with WPF's Y axis pointing down, it grows
            // clockwise: with 8 segments, step 1, radius 120 and origin (120,120) gives about
            // (204.9, 204.9).
            var currentRadians = i*segmentsWidth;

            return new Point(origin.X + Math.Cos(currentRadians)*radius,
                             origin.Y + Math.Sin(currentRadians)*radius);
        }

        private Brush getBrushFromIndex(int i)
        {
            byte a, r, g, b;
            Utils.GetColorComponents(colors[i].ColorToShow, out a, out r, out g, out b);
            var color = Color.FromArgb(a, r, g, b);
            return new SolidColorBrush(color);
        }

        /// <summary>
        /// With two colours only the stop chosen by colorToChange is written; with one, both are
        /// written.
        /// </summary>
        private void setColor(Color color)
        {
            int howMany = numberOfColors;
            if (howMany == 2)
            {
                if (colorToChange == 0)
                    PrimaryColor = color;
                else
                    SecondaryColor = color;
            }
            else
            {
                PrimaryColor = color;
                SecondaryColor = color;
            }
        }

        private void showRightControls()
        {
            // Every change of mode sets the primary colour as the target again.
            colorToChange = 0;
            switch (numberOfColors)
            {
                case 1:
                    pathBothColorSelected.Stroke = Brushes.White;
                    buttonColor1Selected.BorderBrush = Brushes.Transparent;
                    buttonColor2Selected.BorderBrush = Brushes.Transparent;
                    // Copies the primary colour into both stops, so leaving Morph drops the second
                    // colour.
                    setColor(PrimaryColor);
                    break;
                case 2:
                    pathBothColorSelected.Stroke = Brushes.Transparent;
                    buttonColor1Selected.BorderBrush = Brushes.White;
                    buttonColor2Selected.BorderBrush = Brushes.Transparent;
                    break;
            }
        }

        private void selectPrimaryColor()
        {
            // Color.ToString gives #AARRGGBB, so ColorToShow must hold the same eight hex digits
            // without "#" to match.
            var index = colors.FindIndex(color => color.ColorToShow == PrimaryColor.ToString().Replace("#", ""));
            if (index < 0) return;
            fireColorChangeEvent = false;
            (radioButtons[index]).IsChecked = true;
            fireColorChangeEvent = true;
        }
        #endregion
        #region Animations
        private void rotateIndicatorTo(double angle)
        {
            // Created once and centred on the control, so each animation starts from the current,
            // possibly still moving, angle.
            if (transform == null)
                transform = new RotateTransform
                                {
                                    CenterX = Width / 2,
                                    CenterY = Height / 2
                                };
            var fromAngle = transform.Angle;
            //Half a sector more to avoid the indicator shows like stepping by steps
            var toAngle = angle + 0.5 * segmentsWidth * RADIANSTODEGREE;

            var angleDifference = Math.Abs(fromAngle - toAngle);
            var seconds = angleDifference * 0.01;//** Assuming 30°(about) diference as 0.3sec of rotation hardcoded

            var animation = new DoubleAnimation
            {
                From = fromAngle,
                To = toAngle,
                Duration = new Duration(TimeSpan.FromSeconds(seconds))
            };
            imageDisc.RenderTransform = transform;
            transform.BeginAnimation(RotateTransform.AngleProperty, animation);
        }
        #endregion
        #region Events

        public event ColorChangedEventHandler SelectedColorChanged;

        private void processButtonColorSelected(Button sender, Button toHide)
        {
            // In one-colour mode there is no second stop to select.
            if (numberOfColors == 1) return;
            sender.BorderBrush = Brushes.White;
            toHide.BorderBrush = Brushes.Transparent;
            colorToChange = sender == buttonColor1Selected ? 0 : 1;
        }

        private void colorItem_Checked(object sender, RoutedEventArgs e)
        {
            selectColorItem(sender as PathRadioButton, true);
        }

        private void colorItem_Click(object sender, RoutedEventArgs e)
        {
            // Click also fires for an item that is already checked, which raises no Checked event,
            // so picking it again still applies its colour.
            selectColorItem(sender as PathRadioButton, true);
        }

        private void colorItem_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Right-click only has a meaning in two-colour mode.
            if (numberOfColors == 1)
                return;
            var tempColor = colorToChange;
            // Targets the secondary stop for this click only; the previous target is restored at
            // the end.
            colorToChange = 1;
            var itemPath = sender as PathRadioButton;
            if (tempColor == colorToChange)
            {
                // An item that is already checked raises no Checked event, so it is applied here.
                if (itemPath.IsChecked == true)
                    selectColorItem(itemPath, true);
                else
                    itemPath.IsChecked = true;
            }
            else
            {
                // When the primary stop is the current target, the colour is applied without
                // checking the item or turning the indicator, so both stay on the primary colour.
                selectColorItem(itemPath, false);
            }
            colorToChange = tempColor;
        }

        private void buttonColor1Selected_Click(object sender, RoutedEventArgs e)
        {
            processButtonColorSelected(buttonColor1Selected, buttonColor2Selected);
        }

        private void buttonColor2Selected_Click(object sender, RoutedEventArgs e)
        {
            processButtonColorSelected(buttonColor2Selected, buttonColor1Selected);
        }
        #endregion
    }
}
