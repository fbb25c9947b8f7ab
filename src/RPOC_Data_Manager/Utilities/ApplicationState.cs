using System.IO.Ports;
using System.IO.Protocol;

namespace RPOC_Data_Manager.Utilities
{
    /// <summary>
    /// Access level of the running session; only FSTMode may send typed commands and write
    /// parameters above Sec2.
    /// </summary>
    public enum RDM_AppModeLevel
    {
        UserMode,
        FSTMode
    }

    /// <summary>
    /// The session's settings, shared by every window through GetInstance. It raises no change
    /// notifications.
    /// </summary>
    public class ApplicationState
    {
        private static ApplicationState instance;

        public static ApplicationState GetInstance()
        {
            if (instance == null)
            {
                instance = new ApplicationState();
            }
            return instance;
        }

        // Connection
        public string UnitAddress { get; set; } = Globals.defaultUnitAddress;
        public ProtocolType Protocol_Type { get; set; } = ProtocolType.ProtocolType8500;
        /// <summary>
        /// True sends on the serial port, false over TCP to RTUAddress and TCP_Port.
        /// </summary>
        public bool PortType { get; set; } = true;
        public string Serial_Port { get; set; } = "COM1";
        public int BaudRate { get; set; } = 9600;
        public int DataBits { get; set; } = 8;
        public StopBits Stop_Bits { get; set; } = StopBits.One;
        /// <summary>
        /// Receive timeout in ms, also the TCP connect timeout.
        /// </summary>
        public int RXTimeout { get; set; } = 3000;
        public string RTUAddress { get; set; } = "0.0.0.0";
        public int TCP_Port { get; set; } = 10001;
        public bool AutoDetectAddr { get; set; } = true;

        // Dyno card requests
        public CardDataRequestType CardDataRequest { get; set; } = CardDataRequestType.Live;
        public CardLocationType CardLocation { get; set; } = CardLocationType.Surface;
        public ushort EventID { get; set; }
        public ushort NumStrokes { get; set; } = 1;
        public bool CardNoLimit { get; set; } = true;
        public ushort CardLimit { get; set; } = Globals.defaultCardLimit;

        // Event requests
        /// <summary>
        /// EventCollectionType flags, sent as one digit.
        /// </summary>
        public int EventType { get; set; } = (int)(EventCollectionType.Fault | EventCollectionType.Alarm | EventCollectionType.Plain);
        public bool EventsNoLimit { get; set; } = true;
        public ushort EventsLimit { get; set; } = Globals.defaultEventsLimit;
        public int TransactionProgress { get; set; }

        // Session
        public RDM_AppModeLevel ApplicationMode { get; set; } = RDM_AppModeLevel.UserMode;
        public string CurrentProjectPath { get; set; } = Globals.defaultProjectPath;
        public string CurrentProjectName { get; set; } = Globals.defaultProjectName;
        public bool IsProjectOpen { get; set; }
    }
}
