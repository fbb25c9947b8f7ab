using System;

namespace System.IO.Protocol
{

    /// <summary>
    /// Base for the two serial framings: a frame is one start byte, the ASCII message, its check
    /// string and a carriage-return end byte.
    /// </summary>
    public abstract class Protocol85xx
    {
        public abstract ProtocolType Type { get; }
        public abstract CheckType Check { get; }

        // Frame count indexes
        public enum CmdFunction : int
        {
            SimulateKey = 0,
            ParameterInfo = 1,
            GetLoadScaling = 3,
            DisplayFixedMsg = 4,
            GetSelectedParams = 8,
            GetContiguousParams = 9,
            GetPredefinedParams = 10,
            ClearAlarms = 11,
            SetSelectedParams = 12,
            SetContiguousParams = 13,
            SetPredefinedParams = 14,
            ExecuteCommand = 15,
            GetDynograph = 16,
            ForcePumpIdle = 17,
            ForcePumpRun = 18,
            DisplayRollingMsg = 19,
            GetEventDirectory = 24,
            GetDynoWithDownhole = 25,
            GetUnitType = 255,
            Custom = -1
        }

        // SlaveStatusByte
        public enum SuccessCode : int
        {
            Success = 0x01,              // Success (Comm successful and control mode is enabled)
            PreviouslyCompleted = 0x02,  // Previously completed
            AC_Failure = 0xe7,           // AC failure
            NoWellData = 0xe8,           // No well data available  
            PrivilegeViolation = 0xe9,   // Privilege violation
            GeneralProblem = 0xea,       // General problem
            WellState = 0xeb,            // Well state (run/idle) prevents execution
            WellProblem = 0xec,          // Well Problem
            InvalidCommand = 0xed,       // Invalid command
            ReadOnlyParm = 0xee,         // Read-only parameter
            NotDataTypeParm = 0xef,      // Parameter not correct data type
            BadParamId = 0xf0,           // Parameter ID out-of-range
            NoExpBankUART = 0xf1,        // Experiment bank not in UART
            NoExpUARTMem = 0xf2,         // Not enough experiment memory in UART
            ControlTransfer = 0xf3,      // Control transfer has occurred
            ShutDownMode = 0xf4,         // 85xx in shut-down mode
            PersistErrors = 0xf5,        // Some persistent storage could not be updated
            SoftwareError = 0xf7,        // Software error
            LongResult = 0xf8,           // Result too long for slave receive buffer
            NoWellDataBuff = 0xf9,       // No well data available in buffer
            ImproperData = 0xfa,         // Improper data value
            NoDataAvail = 0xfc,          // No data available
            ImproperFormat = 0xfd,       // Improper frame format
            ImproperAlign = 0xfe,        // Improper frame alignment
            InvalidFuncCode = 0xff       // Invalid frame function code
        }

        /// <summary>
        /// Start bytes differ only for the 8500 master (12); every other start byte is 10, so an
        /// 8550 frame cannot tell master from slave by its first byte.
        /// </summary>
        protected const byte StartMaster8500 = 12;
        protected const byte StartSlave8500 = 10;

        protected const byte StartMaster8550 = 10;
        protected const byte StartSlave8550 = 10;

        protected const byte FramingEnd = 0x0d;

        public abstract byte FrameStartMaster { get; }
        public abstract byte FrameStartSlave { get; }
        public byte FrameEnd { get { return FramingEnd; } }

        /// <summary>
        /// Returns null for any protocol type other than 8500 or 8550, so callers must check the
        /// result.
        /// </summary>
        public static Protocol85xx Create(ProtocolType Type)
        {
            if (Type == ProtocolType.ProtocolType8500)
                return new Protocol8500();
            else if (Type == ProtocolType.ProtocolType8550)
                return new Protocol8550();
            else
                return null;
        }

        public byte FrameStart(DeviceType DevType)
        {
            return (DevType == DeviceType.Master) ? FrameStartMaster : FrameStartSlave;
        }

        public abstract UInt16 GetCheckValue(string msg);
        public abstract UInt16 GetCheckValue(byte[] msg);
        public abstract string GetCheckString(string msg);

        /// <summary>
        /// Layout: start byte, msg, check string over msg only, end byte. Example: an 8550 message
        /// "AB" (0x41+0x42=0x83) gives start, 'A', 'B', '8', '3', 0x0D, which is 6 bytes = length 4
        /// + 2.
        /// </summary>
        public byte[] Frame(string msg, DeviceType DevType)
        {
            if (msg == null)
                return null;

            int i = 0;
            // The check covers the message without the start byte, so any address must already be
            // prefixed to msg when this runs.
            string smsg = msg + GetCheckString(msg);
            byte[] fmsg = new byte[smsg.Length + 2];

            fmsg[i++] = (DevType == DeviceType.Master) ? FrameStartMaster : FrameStartSlave;
            foreach (char c in smsg)
                fmsg[i++] = (byte)c;
            fmsg[i++] = FrameEnd;

            return fmsg;
        }

        /// <summary>
        /// Widens each byte to a char so the string overload computes the same check over the same
        /// byte values.
        /// </summary>
        public byte[] Frame(byte[] msg, DeviceType DevType)
        {
            Text.StringBuilder theBuilder = new Text.StringBuilder();
            foreach (byte b in msg)
            {
                // Jump through crazy hoops just to access char-to-bye 
                // conversion, in ASCII (equivalent to old string accumulation).
                //
                theBuilder.Append(((char)b).ToString());
            }

            return Frame(theBuilder.ToString(), DevType);
        }

        /// <summary>
        /// The address is prepended before the check is taken, so the check covers address and
        /// message.
        /// </summary>
        public byte[] Frame(string msg, DeviceType DevType, String Address)
        {
            string smsg = Address + msg;
            return Frame(smsg, DevType);
        }

        public byte[] Frame(byte[] msg, DeviceType DevType, UInt16 Address)
        {
            // Address becomes three uppercase hex digits, e.g. 26 gives "01A"; values above 0xFFF
            // give more digits and shift every later field.
            Text.StringBuilder theBuilder = new Text.StringBuilder( string.Format("{0:X3}", Address));
            foreach (byte b in msg)
            {
                // Jump through crazy hoops just to access char-to-byte
                // conversion, in ASCII (equivalent to old string accumulation).
                //
                theBuilder.Append(((char)b).ToString());
            }

            return Frame(theBuilder.ToString(), DevType);
        }

        /// <summary>
        /// Returns five strings: [0] status ("OK" or an error text), [1] start byte as hex, [2] the
        /// recomputed check, [3] payload, [4] three-character address.
        /// </summary>
        public abstract string[] UnFrame(string msg, DeviceType DevType);
    }
}
