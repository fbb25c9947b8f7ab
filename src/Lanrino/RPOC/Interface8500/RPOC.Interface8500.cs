/*
 * Builds 8500-protocol requests, sends them, and decodes the replies. The data classes convert
 * between typed request fields and a command's data string: P8500Command0CData allows no data at
 * all, and P8500Command10Data encodes a dynograph request as a compact string whose optional
 * fields depend on earlier ones. P8500Message puts its address in front of the message text and
 * frames it through a Protocol85xx instance. It writes the frame to a serial port or a TCP stream,
 * reads the reply, and ParseResponse splits the reply into a result code and data fields for each
 * command. Every call reuses one two-slot m_response array: slot 0 holds the raw text or detail,
 * slot 1 the status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.IO.Protocol;
using System.Windows.Controls;
using System.ComponentModel;
using System.Media;


namespace Lanrino.RPOC.Interface8500
{
#region standard Data packets

    /// <summary>
    /// Parameter-info request. ParseData rejects any non-empty data, so the command text is always
    /// empty; ParameterDataList changes only through its property.
    /// </summary>
    [DefaultProperty("ParameterDataList")]
    public class P8500Command0CData : DataStructure
    {
        private List<ParameterAndData> m_ParameterAndDataList;

        public P8500Command0CData() :
            this("")
        { }

        public P8500Command0CData(string Data)
            : base()
        {
            // Indentify message type
            m_Type = Protocol85xx.CmdFunction.ParameterInfo;

            m_ParameterAndDataList = new List<ParameterAndData>(); // no parameters

            // If there is input data, parse it
            m_Data = Data;
            // An empty string passes; any other string throws a general Exception out of the
            // constructor.
            ParseData(Data);
        } // Base Constructor

        [NotifyParentProperty(true)]
        [Category("Parameter Data"), Description("A collection of Parameter number/Parameter value pairs.")]
        public List<ParameterAndData> ParameterDataList
        {
            get { return m_ParameterAndDataList; }
            set { m_ParameterAndDataList = value; }
        }

        [NotifyParentProperty(true)]
        [Category("Request Data"), Description("Formatted request data.")]
        public override string RequestData
        {
            get
            {
                string sData = "";

                foreach (ParameterAndData ParamPair in m_ParameterAndDataList)
                {
                    if (sData.Length > 0)
                    {
                        sData += "|";
                    }

                    // Each pair becomes the parameter as at least three uppercase hex digits
                    // followed by HexData, with '|' between pairs; parameter 26 with HexData "0A"
                    // gives "01A0A".
                    sData += string.Format("{0:X3}{1}", ParamPair.Parameter, ParamPair.HexData);
                }

                return sData;
            }

            set
            {
                // The list is cleared before parsing, so a non-empty value that makes ParseData
                // throw still leaves the list empty.
                m_ParameterAndDataList.Clear();
                ParseData(value);
            }
        }

        private void ParseData(string Data)
        {
            // Commands 0C have no data
            if (Data != "") { throw new Exception("The method or operation is not implemented."); }
        }
    } // class

    /// <summary>
    /// Dynograph request encoded as, in order: a request char, a load char, load precision
    /// (Fraction only), a position char, position precision (Fractional or Synthesized only), two
    /// hex cycle digits, a marker char (cycles non-zero or Markers), an overlap char (cycles
    /// non-zero), a three-hex-digit start index, and an optional three-hex-digit point count.
    /// </summary>
    [DefaultProperty("Request_Type")]
    public class P8500Command10Data : DataStructure
    {
        /// <summary>
        /// In each table, position i holds the character for enum value i, so the enum numbering
        /// and the string order must stay in step.
        /// </summary>
        private const string RequestChars = "PNSEF";
        private const string LoadTypeChars = "PF";
        private const string PositionTypeChars = "MVFS";
        private const string MarkerTypeChars = "BT";
        private const string PrecisionChars = "23";

        public enum RequestType
        {
            LiveCard = 0,
            StartupCard = 1,
            ShutdownCard = 2,
            EventBuffer = 3,
            AlarmBuffer = 4,
            Continuation = 5
        } // enum
        public enum LoadType
        {
            Absolute = 0,
            Fraction = 1
        } // enum
        public enum PositionType
        {
            Markers = 0,
            Voltage = 1,
            Fractional = 2,
            Synthesized = 3
        } // enum
        public enum PrecisionType
        {
            _2_Digits = 0,
            _3_Digits = 1
        } // enum
        /// <summary>
        /// Each member's value equals its cycle count; 0 means the whole buffer and also changes
        /// which optional fields appear.
        /// </summary>
        public enum CycleCount
        {
            _Full_Buffer = 0,
            _1_Cycle = 1,
            _2_Cycles = 2,
            _3_Cycles = 3,
            _4_Cycles = 4,
            _5_Cycles = 5
        } // enum
        public enum MarkerType
        {
            Bottom = 0,
            Top = 1
        } // enum

        private RequestType m_RequestType;
        private LoadType m_LoadType;
        private PrecisionType m_LoadPrecision;
        private PositionType m_PositionType;
        private PrecisionType m_PositionPrecision;
        private CycleCount m_NumberOfCycles;
        private MarkerType m_MarkerType;
        private bool m_OverlapFlag;
        private int m_StartingIndex;
        private bool m_Unlimited;
        private int m_NumberOfPoints;

        public P8500Command10Data() :
            this("")
        { }

        public P8500Command10Data(string RequestString)
            : base()
        {
            // Indentify message type
            m_Type = Protocol85xx.CmdFunction.GetDynograph;

            bool Parsed = false;

            // If there is input data, parse it
            if (RequestString != null && RequestString != "")
            {
                try
                {
                    ParseRequestString(RequestString);
                    Parsed = true;
                }
                catch (ArgumentException e)
                {
                    // Only format errors raised by ParseRequestString, tagged "RequestString",
                    // fall back to the defaults. Other exceptions, such as a FormatException from
                    // a bad hex field or an out-of-range Substring, leave the constructor.
                    if (e.ParamName != "RequestString") throw e;
                }
            }

            // These defaults replace all eleven fields, including any set before the parser threw.
            // They generate "PF3F201BN000": P, F, 3 for three-digit load, F, 2 for two-digit
            // position, 01 cycles, B, N, then start index 000 with no count.
            if (!Parsed)
            {
                // Create Request for a Live Card request
                m_RequestType    = RequestType.LiveCard;
                m_LoadType       = LoadType.Fraction;
                m_LoadPrecision  = PrecisionType._3_Digits;
                m_PositionType   = PositionType.Fractional;
                m_PositionPrecision = PrecisionType._2_Digits;
                m_NumberOfCycles = CycleCount._1_Cycle;
                m_MarkerType     = MarkerType.Bottom;
                m_OverlapFlag    = false;
                m_StartingIndex  = 0;
                m_Unlimited      = true;
                m_NumberOfPoints = 0;

                // Generate Request string
                m_Data = RequestData;
            }
        } // Base Constructor

        [NotifyParentProperty(true)]
        [Category("1-Basic"), Description("Type of request.")]
        public RequestType Request_Type
        {
            get { return m_RequestType; }
            set { m_RequestType = value; }
        }

        [NotifyParentProperty(true)]
        [Category("2-Load"), Description("Type of Load data: Absolute \"Pounds\", or Fractional \"Percent\"")]
        public LoadType Load_Type
        {
            get { return m_LoadType; }
            set { m_LoadType = value; }
        }

        [NotifyParentProperty(true)]
        [Category("2-Load"), Description("Precision of Load data: 2 digits or 3 digits")]
        public PrecisionType LoadPrecision
        {
            get { return m_LoadPrecision; }
            set { m_LoadPrecision = value; }
        }

        [NotifyParentProperty(true)]
        [Category("3-Position"), Description("Type of Position data.")]
        public PositionType Position_Type
        {
            get { return m_PositionType; }
            set { m_PositionType = value; }
        }

        [NotifyParentProperty(true)]
        [Category("3-Position"), Description("Precision of Position data: 2 digits or 3 digits")]
        public PrecisionType PositionPrecision
        {
            get { return m_PositionPrecision; }
            set { m_PositionPrecision = value; }
        }

        [NotifyParentProperty(true)]
        [Category("4-Cycles"), Description("Number of cycles of data")]
        public CycleCount NumberOfCycles
        {
            get { return m_NumberOfCycles; }
            set { m_NumberOfCycles = value; }
        }

        [NotifyParentProperty(true)]
        [Category("4-Cycles"), Description("Position of markers in each stroke")]
        public MarkerType Marker_Type
        {
            get { return m_MarkerType; }
            set { m_MarkerType = value; }
        }

        [NotifyParentProperty(true)]
        [Category("5-Data"), Description("Include data overlap")]
        public bool DataOverlap
        {
            get { return m_OverlapFlag; }
            set { m_OverlapFlag = value; }
        }

        [NotifyParentProperty(true)]
        [Category("5-Data"), Description("Starting Index for Data")]
        public int StartingIndex
        {
            get { return m_StartingIndex; }
            set { m_StartingIndex = value; }
        }

        [NotifyParentProperty(true)]
        [Category("5-Data"), Description("Number of data points unlimited.")]
        public bool UnlimitedData
        {
            get { return m_Unlimited; }
            set { m_Unlimited = value; }
        }

        [NotifyParentProperty(true)]
        [Category("5-Data"), Description("Number of data points to return.")]
        public int NumberOfPoints
        {
            get
            {
                // While UnlimitedData is true, the getter reports 0 and the setter ignores values,
                // so UnlimitedData must be cleared before a count can be stored.
                return m_Unlimited ? 0 : m_NumberOfPoints;
            }

            set
            {
                if (!m_Unlimited) m_NumberOfPoints = value;
            }
        }

        [NotifyParentProperty(true)]
        [Category("6-Request"), Description("Formatted request data.")]
        public override string RequestData
        {
            get
            {
                return GetRequestString();
            }

            // Assignments are discarded; the string is always rebuilt from the fields by
            // GetRequestString.
            set { }
        }

        /// <summary>
        /// Walks the string once with cursor c, filling each field in wire order. Trace of
        /// "PF3F201BN000" (length 12): LiveCard, Fraction, 3 digits, Fractional, 2 digits, 1 cycle,
        /// Bottom, no overlap, start 0; c then equals 12, so the request is unlimited.
        /// </summary>
        private void ParseRequestString(string RequestString)
        {
            int i;
            int c = 0;                      // current index
            int l = RequestString.Length;   // Length

            // Rejects strings under 8 characters before anything is read; later length checks
            // guard the variable-length tail.
            if (l < 8)
            {
                throw new ArgumentException("Invalid Dyno Request String", "RequestString");
            }

            for (i = 0; i < RequestChars.Length; ++i)
            {
                // break leaves i at the matching index; with no match the loop ends with i equal
                // to the table length, which the next check turns into an error.
                if (RequestString[c] == RequestChars[i])
                {
                    m_RequestType = (RequestType)i;
                    break;
                } /* if */
            } /* for */

            if (i >= RequestChars.Length)
            {
                throw new ArgumentException("Invalid Dyno Request type", "RequestString");
            } /* if */

            ++c; // Next parameter

            if (RequestString[c] == 'P')
            {
                m_LoadType = LoadType.Absolute;
            }
            else if (RequestString[c] == 'F')
            {
                m_LoadType = LoadType.Fraction;
            }
            else
            {
                throw new ArgumentException("Invalid Load type", "RequestString");
            } /* if */

            ++c; // Next parameter

            // Absolute load carries no precision digit, so the cursor advances only for Fraction.
            if (m_LoadType == LoadType.Fraction)
            {
                if (RequestString[c] == '2')
                {
                    m_LoadPrecision = PrecisionType._2_Digits;
                }
                else if (RequestString[c] == '3')
                {
                    m_LoadPrecision = PrecisionType._3_Digits;
                }
                else
                {
                    throw new ArgumentException("Invalid Load Precision", "RequestString");
                } /* if */

                ++c; // Next parameter
            } /* if */

            for (i = 0; i < PositionTypeChars.Length; ++i)
            {
                if (RequestString[c] == PositionTypeChars[i])
                {
                    m_PositionType = (PositionType)i;
                    break;
                } /* if */
            } /* for */

            if (i >= PositionTypeChars.Length)
            {
                throw new ArgumentException("Invalid Position type", "RequestString");
            } /* if */

            ++c; // Next parameter

            if ((m_PositionType == PositionType.Fractional) || (m_PositionType == PositionType.Synthesized))
            {
                if (RequestString[c] == '2')
                {
                    m_PositionPrecision = PrecisionType._2_Digits;
                }
                else if (RequestString[c] == '3')
                {
                    m_PositionPrecision = PrecisionType._3_Digits;
                }
                else
                {
                    throw new ArgumentException("Invalid Position Precision", "RequestString");
                } /* if */

                ++c; // Next parameter
            } /* if */

            // The two hex digits are cast to CycleCount without a range check, so values above 5
            // are stored as they are.
            m_NumberOfCycles  = (CycleCount)int.Parse(RequestString.Substring(c, 2), System.Globalization.NumberStyles.HexNumber);
            c += 2; // Next parameters

            // A marker character is present when cycles are non-zero or when position uses
            // markers; GetRequestString writes it under the same test.
            if ((m_NumberOfCycles != CycleCount._Full_Buffer) || (m_PositionType == PositionType.Markers)) // "MR" format
            {
                if (RequestString[c] == 'B')
                {
                    m_MarkerType = MarkerType.Bottom;
                }
                else if (RequestString[c] == 'T')
                {
                    m_MarkerType = MarkerType.Top;
                }
                else
                {
                    throw new ArgumentException("Invalid Marker type", "RequestString");
                } /* if */

                ++c; // Next parameters
            } /* if */

            // At least one character must remain for the overlap flag or the start index.
            if (c >= l)
            {
                throw new ArgumentException("Invalid Dyno Request String", "RequestString");
            } /* if */

            // Full-buffer requests carry no flag, so overlap stays false for them; otherwise 'O'
            // sets it and 'N' leaves it false.
            m_OverlapFlag = false; // Force it to false.
            if (m_NumberOfCycles != CycleCount._Full_Buffer) // "RPOC" format
            {
                if (RequestString[c] == 'O')
                {
                    m_OverlapFlag = true;
                }
                else if (RequestString[c] != 'N') // 'N' == false, so just leave it.
                {
                    throw new ArgumentException("Invalid Overlap Flag", "RequestString");
                } /* if */

                ++c; // Next parameters
            } /* if */

            // Three characters must remain for the hex start index.
            if (c > l - 3)
            {
                throw new ArgumentException("Invalid Dyno Request String", "RequestString");
            } /* if */

            // Starting index...
            m_StartingIndex = int.Parse(RequestString.Substring(c, 3), System.Globalization.NumberStyles.HexNumber);
            c += 3; // Next parameters

            // The start index is a 12-bit two's-complement value covering -2048 to 2047: "FFF"
            // (4095) becomes -1 and "800" (2048) becomes -2048.
            if (m_StartingIndex > 2047)
            {
                m_StartingIndex -= 4096;
            }

            // Requested number of points
            if (c <= l - 3)
            {
                m_NumberOfPoints = int.Parse(RequestString.Substring(c, 3), System.Globalization.NumberStyles.HexNumber);

                // OK, unless some extra info was sent on the end...
                c += 3;
            }
            else if (c < l)
            {
                throw new ArgumentException("Invalid Dyno Request String", "RequestString");
            }
            else
            {
                // No count given: the request is unlimited.
                m_Unlimited = true;
                // -1 is stored, but the NumberOfPoints getter reports 0 while unlimited.
                m_NumberOfPoints = -1;
            } /* if */
        }

        /// <summary>
        /// Mirrors ParseRequestString: every optional piece is written under the same condition the
        /// parser uses to read it, so a string that parsed rebuilds in the same layout.
        /// </summary>
        private string GetRequestString()
        {
            string s = "";

            s += RequestChars[(int)m_RequestType];
            s += LoadTypeChars[(int)m_LoadType];
            if (m_LoadType != LoadType.Absolute)
            {
                s += PrecisionChars[(int)m_LoadPrecision];
            } /* if */

            s += PositionTypeChars[(int)m_PositionType];
            // Precision is written only for Fractional and Synthesized, as the parser reads it.
            if ((m_PositionType == PositionType.Fractional) || (m_PositionType == PositionType.Synthesized))
            {
                s += PrecisionChars[(int)m_PositionPrecision];
            } /* if */

            // Cycle count as two uppercase hex digits, e.g. _5_Cycles gives "05".
            s += string.Format("{0:X2}", (int)m_NumberOfCycles);

            if ((m_NumberOfCycles != CycleCount._Full_Buffer) || (m_PositionType == PositionType.Markers)) // "MR" format
            {
                s += MarkerTypeChars[(int)m_MarkerType];
            } /* if */

            if (m_NumberOfCycles != CycleCount._Full_Buffer) // "MR" format
            {
                s += m_OverlapFlag ? 'O' : 'N';
            } /* if */

			// Reverses the 12-bit wrap from parsing: -1 becomes 4095, written as "FFF".
			int si = m_StartingIndex;
			if (m_StartingIndex < 0) {
				si += 4096;
			}
            s += string.Format("{0:X3}", si);
            if (m_Unlimited == false)
            {
                // The count is written only for limited requests; X3 pads it to at least three hex
                // digits.
                s += string.Format("{0:X3}", m_NumberOfPoints);
            } /* if */

            return s;
        }
    } /* class */

#endregion


#region standard message

    /// <summary>
    /// A request holds an address plus a list of commands. Frame turns the text into bytes and a
    /// check string, SendRequest or Transact transmits it, and ParseResponse fills m_response and
    /// m_dataset from the reply.
    /// </summary>
    public class P8500Message
    {
        private Protocol85xx m_Protocol;
        private string m_address;
        private List<P8500Command> m_CommandList;
        private byte[] m_FramedRequest;
        private string m_Check;
        private String[] m_response;
        /// <summary>
        /// Count of reply commands with code 01 or 02 from the latest parse; Transact passes this
        /// field to ParseResponse by reference.
        /// </summary>
        private int successes = 0;
        /// <summary>
        /// Static, so every message instance shares it. It records the longest reply data field
        /// over 16 characters seen so far.
        /// </summary>
        private static int max_length = 0;

        /// <summary>
        /// One string array per reply command, set by ParseResponse.
        /// </summary>
        private String[][] m_dataset;

        /// <summary>
        /// Defaults to the 8500 protocol and address "FFF".
        /// </summary>
        public P8500Message()
            : this(ProtocolType.ProtocolType8500, "FFF")
        { }

        public P8500Message(ProtocolType Type, string address)
        {
            m_Protocol = Protocol85xx.Create(Type);
            InitializeMessage();
            m_address = address;
        }

        /// <summary>
        /// Returns a new one-element array on each access; tilde separates commands in both
        /// requests and replies.
        /// </summary>
        public static char[] CommandSplitter
        {
            get { return new char[] {(char)0x7e}; }
        }

        /// <summary>
        /// Vertical bar separates data fields within a reply command.
        /// </summary>
        public static char[] DataSplitter
        {
            get { return new char[] {(char)0x7c}; }
        }

        public ProtocolType ProtocolType
        {
            get { return m_Protocol.Type; }
            set
            {
                // Setting the same type keeps the existing protocol object; a different type
                // replaces it through the factory.
                if (value == m_Protocol.Type) return;

                m_Protocol = Protocol85xx.Create(value);
            }
        }

        public string Address
        {
            get { return m_address; }
            set { m_address = value; }
        }

        public List<P8500Command> Commands
        {
            get { return m_CommandList; }
        }

        /// <summary>
        /// Message text followed by the check string the protocol computes over that text.
        /// </summary>
        public string CheckedMessageText
        {
            get
            {
                string s = MessageText;
                return s + m_Protocol.GetCheckString(s);
            }
        }

        public int Successes
        { get { return successes; } }

        private void InitializeMessage()
        {
            m_CommandList = new List<P8500Command>();
            m_FramedRequest = null;
            m_response = new String[2];
        }

        private string MessageText
        {
            get
            {
                // Returns null with no commands, which Frame() treats as nothing to send.
                if (m_CommandList.Count < 1) return null;

                String RequestText = m_address;
                bool MultipleCommandDelim = false;

                // The address comes first, then each command's ToString with a tilde before every
                // command except the first; for commands A and B at "FFF" the text is "FFFA~B".
                foreach (P8500Command c in m_CommandList)
                {
                    if (MultipleCommandDelim) RequestText += CommandSplitter[0];
                    RequestText += c.ToString();
                    MultipleCommandDelim = true;
                }

                return RequestText;
            }
        }

        public static int MaxMessage
        {
            get { return max_length; }
            set { max_length = value; }
        }
        /// <summary>
        /// Frames the command-list text. m_FramedRequest takes the framing result inside the
        /// condition. On null text or failed framing, m_Check is cleared and 0 is returned;
        /// otherwise the check string is stored and the byte count returned.
        /// </summary>
        private int Frame()
        {
            string s = MessageText;
            if ((s == null) || (m_FramedRequest = m_Protocol.Frame(s, DeviceType.Master)) == null)
            {
                m_Check = "";
                return 0;
            }

            m_Check = m_Protocol.GetCheckString(s);
            return m_FramedRequest.GetLength(0);
        }

        /// <summary>
        /// Same as Frame() but for explicit text. SendRequest and Transact pass address plus
        /// MsgText here, so those paths never read the command list.
        /// </summary>
        private int Frame(string MsgText)
        {
            if ((MsgText == null) || (m_FramedRequest = m_Protocol.Frame(MsgText, DeviceType.Master)) == null)
            {
                m_Check = "";
                return 0;
            }

            m_Check = m_Protocol.GetCheckString(MsgText);
            return m_FramedRequest.GetLength(0);
        }

        /// <summary>
        /// Fills and returns the shared m_response array. Slot 0 gets the reply without its first
        /// character. Replies under 6 characters stop with "Response too short". Otherwise the
        /// reply is unframed, the payload split on tilde, and each command either split on '|'
        /// (codes 01/02, counted) or cut to its two-character code. Slot 1 keeps the text of the
        /// first code other than 01, e.g. payload "01|A~FC" gives one success and "Required data
        /// missing".
        /// </summary>
        public string [] ParseResponse(string Resp, ref int successes)
        {
            if (Resp.Length < 1)
            {
                m_response[0] = "";
                m_response[1] = "Empty response";
                // The early return leaves successes and m_dataset as they were from the previous
                // parse.
                return m_response;
            }
            m_response[1] = "Success";

            // ignore [START]
            m_response[0] = Resp.Substring(1);

            successes = 0;
            m_dataset = null;
            if (Resp.Length >= 6)
            {
                string[] UnFram = m_Protocol.UnFrame(Resp, DeviceType.Slave);

                if (UnFram[0] == "OK")
                {
                    string[] coms = UnFram[3].Split(P8500Message.CommandSplitter);
                    string[][] data_r = new string[coms.Length][];
                    int index = 0;
                    foreach (string c in coms)
                    {
                        if (c.Length >= 2)
                        {
                            if (c.StartsWith("01") || c.StartsWith("02"))
                            {
                                successes++;
                                data_r[index] = c.Split(P8500Message.DataSplitter);
                                foreach(string dat in data_r[index])
                                {
                                    // Only fields longer than 16 characters can raise the shared
                                    // maximum.
                                    if (dat.Length > 16)
                                    {
                                        if (dat.Length > max_length)
                                        { max_length = dat.Length; }
                                    }
                                }
                            }
                            else
                            {
                                data_r[index] = new String[] { c.Substring(0, 2)};
                            }
                        }
                        else data_r[index] = new String[]{ c };

                        // Once a non-01 code has replaced "Success", later commands no longer
                        // change slot 1; code 02 also freezes it, because its text differs.
                        if (m_response[1] == "Success")
                        {
                           m_response[1] = ResultText(c.Length >= 2 ? c.Substring(0, 2) : c);
                        }
                        index++;
                    }
                    m_dataset = data_r;
                }
                else
                {
                    m_response[1] = "Unframing Error: " + UnFram[0];
                }
            }
            else
            {
                m_response[1] = "Response too short";
            }
            return m_response;
        }

        /// <summary>
        /// Maps a two-character result code to text; anything unmatched, including fragments
        /// shorter than two characters, gives "Unknown status code".
        /// </summary>
        private static string ResultText(string result_code)
        {
            switch (result_code)
            {
                case "02":
                    return "Function already done";
                case "01":
                    return "Success";
                case "FF":
                    return "Invalid function code";
                case "FE":
                    return "Improper data alignment";
                case "FD":
                    return "Improper data format";
                case "FC":
                    return "Required data missing";
                case "FA":
                    return "Improper data value(s)";
                case "F9":
                    return "Dyno data buffer index not iniialized";
                case "F8":
                    return "Result too long for buffer";
                case "F7":
                    return "Internal software error";
                case "F5":
                    return "Non-clearable errors present";
                case "F4":
                    return "Controller in shutdown";
                case "F3":
                    return "Controller in control transfer";
                case "F0":
                    return "Bad parameter Id";
                case "EF":
                    return "Parameter is not data type";
                case "EE":
                    return "Parameter is read-only";
                case "ED":
                    return "Parameter is not command type";
                case "EC":
                    return "Alarm prevents function execution";
                case "EB":
                    return "Controller state prevents function execution";
                case "EA":
                    return "Unknown problem";
                case "E9":
                    return "Security violation";
                case "E8":
                    return "No copied dyno data";
                case "E7":
                    return "Not allowed in AC failure mode";
                default:
                    return "Unknown status code";
            }
        }

        /// <summary>
        /// Indexes outside the list are ignored without error.
        /// </summary>
        public void DeleteCommand(int index)
        {
            if ((index >= 0) && (index < m_CommandList.Count))
                    m_CommandList.RemoveAt(index);
        }

        public void BuildRequestNode(TreeView Tree)
        {
        }

        /// <summary>
        /// Expects m_FramedRequest to hold bytes from a successful Frame call; Clear sets it to
        /// null.
        /// </summary>
        public void SendRequest(SerialPort serial)
        {
            int length = m_FramedRequest.GetLength(0);
            if (length != 0)
            {
                serial.Write(m_FramedRequest, 0, length);
            }
        }

        public void SendRequest (SerialPort serial, String MsgText)
        {
            Frame(m_address + MsgText);
            SendRequest(serial);
        }

        public String[] Transact (SerialPort serial, string MsgText)
        {
            m_response[0] = "";
            m_response[1] = "";
            if (Frame(m_address + MsgText) == 0)
            {
                m_response[1] = "Framed message is empty";
                return m_response;
            }

            SendRequest(serial);
            // Gives the device half a second before ReadLine, which then waits up to the port's
            // ReadTimeout for a newline-terminated reply.
            System.Threading.Thread.Sleep(500);
            try
            {
                string response = serial.ReadLine();
                if (response.Length == 0)
                {
                    // An empty line sets slot 1 to null rather than to a status text.
                    m_response[1] = null;
                }
                else
                {
                    ParseResponse(response, ref successes);
                }
            }
            catch (TimeoutException e)
            {
                m_response[0] = "";
                m_response[1] = e.Message;
            }
            catch (System.IO.IOException e)
            {
                m_response[0] = e.StackTrace;
                m_response[1] = e.Message;
            }

            // The same m_response array is returned on every call, so a later call overwrites what
            // an earlier caller still holds.
            return m_response;
        }

        /// <summary>
        /// TCP form: frames address plus text, refuses when the client is not connected, writes the
        /// frame, then reads single bytes until end of stream or the protocol's frame-end byte.
        /// </summary>
        public String[] Transact(System.Net.Sockets.TcpClient TcpPort, String MsgText)
        {
            m_response[0] = "";
            m_response[1] = "";
            if (Frame(m_address + MsgText) == 0)
            {
                m_response[1] = "Framed message is empty";
                return m_response;
            }
            if (TcpPort.Connected == false)
            {
                m_response[1] = "Not Connected";
                return m_response;
            }
            System.Net.Sockets.NetworkStream ns = TcpPort.GetStream();
            int length = m_FramedRequest.Length;
            try
            {
                ns.Write(m_FramedRequest, 0, length);
            }
            catch (System.IO.IOException)
            {
                m_response[1] = "Sending error ";

                return m_response;
            }
            int rx_len = 2048;
            byte[] rx_buffer = new byte[rx_len];
            int index = 0;
            try
            {
                int value;
                while (true)
                {
                    value = ns.ReadByte();
                    // The frame-end byte is not stored, so ParseResponse gets the reply without
                    // its terminator.
                    if (value == -1 ||
                        value == m_Protocol.FrameEnd)
                    {
                        break;
                    }
                    // At most 2048 bytes fit; the check runs before each store, so the 2049th byte
                    // aborts with no parse, leaving m_dataset unchanged.
                    if (index >= rx_len)
                    {
                        m_response[1] = "Receive buffer overflow";
                        return m_response;
                    }
                    rx_buffer[index++] = (byte)value;
                }
                ParseResponse(System.Text.Encoding.ASCII.GetString(rx_buffer, 0, index), ref successes);
            }
            catch (System.IO.IOException)
            {
                m_response[1] = "Receiving error";
                // A receive failure also plays the system asterisk sound.
                SystemSounds.Asterisk.Play();
            }
            return m_response;
        }

        /// <summary>
        /// Null until a reply of at least six characters is parsed; set back to null at the start
        /// of each such parse and left null after an unframing error.
        /// </summary>
        public string[][] ResultItems
        {
            get { return m_dataset; }
        }

        /// <summary>
        /// Resets the command list, framed bytes, check string and success count; the address,
        /// protocol, m_response, m_dataset and the shared maximum length are kept.
        /// </summary>
        public void Clear()
        {
            Commands.Clear();
            m_FramedRequest = null;
            m_Check = "";
            successes = 0;
        }
    }
    #endregion
}
