/*
 * A radio button whose look is a path built from lists of segments, rotated about the wheel centre
 * to its own slot. The owner sets the radii, the segment lists and the centre, width and angle, in
 * any order, before the first render; the first OnRender then builds both path geometries, sizes
 * itself to the box of the segment end points, sets its margin and rotates itself by Angle. Once
 * the layout succeeds it is not rebuilt, so later changes to these values are not drawn.
 */
using GarriVel.Tools;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using GarriVel.AlienFX.Tools.Classes;
using Line = GarriVel.AlienFX.Tools.Classes.Line;

namespace GarriVel.AlienFX.Tools.Controls
{
    /// <summary>
    /// Lógica de interacción para PathRadioButton.xaml
    /// </summary>
    public partial class PathRadioButton : RadioButton
    {
        private Size internalCircle;
        private Size externalCircle;
        private Point origin;
        private double parentWidth;
        /// <summary>
        /// The limits start far outside any point so the first end point replaces them. They are
        /// never reset, so the box grows over both lists: the shadow is measured first and this
        /// button gets the combined box.
        /// </summary>
        private double lowestX = 9.99999999E+08, highestX = -9.99999999E+08, lowestY = 9.99999999E+08, highestY = -9.99999999E+08;
        private List<Segment> mainList;
        private List<Segment> shadowList;
        private bool initialized;

        public double Angle { get; private set; }

        public PathRadioButton()
        {
            InitializeComponent();
        }

        public void SetPath(List<Segment> main, List<Segment> shadow)
        {
            mainList = main;
            shadowList = shadow;
        }

        private void setColorPath(List<Segment> list, Path pathToAffect, FrameworkElement objectToResize)
        {
            if (list == null || list.Count == 0) return;
            var myPathGeometry = new PathGeometry();
            var myPathFigure = new PathFigure();
            myPathGeometry.Figures.Add(myPathFigure);
            list.ForEach(segment => addToFigure(myPathFigure, segment));
            pathToAffect.Data = myPathGeometry;
            if (objectToResize == null) return;
            // Only end points are measured, so the size ignores how far an arc bulges between
            // them.
            objectToResize.Width = Math.Abs(highestX - lowestX);
            objectToResize.Height = Math.Abs(highestY - lowestY);

        }

        private void addToFigure(PathFigure figure, Segment segment)
        {
            compareVersusLimits(segment);
            switch (segment.Type)
            {
                case SegmentType.StartPoint:
                    figure.StartPoint = segment.EndPoint;
                    break;
                case SegmentType.Arc:
                    var arc = segment as Arc;
                    if (arc == null) return;
                    // The arc radius depends only on the direction, clockwise using the external
                    // and counterclockwise the internal circle; any size held by the segment is
                    // not used.
                    var circle = arc.Direction == SweepDirection.Clockwise ? externalCircle : internalCircle;
                    figure.Segments.Add(new ArcSegment(segment.EndPoint, circle, 0, false, arc.Direction, true));
                    break;
                case SegmentType.Line:
                    var line = segment as Line;
                    if (line == null) return;
                    figure.Segments.Add(new LineSegment(segment.EndPoint, true));
                    break;
            }
        }

        private void compareVersusLimits(Segment segment)
        {
            if (segment.EndPoint.X < lowestX) lowestX = segment.EndPoint.X;
            if (segment.EndPoint.X > highestX) highestX = segment.EndPoint.X;
            if (segment.EndPoint.Y < lowestY) lowestY = segment.EndPoint.Y;
            if (segment.EndPoint.Y > highestY) highestY = segment.EndPoint.Y;
        }

        private void createLayout()
        {
            var pathToDraw = (Path)Utils.GetDescendantByName(this, "pathItem");
            var pathShadow = (Path)Utils.GetDescendantByName(this, "pathDark");
            // When the template parts are not there yet, initialized stays false and the layout is
            // tried again on the next render.
            if (pathToDraw == null || pathShadow == null) return;

            setColorPath(shadowList, pathShadow, pathShadow);
            setColorPath(mainList, pathToDraw, this);

            // Places the box's right edge at the parent's right edge, where segment 0 starts at
            // angle 0, and its top at the centre line, which is segment 0's highest point.
            Margin = new Thickness(parentWidth - Width, origin.Y, 0, 0);

            // Pivot relative to the button's box: centre (120,120), Width 60 and margin left 180
            // give an X of -1 and a Y of 0, so the pivot is the wheel centre, outside the button.
            var origX = (origin.X - Margin.Left) / Width;
            var origY = (origin.Y - Margin.Top) / Height;
            RenderTransformOrigin = new Point(origX, origY);

            RenderTransform = new RotateTransform(Angle);
            initialized = true;
        }

        public void SetData(double externalR, double internalR)
        {
            internalCircle = new Size(internalR, internalR);
            externalCircle = new Size(externalR, externalR);
        }

        public void SetDataForPositioning(Point center, double width, double a)
        {
            origin = center;
            parentWidth = width;
            Angle = a;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Building waits for render because the named paths exist only after the template is
            // applied.
            if (!initialized)
                createLayout();
            base.OnRender(drawingContext);
        }
    }
}
