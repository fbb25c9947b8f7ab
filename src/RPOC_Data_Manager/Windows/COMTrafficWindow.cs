/*
 * Shows live communication traffic captured by a shared sniffer, and lets the user send a typed
 * hex command, pause collection, clear the capture or save it to CSV. The window gets its sniffer,
 * transmitter and application state from singleton accessors and starts the sniffer as it is
 * built. Closing the window stops and clears the sniffer and sets IsOpen to false, so callers can
 * tell whether it is still showing. The list scrolls itself to new rows only while the user keeps
 * the view at the bottom.
 */
using System;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Controls;
using Microsoft.Win32;

using RPOC_Data_Manager.Utilities;
using Lanrino.RPOC.Interface8500;


namespace RPOC_Data_Manager.Windows
{
    
    public partial class COMTrafficWindow : Window
    {
        #region Data members

        /// <summary>
        /// Set once the list has loaded. It stays null if the list's template has no ScrollViewer
        /// in the expected place, which turns all scroll handling off.
        /// </summary>
        private ScrollViewer scroll;
        
        private RequestTransmit pipe;
        #endregion Data members

        #region Properties
        public TrafficSniffer Sniffer { get; set; }
        public ApplicationState applicationState { get; set; }

        /// <summary>
        /// Set to true on construction and to false when the window closes.
        /// </summary>
        public bool IsOpen { get; set; }
        static public readonly DependencyProperty TimeStampProperty = DependencyProperty.Register(
                                            "TimeStamp", typeof(bool), typeof(COMTrafficWindow),
                                            new PropertyMetadata(false));
        /// <summary>
        /// CLR wrapper over TimeStampProperty; the constructor sets it to true.
        /// </summary>
        public bool TimeStamp
        {
            get { return (bool)GetValue(TimeStampProperty); }
            set { SetValue(TimeStampProperty, value); }
        }

        #endregion Properties

        /// <summary>
        /// True while new content should pull the view to the bottom. It is cleared when the user
        /// scrolls away from the bottom.
        /// </summary>
        private bool AutoScroll = true;
        #region Public methods
        public COMTrafficWindow(Window owner )
        {
            this.Owner = owner;
            this.IsOpen = true;
            this.applicationState = ApplicationState.GetInstance();
            this.Sniffer = TrafficSniffer.GetInstance();
            this.pipe = RequestTransmit.GetInstance();
            // The sniffer starts before InitializeComponent, so capture begins while the window is
            // still being built.
            Sniffer.Start();
            TimeStamp = true;
            InitializeComponent();
        }
        #endregion Public methods

        #region event handlers
        private void scroll_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (scroll != null)
            {
                // A zero extent change means the content did not grow, so the scroll came from the
                // user, and the position it left decides the mode.
                if (e.ExtentHeightChange == 0)
                {   // Content unchanged : user scroll event
                    if (scroll.VerticalOffset == scroll.ScrollableHeight)
                    {   // Scroll bar is in bottom
                        // Set auto-scroll  
                        AutoScroll = true;
                    }
                    else
                    {   // Scroll bar isn't in bottom
                        // Unset auto-scroll   
                        AutoScroll = false;
                    }
                }

                // The view scrolls only when content grows. Asking for ExtentHeight is clamped by
                // WPF to the bottom of the list.
                if (AutoScroll && e.ExtentHeightChange != 0)
                {   // Content changed and auto-scroll mode set
                    // Autoscroll
                    scroll.ScrollToVerticalOffset(scroll.ExtentHeight);
                }
            }
        }

        private void TrafficCenter_Loaded(object sender, RoutedEventArgs e)
        {
            // Reaches the list's ScrollViewer through its template, whose first visual child is
            // expected to be a Decorator wrapping it. This runs on Loaded because the template's
            // visual tree exists only from then on.
            Decorator border = VisualTreeHelper.GetChild(lbTraffic, 0) as Decorator;
            if (border != null)
            {
                scroll = border.Child as ScrollViewer;
                if (scroll != null) scroll.ScrollChanged += new ScrollChangedEventHandler(scroll_ScrollChanged);
            }
        }

        private void tbCustom_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Each typed character that is not hex is marked handled, so it never reaches the box.
            if (!Globals.IsHexNumber(e.Text))
            {
                e.Handled = true;
                return;
            }
        }

        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            if (tbCustom.Text.Length > 0)
            {
                if (applicationState != null)
                {
                    // Commands are sent only in FSTMode; in any other mode the typed text is
                    // ignored without notice.
                    if ((applicationState.ApplicationMode == RDM_AppModeLevel.FSTMode) && (pipe != null))
                        pipe.SendCommand(tbCustom.Text);
                }
            }
        }

        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the flag, so the same button both pauses and resumes collection.
            Sniffer.CollectData = !Sniffer.CollectData;
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            Sniffer.Clear();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void TrafficCenter_Closed(object sender, EventArgs e)
        {
            // Stops the shared sniffer and drops its data, so the next window starts empty.
            Sniffer.Stop();
            Sniffer.Clear();
            IsOpen = false;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            // The default name embeds the current local time in a sortable year-first form.
            dlg.FileName = "RDM_traffic_" + DateTime.Now.ToString("yyyy.MM.dd-HH.mm.ss") + ".csv";
            dlg.AddExtension = true;
            dlg.Filter = "CSV (*.csv)|*.csv";
            dlg.DefaultExt = "csv";

            bool? result = dlg.ShowDialog();
            // The dialog returns false or null when cancelled, and both end the save.
            if (!(result == true))
                return;

            StreamWriter writer = new StreamWriter(dlg.FileName);
            // Writes one line per captured row in the row's own CSV form; no header line is
            // written.
            foreach (Traffic8500 row in Sniffer.trafficData)
            {
                writer.WriteLine(row.CSVView);
            }
            writer.Close();
        }

        private void tbCustom_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true; 
                // Reuses the Send logic. Passing nulls works because that handler never reads its
                // arguments.
                btnSend_Click(null, null);
            }
        }
        #endregion event handlers
    }//end class COMTrafficWindow:Window
}//end namespace
