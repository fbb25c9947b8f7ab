/*
 * Downloads well-controller event directories and dynamometer cards through the RequestTransmit
 * singleton, or loads them from files, and publishes the results through two change-notifying
 * properties. CollectEvents pages through the event directory with "18" commands and appends each
 * record as a row of PocEventsDataSet. It stops when a page returns no records or 256 have been
 * read. DownloadCards first checks motor status for current or live requests, then asks for the
 * card headers with a "19" command built from ApplicationState. It then fetches the points in
 * numbered pages and spreads them over the cards: all surface points first, then all downhole
 * points. Whenever CapturedEvent is replaced, a non-null old value is kept in LastCapturedEvent,
 * and the file loaders return the exception instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using Lanrino.RPOC;
using Lanrino.RPOC.Interface8500;
using RPOC_Data_Manager.Utilities;

namespace RPOC_Data_Manager
{
    public class DataCollection: INotifyPropertyChanged
    {
        public const string ValidMACprefix = "0005D3";

        /// <summary>
        /// Upper bound on the number of event records CollectEvents will page through; it is also
        /// the value TransactionProgress is forced to when collection ends.
        /// </summary>
        private const int eventFileSizes = 256;

        public bool SelectNoLimit;

        private String DropFile     = String.Empty;

        private DynographEvent m_CapturedEvent;
        /// <summary>
        /// Read-only alias of CapturedEvent; PropertyChanged is raised only under the name
        /// "CapturedEvent", never under this name.
        /// </summary>
        public DynographEvent CapturedDynoEvent { get { return CapturedEvent; } }
        public DynographEvent CapturedEvent
        {
            get { return m_CapturedEvent; }
            // Every assignment, including null, raises PropertyChanged, so clearing the card data
            // also notifies listeners.
            set { m_CapturedEvent = value; OnPropertyChanged("CapturedEvent"); }
        }
 
        /// <summary>
        /// Receives the previous CapturedEvent whenever a download, file load or clear replaces a
        /// non-null one.
        /// </summary>
        private DynographEvent LastCapturedEvent;

        private RequestTransmit interface8500;
        public RPOC_Data_Manager.Utilities.ApplicationState applicationState { get; set; }

        private enum FileCommandState
        {
            Idle,
            CommandSent,
            ReceivingData,
            ResponseReceived,
            ResponseError,
            ResponseTimeout,
            MessageDelay
        }

        // Initially set the datagrid/dataset to some default
        private EventsDataSet m_PocEventsDataSet;
        public EventsDataSet PocEventsDataSet
        {
            get { return m_PocEventsDataSet; }
            set
            {
                m_PocEventsDataSet = value;
                // Only replacing the whole dataset, as CollectEvents and ClearEventData do, goes
                // through this setter and notifies listeners; rows added to an existing dataset do
                // not.
                OnPropertyChanged("PocEventsDataSet");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public DataCollection()
        {
            // Both collaborators come from GetInstance, so request settings such as
            // CardDataRequest and the TransactionProgress counter are shared with every other user
            // of ApplicationState.
            interface8500 = RequestTransmit.GetInstance();
            applicationState = Utilities.ApplicationState.GetInstance();

            PocEventsDataSet = new EventsDataSet();
            PocEventsDataSet.DataSetName = "PocEventsDataSet";
            // IncludeSchema makes serialization of the dataset carry its full schema along with
            // the data.
            PocEventsDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;

            PocEventsDataSet.Initialized += new EventHandler(PocEventsDataSet_Initialized);
            PocEventsDataSet.PostInitialize();
        }

        void PocEventsDataSet_Initialized(object sender, EventArgs e)
        {
            PocEventsDataSet.PostInitialize();
        }

        /// <summary>
        /// Collect events from the interface 8500 or simulator
        /// </summary>
        /// <returns>null if the collection was successful and the PocEventsDataSet has the data,
        ///          otherwise the error of the failed collection</returns>
        public DataManagerError CollectEvents()
        {
            // get a new dataset - we want to delete the current event before we add the new ones.
            if (PocEventsDataSet.POC_Events.Rows.Count > 0)
            {
                // A fresh dataset is created only when rows exist, so an empty one is reused;
                // either way, collection starts from an empty POC_Events table.
                PocEventsDataSet = EventsDataSet.Create();
            }

            // Only the first request carries the event type and limit; later pages use the shorter
            // "18" plus start-index form built inside the loop.
            string command = GetEventRequestString();

            int iNextStart = 0;
            int iReadResult;// assume if 0 came, no more events                    

            DataManagerError errors = null;

            do
            {
                iReadResult = 0;
                String[] response;

                response = interface8500.SendCommand(command);
                errors = interface8500.validateResponse(response);
                if (errors == null)
                {

                    int iEvents = response[0].Length;
                    // Strips the resultDataStartIndx header characters and the trailing CRCLength
                    // characters, leaving only the DataSplitter-separated records.
                    String subString = response[0].Substring(RequestTransmit.resultDataStartIndx, iEvents - RequestTransmit.resultDataStartIndx - RequestTransmit.CRCLength);

                    iReadResult = ParseEventDirectory(subString);

                    // how many events read so far
                    if (iReadResult > 0)
                    {
                            // Example: a first page of 40 records sets iNextStart to 40 and the
                            // next command to "1828", asking for records from index 0x28 onward.
                            iNextStart   += iReadResult;
                            command      = String.Format("18{0:X2}", (ushort)iNextStart);
                    }
                }
            }
            while (iReadResult > 0 && iNextStart < eventFileSizes);

            // Progress is set to the full 256 whether the loop ended on an empty page, on the
            // bound, or on an error.
            applicationState.TransactionProgress = eventFileSizes;

            // Only the error from the last request is returned; rows parsed from earlier pages
            // stay in PocEventsDataSet even when a later page fails.
            return errors;
        }

        /// <summary>
        /// Download the dyno cards for the specified event and location
        /// Result is in the DataCollection in the .CapturedDynoEvent. 
        /// </summary>
        public DataManagerError DownloadCards()
        {
            String[] response;
            DataManagerError errors = null;
            String command;

            // Event requests skip this check and go straight to the card request.
            if (applicationState.CardDataRequest == CardDataRequestType.Current ||
                applicationState.CardDataRequest == CardDataRequestType.Live)
            {
                // Check to see if pump is running
                response = interface8500.SendCommand("08208");
                errors = interface8500.validateResponse(response);
            
                if (errors == null)
                {
                    // Length of the payload between header and CRC; zero or less means the reply
                    // carried no status value.
                    int datalen = response[0].Length - RequestTransmit.CRCLength - RequestTransmit.resultDataStartIndx;
                    if (datalen > 0)
                        response = RequestTransmit.convertResponseToParameterValues(
                            response[0].Substring(RequestTransmit.resultDataStartIndx, datalen));
                    else
                        return new DataManagerError(Globals.errorCode.ERROR_8500_SHORT_HEADER, ErrorType.POPUP);

                    // Check motor status bits.
                    ushort motorstat;
                    // Both low status bits clear means the pump is idle, so no current or live
                    // card can be taken; if the value does not parse, the download goes on.
                    if (Hex16.TryParse(response[0], out motorstat) && (motorstat & 3) == 0x00)
                        return new DataManagerError(Globals.errorCode.ERROR_PUMP_IDLE, ErrorType.STATUSBAR);
                }
                else
                    return errors;
            }

            command = GetCardRequestString();
            response = interface8500.SendCommand(command);
            
            errors = interface8500.validateResponse(response);
            
            if (errors == null)
            {
                // Clear out the previous event and save it off.
                if (CapturedEvent != null)
                    LastCapturedEvent = CapturedEvent;

                // Clearing raises PropertyChanged; after any early return below, CapturedEvent is
                // null or holds only what was parsed up to that point.
                CapturedEvent = null;

                int iEvents  = response[0].Length;
                int responsecount = 0;
                // Same header and CRC trimming as in CollectEvents.
                String subString = response[0].Substring(RequestTransmit.resultDataStartIndx, iEvents - RequestTransmit.resultDataStartIndx - RequestTransmit.CRCLength);
                string[] dataSet = { subString };

                if (dataSet[0].Length < 17)
                {
                    return new DataManagerError(Globals.errorCode.ERROR_8500_NOT_ENOUGH, ErrorType.STATUSBAR);
                }

                // Get event data
                int pipe = dataSet[0].IndexOf('|');
                // The payload is the event header, optionally followed by '|' and card headers
                // separated by DataSplitter; with no '|', or '|' at index 0, the whole payload
                // goes to ParseEvent and no cards are added.
                string evdata = pipe > 0 ? dataSet[0].Substring(0, pipe) : dataSet[0];

                CapturedEvent = DynographEvent.ParseEvent(evdata);
                if (CapturedEvent == null)
                    return new DataManagerError(Globals.errorCode.ERROR_8500_NO_EVENT, ErrorType.STATUSBAR);

                if (pipe > 0)
                {
                    // Parse card infos
                    foreach (string card in dataSet[0].Substring(pipe + 1).Split(P8500Message.DataSplitter))
                    {
                        DynoCard c;
                        CapturedEvent.Add(c = DynoCard.ParseDyno(card));
                        // A card's point count is added once for its surface series and again when
                        // it has downhole data; for example, two cards of 100 points, one with
                        // downhole, give 100 + 200 = 300 expected points.
                        responsecount += c.PointCount * ((c.Flags & DynoCard.DynoFlags.DownholeData) != 0 ? 2 : 1);
                    }
                }

                // pointStart both numbers the next point to request and counts the points stored
                // so far.
                ushort pointStart = 0;
                int cardIndex = 0;

                // With no expected points or no cards, the event keeps only its headers and no
                // point pages are requested.
                if (responsecount > 0 && CapturedEvent.Cards.Count > 0)
                {
                    DynoCard curCard = CapturedEvent.Cards[0];
                    DynoCard.DynoCardType curType = DynoCard.DynoCardType.Surface;

                    do
                    {
                        // For example, after 42 points have been stored the request is "1902A".
                        command = String.Format("19{0:X3}", pointStart);
                        response = interface8500.SendCommand(command);
                        errors = interface8500.validateResponse(response);

                        // A failed or too-short page stops the download; the points stored so far
                        // are kept and whatever validateResponse reported is returned.
                        if (errors != null || response[0].Length < 15)
                            break;

                        iEvents = response[0].Length;
                        // Drops 3 leading and 4 trailing characters of the reply; the next 2
                        // characters are then dropped too and the rest must be whole 6-character
                        // points.
                        subString = response[0].Substring(3, iEvents - 7);
                        // remainder should be 6x(position & load)
                        if ((subString.Length - 2) % 6 != 0)
                        {
                            errors = new DataManagerError(Globals.errorCode.ERROR_8500_SHORT_HEADER, ErrorType.STATUSBAR);
                            break;
                        }

                        subString = subString.Substring(2);

                        while (subString.Length >= 6)
                        {
                            // Change to next card when current card is finished.
                            if (curCard.Full(curType))
                            {
                                // In the surface pass this advances exactly one card; in the
                                // downhole pass it also skips cards without downhole data.
                                do
                                {
                                    cardIndex++;
                                }
                                while (cardIndex < CapturedEvent.CardCount && curType == DynoCard.DynoCardType.Downhole
                                    && !CapturedEvent.Cards[cardIndex].HasDownhole);
                            }

                            // Running past the last card during the surface pass switches to the
                            // downhole pass from the first card with downhole data; running past it
                            // again means every card is full and any extra points are ignored.
                            if (cardIndex >= CapturedEvent.CardCount)
                            {
                                if (curType == DynoCard.DynoCardType.Downhole)
                                    break;
                                curType = DynoCard.DynoCardType.Downhole;
                                cardIndex = 0;
                                while (cardIndex < CapturedEvent.CardCount && !CapturedEvent.Cards[cardIndex].HasDownhole)
                                    cardIndex++;
                                if (cardIndex >= CapturedEvent.CardCount)
                                    break;
                            }

                            // Reloaded for every point because cardIndex may have moved above.
                            curCard = CapturedEvent.Cards[cardIndex];

                            ushort pos, load;

                            // Each point is 3 hex digits of position followed by 3 hex digits of
                            // load.
                            Hex16.TryParse(subString.Substring(0, 3), out pos);
                            Hex16.TryParse(subString.Substring(3, 3), out load);

                            // Add data point to card.
                            DataPoint pt = new DataPoint(pos * 0.1f, load);
                            pt.Load *= (1 << CapturedEvent.LoadScale);
                            // Downhole loads are stored minus the card's LoadOffset, which
                            // DynoCard.TotalLoadSpan adds back.
                            if (curType == DynoCard.DynoCardType.Downhole)
                                pt.Load -= curCard.LoadOffset;
                            curCard.AddPoint(curType, pt);

                            // These event-wide bounds cover both surface and downhole points of
                            // all cards.
                            if (pt.Load < CapturedEvent.CardsMinLoad)
                                CapturedEvent.CardsMinLoad = pt.Load;
                            if (pt.Load > CapturedEvent.CardsMaxLoad)
                                CapturedEvent.CardsMaxLoad = pt.Load;
                            if (pt.Position < CapturedEvent.CardsMinPosn)
                                CapturedEvent.CardsMinPosn = pt.Position;
                            if (pt.Position > CapturedEvent.CardsMaxPosn)
                                CapturedEvent.CardsMaxPosn = pt.Position;

                            pointStart++;
                            subString = subString.Substring(6);
                        }
                    }
                    while (pointStart < responsecount);
                    // Whole pages are consumed, so the count can end past the expected total; the
                    // points are kept and only this error is reported.
                    if (pointStart > responsecount)
                        errors = new DataManagerError(Globals.errorCode.ERROR_8500_TOO_MANY, ErrorType.STATUSBAR);
                }
            }

            return errors;
        }

        /// <summary>
        /// Builds "19", a request character ('P' for Live, otherwise the CardDataRequest value cast
        /// to char), the CardLocation character, 3 hex digits of event ID (000 unless Event), 1 hex
        /// digit of strokes (1 for Live) and 3 hex digits of card limit (000 when unlimited).
        /// Example: an Event request for event 0x12 with 4 strokes and limit 8 ends in "0124008".
        /// </summary>
        private string GetCardRequestString()
        {
            string command = "19";
            // live/event/current
            if (applicationState.CardDataRequest == Utilities.CardDataRequestType.Live)
                command += 'P';
            else
                command += ((char)applicationState.CardDataRequest).ToString();
            // which card
            command += ((char)applicationState.CardLocation).ToString();
            // what event should we ask for
            if (applicationState.CardDataRequest == CardDataRequestType.Event)
                command += String.Format( "{0:X3}", applicationState.EventID);
            else
                command += String.Format("{0:X3}", 0);
            // number of cards per live or last 4/8
            if (applicationState.CardDataRequest == Utilities.CardDataRequestType.Live)
                command += String.Format( "{0:X1}", 1 );
            else
                command += String.Format("{0:X1}", applicationState.NumStrokes);

            // First card number & Number of cards -always 0 last
            if (!applicationState.CardNoLimit)
                command += String.Format( "{0:X3}", applicationState.CardLimit);
            else
                command += "000";

            return command;
        }

        /// <summary>
        /// Builds "18", the EventType value as text, and 2 hex digits of the events limit, or "00"
        /// when there is no limit; a limit of 20 adds "14".
        /// </summary>
        private string GetEventRequestString()
        {
            string command = "18";

            command += applicationState.EventType;

            // Number of events
            if (!applicationState.EventsNoLimit)
                command += String.Format("{0:X2}", applicationState.EventsLimit);
            else
                command += "00";

            return command;
        }

        /// <summary>
        /// Each record holds, in order: 2 hex digits of event number, 4 hex digits of event code
        /// (named through PocEvent.EventName), 8 hex digits of timestamp, 1 decimal digit of card
        /// count and a downhole character. Records shorter than 16 characters, including empty
        /// pieces from the split, are skipped and not counted.
        /// </summary>
        private int ParseEventDirectory(string data)
        {
            ushort eventNum; //data
            ushort eventCode;
            string eventReason;
            Hex32 eventTimestamp;

            ushort cardCount;

            int returnCount = 0;

            // Split records.
            string[] dataSet = data.Split(P8500Message.DataSplitter);

            foreach (string record in dataSet)
            {
                // Too short?
                if (record.Length < 16)
                    continue;

                Hex16.TryParse(record.Substring(0, 2), out eventNum);
                Hex16.TryParse(record.Substring(2, 4), out eventCode);
                eventReason = PocEvent.EventName(eventCode);
                Hex32.TryParse(record.Substring(6, 8), out eventTimestamp);
                // Parsed as decimal, not hex, and ushort.TryParse yields 0 when the character is
                // not a digit.
                ushort.TryParse(record.Substring(14, 1), out cardCount);

                string haveDownhole = record[15] == '1' ? "Y" : "N";
                // Values must follow the POC_Events column order; the first column is passed as
                // null.
                object[] rowItems = { null,
                    eventNum, eventReason, eventTimestamp.DateTime, cardCount, haveDownhole, eventCode};
                PocEventsDataSet.Tables["POC_Events"].Rows.Add(rowItems);

                returnCount++;
                applicationState.TransactionProgress++;
            }

            // A return of 0 ends the paging loop in CollectEvents.
            return returnCount;
        }

        /// <summary>
        /// These extension tests ignore case, so upper- and lower-case file names both match.
        /// </summary>
        public bool IsEventFile(String filename)
        {
            return filename.EndsWith(Globals.DotEventFileExt, StringComparison.OrdinalIgnoreCase);
        }

        public bool IsDynoFile(String filename)
        {
            return filename.EndsWith(Globals.DotDynoFileExt, StringComparison.OrdinalIgnoreCase);
        }

        public bool IsDynFile(String filename)
        {
            return filename.EndsWith(Globals.DotDynFileExt, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the exception instead of throwing; on failure the current dataset is left in
        /// place.
        /// </summary>
        public Exception GetEventsFromXML(String filename)
        {
            try
            {
                PocEventsDataSet = EventsDataSet.CreateFromXML(filename, true);
            }
            catch (Exception e)
            {
                return e;
            }
            return null;
        }

        /// <summary>
        /// On failure CapturedEvent becomes null, while the previous event remains in
        /// LastCapturedEvent.
        /// </summary>
        public Exception GetDynoFromXML(String filename)
        {
            if (CapturedEvent != null)
                LastCapturedEvent = CapturedEvent;

            try
            {
                CapturedEvent = DynographEvent.CreateFromXML(filename);
            }
            catch (Exception e)
            {
                CapturedEvent = null;
                return e;
            }
            return null;
        }

        // Create from old-style .DYN file.
        public Exception GetDynFromXML(String filename)
        {
            if (CapturedEvent != null)
                LastCapturedEvent = CapturedEvent;

            try
            {
                CapturedEvent = DynographEvent.CreateFromDYN(filename);
            }
            catch (Exception e)
            {
                CapturedEvent = null;
                return e;
            }
            return null;
        }

        public void ClearCardData()
        {
            if (CapturedEvent != null)
                LastCapturedEvent = CapturedEvent;

            CapturedEvent = null;
        }

        public void ClearEventData()
        {
            // Same reset as in CollectEvents: a new dataset is made only when rows exist.
            if (PocEventsDataSet.POC_Events.Rows.Count > 0)
            {
                PocEventsDataSet = EventsDataSet.Create();
            }
        }
    }
}
