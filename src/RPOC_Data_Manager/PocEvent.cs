/*
 * Holds the header shared by controller events (version, type, id, 16-bit reason code, timestamp)
 * and turns reason codes into display text. A reason's top 4 bits give the EventType, and its low
 * 12 bits give an index that ReasonName routes to one of three name tables: below 256 to
 * AlarmNames, 256 to 2047 to NC_AlarmNames, and 2048 upward to NonAlarmEvents. Each table is built
 * on first access and cached in a static field, and indices past a table's end fall back to a
 * shared unknown-error text. Header fields are marked XmlAttribute so XmlSerializer writes them as
 * attributes, and the computed properties are marked XmlIgnore.
 */
using System;
using System.Xml.Serialization;

namespace RPOC_Data_Manager
{
    /// <summary>
    /// Base for subclasses such as DynographEvent, which reuses these fields through the protected
    /// members and the copy constructor.
    /// </summary>
    public class PocEvent
    {
        /// <summary>
        /// Members are numbered 0 to 3 in declaration order, and TypeName and
        /// DynographEvent.ParseEvent take these numbers from bits 12-15 of a reason, so reordering
        /// the members changes how stored codes decode.
        /// </summary>
        public enum EventType
        {
            Live,
            Fault,
            Alarm,
            Event
        };

        /// <summary>
        /// Every constructor stamps this value into m_Version; loading from XML can overwrite it
        /// afterwards through the Version property.
        /// </summary>
        private const int m_CurrentVersion = 1;

        protected int m_Version;
        protected EventType m_Type;
        protected ushort m_Id;
        /// <summary>
        /// Raw 16-bit reason: ReasonName masks it to the low 12 bits, while TypeName and
        /// ReasonString read bits 12-15 of the same value.
        /// </summary>
        protected UInt16 m_Reason;
        /// <summary>
        /// Stays DateTime.MinValue under the id/type/reason and parameterless constructors until a
        /// caller assigns Timestamp.
        /// </summary>
        protected DateTime m_Timestamp;

        /// <summary>
        /// First low-12-bit index routed to NC_AlarmNames: 256 (0x100) maps to entry 0 there, and
        /// 300 maps to entry 44.
        /// </summary>
        protected const int NCEventStart = 256;
        /// <summary>
        /// First index routed to NonAlarmEvents: 2048 (0x800) maps to entry 0 and 2049 to entry 1;
        /// every index from 2048 to 4095 takes this branch.
        /// </summary>
        protected const int NAEventStart = 2048;
        /// <summary>
        /// Shared text padded with spaces, used both as filler inside the tables and as
        /// ReasonName's result for indices past a table's end.
        /// </summary>
        protected const string MsgUnknownError = " UNKNOWN ERROR! ";

        /// <summary>
        /// Cached alarm table; null until AlarmNames is first read.
        /// </summary>
        private static string[] m_AlarmNames = null;
        public static String[] AlarmNames
        {
            get
            {
                // Built once, on the first get; later reads return the same array object, so
                // writing into it changes what every later lookup returns.
                if (m_AlarmNames == null)
                {
                    // 192 slots cover indices 0 to 191; indices 192 to 255 reach the unknown text
                    // through ReasonName's length check rather than through a table entry.
                    m_AlarmNames = new string[192];
                    // Entry n is reached by any reason whose low 12 bits equal n, so 0x1000 and
                    // 0x2000 both land on this entry.
                    m_AlarmNames[0] = "CONTROL FAILURE";
                    m_AlarmNames[1] = "LOW LOAD LIMIT";
                    m_AlarmNames[2] = "HIGH LOAD LIMIT";
                    m_AlarmNames[3] = "LOW LOAD AVERAGE";
                    m_AlarmNames[4] = "POS SWITCH FAIL";
                    m_AlarmNames[5] = "MULTIPLE POS SW";
                    m_AlarmNames[6] = "CLRD POS SEN PRB";
                    m_AlarmNames[7] = "CLRD MULP POS SW";
                    m_AlarmNames[8] = "LOW LOAD SPAN";
                    m_AlarmNames[9] = "LOAD INPUT FAULT";
                    m_AlarmNames[10] = "POS SENSOR FAULT";
                    m_AlarmNames[11] = "CLRD POS SEN PRB";
                    m_AlarmNames[12] = "NO TIMER VALUE";
                    m_AlarmNames[13] = "A/D FAILURE";
                    m_AlarmNames[14] = "MANUAL OFF (31)";
                    m_AlarmNames[15] = "POC OVERRIDE(27)";
                    m_AlarmNames[16] = "IMMED. PUMPOFF";
                    m_AlarmNames[17] = "MIN CYCLE ONTIME";
                    m_AlarmNames[18] = "MAX CYCLE ONTIME";
                    m_AlarmNames[19] = "MAX DAILY ONTIME";
                    m_AlarmNames[20] = "PARAMS INIT'ED";
                    m_AlarmNames[21] = "PARAMS EXPANDED";
                    m_AlarmNames[22] = "PARMS FROM EEPROM";
                    m_AlarmNames[23] = "EEPROM CELL BAD";
                    m_AlarmNames[24] = "EEPROM FAILURE";
                    m_AlarmNames[25] = "BAD STATUS VAR";
                    m_AlarmNames[26] = "BAD ERROR BIT(S)";
                    m_AlarmNames[27] = "? TIME ? DATE ?";
                    m_AlarmNames[28] = "BAD TIME&DATE IC";
                    m_AlarmNames[29] = "FAULT LAMP TEST";
                    m_AlarmNames[30] = "MANUAL CTRL XFER";
                    m_AlarmNames[31] = "MANUAL SOFT TIME";
                    m_AlarmNames[32] = "CPU FELL BEHIND";
                    m_AlarmNames[33] = "CLRD BAD RTC CHP";
                    m_AlarmNames[34] = "MTR OFF TOO LONG";
                    m_AlarmNames[35] = "DI1 CLOSED ALARM";
                    m_AlarmNames[36] = "DI1 OPEN ALARM";
                    m_AlarmNames[37] = "DI2 CLOSED ALARM";
                    m_AlarmNames[38] = "DI2 OPEN ALARM";
                    m_AlarmNames[39] = "AI1 DIG 0 ALARM";
                    m_AlarmNames[40] = "AI1 DIG 1 ALARM";
                    m_AlarmNames[41] = "AI2 DIG 0 ALARM";
                    m_AlarmNames[42] = "AI2 DIG 1 ALARM";
                    m_AlarmNames[43] = "AI3 DIG 0 ALARM";
                    m_AlarmNames[44] = "AI3 DIG 1 ALARM";
                    // A reason of 0x102D (index 45) reads "Fault: HI-HI LOAD LIMIT" through
                    // EventName.
                    m_AlarmNames[45] = "HI-HI LOAD LIMIT";
                    m_AlarmNames[46] = "REVERSE PUMPOFF";
                    m_AlarmNames[47] = "AB AMPS TOO LOW";
                    m_AlarmNames[48] = "DI3 CLOSED ALARM";
                    m_AlarmNames[49] = "DI3 OPEN ALARM";
                    m_AlarmNames[50] = "DI4 CLOSED ALARM";
                    m_AlarmNames[51] = "DI4 OPEN ALARM";
                    m_AlarmNames[52] = "DI5 CLOSED ALARM";
                    m_AlarmNames[53] = "DI5 OPEN ALARM";
                    m_AlarmNames[54] = "DI6 CLOSED ALARM";
                    m_AlarmNames[55] = "DI6 OPEN ALARM";
                    m_AlarmNames[56] = "AI1 LOW LIMIT";
                    m_AlarmNames[57] = "AI1 HIGH LIMIT";
                    m_AlarmNames[58] = "AI2 LOW LIMIT";
                    m_AlarmNames[59] = "AI2 HIGH LIMIT";
                    m_AlarmNames[60] = "AI3 LOW LIMIT";
                    m_AlarmNames[61] = "AI3 HIGH LIMIT";
                    m_AlarmNames[62] = "AB ADD AIR FORCE";
                    m_AlarmNames[63] = "AB REL AIR FORCE";
                    m_AlarmNames[64] = "DI7 CLOSED ALARM";
                    m_AlarmNames[65] = "DI7 OPEN ALARM";
                    m_AlarmNames[66] = "DI8 CLOSED ALARM";
                    m_AlarmNames[67] = "DI8 OPEN ALARM";
                    m_AlarmNames[68] = "PROGRAM ERROR";
                    m_AlarmNames[69] = "BAD SHUTDOWN";
                    m_AlarmNames[70] = "AI4 LOW LIMIT";
                    m_AlarmNames[71] = "AI4 HIGH LIMIT";
                    m_AlarmNames[72] = "AI5 LOW LIMIT";
                    m_AlarmNames[73] = "AI5 HIGH LIMIT";
                    m_AlarmNames[74] = "AI6 LOW LIMIT";
                    m_AlarmNames[75] = "AI6 HIGH LIMIT";
                    m_AlarmNames[76] = "AI7 LOW LIMIT";
                    m_AlarmNames[77] = "AI7 HIGH LIMIT";
                    m_AlarmNames[78] = "AI8 LOW LIMIT";
                    m_AlarmNames[79] = "AI8 HIGH LIMIT";
                    m_AlarmNames[80] = "RUN UNDER 50%";
                    m_AlarmNames[81] = "DIVIDE ERROR";
                    m_AlarmNames[82] = "FLUID CALC ERR";
                    m_AlarmNames[83] = "LONG LOW LD SPAN";
                    m_AlarmNames[84] = "LOW CARD AREA";
                    m_AlarmNames[85] = "HIGH CARD AREA";
                    m_AlarmNames[86] = "LO-LO LOAD LIMIT";
                    m_AlarmNames[87] = "VSD SPEED TOL";
                    m_AlarmNames[88] = "VSD LEARN ERR";
                    m_AlarmNames[89] = "VSD HAND POS";
                    m_AlarmNames[90] = "VSD CFG ERR";
                    m_AlarmNames[91] = "VSD OFF POS";
                    m_AlarmNames[92] = "PWR-ON STATE OPT";
                    m_AlarmNames[93] = "MISSING PARAMS";
                    m_AlarmNames[94] = "VSD OVER TIME";
                    m_AlarmNames[95] = "VSD LOW FILLAGE";
                    m_AlarmNames[96] = "GEARBOX TORQUE";
                    m_AlarmNames[97] = "MAX LOAD DEV.";
                    m_AlarmNames[98] = "MIN LOAD DEV.";
                    m_AlarmNames[99] = "LOAD SPAN DEV.";
                    m_AlarmNames[100] = "OUT OF BALANCE";
                    m_AlarmNames[101] = "RUN TIME DEV.";
                    m_AlarmNames[102] = "CARD AREA DEV.";
                    m_AlarmNames[103] = "LOW PUMP EFFCY.";
                    m_AlarmNames[104] = "HIGH ROD STRESS";
                    m_AlarmNames[105] = "PRIME MOVER SIZE";
                    m_AlarmNames[106] = "HOST ALARM 10";
                    m_AlarmNames[107] = "HOST ALARM 11";
                    m_AlarmNames[108] = "HOST ALARM 12";
                    m_AlarmNames[109] = "HOST ALARM 13";
                    m_AlarmNames[110] = "HOST ALARM 14";
                    m_AlarmNames[111] = "HOST ALARM 15";
                    m_AlarmNames[112] = "HIGH GB TORQUE";
                    // Index 113 (0x071) has the same text as entry 1 of NonAlarmEvents, so
                    // "PUMP-OFF" can come from reason index 113 or from reason index 2049.
                    m_AlarmNames[113] = "PUMP-OFF";
                    m_AlarmNames[114] = "D/H CALC FAIL";
                    m_AlarmNames[115] = "TK1 FT1 HI LIM";
                    m_AlarmNames[116] = "TK2 FT1 HI LIM";
                    m_AlarmNames[117] = "TK3 FT1 HI LIM";
                    m_AlarmNames[118] = "TK4 FT1 HI LIM";
                    m_AlarmNames[119] = "TK5 FT1 HI LIM";
                    m_AlarmNames[120] = "TK6 FT1 HI LIM";
                    m_AlarmNames[121] = "TK1 FT1 LO LIM";
                    m_AlarmNames[122] = "TK2 FT1 LO LIM";
                    m_AlarmNames[123] = "TK3 FT1 LO LIM";
                    m_AlarmNames[124] = "TK4 FT1 LO LIM";
                    m_AlarmNames[125] = "TK5 FT1 LO LIM";
                    m_AlarmNames[126] = "TK6 FT1 LO LIM";
                    m_AlarmNames[127] = "TK1 FT1 HIHI LIM";
                    m_AlarmNames[128] = "TK2 FT1 HIHI LIM";
                    m_AlarmNames[129] = "TK3 FT1 HIHI LIM";
                    m_AlarmNames[130] = "TK4 FT1 HIHI LIM";
                    m_AlarmNames[131] = "TK5 FT1 HIHI LIM";
                    m_AlarmNames[132] = "TK6 FT1 HIHI LIM";
                    m_AlarmNames[133] = "TK1 FT1 LOLO LIM";
                    m_AlarmNames[134] = "TK2 FT1 LOLO LIM";
                    m_AlarmNames[135] = "TK3 FT1 LOLO LIM";
                    m_AlarmNames[136] = "TK4 FT1 LOLO LIM";
                    m_AlarmNames[137] = "TK5 FT1 LOLO LIM";
                    m_AlarmNames[138] = "TK6 FT1 LOLO LIM";
                    m_AlarmNames[139] = "ACC1 FLOW LO LIM";
                    m_AlarmNames[140] = "ACC2 FLOW LO LIM";
                    m_AlarmNames[141] = "ACC3 FLOW LO LIM";
                    m_AlarmNames[142] = "ACC4 FLOW LO LIM";
                    m_AlarmNames[143] = "ACC1 FLOW HI LIM";
                    m_AlarmNames[144] = "ACC2 FLOW HI LIM";
                    m_AlarmNames[145] = "ACC3 FLOW HI LIM";
                    m_AlarmNames[146] = "ACC4 FLOW HI LIM";
                    m_AlarmNames[147] = "ACC1 VOL LO LIM";
                    m_AlarmNames[148] = "ACC2 VOL LO LIM";
                    m_AlarmNames[149] = "ACC3 VOL LO LIM";
                    m_AlarmNames[150] = "ACC4 VOL LO LIM";
                    m_AlarmNames[151] = "ACC1 VOL HI LIM";
                    m_AlarmNames[152] = "ACC2 VOL HI LIM";
                    m_AlarmNames[153] = "ACC3 VOL HI LIM";
                    m_AlarmNames[154] = "ACC4 VOL HI LIM";
                    m_AlarmNames[155] = "RTD LO TEMP";
                    m_AlarmNames[156] = "RTD HI TEMP";
                    m_AlarmNames[157] = "TK1 FT2 HI LIM";
                    m_AlarmNames[158] = "TK2 FT2 HI LIM";
                    m_AlarmNames[159] = "TK3 FT2 HI LIM";
                    m_AlarmNames[160] = "TK4 FT2 HI LIM";
                    m_AlarmNames[161] = "TK5 FT2 HI LIM";
                    m_AlarmNames[162] = "TK6 FT2 HI LIM";
                    m_AlarmNames[163] = "TK1 FT2 LO LIM";
                    m_AlarmNames[164] = "TK2 FT2 LO LIM";
                    m_AlarmNames[165] = "TK3 FT2 LO LIM";
                    m_AlarmNames[166] = "TK4 FT2 LO LIM";
                    m_AlarmNames[167] = "TK5 FT2 LO LIM";
                    m_AlarmNames[168] = "TK6 FT2 LO LIM";
                    m_AlarmNames[169] = "TK1 FT2 HIHI LIM";
                    m_AlarmNames[170] = "TK2 FT2 HIHI LIM";
                    m_AlarmNames[171] = "TK3 FT2 HIHI LIM";
                    m_AlarmNames[172] = "TK4 FT2 HIHI LIM";
                    m_AlarmNames[173] = "TK5 FT2 HIHI LIM";
                    m_AlarmNames[174] = "TK6 FT2 HIHI LIM";
                    m_AlarmNames[175] = "TK1 FT2 LOLO LIM";
                    m_AlarmNames[176] = "TK2 FT2 LOLO LIM";
                    m_AlarmNames[177] = "TK3 FT2 LOLO LIM";
                    m_AlarmNames[178] = "TK4 FT2 LOLO LIM";
                    m_AlarmNames[179] = "TK5 FT2 LOLO LIM";
                    m_AlarmNames[180] = "TK6 FT2 LOLO LIM";
                    m_AlarmNames[181] = "STOP LOC TIMEOUT";
                    m_AlarmNames[182] = "ROTATOR FAILURE";
                    m_AlarmNames[183] = "ROTATOR LOW EFF%";
                    // Entries 184 to 191 hold the fallback text, so those indices read as unknown
                    // just as out-of-range indices do.
                    m_AlarmNames[184] = MsgUnknownError;
                    m_AlarmNames[185] = MsgUnknownError;
                    m_AlarmNames[186] = MsgUnknownError;
                    m_AlarmNames[187] = MsgUnknownError;
                    m_AlarmNames[188] = MsgUnknownError;
                    m_AlarmNames[189] = MsgUnknownError;
                    m_AlarmNames[190] = MsgUnknownError;
                    m_AlarmNames[191] = MsgUnknownError;
                }

                return m_AlarmNames;
            }
        }

        /// <summary>
        /// Cached table for indices 256 to 2047; null until NC_AlarmNames is first read.
        /// </summary>
        private static string[] m_NC_AlarmNames = null;
        public static String[] NC_AlarmNames
        {
            get
            {
                if (m_NC_AlarmNames == null)
                {
                    // Only 48 slots, for indices 256 to 303; indices 304 to 2047 fail ReasonName's
                    // length check and return the fallback.
                    m_NC_AlarmNames = new string[48];
                    // Entry 0 here is reason index 256 (0x100), so a reason of 0x1100 reads
                    // "Fault: BAD ROM CRC".
                    m_NC_AlarmNames[0] = "BAD ROM CRC";
                    m_NC_AlarmNames[1] = "BAD COMM BOARD";
                    m_NC_AlarmNames[2] = "CONSTANT COM INT";
                    // Unassigned positions get the fallback text, so each later entry stays at the
                    // position its index needs.
                    m_NC_AlarmNames[3] = MsgUnknownError;
                    m_NC_AlarmNames[4] = MsgUnknownError;
                    m_NC_AlarmNames[5] = MsgUnknownError;
                    m_NC_AlarmNames[6] = MsgUnknownError;
                    m_NC_AlarmNames[7] = MsgUnknownError;
                    m_NC_AlarmNames[8] = "BAD POWER STATUS";
                    m_NC_AlarmNames[9] = "NO AC POWER";
                    m_NC_AlarmNames[10] = "BATTERY LOW";
                    m_NC_AlarmNames[11] = MsgUnknownError;
                    m_NC_AlarmNames[12] = MsgUnknownError;
                    m_NC_AlarmNames[13] = MsgUnknownError;
                    m_NC_AlarmNames[14] = MsgUnknownError;
                    m_NC_AlarmNames[15] = "ABNORMAL STATE";
                    m_NC_AlarmNames[16] = "NO TOP OF STROKE";
                    m_NC_AlarmNames[17] = MsgUnknownError;
                    m_NC_AlarmNames[18] = MsgUnknownError;
                    // Reached by reason index 256 + 19 = 275 (0x113).
                    m_NC_AlarmNames[19] = "PARAM 21 MISSING";
                    m_NC_AlarmNames[20] = "PARAM 22 INVALID";
                    m_NC_AlarmNames[21] = "PARAM 23 MISSING";
                    m_NC_AlarmNames[22] = "PARAM 24 MISSING";
                    m_NC_AlarmNames[23] = MsgUnknownError;
                    m_NC_AlarmNames[24] = MsgUnknownError;
                    m_NC_AlarmNames[25] = MsgUnknownError;
                    m_NC_AlarmNames[26] = "PARAM 20 MISSING";
                    m_NC_AlarmNames[27] = MsgUnknownError;
                    m_NC_AlarmNames[28] = MsgUnknownError;
                    m_NC_AlarmNames[29] = "NO POS MEMORY";
                    m_NC_AlarmNames[30] = "P3014 MISSING";
                    m_NC_AlarmNames[31] = "P3015 MISSING";
                    m_NC_AlarmNames[32] = "RESTART NEEDED";
                    m_NC_AlarmNames[33] = "BAD EVENT BUFFER";
                    m_NC_AlarmNames[34] = "BAD POSITION CAL";
                    m_NC_AlarmNames[35] = "BAD DOWNHOLE CFG";
                    m_NC_AlarmNames[36] = "TEMP CONTRL LOSS";
                    m_NC_AlarmNames[37] = "SD CARD PULLED";
                    m_NC_AlarmNames[38] = MsgUnknownError;
                    m_NC_AlarmNames[39] = "BAD FLUID PARAM";
                    m_NC_AlarmNames[40] = "COMM OUTPUT TEST";
                    m_NC_AlarmNames[41] = "I/O ID FAILURE";
                    m_NC_AlarmNames[42] = "UNSUPPORTED I/O";
                    m_NC_AlarmNames[43] = "NO I/O EXP BOARD";
                    m_NC_AlarmNames[44] = MsgUnknownError;
                    m_NC_AlarmNames[45] = MsgUnknownError;
                    m_NC_AlarmNames[46] = MsgUnknownError;
                    m_NC_AlarmNames[47] = MsgUnknownError;
                }

                return m_NC_AlarmNames;
            }
        }

        /// <summary>
        /// Cached table for indices 2048 and up; null until NonAlarmEvents is first read.
        /// </summary>
        private static string[] m_NonAlarmEvents = null;
        public static string[] NonAlarmEvents
        {
            get
            {
                if (m_NonAlarmEvents == null)
                {
                    // Sized by the literal; position n answers reason index 2048 + n, so inserting
                    // or removing an entry shifts every later name, and the repeated "Not Used"
                    // entries keep positions aligned.
                    m_NonAlarmEvents = new string[] {
                        "START-UP",             // 0
                        "PUMP-OFF",
                        "MANUAL START",
                        "MANUAL STOP",
                        "ENERGY MGMT RUN",
                        "ENERGY MGMT STOP",
                        "SPEED CHANGE",
                        "TRASH CLEARING",
                        "SYSTEM SHUTDOWN",
                        "OPERATOR SAVED",
                        "SYSTEM POWERUP",
                        "CLEAR ERRORS",
                        "PUMP ON",
                        "IDLE TIME",
                        "Not Used",
                        "DC Bus Fuse Open",
                        "DC Bus Undervolt",
                        "CTL PS Undervolt",
                        "MC Answerback",
                        "Short Circuit",
                        "Ground Fault",
                        "Over Current",
                        "DC Bus Overvolt",
                        "Heatsnk Overtemp",
                        "Heatsnk MAX Temp",
                        "Motor Overloaded",
                        "Inv Overloaded",
                        "Overtorque Det 1",
                        "Overtorque Det 2",
                        "DynBrk Transistr",
                        "DynBrk Resistor",
                        "Ext Fault S3",
                        "Ext Fault S4",
                        "Ext Fault S5",
                        "Ext Fault S6",
                        "Ext Fault S7",
                        "Ext Fault S8",
                        "Not Used",
                        "Overspeed Det",
                        "Speed Deviation",
                        "PG Open",
                        "Input Pha Loss",
                        "Output Pha Loss",
                        "Motor Overheat 1",
                        "Oper Disconnect",
                        "EEPROM R/W Err",
                        "Motor Overheat 2",
                        "Serial Com Err",
                        "Option Com Err",
                        "SI-F/G Com Err",
                        "SI-F/G CPU down",
                        "Out of Control",
                        "Zero Servo Fault",
                        "Opt External Flt",
                        "Feedback Loss",
                        "Undertorq Det 1",
                        "Undertorq Det 2",
                        "HSB-OL",
                        "Not Used",
                        "Not Used",
                        "Not Used",
                        "Not Used",
                        "Not Used",
                        "Vcn Failure",
                        "Not Used",
                        "Not Used",
                        "Not Used",
                        "Gas Lock Fault",
                        "Low Water Flow",
                        "Low Flow Ln Pres",
                        "Low Flow Ln Pres",
                        "Belt Break",
                        "Not Used",
                        "Not Used",
                        "Low Speed Limit",
                        "Undertorque",
                        "Hi Flow Ln Pres",
                        "Hi Casing Pres",
                        "Low Pressure",
                        "WDT SYSTEM RESET",
                        "IMMEDIATE STOP",
                        "MONITOR_START",    
                        "MONITOR_STOP"
                        };
                }

                return m_NonAlarmEvents;
            }
        }

        /// <summary>
        /// Reads only bits 12-15: 0x3005 gives 3, "Event", while 0x5005 gives 5, which lies past
        /// Event and returns "Unknown".
        /// </summary>
        public static string TypeName(UInt16 reason)
        {
            EventType event_type = (EventType)(reason >> 12);
            // Enum comparison is numeric, so this catches every value from 4 to 15.
            if (event_type > EventType.Event)
            {
                return "Unknown";
            }

            // Enum ToString yields the member name, such as "Fault" for 1.
            return event_type.ToString();
        }

        /// <summary>
        /// Drops the type bits, picks a table by the range of the low 12 bits, and rebases the
        /// index into that table.
        /// </summary>
        public static string ReasonName(UInt16 reason)
        {
            // 0x1005 and 0x3005 both give index 5, which reads "MULTIPLE POS SW".
            int index = reason & 0xFFF;

            string[] name_list = AlarmNames;

            // The higher threshold is tested first so indices 2048 and above never fall into the
            // NC branch.
            if (index >= NAEventStart)
            {
                name_list = NonAlarmEvents;
                // Rebased, so index 2049 becomes entry 1 of NonAlarmEvents.
                index = index - NAEventStart;
            }
            else if (index >= NCEventStart)
            {
                name_list	= NC_AlarmNames;
                // Rebased, so index 258 becomes entry 2, "CONSTANT COM INT".
                index		= index - NCEventStart;
            }
        
            // Catches indices past a table's end, such as 200 in AlarmNames or 310 (entry 54) in
            // NC_AlarmNames, returning the fallback instead of throwing IndexOutOfRangeException.
            if (index >= name_list.Length)
            {
                return MsgUnknownError;
            }

            return name_list[index];
        }

        /// <summary>
        /// Joins both lookups: 0x2102 has type 2 and index 258, giving "Alarm: CONSTANT COM INT".
        /// </summary>
        public static string EventName(UInt16 reason)
        {
            return TypeName(reason) + ": " + ReasonName(reason);
        }

        /// <summary>
        /// Timestamp is not set here and stays DateTime.MinValue until assigned.
        /// </summary>
        public PocEvent(UInt16 id, EventType type, UInt16 reason)
        {
            m_Version   = m_CurrentVersion;

            m_Id		= id;
            m_Type		= type;
            m_Reason	= reason;
        }

        /// <summary>
        /// Copies id, type, reason and timestamp from evt but stamps the current version rather
        /// than copying evt's; a null evt throws NullReferenceException.
        /// </summary>
        public PocEvent(PocEvent evt)
        {
            m_Version   = m_CurrentVersion;

            m_Id		= evt.m_Id;
            m_Type		= evt.m_Type;
            m_Reason	= evt.m_Reason;
            m_Timestamp	= evt.m_Timestamp;
        }

        /// <summary>
        /// Parameterless constructor that XmlSerializer needs; the other fields keep their
        /// defaults: Live, 0, 0 and DateTime.MinValue.
        /// </summary>
        public PocEvent()
        {
            m_Version   = m_CurrentVersion;
        }

        /// <summary>
        /// Written as an attribute and set back on load, which is how IsCurrentVersion sees the
        /// stored version instead of the constructor's.
        /// </summary>
        [XmlAttribute]
        public int Version
        {
            get { return m_Version; }
            set { m_Version = value; }
        }

        /// <summary>
        /// XmlSerializer writes the member name, for example Type="Fault", rather than the number.
        /// </summary>
        [XmlAttribute]
        public EventType Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        [XmlAttribute]
        public UInt16 Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        [XmlAttribute]
        public UInt16 Reason
        {
            get { return m_Reason; }
            set { m_Reason = value; }
        }

        /// <summary>
        /// XmlSerializer writes DateTime attributes in XML Schema dateTime form.
        /// </summary>
        [XmlAttribute]
        public DateTime Timestamp
        {
            get { return m_Timestamp; }
            set { m_Timestamp = value; }
        }

        /// <summary>
        /// Uses the full stored reason, so the type shown comes from m_Reason's top 4 bits rather
        /// than from the Type property.
        /// </summary>
        [XmlIgnore]
        public string ReasonString
        {
            get
            {
                return EventName(m_Reason);
            }
        }

        [XmlIgnore]
        public int CurrentVersion
        {
            get
            {
                return m_CurrentVersion;
            }
        }

        /// <summary>
        /// True when Version, possibly loaded from XML, equals 1.
        /// </summary>
        [XmlIgnore]
        public bool IsCurrentVersion
        {
            get
            {
                return Version == CurrentVersion;
            }
        }
    }
}
