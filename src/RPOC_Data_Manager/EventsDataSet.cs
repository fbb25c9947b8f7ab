using System;
using System.Data;

namespace RPOC_Data_Manager
{
    /// <summary>
    /// The RTU's event directory: one POC_Events table whose rows follow EventRecords, with the
    /// event code last. The first column numbers the rows itself. Saved and read back as XML with
    /// its schema (.wevt files).
    /// </summary>
    public class EventsDataSet : DataSet
    {
        private const string EventsTableName = "POC_Events";

        public DataTable POC_Events
        {
            get { return Tables[EventsTableName]; }
        }

        /// <summary>
        /// Adds the POC_Events table when the set does not hold it yet.
        /// </summary>
        public void PostInitialize()
        {
            if (Tables.Contains(EventsTableName))
                return;

            DataTable events = new DataTable(EventsTableName);
            DataColumn id = events.Columns.Add("id", typeof(int));
            id.AutoIncrement = true;
            id.AutoIncrementSeed = 1;
            events.Columns.Add("eventNum", typeof(ushort));
            events.Columns.Add("reason", typeof(string));
            events.Columns.Add("timestamp", typeof(DateTime));
            events.Columns.Add("cards", typeof(ushort));
            events.Columns.Add("dh", typeof(string));
            events.Columns.Add("code", typeof(ushort));
            Tables.Add(events);
        }

        public static EventsDataSet Create()
        {
            EventsDataSet events = new EventsDataSet();
            events.DataSetName = "PocEventsDataSet";
            events.PostInitialize();
            return events;
        }

        /// <summary>
        /// Reads a set written by WriteXml; readSchema takes the table from the file's own schema,
        /// otherwise the file's rows are read into the POC_Events table.
        /// </summary>
        public static EventsDataSet CreateFromXML(string filename, bool readSchema)
        {
            EventsDataSet events = new EventsDataSet();
            if (!readSchema)
                events.PostInitialize();
            events.ReadXml(filename, readSchema ? XmlReadMode.ReadSchema : XmlReadMode.IgnoreSchema);
            events.PostInitialize();
            return events;
        }
    }
}
