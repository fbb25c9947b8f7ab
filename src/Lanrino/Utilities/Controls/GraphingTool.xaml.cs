/*
 * Hosts an interactive plot: a clipped canvas in the centre grid cell, a border over it, an
 * optional title label above, and axis plotters docked beside it, with the drawn curves held in a
 * list capped at 20. Left button down, move and up form one gesture: in zoom mode they draw a
 * selection rectangle and pass its pixel bounds to every axis, otherwise the positions go to each
 * axis's own mouse-move handling. With the button up, moving over a drawn curve shows a dashed
 * crosshair, and a tooltip shows the pointer converted to axis values. Grid lines are rebuilt from
 * the default axes' tick spacing whenever the canvas loads or changes size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.ObjectModel;

namespace Lanrino.Utilities.Controls
{
    /// <summary>
    /// Interaction logic for GraphingTool.xaml
    /// </summary>
    public partial class GraphingTool : UserControl
    {
        private const int numOfGridRows = 2;
        private const int numOfGridColumns = 2;

        /// <summary>
        /// Default axes created in GraphingTool_Initialized; the crosshair value conversion and the
        /// grid-line spacing read only these two, even when more axes are registered.
        /// </summary>
        private AxisPlotter xAxis, yAxis;
        private Canvas graphCanvas;
        private Border graphBorder;

        private Label graphTitle;
        
        /// <summary>
        /// Crosshair lines, created on demand while the pointer is over a curve and set back to
        /// null once removed, so null means not on the canvas.
        /// </summary>
        private Line toolTipVerticalLine, toolTipHorizontalLine;
        private TextBlock toolTipText;

        /// <summary>
        /// Canvas position where a zoom drag began; paired with rectSelectArea, which is non-null
        /// only between a zoom-mode button down and the following button up.
        /// </summary>
        private Point mouseStartPosition;
        private Rectangle rectSelectArea;
                
        /// <summary>
        /// Curves in the order they were added; index 0 is the oldest and the first dropped when
        /// the cap in AddGraphDrawing is reached.
        /// </summary>
        private ObservableCollection<GraphDrawing> drawings;       
        
        private AxisPlotter XAxis
        {
            get
            {
                return xAxis;
            }
        }

        private AxisPlotter YAxis
        {
            get
            {
                return yAxis;
            }
        }

        /// <summary>
        /// Every registered axis, split by orientation; the mouse, zoom, scale and clear operations
        /// loop over both lists.
        /// </summary>
        private ObservableCollection<AxisPlotter> xAxisCollection { get; set; }
        private ObservableCollection<AxisPlotter> yAxisCollection { get; set; }

        public static readonly DependencyProperty GraphTitleProperty =
            DependencyProperty.Register("GraphTitle", typeof(string), typeof(GraphingTool), new PropertyMetadata(null));
        public string GraphTitle
        {
            get { return (string)GetValue(GraphTitleProperty); }
            set { SetValue(GraphTitleProperty, value); }
        }

        private ObservableCollection<UIElement> verticalGridLines { get; set; }
        private ObservableCollection<UIElement> horizontalGridLines { get; set; }        

        public static readonly DependencyProperty ShowVerticalGridLinesProperty =
            DependencyProperty.Register("ShowVerticalGridLines", typeof(bool), typeof(GraphingTool), new PropertyMetadata(false));
        public bool ShowVerticalGridLines
        {
            get { return (bool)GetValue(ShowVerticalGridLinesProperty); }
            set { SetValue(ShowVerticalGridLinesProperty, value); }
        }

        public static readonly DependencyProperty ShowHorizontalGridLinesProperty =
            DependencyProperty.Register("ShowHorizontalGridLines", typeof(bool), typeof(GraphingTool), new PropertyMetadata(false));
        public bool ShowHorizontalGridLines
        {
            get { return (bool)GetValue(ShowHorizontalGridLinesProperty); }
            set { SetValue(ShowHorizontalGridLinesProperty, value); }
        }

        public static readonly DependencyProperty ScaleToFitProperty =
            DependencyProperty.Register("ScaleToFit", typeof(bool), typeof(GraphingTool), new PropertyMetadata(false));
        public bool ScaleToFit
        {
            get { return (bool)GetValue(ScaleToFitProperty); }
            set { SetValue(ScaleToFitProperty, value); }
        }

        /// <summary>
        /// When true, a left drag draws a selection rectangle instead of passing mouse positions to
        /// the axes.
        /// </summary>
        public static readonly DependencyProperty IsZoomProperty =
            DependencyProperty.Register("IsZoom", typeof(bool), typeof(GraphingTool), new PropertyMetadata(false));
        public bool IsZoom
        {
            get { return (bool)GetValue(IsZoomProperty); }
            set { SetValue(IsZoomProperty, value); }
        }

        public static readonly DependencyProperty IsPointerProperty =
            DependencyProperty.Register("IsPointer", typeof(bool), typeof(GraphingTool), new PropertyMetadata(false));
        public bool IsPointer
        {
            get { return (bool)GetValue(IsPointerProperty); }
            set { SetValue(IsPointerProperty, value); }
        }

        /// <summary>
        /// Enables the coordinate tooltip and crosshair while the left button is up.
        /// </summary>
        public static readonly DependencyProperty ShowCrosshairProperty =
            DependencyProperty.Register("ShowCrosshair", typeof(bool), typeof(GraphingTool), new PropertyMetadata(false));
        public bool ShowCrosshair
        {
            get { return (bool)GetValue(ShowCrosshairProperty); }
            set { SetValue(ShowCrosshairProperty, value); }
        }


        public GraphingTool()
        {
            ScaleToFit = true;
            IsZoom = false;
            IsPointer = true;
            ShowVerticalGridLines = true;
            ShowHorizontalGridLines = true;
            ShowCrosshair = true;
            // The collections are created before InitializeComponent because
            // GraphingTool_Initialized adds the default axes to xAxisCollection and
            // yAxisCollection, so the lists must exist by the time it runs.
            drawings = new ObservableCollection<GraphDrawing>();
            verticalGridLines = new ObservableCollection<UIElement>();
            horizontalGridLines = new ObservableCollection<UIElement>();
            xAxisCollection = new ObservableCollection<AxisPlotter>();
            yAxisCollection = new ObservableCollection<AxisPlotter>();  
            InitializeComponent();
        }

        private void graphCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            // Three modes: button up shows the crosshair, button down in zoom mode resizes the
            // selection rectangle, and button down otherwise forwards the event to every axis.
            if (e.LeftButton == MouseButtonState.Released)
            {
                if (ShowCrosshair && sender is FrameworkElement)
                {
                    Point mousePos = e.GetPosition(graphCanvas);

                    ToolTip localToolTip = (sender as FrameworkElement).ToolTip as ToolTip;
                    // Maps the pixel position linearly onto the default axes. For example, with
                    // width 400, x 100, min 0 and max 200, xValue is 0.25 * 200 + 0 = 50; y is
                    // flipped because canvas y grows downward, so height 200, y 50, min 0 and max
                    // 100 give (1 - 0.25) * 100 = 75.
                    double xValue = (mousePos.X / graphCanvas.ActualWidth) * (XAxis.maximumValue - XAxis.minimumValue) + XAxis.minimumValue;
                    double yValue = (1-(mousePos.Y / graphCanvas.ActualHeight)) * (YAxis.maximumValue - YAxis.minimumValue) + YAxis.minimumValue;
                    localToolTip.Content = "Pos: " + xValue.ToString("0.##") + ", Load: " + yValue.ToString("0.##");
                    // The tooltip uses relative placement, so these offsets keep it 10 pixels
                    // right of and below the pointer.
                    localToolTip.HorizontalOffset = mousePos.X + 10;
                    localToolTip.VerticalOffset = mousePos.Y + 10;
                    // The crosshair appears only when the element under the pointer is the
                    // polyline of a registered drawing; any element that is not a polyline removes
                    // it, and a polyline not in drawings leaves it as it was.
                    if (e.OriginalSource is Polyline) 
                    {
                        Polyline poly = e.OriginalSource as Polyline;
                        foreach (GraphDrawing d in drawings)
                        {
                            if (d.drawing == poly)
                            {                               
                                // create horizontal line
                                if (toolTipHorizontalLine == null)
                                {
                                    // IsHitTestVisible is false because the line sits under the
                                    // pointer; if it were hit-testable it would become the
                                    // OriginalSource, fail the Polyline test and be removed on the
                                    // next move, so the crosshair would flicker.
                                    toolTipHorizontalLine = new Line()
                                    {
                                        Stroke = this.Foreground,
                                        StrokeThickness = 2,
                                        StrokeDashArray = new DoubleCollection() { 2 },
                                        IsHitTestVisible = false
                                    };
                                    toolTipHorizontalLine.X1 = 0;
                                    // The line is sized to the canvas once, when it is created; a
                                    // later resize does not stretch it until it is removed and
                                    // made again.
                                    toolTipHorizontalLine.X2 = graphCanvas.ActualWidth;
                                    toolTipHorizontalLine.Y1 = 0;
                                    toolTipHorizontalLine.Y2 = 0;
                                    graphCanvas.Children.Add(toolTipHorizontalLine);
                                }
                                // Only the top offset moves, so the full-width line follows the
                                // pointer vertically.
                                Canvas.SetTop(toolTipHorizontalLine, mousePos.Y);

                                // create vertical line
                                if (toolTipVerticalLine == null)
                                {
                                    toolTipVerticalLine = new Line()
                                    {
                                        Stroke = this.Foreground,
                                        StrokeThickness = 2,
                                        StrokeDashArray = new DoubleCollection() { 2 },
                                        IsHitTestVisible = false
                                    };
                                    toolTipVerticalLine.X1 = 0;
                                    toolTipVerticalLine.X2 = 0;
                                    toolTipVerticalLine.Y1 = 0;
                                    toolTipVerticalLine.Y2 = graphCanvas.ActualHeight;
                                    graphCanvas.Children.Add(toolTipVerticalLine);
                                }
                                // The full-height line is moved left and right the same way.
                                Canvas.SetLeft(toolTipVerticalLine, mousePos.X);
                            }
                        }
                    }
                    else
                    {
                        if (toolTipHorizontalLine != null)
                        {
                            graphCanvas.Children.Remove(toolTipHorizontalLine);
                            toolTipHorizontalLine = null;
                        }
                        if (toolTipVerticalLine != null)
                        {
                            graphCanvas.Children.Remove(toolTipVerticalLine);
                            toolTipVerticalLine = null;
                        }
                    }
                    
                }
                
            } 
            else if (IsZoom) 
            { 
                if(rectSelectArea != null)
                {
                    Point mousePos = e.GetPosition(graphCanvas);
                    // Normalises the drag so the rectangle is valid in any direction. For example,
                    // a start of (100, 80) and a pointer at (40, 120) give left 40, top 80, width
                    // 60 and height 40.
                    double xPos = Math.Min(mousePos.X, mouseStartPosition.X);
                    double yPos = Math.Min(mousePos.Y, mouseStartPosition.Y);
                    double width = Math.Max(mousePos.X, mouseStartPosition.X) - xPos;
                    double height = Math.Max(mousePos.Y, mouseStartPosition.Y) - yPos;

                    rectSelectArea.Width = width;
                    rectSelectArea.Height = height;
                    Canvas.SetLeft(rectSelectArea, xPos);
                    Canvas.SetTop(rectSelectArea, yPos);
                }
            }
            else
            {
                foreach (AxisPlotter ap in xAxisCollection)
                {
                    ap.axisCanvas_MouseMove(sender, e);
                }
                foreach (AxisPlotter ap in yAxisCollection)
                {
                    ap.axisCanvas_MouseMove(sender, e);
                }
            }
        }

        private void graphCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // After a short pause the live button state is read again; if the left button is down
            // once more, the handler returns without ending the gesture, leaving the rectangle and
            // mouse capture in place.
            System.Threading.Thread.Sleep(10);
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                return;
            }
            if (IsZoom && rectSelectArea != null)
            {
                Point mousePos = e.GetPosition(graphCanvas);
                double xStart = Math.Min(mousePos.X, mouseStartPosition.X);
                double yStart = Math.Min(mousePos.Y, mouseStartPosition.Y);
                double xEnd = Math.Max(mousePos.X, mouseStartPosition.X);
                double yEnd = Math.Max(mousePos.Y, mouseStartPosition.Y);
                // Selections of 10 pixels or less in either direction do not rescale; the
                // rectangle is removed either way.
                if ((yEnd - yStart) > 10 && (xEnd - xStart) > 10)
                {
                    foreach (AxisPlotter ap in xAxisCollection)
                    {
                        // Horizontal axes receive the right edge first, while vertical axes
                        // receive the top pixel first; the pixel bounds are passed as-is for each
                        // axis to interpret.
                        ap.RescaleAxis(xEnd, xStart);
                    }
                    foreach (AxisPlotter ap in yAxisCollection)
                    {
                        ap.RescaleAxis(yStart, yEnd);
                    }
                }
                graphCanvas.Children.Remove(rectSelectArea);
                rectSelectArea = null;
            }
            // Pairs with CaptureMouse in the button-down handler, which keeps move and up events
            // coming to the canvas while the pointer is outside it.
            graphCanvas.ReleaseMouseCapture();

            
        }

        private void graphCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (IsZoom)
            {
                mouseStartPosition = e.GetPosition(graphCanvas);
                // The rectangle starts with no Width or Height set and gets its size on the first
                // drag move.
                rectSelectArea = new Rectangle()
                {
                    Stroke = this.Foreground,
                    StrokeThickness = 1,
                    StrokeDashArray = new DoubleCollection() { 2 }
                };
                Canvas.SetLeft(rectSelectArea, mouseStartPosition.X);
                Canvas.SetTop(rectSelectArea, mouseStartPosition.Y);

                graphCanvas.Children.Add(rectSelectArea);
            }
            else
            {
                foreach (AxisPlotter ap in xAxisCollection)
                {
                    // Outside zoom mode each axis records where the drag began for its own
                    // mouse-move handling.
                    ap.mousePrevPosition = e.GetPosition(graphCanvas);
                }
                foreach (AxisPlotter ap in yAxisCollection)
                {
                    ap.mousePrevPosition = e.GetPosition(graphCanvas);
                }
            }
            graphCanvas.CaptureMouse();
        }

        private void graphCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Grid lines use ActualWidth and ActualHeight, so they are rebuilt whenever those
            // change and on first load.
            RefreshGridLines();
        }

        private void graphCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            RefreshGridLines();
        }

        /// <summary>
        /// Hooked to MouseWheel; delegate variance lets this MouseEventArgs handler accept the
        /// wheel event args.
        /// </summary>
        private void graphCanvas_MouseWheel(object sender, MouseEventArgs e)
        {
            ToolTip t = graphCanvas.ToolTip as ToolTip;
            // Wheel input is passed to the axes only while the coordinate tooltip is closed and
            // the left button is up.
            if (!t.IsOpen)
            {
                if (e.LeftButton == MouseButtonState.Released)
                {
                    foreach (AxisPlotter ap in xAxisCollection)
                    {
                        ap.axisCanvas_MouseMove(sender, e);
                    }
                    foreach (AxisPlotter ap in yAxisCollection)
                    {
                        ap.axisCanvas_MouseMove(sender, e);
                    }
                }
            }
        }

        public void AddAxisPlotterToControl(AxisPlotter newAxis)
        {
            // The axis gets the plot canvas and this control before GetCanvas is called; vertical
            // axes dock on the right of YAxisDock and horizontal ones on top in XAxisDock, so each
            // new axis sits beside the ones added earlier.
            newAxis.graphCanvas = graphCanvas;
            newAxis.parent = this;
            Canvas newCanvas = newAxis.GetCanvas();
            if (newAxis.orientation == AxisOrientation.VERTICAL)
            {
                DockPanel.SetDock(newCanvas, Dock.Right);
                YAxisDock.Children.Add(newCanvas);
                yAxisCollection.Add(newAxis);
            }
            else
            {
                DockPanel.SetDock(newCanvas, Dock.Top);
                XAxisDock.Children.Add(newCanvas);
                xAxisCollection.Add(newAxis);
            }
        }

        public AxisPlotter GetXAxis(int index)
        {
            // An index past the end returns null; a negative index reaches the collection indexer,
            // which throws ArgumentOutOfRangeException.
            if (index < xAxisCollection.Count)
            {
                return xAxisCollection[index];
            }
            return null;
        }

        public AxisPlotter GetYAxis(int index)
        {
            if (index < yAxisCollection.Count)
            {
                return yAxisCollection[index];
            }
            return null;
        }

        public void AddGraphDrawing(GraphDrawing newDrawing)
        {
            // The chart keeps at most 20 curves. The oldest is dropped from the list, the canvas
            // and its axes before the new one is added.
            if (drawings.Count >= 20)
            {
                // remove the oldest drawing
                GraphDrawing old = drawings[0];
                // For example, with 20 curves held, adding one more drops drawings[0] and leaves
                // 20.
                drawings.RemoveAt(0);
                if (old.drawing != null)
                {
                    graphCanvas.Children.Remove(old.drawing);
                }
                // Trims the axes of the drawing just removed.
                old.xAxis.RemoveOldestDrawing();
                old.yAxis.RemoveOldestDrawing();                
            }
            // The drawing is registered with both of its axes before any scale revert and before
            // it is drawn, and it is drawn last, onto the shared canvas.
            newDrawing.xAxis.AddGraphDrawing(newDrawing);
            newDrawing.yAxis.AddGraphDrawing(newDrawing);
            // With ScaleToFit on, the new drawing's axes are reverted without the true argument
            // that RevertToOriginalScales below passes.
            if (ScaleToFit)
            {
                newDrawing.xAxis.RevertToOriginalScales(false);
                newDrawing.yAxis.RevertToOriginalScales(false);
            }
            drawings.Add(newDrawing);
            
            newDrawing.GraphScene(graphCanvas);
        }

        public void ClearGraph()
        {
            // Only curve visuals are removed; grid lines, the crosshair and any selection
            // rectangle stay on the canvas.
            foreach (GraphDrawing d in drawings)
            {
                if (d.drawing != null)
                {
                    graphCanvas.Children.Remove(d.drawing);
                }
            }
            drawings.Clear();
            foreach (AxisPlotter ap in xAxisCollection)
            {
                ap.ClearAxis();
            }
            foreach (AxisPlotter ap in yAxisCollection)
            {
                ap.ClearAxis();
            }
        }

        public void RevertToOriginalScales()
        {
            foreach (AxisPlotter ap in xAxisCollection)
            {
                ap.RevertToOriginalScales(true);
            }
            foreach (AxisPlotter ap in yAxisCollection)
            {
                ap.RevertToOriginalScales(true);
            }
        }

        public void UpdateScaleToFit()
        {
            // ScaleToFit ends up true only if every axis in both lists reports ScaleToFit; with no
            // axes at all it stays true.
            bool localScaleToFit = true;
            if (localScaleToFit)
            {
                foreach (AxisPlotter ap in xAxisCollection)
                {
                    if (!ap.ScaleToFit)
                    {
                        localScaleToFit = false;
                    }
                }
            }
            if (localScaleToFit)
            {
                foreach (AxisPlotter ap in yAxisCollection)
                {
                    if (!ap.ScaleToFit)
                    {
                        localScaleToFit = false;
                    }
                }
            }
            // The property is written only when the value changes, which avoids a redundant
            // SetValue.
            if (ScaleToFit != localScaleToFit)
            {
                ScaleToFit = localScaleToFit;
            }
        }

        public void UpdateIsPointer()
        {
            // The cursor follows IsZoom: a scroll-all cursor in zoom mode and an arrow otherwise.
            if (IsZoom)
            {
                graphCanvas.Cursor = Cursors.ScrollAll;
            }
            else
            {
                graphCanvas.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// The same factor goes to every axis; StandardGraph passes 1.2 to zoom out and 0.8 to zoom
        /// in.
        /// </summary>
        public void ZoomAll(float zoomPercentage)
        {
            foreach (AxisPlotter ap in xAxisCollection)
            {
                ap.ManualZoom(zoomPercentage);
            }
            foreach (AxisPlotter ap in yAxisCollection)
            {
                ap.ManualZoom(zoomPercentage);
            }
        }

        private void RefreshGridLines()
        {
            // Every old line is removed from the canvas and its list before the lines are rebuilt,
            // so repeated resizes do not pile up lines; a flag set to false just leaves its list
            // empty.
            foreach (UIElement ui in verticalGridLines)
            {                
                graphCanvas.Children.Remove(ui);
            }
            verticalGridLines.Clear();            
            foreach (UIElement ui in horizontalGridLines)
            {
                graphCanvas.Children.Remove(ui);
            }
            horizontalGridLines.Clear();
            if (ShowVerticalGridLines)
            {
                RefreshGridLines(AxisOrientation.VERTICAL);
                foreach (UIElement ui in verticalGridLines)
                {
                    graphCanvas.Children.Add(ui);
                }
            }
            if (ShowHorizontalGridLines)
            {
                RefreshGridLines(AxisOrientation.HORIZONTAL);
                foreach (UIElement ui in horizontalGridLines)
                {
                    graphCanvas.Children.Add(ui);
                }
            }            
        }

        /// <summary>
        /// VERTICAL builds lines that span the full width, stepped upward from the bottom by the y
        /// axis's major spacing; HORIZONTAL builds full-height lines stepped rightward from 0 by
        /// the x axis's spacing. For example, height 300 with a minor spacing of 10 and a ratio of
        /// 5 gives spacing 50 and 1 + 6 = 7 lines, at y = 300, 250, ..., 0.
        /// </summary>
        private void RefreshGridLines(AxisOrientation orientation)
        {
            Line line;
            double location;
            // Starts at 1 so a line is drawn at the starting edge as well as one per full spacing
            // step.
            int numOfGridLines = 1;
            double spaceBetween;

            double height = graphCanvas.ActualHeight;
            double width = graphCanvas.ActualWidth;

            if (orientation == AxisOrientation.VERTICAL)
            {
                // vertical gridlines
                spaceBetween = yAxis.minorTickSpace * yAxis.minorToMajorTicksRatio;
                numOfGridLines += (int)(height / spaceBetween);
                location = height;
            }
            else
            {
                // horizontal gridlines
                spaceBetween = xAxis.minorTickSpace * xAxis.minorToMajorTicksRatio;
                numOfGridLines += (int)(width / spaceBetween);
                location = 0;
            }
            for (int i = 0; i < numOfGridLines; i++)
            {
                line = new Line();
                // Foreground is read when the line is made, so a later change of Foreground shows
                // only after the next rebuild.
                line.Stroke = this.Foreground;
                line.StrokeThickness = 1;                
                if (orientation == AxisOrientation.VERTICAL)
                {
                    line.X1 = 0;
                    line.Y1 = location;
                    line.X2 = width;
                    line.Y2 = location;
                    location -= spaceBetween;
                    verticalGridLines.Add(line);
                }
                else
                {
                    line.X1 = location;
                    line.Y1 = height;
                    line.X2 = location;
                    line.Y2 = 0;
                    location += spaceBetween;
                    horizontalGridLines.Add(line);
                }
            }
        }

        private void RefreshTitle()
        {
            // The label is always removed first and added back only for a non-empty title, so a
            // null or empty title hides it.
            if (graphTitle != null)
            {
                GraphingGrid.Children.Remove(graphTitle);
            }
            if (GraphTitle != null && GraphTitle.Length > 0)
            {
                // The label is created once and reused; its Foreground is taken at creation, and
                // it sits in row 0, column 1, above the plot.
                if (graphTitle == null)
                {
                    graphTitle = new Label();
                    graphTitle.Foreground = this.Foreground;
                    graphTitle.Content = GraphTitle;
                    graphTitle.HorizontalAlignment = HorizontalAlignment.Center;
                    graphTitle.VerticalAlignment = VerticalAlignment.Top;
                    graphTitle.VerticalContentAlignment = VerticalAlignment.Top;
                    graphTitle.Height = double.NaN;
                    graphTitle.Width = double.NaN;
                    graphTitle.SetValue(Grid.RowProperty, 0);
                    graphTitle.SetValue(Grid.ColumnProperty, 1);
                }
                graphTitle.Content = GraphTitle;
                GraphingGrid.Children.Add(graphTitle);
            }
        }

        public void UpdateTitle(string newTitle)
        {
            // GraphTitle has no change callback, so setting the property alone does not update the
            // label; this method sets it and then refreshes.
            GraphTitle = newTitle;
            RefreshTitle();
        }

        private void GraphingTool_Initialized(object sender, EventArgs e)
        {
            RefreshTitle();
            
            // setup graphCanvas
            graphCanvas = new Canvas();
            // Clipping keeps curves and lines drawn outside the axis range inside the plot; the
            // transparent background makes empty areas receive mouse events, which a null
            // background would not.
            graphCanvas.ClipToBounds = true;
            graphCanvas.Background = System.Windows.Media.Brushes.Transparent;
            graphCanvas.Focusable = true;
            graphCanvas.Loaded += new RoutedEventHandler(graphCanvas_Loaded);
            graphCanvas.SizeChanged += new SizeChangedEventHandler(graphCanvas_SizeChanged);
            graphCanvas.MouseLeftButtonDown += new MouseButtonEventHandler(graphCanvas_MouseLeftButtonDown);
            graphCanvas.MouseLeftButtonUp += new MouseButtonEventHandler(graphCanvas_MouseLeftButtonUp);
            graphCanvas.MouseMove += new MouseEventHandler(graphCanvas_MouseMove);
            graphCanvas.MouseWheel += new MouseWheelEventHandler(graphCanvas_MouseWheel);

            // Zero show delays and the maximum duration keep the coordinate tooltip up and
            // following the pointer.
            ToolTip toolTip = new ToolTip();
            toolTip.Placement = System.Windows.Controls.Primitives.PlacementMode.Relative;
            toolTip.Background = System.Windows.Media.Brushes.Transparent;
            toolTip.BorderBrush = System.Windows.Media.Brushes.Transparent;
            toolTip.HasDropShadow = false;
            toolTip.FontWeight = FontWeights.Bold;
            toolTip.Foreground = this.Foreground;
            graphCanvas.ToolTip = toolTip;
            ToolTipService.SetInitialShowDelay(graphCanvas, 0);
            ToolTipService.SetBetweenShowDelay(graphCanvas, 0);
            ToolTipService.SetShowDuration(graphCanvas, int.MaxValue);

            // The canvas takes the centre cell, row 1 and column 1, which RefreshTitle and the
            // axis docks surround.
            graphCanvas.SetValue(Grid.RowProperty, 1);
            graphCanvas.SetValue(Grid.ColumnProperty, 1);
            GraphingGrid.Children.Add(graphCanvas);
           
            // setup graphBorder
            graphBorder = new Border();
            graphBorder.VerticalAlignment = VerticalAlignment.Stretch;
            graphBorder.HorizontalAlignment = HorizontalAlignment.Stretch;
            graphBorder.BorderThickness = new Thickness(1);
            graphBorder.BorderBrush = this.Foreground;
            if (graphBorder != null)
            {
                graphBorder.SetValue(Grid.RowProperty, 1);
                graphBorder.SetValue(Grid.ColumnProperty, 1);
                GraphingGrid.Children.Add(graphBorder);
            }                       
            
            // Both default axes take Foreground as it is at initialisation, and
            // AddAxisPlotterToControl needs graphCanvas, which is already created above.
            xAxis = new AxisPlotter(AxisOrientation.HORIZONTAL, this.Foreground);            
            yAxis = new AxisPlotter(AxisOrientation.VERTICAL, this.Foreground);
            
            AddAxisPlotterToControl(XAxis);       
            AddAxisPlotterToControl(YAxis);
        }
    }
}
