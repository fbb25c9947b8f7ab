using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Lanrino.Utilities.Controls;

namespace RPOC_Data_Manager
{
/// <summary>
/// Splits each card across two graphs: surface traces go to the first, downhole traces to the
/// second. Card order sets the colour on both graphs.
/// </summary>
public class DualAdvancedCardPlotting
{
    private StandardGraph dynagraph1;
    private StandardGraph dynagraph2;
    private AdvancedCardPlotting iPlot1;
    private AdvancedCardPlotting iPlot2;

    public DualAdvancedCardPlotting(StandardGraph theDynagraph1, StandardGraph theDynagraph2)
    {
        dynagraph1 = theDynagraph1;
        dynagraph2 = theDynagraph2;
        iPlot1 = new AdvancedCardPlotting(theDynagraph1);
        iPlot2 = new AdvancedCardPlotting(theDynagraph2);

        // These titles are set after the plotters are built, because the AdvancedCardPlotting
        // constructor sets the title to "Dynagraph". Reversing the order would overwrite them.
        theDynagraph1.GraphTool.UpdateTitle("Surface Dynagraph");
        theDynagraph2.GraphTool.UpdateTitle("Downhole Dynagraph");
    }
    
    public void CreatePointCollectionsList(DynographEvent dynoEvent)
    {
        // Clearing first means a null event leaves both graphs empty rather than showing the
        // previous cards.
        ClearList();
        if (dynoEvent == null)
        {
            ClearGraph();
            return;
        }

        // The card's position is its colour index (black, red, blue, green, brown, then again).
        // It advances even when a trace is skipped, so a colour stays tied to its card.
        short index = 0;
        foreach (DynoCard card in dynoEvent.Cards)
        {
            iPlot1.SinglePointCollection(card.SurfacePoints, index);
            iPlot2.SinglePointCollection(card.DownholePoints, index);
            index++;
        }
    }

    public void PlotPointCollections()
    {
        iPlot1.PlotPointCollections();
        iPlot2.PlotPointCollections();
    }

    public void ClearGraph()
    {
        ClearList();

        iPlot1.ClearGraph();
        iPlot2.ClearGraph();
    }

    public void ClearList()
    {
        iPlot1.ClearList();
        iPlot2.ClearList();
    }
}


    /// <summary>
    /// This class is designed around use of the StandardGraph control (or a control that derives from that type).
    /// 
    /// This class plots Surface and Downhole dynagraphs on the canvas of a StandardGraph control. First the point collections
    /// are created, then the point collections are plotted, each in the color of its card.
    /// 
    ///NOTE: The surface and downhole dynagraphs are plotted very simply and are NOT centered or rotated.
    /// </summary>
    public class AdvancedCardPlotting
    {
        // Visual properties
        private SolidColorBrush[] brushColors;
        private StandardGraph dynagraph;

        //Data collections and statistics
        private List<PointCollection> plist = new List<PointCollection>();
        /// <summary>
        /// Holds one colour index per plist entry, at the same position, with room for both traces
        /// of the 15 cards a request can ask for.
        /// </summary>
        private Int16[] int16CardColor = new Int16[30];

        public AdvancedCardPlotting(StandardGraph theDynagraph)
        {
            dynagraph = theDynagraph;

            //Assign the list of colored brushes
            SolidColorBrush Black = new SolidColorBrush(Colors.Black);
            SolidColorBrush Red = new SolidColorBrush(Colors.Red);
            SolidColorBrush Blue = new SolidColorBrush(Colors.Blue);
            SolidColorBrush Green = new SolidColorBrush(Colors.Green);
            SolidColorBrush Brown = new SolidColorBrush(Colors.Brown);
            brushColors = new SolidColorBrush[] { Black, Red, Blue, Green, Brown };

            AxisPlotter thisPositionAxis = dynagraph.GraphTool.GetXAxis(0);
            AxisPlotter thisWeightAxis = dynagraph.GraphTool.GetYAxis(0);
            thisWeightAxis.UpdateTitle("Load (Lbs)");
            thisPositionAxis.UpdateTitle("Position (inches)");

            dynagraph.GraphTool.UpdateTitle("Dynagraph");
        }

        /// <summary>
        /// Puts both the surface and the downhole trace of each card on this one graph, in the
        /// card's colour.
        /// </summary>
        public void CreatePointCollectionsList(DynographEvent dynoEvent)
        {
            ClearList();
            if (dynoEvent == null)
            {
                ClearGraph();
                return;
            }

            Int16 plistIndex = 0;
            Int16 int16Index = 0;
            Int16 dynoCount = 0;
            foreach (DynoCard card in dynoEvent.Cards)
            {
                dynoCount++;

                //Surface
                Point[] points = card.SurfacePoints.GetPointD_Aray();
                // Traces with fewer than 25 points are skipped. Repeating the first point closes
                // the load-position loop.
                if (points != null && points.Length >= 25)
                {
                    PointCollection dynagraph1 = new PointCollection(points);
                    dynagraph1.Add(points[0]);
                    plist.Add(dynagraph1);
                    // plistIndex always equals plist.Count here, so each colour slot stays paired
                    // with its collection.
                    int16CardColor[plistIndex++] = int16Index;
                }

                //DownHole
                Point[] DH_Points = card.DownholePoints.GetPointD_Aray();
                if (DH_Points != null && DH_Points.Length >= 25)
                {
                    PointCollection dynagraph2 = new PointCollection(DH_Points);
                    dynagraph2.Add(DH_Points[0]);
                    plist.Add(dynagraph2);
                    int16CardColor[plistIndex++] = int16Index;
                }

                int16Index++;
            }

        }

        public void SinglePointCollection(DataPointCollection card, Int16 colorValue)
        {
            Point[] points = card.GetPointD_Aray();
            if (points != null && points.Length >= 25)
            {
                // The colour goes into the slot the collection is about to occupy, so this must
                // run before Add.
                int16CardColor[plist.Count] = colorValue;
                PointCollection dynagraph = new PointCollection(points);
                dynagraph.Add(points[0]);
                plist.Add(dynagraph);
            }
        }
       

        /// <summary>
        /// Each call adds one drawing per collection. This method never clears the graph itself;
        /// call ClearGraph first for a fresh plot.
        /// </summary>
        public void PlotPointCollections()
        {
            Int16 index = 0;
            AxisPlotter thisPositionAxis = dynagraph.GraphTool.GetXAxis(0);
            AxisPlotter thisWeightAxis = dynagraph.GraphTool.GetYAxis(0);
            foreach (PointCollection currentPoints in plist)
            {
                GraphDrawing polyline = new GraphDrawing(thisPositionAxis, thisWeightAxis);
                polyline.CreatePolyLine(currentPoints, brushColors[int16CardColor[index++] % brushColors.Length]);
                dynagraph.GraphTool.AddGraphDrawing(polyline);
            }
        }

        public void ClearGraph()
        {
            ClearList();
            dynagraph.GraphTool.ClearGraph();
        }

        public void ClearList()
        {
            plist.Clear();
        }
    }
}
