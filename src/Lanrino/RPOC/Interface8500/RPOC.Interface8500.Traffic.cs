/*
 * Keeps an in-memory log of message traffic for display. TrafficSniffer adds a Traffic8500 entry
 * for each logged message while collection is on. It exposes the log as an ObservableCollection,
 * so bound views update as entries arrive. Start and Stop switch CollectData, which TrafficLog
 * checks before recording anything. Clear empties the log and resets the counters. The counter and
 * flag setters all raise PropertyChanged through one helper.
 */
using System.ComponentModel;
using System;
using System.Collections.ObjectModel;

namespace Lanrino.RPOC.Interface8500
{
    public class Traffic8500
    {
        public DateTime timeStamp { get; set; }
        public string TransmitReceive { get; set; }
        public string Data { get; set; }
        public string TimeStamp
        {
            // Month/day/year with 24-hour time to milliseconds; Date and Time below split this
            // into two fields, and Time drops the milliseconds.
            get { return timeStamp.ToString("MM/dd/yyyy HH:mm:ss.fff"); }
        }
        public int Index { get; set; }

        public string LongView { get { return TimeStamp + " " + TransmitReceive + " " + Data; } }

        public string Date { get { return timeStamp.ToString("MM/dd/yyyy"); } }

        public string Time { get { return timeStamp.ToString("HH:mm:ss"); } }

        /// <summary>
        /// Date and Time land in separate columns, so a row has four comma-separated fields ahead
        /// of any commas inside Data.
        /// </summary>
        public string CSVView { get { return Date + "," + Time + "," + TransmitReceive + "," + Data; } }
    }

    public class TrafficSniffer : INotifyPropertyChanged
    {
        /// <summary>
        /// Shared instance handed out by GetInstance; the public constructor can still create
        /// separate sniffers, each with its own list.
        /// </summary>
        private static TrafficSniffer instance;

        private bool collectData;
        private bool captureErrors;
        private int txCnt = 0;
        private int errCnt = 0;
        private int index;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<Traffic8500> trafficData { get; set; }

        public TrafficSniffer()
        {
            trafficData = new ObservableCollection<Traffic8500>();
        }

        public static TrafficSniffer GetInstance()
        {
            if (instance == null)
            {
                instance = new TrafficSniffer();
            }
            return instance;
        }

        public void TrafficLog(string req, bool TxRx = false)
        {
            if (CollectData)
            {
                // TxRx false is logged as "Tx" and true as "Rx". index is pre-incremented, so the
                // first entry after construction or Clear gets Index 1.
                Traffic8500 t = new Traffic8500() { timeStamp = System.DateTime.Now, TransmitReceive = TxRx ? "Rx" : "Tx", Data = req, Index = ++index };
                trafficData.Add(t);
            }
        }

        public void Clear()
        {
            trafficData.Clear();
            // The chained assignment runs right to left: index, then TxCount, then ErrCount become
            // 0, and each property setter raises its own change notification.
            ErrCount = TxCount = index = 0;
        }

        public void Start()
        {
            CollectData = true;
        }

        public void Stop()
        {
            CollectData = false;
        }

        public int TxCount
        {
            get { return txCnt; }
            set
            {
                txCnt = value;
                OnPropertyChanged("TxCount");
            }
        }
        public int ErrCount
        {
            get { return errCnt; }
            set
            {
                errCnt = value;
                OnPropertyChanged("ErrCount");
            }
        }
        public bool CaptureErrors
        {
            get { return captureErrors; }
            set
            {
                captureErrors = value;
                OnPropertyChanged("CaptureErrors");
            }
        }
        public bool CollectData
        {
            get { return collectData; }
            set
            {
                collectData = value;
                OnPropertyChanged("CollectData");
            }
        }

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local means a subscriber removed between the null check
            // and the call cannot leave a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
