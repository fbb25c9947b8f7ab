using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Lanrino.Utilities.Controls;

namespace RPOC_Data_Manager
{


    /// <summary>
    /// This class plots surface and downhole dynagraphs as polylines on a Canvas,
    /// with the axis labels held on two separate Canvas controls.
    /// </summary>
    public class CardPlotting
    {
        // Visual properties
        private SolidColorBrush[] brushColors;
        /// <summary>
        /// Rebuilt in PlotPointCollections, because RenderSize can be zero before layout when the
        /// constructor runs.
        /// </summary>
        private DrawAxisHelper axisHelper;

        // Canvas size properties
        private double width;
        private double height;

        // Offset values to account for the change to the range of values for x and y
        public double offsetX;
        public double offsetY;

        //Multiplier to scale by, which is the ratio of the graph's scale to the canvas's scale
        public double graphToCanvasX;
        public double graphToCanvasY;


        private Canvas dynagraph;
        private Canvas xScale;
        private Canvas yScale;

        ///Properties of the axis'
        public double XMax { get; set; }

        public double XMin { get; set; }

        public double YMin { get; set; }

        public double YMax { get; set; }

        
        private double CanvasWidth  { get { return dynagraph.ActualWidth; } }

        private double CanvasHeight  { get { return dynagraph.ActualHeight; } }
        
        private Size CanvasSize  { get  { return dynagraph.RenderSize; } }


        // End canvas size properties

        public int[] YScale = new int[6];
        public int[] XScale = new int[5];

        /// <summary>
        /// Each tick is two consecutive points, start then end. DrawAxes draws them only when there
        /// are exactly three pairs.
        /// </summary>
        public PointCollection XTicks = new PointCollection();
        public PointCollection YTicks = new PointCollection();

        private PointCollection rawPoints = new PointCollection();

        //Data collections and statistics
        private List<PointCollection> plist = new List<PointCollection>();
        // Room for both traces of the 15 cards a request can ask for.
        private Int16[] int16CardColor = new Int16[30];


        public CardPlotting(Canvas theDynagraph, Canvas xCanvas, Canvas yCanvas)
        {
            dynagraph = theDynagraph;
            xScale = xCanvas;
            yScale = yCanvas;

            if (axisHelper == null)
            {
                axisHelper = new DrawAxisHelper(dynagraph, CanvasSize);
            }

            //Assign the list of colored brushes
            SolidColorBrush Black = new SolidColorBrush(Colors.Black);
            SolidColorBrush Red = new SolidColorBrush(Colors.Red);
            SolidColorBrush Blue = new SolidColorBrush(Colors.Blue);
            SolidColorBrush Green = new SolidColorBrush(Colors.Green);
            SolidColorBrush Brown = new SolidColorBrush(Colors.Brown);
            brushColors = new SolidColorBrush[] { Black, Red, Blue, Green, Brown };

            ResetXYScales();

        }

        #region Canvas sizing and Scaling
        /// <summary>
        /// Intended order: this method, then BuildXYScales, then PlotPointCollections. Plotting
        /// reads XScale and YScale, which only BuildXYScales sets.
        /// </summary>
        public void CreatePointCollectionsList(DynographEvent dynoEvent)
        {
            float localXSpan = 0;
            int localYSpan = 0;
            int localLoadOffset = 0;

            Int16 plistIndex = 0;
            Int16 int16Index = 0;
            Int16 dynoCount = 0;

            // Clearing and resetting first means a null event leaves an empty list and the default
            // 0..10 ranges.
            plist.Clear();
            ResetXYScales();
            
            if (dynoEvent == null){
                return;
            }

            foreach (DynoCard card in dynoEvent.Cards)
            {
                if (card.SurfPosSpan > localXSpan){
                    localXSpan = card.SurfPosSpan;
                }
                
                if (card.DH_PosSpan > localXSpan){
                    localXSpan = card.DH_PosSpan;
                }
                
                if (card.SurfLoadSpan > localYSpan){
                    localYSpan = card.SurfLoadSpan;
                }
                
                if (card.LoadOffset > localLoadOffset){
                    localLoadOffset = card.LoadOffset;
                }
                dynoCount++;

                //Surface
                Point[] points = card.SurfacePoints.GetPointD_Aray();
                if (points != null && points.Length >= 25)
                {
                    PointCollection dynogaph1 = new PointCollection(points);
                    dynogaph1.Add(points[0]);
                    plist.Add(dynogaph1);
                    int16CardColor[plistIndex++] = int16Index;
                }

                //DownHole
                Point[] DH_Points = card.DownholePoints.GetPointD_Aray();
                if (DH_Points != null && DH_Points.Length >= 25)
                {
                    PointCollection dynogaph2 = new PointCollection(DH_Points);
                    dynogaph2.Add(DH_Points[0]);
                    plist.Add(dynogaph2);
                    int16CardColor[plistIndex++] = int16Index;
                }

                int16Index++;
            }

            // The ranges come from event-wide extremes, so one scale covers both the surface and
            // the downhole traces of every card.
            XMin = dynoEvent.CardsMinPosn;
            YMin = dynoEvent.CardsMinLoad;
            XMax = dynoEvent.CardsMaxPosn;
            YMax = dynoEvent.CardsMaxLoad;
        }

        public void PlotPointCollections()
        {
            Int16 index = 0;
            // Every plot starts from an empty canvas, then draws the axes and finally the traces
            // on top.
            dynagraph.Children.Clear();
            axisHelper = new DrawAxisHelper(dynagraph, CanvasSize);
            axisHelper.DrawAxes(XScale[0], XScale[4], YScale[4], YScale[0], XTicks, YTicks, yScale);

            foreach (PointCollection points in plist)
            {
                rawPoints = points;
                GraphScene(int16CardColor[index++]);
            }
        }

        /// <summary>
        /// Example: YMax 12,345 gives 13, which is odd, so 14, then 14000. YMin 2,100 gives 1,
        /// which is odd, so 0. The middle values are then 10500, 7000 and 3500. A negative odd
        /// bound leaves remainder -1, so it is not moved to even.
        /// </summary>
        public void BuildXYScales()
        {
            //Lets set the YScale values first
            YScale[0] = (int)(YMax + 1000) / 1000;
            YScale[4] = (int)(YMin - 1000) / 1000;

            if (YScale[0] % 2 > 0) YScale[0]++;
            if (YScale[4] % 2 > 0) YScale[4]--;

            YScale[0] = YScale[0] * 1000;
            YScale[4] = YScale[4] * 1000;

            YScale[2] = ((YScale[0]) - (YScale[4])) / 2 + YScale[4];
            YScale[1] = ((YScale[0]) - YScale[2]) / 2 + YScale[2];
            YScale[3] = ((YScale[2]) - (YScale[4])) / 2 + YScale[4];

            YTicks.Clear();

            //Find the Height of the YScale Canvas
            IEnumerator ye = yScale.Children.GetEnumerator();
            double CanvasYScaleHeight = yScale.ActualHeight;
            int x = 0;
            //Update all the textblock labels with the values
            while (ye.MoveNext())
            {
                TextBlock thisY = (TextBlock)ye.Current;
                // The children must be TextBlocks ordered top to bottom to match YScale; each
                // takes its value, a zero as well.
                thisY.Text = YScale[x].ToString();
                int tempY = 0;
                //Just override their canvas setting left and position the next one
                if (x >= 1 && x <= 3)
                {
                    // Labels 1 to 3 sit at quarter heights. Both bounds are even thousands, so
                    // the span divides by four exactly and the ticks land on the same
                    // quarters.
                    tempY = (int)(CanvasYScaleHeight * (.25d * x));
                    Canvas.SetTop(thisY, tempY - 7);
                    //Divid the cnvasheight by the interval between labels
                    double ticLocation = ((YScale[0] - YScale[x]) * CanvasYScaleHeight / (YScale[0] - YScale[4]));
                    // Y ticks run 10 px in from the left edge of the plot canvas.
                    YTicks.Add(new Point(0, ticLocation));
                    YTicks.Add(new Point(10, ticLocation));
                }
                x++;
            }

            //Lets set the XScale values
            XScale[0] = (int)(XMin - 10) / 10;
            XScale[4] = (int)(XMax + 10) / 10;

            if (XScale[4] % 2 > 0) XScale[4]++;

            XScale[0] = XScale[0] * 10;
            XScale[4] = XScale[4] * 10;

            XScale[2] = XScale[4] / 2;
            XScale[1] = XScale[2] / 2;
            XScale[3] = ((XScale[4]) - (XScale[2])) / 2 + XScale[2];

            XTicks.Clear();

            //Find the Width of the XScale Canvas
            int CanvasXScaleWidth = (int)xScale.ActualWidth;
            int SubCenter = 0;
            //Update all the textblock labels with the values
            IEnumerator en = xScale.Children.GetEnumerator();
            int n = 0;
            while (en.MoveNext())
            {
                TextBlock thisX = (TextBlock)en.Current;
                // The first label always reads "0" and sits where zero falls. For -10..100 on 440
                // px, that is 10*440/110 = 40.
                if (n == 0)
                {
                    thisX.Text = "0";
                    SubCenter = ((0 - XScale[0]) * CanvasXScaleWidth) / (XScale[4] - XScale[0]);
                    Canvas.SetLeft(thisX, SubCenter);

                }
                else if (n == 4)
                {
                    thisX.Text = XScale[n].ToString();
                    // The last label is pinned to the right edge instead of being computed.
                    Canvas.SetRight(thisX, 0);
                } 
                else
                {
                    thisX.Text = XScale[n].ToString();
                    //Just override their canvas setting left and position the next one
                    SubCenter = ((XScale[n] - XScale[0]) * CanvasXScaleWidth) / (XScale[4] - XScale[0]);
                    if (n == 3)
                    {
                        Canvas.SetLeft(thisX, SubCenter - 8);
                    }
                    else{
                        Canvas.SetLeft(thisX, SubCenter - 5);
                    }


                    //Divid the cnvasheight by the interval between labels
                    double ticLocation = ((XScale[n] - XScale[0]) * CanvasXScaleWidth ) / (double)(XScale[4] - XScale[0]);
                    // X ticks take the Y label canvas height as the plot's bottom edge, which
                    // assumes both canvases are equally tall. Each tick rises 10 px.
                    XTicks.Add(new Point(ticLocation, CanvasYScaleHeight));
                    XTicks.Add(new Point(ticLocation, CanvasYScaleHeight - 10));

                }
                n++;
            }
        }

        #endregion

        #region Resize and Clear
        /// <summary>
        /// Maps one trace to canvas pixels and flips Y so that YScale[0] is at the top. Example:
        /// load 7000 on 14000..0 with height 300 gives 150.
        /// </summary>
        private void GraphScene(short cIndex)
        {
            //Get the height and width of the canvas/graph
            width = CanvasWidth;
            height = CanvasHeight;

            //Offset values to change the range of values
            offsetX = -(XScale[0]); 
            offsetY = YScale[0];

            //Scale factor of each graph is the canvas value over the difference between max and min values on the x and y axis
            graphToCanvasX = width / ((XScale[4] - XScale[0]));
            graphToCanvasY = height / ((YScale[0] - YScale[4]));

            PointCollection canvasPoints = new PointCollection();

            //Process the raw point through the transformation into the final points.
            for (int x = 0; x < rawPoints.Count; x++)
            {
                double transX = (rawPoints[x].X + offsetX) * graphToCanvasX;
                double transY = (rawPoints[x].Y - YScale[4]) / (YScale[0] - YScale[4]);
                double pY = (1 - transY) * height;

                canvasPoints.Add(ClampedPoint(transX, pY));
            }

            // Make this PointCollection unmodifiable for performance benefits. 
                canvasPoints.Freeze();
                // Create a Polyline element that uses this PointCollection. 
                Polyline myPolyline = new Polyline();

                myPolyline.Stroke = brushColors[cIndex % brushColors.Length];
                myPolyline.StrokeThickness = 1;
                myPolyline.Points = canvasPoints;

                // Draw a Polyline object using a custom PointCollection. 
                dynagraph.Children.Add(myPolyline);
        }

        //This is used to clamp the points on the canvas
        //within "reasonable" bounds.
        private Point ClampedPoint(double x, double y)
        {
            if (Double.IsPositiveInfinity(x) || x > CanvasWidth * 2)
                x = CanvasWidth * 2;
            else if (Double.IsNegativeInfinity(x) || x < -CanvasWidth)
                x = -CanvasWidth;
            else if (double.IsNaN(x))
                x = -CanvasWidth;

            if (Double.IsPositiveInfinity(y) || y > CanvasHeight * 2)
                y = CanvasHeight * 2;
            else if (Double.IsNegativeInfinity(y) || y < -CanvasHeight)
                y = -CanvasHeight;
            else if (double.IsNaN(y))
                y = -CanvasHeight;

            return new Point(x, y);
        }

        /// <summary>
        /// Resets the min and max values for the x and y axis
        /// </summary>
        private void ResetXYScales()
        {
            XMax = 10;
            XMin = 0;
            YMax = 10;
            YMin = 0;
        }



        #endregion
    }

    /// <summary>
    /// Draws a dotted vertical line at x = 0, a solid horizontal line at y = 0 and the tick pairs
    /// on the plot canvas. It uses the size captured when it was constructed.
    /// </summary>
    public class DrawAxisHelper
    {
        double xmin;
        double xmax;
        double ymin;
        double ymax;
        private Canvas screen;
        private Size screenSize;
        private Canvas yAxisScreen;
        public DrawAxisHelper(Canvas screen, Size screenSize)
          
        {
            this.screen = screen;
            this.screenSize = screenSize;
        }

        public void DrawAxes(double xmin, double xmax, double ymin, double ymax, PointCollection xTicks, PointCollection yTicks, Canvas YCanvas)
        {
            this.xmin = xmin;
            this.xmax = xmax;
            this.ymin = ymin;
            this.ymax = ymax;

            double screenWidth = screenSize.Width;
            double screenHeight = screenSize.Height;
            double screenXWidth = xmax - xmin;
            double screenYHeight = ymax - ymin;

            double xorigin;
            double yorigin;

            // Gives the fraction of the width where x = 0 lies. For -10..100 that is 10/110, which
            // is 40 px on 440 px after Floor.
            if (xmin >= 0)
                xorigin = 0;
            else if (xmax <= 0)
                xorigin = 1;
            else
                xorigin = (-xmin / (screenXWidth));
            // Measured from the top, so ymin >= 0 puts zero at the bottom. The caller passes
            // YScale[4] as ymin and YScale[0] as ymax.
            if (ymin >= 0)
                yorigin = 1;
            else if (ymax <= 0)
                yorigin = 0;
            else
                yorigin = (ymax / screenYHeight);

            xorigin = Math.Floor(xorigin * (screenWidth - 0));
            yorigin = Math.Floor(yorigin * (screenHeight - 0));

            DrawLine(xorigin, 0, xorigin, screenHeight, true);
            
            //Drawing a line on the outside edge is cool except when the axis [title] falls on a graph marker.
            //therefore, added this if condition.
            if(Math.Abs(yorigin - screenHeight) >= 5){
                DrawLine(0, yorigin, screenWidth, yorigin, false);

                TextBlock tb = new TextBlock();
                tb.Text = "0";
                screen.Children.Add(tb);
                Canvas.SetTop(tb, yorigin - 16);
                Canvas.SetLeft(tb, 0);
            }

            int tickOne = 0;
            Point xOrigin = new Point();
            //for x tickmarks
            if (xTicks.Count == 6) // to see if theres aany new values in the list.
            {
                foreach (Point p in xTicks)
                {
                    if (tickOne == 0){
                        xOrigin = p;   //the first point of each pair is the start of the tick.
                        tickOne = 1;
                    }
                    else // now we can build the second part of the function to draw the x ticks
                    {

                        tickOne = 0;
                        Line lineX = new Line();
                        lineX.Stroke = Brushes.Red;
                        lineX.StrokeThickness = 1;
                        lineX.X1 = xOrigin.X; lineX.Y1 = xOrigin.Y;
                        lineX.X2 = p.X; lineX.Y2 = p.Y;
                        screen.Children.Add(lineX);
                    }
                }
            }

            tickOne = 0;

            //for y tickmarks
            if (yTicks.Count == 6) // to see if theres any new values in the list.
            {
                foreach (Point p in yTicks)
                {
                    if (tickOne == 0){
                        xOrigin = p;    //the first point of each pair is the start of the tick.
                        tickOne = 1;
                    }
                    else // now we can build the second part of the function to draw the y ticks
                    {
                        tickOne = 0;
                        Line l = new Line();
                        l.Stroke = Brushes.Red;
                        l.StrokeThickness = 1;
                        l.X1 = xOrigin.X; l.Y1 = xOrigin.Y;
                        l.X2 = p.X; l.Y2 = p.Y;
                        screen.Children.Add(l);
                    }
                }
            }
        }

        private void DrawLine(double x1, double y1, double x2, double y2, bool dotted)
        {
            Line axis = new Line();
            axis.X1 = x1;
            axis.Y1 = y1;
            axis.X2 = x2;
            axis.Y2 = y2;
            axis.Stroke = Brushes.Red;
            axis.StrokeThickness = 1;
            if (dotted == true)
            {
                DoubleCollection t = new DoubleCollection();
                t.Add(3);
                t.Add(3);
                axis.StrokeDashArray = t;
            }
            screen.Children.Add(axis);
        }
    }
}
