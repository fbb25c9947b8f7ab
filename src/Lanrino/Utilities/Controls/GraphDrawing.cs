using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Lanrino.Utilities.Controls
{
    /// <summary>
    /// One curve on a GraphingTool: data points in axis units, drawn as a poly-line scaled by its
    /// two axes onto the graph canvas.
    /// </summary>
    public class GraphDrawing
    {
        public AxisPlotter xAxis, yAxis;
        public Polyline drawing;
        /// <summary>
        /// The data in axis units; the axes fit their ranges to it.
        /// </summary>
        public PointCollection points = new PointCollection();

        public GraphDrawing(AxisPlotter xAxis, AxisPlotter yAxis)
        {
            this.xAxis = xAxis;
            this.yAxis = yAxis;
        }

        public void CreatePolyLine(PointCollection data, Brush stroke)
        {
            points = data;
            drawing = new Polyline() { Stroke = stroke, StrokeThickness = 1.5 };
        }

        /// <summary>
        /// Scales the data to the canvas by the axes' current ranges and puts the line on it.
        /// </summary>
        public void GraphScene(Canvas canvas)
        {
            if (drawing == null)
            {
                return;
            }
            PointCollection scaled = new PointCollection(points.Count);
            foreach (Point p in points)
            {
                scaled.Add(new Point(xAxis.PixelOf(p.X), yAxis.PixelOf(p.Y)));
            }
            drawing.Points = scaled;
            if (!canvas.Children.Contains(drawing))
            {
                canvas.Children.Add(drawing);
            }
        }
    }
}
