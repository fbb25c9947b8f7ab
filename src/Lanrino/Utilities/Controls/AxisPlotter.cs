using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Lanrino.Utilities.Controls
{
    /// <summary>
    /// One axis of a GraphingTool: the value range shown across its graph canvas, the ticks and
    /// labels on its own canvas, and the drawings scaled by it. Ticks stand a fixed number of
    /// pixels apart and are labelled with the value at that pixel; dragging pans the range, the
    /// wheel and ManualZoom zoom it about its middle.
    /// </summary>
    public class AxisPlotter
    {
        public double minimumValue = 0;
        public double maximumValue = 100;
        /// <summary>
        /// Pixels between minor ticks; every minorToMajorTicksRatio-th tick is a labelled major one.
        /// </summary>
        public double minorTickSpace = 10;
        public int minorToMajorTicksRatio = 5;
        public AxisOrientation orientation;
        public GraphingTool parent;
        public Canvas graphCanvas;
        public Point mousePrevPosition;

        /// <summary>
        /// True while the range is the one that fits every drawing on this axis.
        /// </summary>
        public bool ScaleToFit { get; private set; }

        private Brush foreground;
        private Canvas axisCanvas;
        private Label title;
        private List<GraphDrawing> drawings = new List<GraphDrawing>();

        public AxisPlotter(AxisOrientation orientation, Brush foreground)
        {
            this.orientation = orientation;
            this.foreground = foreground;
            ScaleToFit = true;
            title = new Label() { Foreground = foreground };
            if (orientation == AxisOrientation.VERTICAL)
            {
                title.LayoutTransform = new RotateTransform(-90);
            }
        }

        /// <summary>
        /// Builds the axis canvas; graphCanvas and parent must be set first.
        /// </summary>
        public Canvas GetCanvas()
        {
            axisCanvas = new Canvas() { Background = Brushes.Transparent, ClipToBounds = true };
            if (orientation == AxisOrientation.VERTICAL)
            {
                axisCanvas.Width = 70;
            }
            else
            {
                axisCanvas.Height = 45;
            }
            axisCanvas.MouseLeftButtonDown += (sender, e) => { mousePrevPosition = e.GetPosition(graphCanvas); axisCanvas.CaptureMouse(); };
            axisCanvas.MouseLeftButtonUp += (sender, e) => axisCanvas.ReleaseMouseCapture();
            axisCanvas.MouseMove += axisCanvas_MouseMove;
            axisCanvas.MouseWheel += axisCanvas_MouseMove;
            graphCanvas.SizeChanged += (sender, e) => Redraw();
            DrawAxis();
            return axisCanvas;
        }

        /// <summary>
        /// Pans the range with a drag of the left button, or zooms it by a wheel turn.
        /// </summary>
        public void axisCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (e is MouseWheelEventArgs)
            {
                ManualZoom(((MouseWheelEventArgs)e).Delta > 0 ? 0.8f : 1.2f);
                return;
            }
            if (e.LeftButton != MouseButtonState.Pressed || Length <= 0)
            {
                return;
            }
            Point position = e.GetPosition(graphCanvas);
            double pixels = (orientation == AxisOrientation.HORIZONTAL) ? position.X - mousePrevPosition.X : mousePrevPosition.Y - position.Y;
            double shift = -pixels / Length * (maximumValue - minimumValue);
            mousePrevPosition = position;
            SetRange(minimumValue + shift, maximumValue + shift);
        }

        /// <summary>
        /// Zooms to the range between two canvas pixels: the first is where the new maximum lies,
        /// the second where the new minimum lies.
        /// </summary>
        public void RescaleAxis(double maximumPixel, double minimumPixel)
        {
            if (Length <= 0)
            {
                return;
            }
            SetRange(ValueAt(minimumPixel), ValueAt(maximumPixel));
        }

        /// <summary>
        /// Widens (above 1) or narrows (below 1) the range about its middle.
        /// </summary>
        public void ManualZoom(float zoomPercentage)
        {
            double middle = (maximumValue + minimumValue) / 2;
            double half = (maximumValue - minimumValue) / 2 * zoomPercentage;
            SetRange(middle - half, middle + half);
        }

        /// <summary>
        /// Fits the range to the drawings on this axis, with a margin, and draws them again at the
        /// new scale; updateParent also tells the tool, as a user's revert does.
        /// </summary>
        public void RevertToOriginalScales(bool updateParent)
        {
            double min = double.MaxValue, max = double.MinValue;
            foreach (GraphDrawing d in drawings)
            {
                foreach (Point p in d.points)
                {
                    double v = (orientation == AxisOrientation.HORIZONTAL) ? p.X : p.Y;
                    min = Math.Min(min, v);
                    max = Math.Max(max, v);
                }
            }
            if (min <= max)
            {
                double margin = (max > min) ? (max - min) * 0.05 : 1;
                minimumValue = min - margin;
                maximumValue = max + margin;
            }
            ScaleToFit = true;
            Redraw();
            if (updateParent && parent != null)
            {
                parent.UpdateScaleToFit();
            }
        }

        public void UpdateTitle(string newTitle)
        {
            title.Content = newTitle;
            DrawAxis();
        }

        public void ClearAxis()
        {
            drawings.Clear();
            ScaleToFit = true;
            DrawAxis();
        }

        public void AddGraphDrawing(GraphDrawing newDrawing)
        {
            drawings.Add(newDrawing);
        }

        public void RemoveOldestDrawing()
        {
            if (drawings.Count > 0)
            {
                drawings.RemoveAt(0);
            }
        }

        /// <summary>
        /// The canvas pixel of a value: from the left edge across, or from the top edge down.
        /// </summary>
        public double PixelOf(double value)
        {
            double fraction = (value - minimumValue) / (maximumValue - minimumValue);
            return (orientation == AxisOrientation.HORIZONTAL) ? fraction * Length : (1 - fraction) * Length;
        }

        private double Length
        {
            get
            {
                if (graphCanvas == null) return 0;
                return (orientation == AxisOrientation.HORIZONTAL) ? graphCanvas.ActualWidth : graphCanvas.ActualHeight;
            }
        }

        private double ValueAt(double pixel)
        {
            double fraction = (orientation == AxisOrientation.HORIZONTAL) ? pixel / Length : 1 - pixel / Length;
            return minimumValue + fraction * (maximumValue - minimumValue);
        }

        private void SetRange(double min, double max)
        {
            if (!(max > min))
            {
                return;
            }
            minimumValue = min;
            maximumValue = max;
            ScaleToFit = false;
            Redraw();
            if (parent != null)
            {
                parent.UpdateScaleToFit();
            }
        }

        private void Redraw()
        {
            DrawAxis();
            if (graphCanvas == null)
            {
                return;
            }
            foreach (GraphDrawing d in drawings)
            {
                d.GraphScene(graphCanvas);
            }
        }

        private void DrawAxis()
        {
            if (axisCanvas == null)
            {
                return;
            }
            axisCanvas.Children.Clear();
            double length = Length;
            bool horizontal = (orientation == AxisOrientation.HORIZONTAL);
            for (int i = 0; i * minorTickSpace <= length; i++)
            {
                bool major = (i % minorToMajorTicksRatio) == 0;
                double pixel = horizontal ? i * minorTickSpace : length - i * minorTickSpace;
                double size = major ? 8 : 4;
                Line tick = new Line() { Stroke = foreground, StrokeThickness = 1 };
                if (horizontal)
                {
                    tick.X1 = tick.X2 = pixel;
                    tick.Y1 = 0;
                    tick.Y2 = size;
                }
                else
                {
                    tick.X1 = axisCanvas.Width;
                    tick.X2 = axisCanvas.Width - size;
                    tick.Y1 = tick.Y2 = pixel;
                }
                axisCanvas.Children.Add(tick);
                if (major)
                {
                    TextBlock label = new TextBlock() { Foreground = foreground, FontSize = 10, Text = ValueAt(pixel).ToString("0.##") };
                    Canvas.SetLeft(label, horizontal ? pixel - 10 : 20);
                    Canvas.SetTop(label, horizontal ? 9 : pixel - 7);
                    axisCanvas.Children.Add(label);
                }
            }
            Canvas.SetLeft(title, horizontal ? length / 2 - 40 : 0);
            Canvas.SetTop(title, horizontal ? 20 : length / 2 + 40);
            axisCanvas.Children.Add(title);
        }
    }
}
