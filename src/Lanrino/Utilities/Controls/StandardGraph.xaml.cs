/*
 * Wraps a GraphingTool with handlers for toolbar-style controls: reverting to the original scales,
 * fixed zoom steps in and out, switching the cursor for pointer or zoom-box mode, and saving the
 * rendered graph as an image file. Each handler hands off to a public GraphingTool method, except
 * saving, which renders the control to a bitmap and encodes it in the format chosen in the dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.IO;
using Microsoft.Win32;
using System.Windows.Media;

namespace Lanrino.Utilities.Controls
{
    /// <summary>
    /// Interaction logic for StandardGraph.xaml
    /// </summary>
    public partial class StandardGraph : UserControl
    {
        public GraphingTool StandardGraphTool
        {
            get { return GraphTool; }
            set { GraphTool = value; }
        }

        public StandardGraph()
        {
            InitializeComponent();
        }

        public void ScaleToFit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Reverts every axis, unlike AddGraphDrawing, which reverts only the new curve's axes.
            GraphTool.RevertToOriginalScales();
        }

        private void ZoomOut_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // A factor above 1 zooms out and one below 1 zooms in; both go to every axis through
            // ZoomAll.
            GraphTool.ZoomAll(1.2f);
        }

        private void ZoomIn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            GraphTool.ZoomAll(0.8f);
        }

        private void Pointer_ZoomBox_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only the cursor changes here; it follows the current IsZoom value of the graph.
            GraphTool.UpdateIsPointer();
        }

        private void Save_Graph_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.AddExtension = true;
            dlg.Filter = "Bitmap File (*.bmp)|*.bmp|GIF File (*.gif)|*.gif|JPEG File (*.jpg)|*.jpg|PNG File (*.png)|*.png|TIFF File (*.tif)|*.tif|EMF File (*.emf)|*.emf";
            // FilterIndex is 1-based, so 4 preselects the PNG entry, which matches DefaultExt.
            dlg.FilterIndex = 4;
            dlg.DefaultExt = "png";
            // ShowDialog returns a nullable bool; a cancel or a null result leaves without saving.
            if (dlg.ShowDialog() != true)
            {
                return;
            }

            // Create a render bitmap and push the surface to it
            RenderTargetBitmap renderBitmap =
                new RenderTargetBitmap(
                  (int)this.GraphTool.RenderSize.Width,
                  (int)this.GraphTool.RenderSize.Height,
                  96d,
                  96d,
                  System.Windows.Media.PixelFormats.Default);
            // Renders the graph control at 96 DPI; RenderSize is cast to int, so fractional sizes
            // are truncated.
            renderBitmap.Render(GraphTool);

            BitmapEncoder encoder = null;            
            bool shouldSave = false;
            // Maps the chosen filter entry to an encoder; picking EMF or any unknown entry shows a
            // message and writes no file.
            switch (dlg.FilterIndex)
            {
                case 1:
                    encoder = new BmpBitmapEncoder();
                    shouldSave = true;
                    break;
                case 2:
                    encoder = new GifBitmapEncoder();
                    shouldSave = true;
                    break;
                case 3:
                    encoder = new JpegBitmapEncoder();
                    shouldSave = true;
                    break;
                case 4:
                    encoder = new PngBitmapEncoder();
                    shouldSave = true;
                    break;
                case 5:
                    encoder = new TiffBitmapEncoder();
                    shouldSave = true;
                    break;
                case 6:
                    MessageBox.Show("EMF file Type Not Supported.");
                    break;
                default:
                    MessageBox.Show("Unknown file Type Not Supported.");
                    break;
            }

            if (shouldSave)
            {
                encoder.Frames.Add(BitmapFrame.Create(renderBitmap));

                // Encodes into memory and writes the bytes afterwards; ToArray still returns the
                // data after the stream is closed.
                MemoryStream stream = new MemoryStream();
                encoder.Save(stream);
                stream.Close();

                File.WriteAllBytes(dlg.FileName, stream.ToArray());
            }
        }

        /// <summary>
        /// Prevent unchecking toggle buttons that are checked
        /// </summary>
        private void ToggleButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press as handled stops the click, so a checked button stays checked and
            // unchecked buttons behave normally.
            if (sender is ToggleButton)
            {
                if ((sender as ToggleButton).IsChecked == true)
                {
                    e.Handled = true;
                }
            }
        }

    }
}
