/*
 * Gathers shared constants and small helpers: a hex-text check, a MAC address validator, message
 * tables that line up with their error and info enums, folder and file-extension names, and UI
 * label strings. Hex16 and Hex32 wrap unsigned integers and parse hexadecimal text with or without
 * a 0x prefix. Their Parse methods throw on bad input, while TryParse turns any exception into a
 * false result.
 */
using System;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;


namespace RPOC_Data_Manager.Utilities
{
    public class Globals
    {
        public AppMode AppMode;

        /// <summary>
        /// The character is uppercased before the lookup, so 'a' to 'f' are accepted; 'g' becomes
        /// 'G', which is not in the set, so it gives false.
        /// </summary>
        public static bool IsHexDigit(char c)
        {
            string hexChars = "0123456789ABCDEF";
            return hexChars.Contains(Char.ToUpper(c).ToString());
        }       

        /// <summary>
        /// Every character must pass, so an empty string gives true because the loop never runs;
        /// callers that need a length must check it themselves, as ValidMAC does.
        /// </summary>
        public static bool IsHexNumber(string s)
        {

            foreach (char c in s)
            {
                if (IsHexDigit(c) == false)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Normalizes before checking: uppercase, drop a leading 0X, then remove colons and dashes.
        /// For example, "00-05-d3-12-34-56" becomes "0005D3123456", which passes the length, hex
        /// and prefix checks. A null argument throws from ToUpper.
        /// </summary>
        public static bool ValidMAC(string mac)
        {
            mac = mac.ToUpper();
            if(mac.StartsWith("0X"))
                mac = mac.Substring(2);
            mac = mac.Replace(":","");
            mac = mac.Replace("-", "");
            return ((mac.Length == 12) && IsHexNumber(mac) && mac.StartsWith(ValidMACprefix));
        }

        public static long defaultBaseDateInTicks = 630822816000000000; // this is a constant value == DateTime(2000,1,1).Ticks
        public static long BaseDateInRPOC = 730120;
        public const string defaultUnitAddress = "FFE";
        public const string ipSeperator = ".";
        public const string ValidMACprefix = "0005D3";
        public const string defaultBaseYear = "2000";
        public const string defaultEmptyParamValue = "NA";
        public static ushort defaultCardLimit = 4095;
        public static ushort defaultEventsLimit = 255;
        public const string defaultRTUParamGroupsMsg = "<e.g. 30-40,1020>";
        public static uint MaxTimeSpanInRPOC = 0x00FFFFFF;
        /// <summary>
        /// Matches any character outside '0' to '8', so IsMatch is true when the text holds a
        /// character that is not allowed; "12a" matches at 'a'.
        /// </summary>
        public static Regex bitmappedParameterValue = new Regex(@"[^0-8]");
        public static string Time24Mask = "00:00:00";
        public static string TimeMask = "000:00:00";
        public static string DateMask = "00/00/0000";
        public static string DateTimeMask = "00/00/00@00:00:00";
        public static string IP_AddressMask = "000.000.000.000";


        /// <summary>
        /// Holds 19 messages, each at the position equal to its errorCode value, so adding a code
        /// means adding an enum member and a string at the same index.
        /// </summary>
        public static string[] strErrorCode = {  "Unknown.",                                        // ERROR_UNKNOWN
                                                "No Response from RTU.",                            // ERROR_8500_NO_RESPONSE
                                                "Response header is shorter than expected.",        // ERROR_8500_SHORT_HEADER
                                                "Failed to write to parameter.",                    // ERROR_8500_WRITE_FAILED
                                                "No parameters to send.",                           // ERROR_8500_NO_PARAM_SEND
                                                "No parameters to read.",                           // ERROR_8500_NO_PARAM_READ
                                                "Too many values returned.",                        // ERROR_8500_TOO_MANY
                                                "Not enough values returned.",                      // ERROR_8500_NOT_ENOUGH
                                                "No Event Captured.",                               // ERROR_8500_NO_EVENT
                                                "Pump is Idle.",                                    // ERROR_PUMP_IDLE
                                                "Invalid comm. address.",                           // ERROR_INVALID_COMM_ADDRESS
                                                "Invalid MAC address.",                             // ERROR_INVALID_MAC_ADDRESS
                                                "Parameter does not exist in the parameter definition map.",    // ERROR_PARAM_NOT_IN_PARAM_DEF
                                                "Indirect decimal offset missing in parameter definition.",     // ERROR_PARAM_INDIRECT_DEC_MISSING
                                                "Indirect label missing in parameter definition.",              // ERROR_PARAM_INDIRECT_LABEL_MISSING
                                                "Could not convert to a starting parameter.",                   // ERROR_PARAM_STARTING_GROUP
                                                "Could not convert to an ending parameter.",                    // ERROR_PARAM_ENDING_GROUP
                                                "Max # of parameters in a single tab exceeded.",                // ERROR_PARAM_LIMIT_EXCEEDED
                                                 "Template not found."                                          // ERROR_MISSING_TEMPLATE
                                             };

        /// <summary>
        /// Follows the same index-per-value rule as strErrorCode, here with infoCode.
        /// </summary>
        public static string[] strInfoCode = {                      "Connection with the RTU is already present."   // INFO_ALREADY_CONNECTED
                                             };

        public enum errorCode
        {
            ERROR_UNKNOWN=0,
            ERROR_8500_NO_RESPONSE = 1,
            ERROR_8500_SHORT_HEADER = 2,
            ERROR_8500_WRITE_FAILED = 3,
            ERROR_8500_NO_PARAM_SEND = 4,
            ERROR_8500_NO_PARAM_READ = 5,
            ERROR_8500_TOO_MANY = 6,
            ERROR_8500_NOT_ENOUGH = 7,
            ERROR_8500_NO_EVENT = 8,
            ERROR_PUMP_IDLE = 9,
            ERROR_INVALID_COMM_ADDRESS = 10,
            ERROR_INVALID_MAC_ADDRESS = 11,
            ERROR_PARAM_NOT_IN_PARAM_DEF = 12,
            ERROR_PARAM_INDIRECT_DEC_MISSING = 13,
            ERROR_PARAM_INDIRECT_LABEL_MISSING = 14,
            ERROR_PARAM_STARTING_GROUP = 15,
            ERROR_PARAM_ENDING_GROUP = 16,
            ERROR_PARAM_LIMIT_EXCEEDED = 17,
            ERROR_MISSING_TEMPLATE = 18
        };

        public enum infoCode
        {
            INFO_ALREADY_CONNECTED = 0
        };
        /************ Folder & file Paths *************/
        /*      Company Name Folder        */

        public const string COMPANY_DIRECTORY = "Lanrino";

        /*      Application Folder         */

        public const string APPLICATION_DIRECTORY = COMPANY_DIRECTORY + "\\" + "ForeSite Edge Data Manager";


        /*      Sub Folders                */

        public const string PARAMDEF_DIRECTORY = "Parameter Definitions";
        /// <summary>
        /// Folder names are relative pieces that are combined with a base path outside this class.
        /// </summary>
        public const string PARAMDEFDEFAULT_DIRECTORY = "ParameterDefinition";
        public const string PROJECT_DIRECTORY = "Projects";     

        /* File Extensions */
        public const string defaultParamDefFile = "defaultParameterDefinition";
        public const string defaultProjectName = "";
        public const string defaultProjectPath = "";
        /// <summary>
        /// Bare extensions are paired with Dot versions that are the same text with a leading
        /// period.
        /// </summary>
        public const string DynFileExt = "dyn", DynoFileExt = "wdyn", EventFileExt = "wevt";
        public const string DotDynFileExt = ".dyn", DotDynoFileExt = ".wdyn", DotEventFileExt = ".wevt";

        /*  Button Text Messages  */
        public const string strClearCards = "Clear Cards";
        public const string strClearEvents = "Clear Events";
        public const string strSaveCards = "Export Cards";
        public const string strSaveEvents = "Export Events";

        /// <summary>
        /// Placeholder texts for when no project, definition or card data is loaded.
        /// </summary>
        public const string defaultProjectInfo = ("<No Project Opened>");
        public const string defaultParamDefInfo = ("<No Parameter Definition Opened>");
        public const string defaultCardData = ("<No Card Data Available>");
    }

    /// <summary>
    /// Wraps a ushort. CompareTo and Equals compare against a raw ushort rather than another Hex16.
    /// </summary>
    public class Hex16
    {
        private UInt16 value;
        public static ushort MaxValue =  0xFFFF;
        public static ushort MinValue =  0x0;

        public Hex16(UInt16 u)
        {
            this.value = u;
        }

        public int CompareTo(UInt16 value)
        {
            return this.value.CompareTo(value);
        }

        public bool Equals(UInt16 value)
        {
            return this.value.Equals(value);
        }

        /// <summary>
        /// Returns the decimal text, not hex: a value of 0x1F gives "31".
        /// </summary>
        public override string ToString()
        {
            return value.ToString();
        }

        /// <summary>
        /// Trims, strips an optional 0x in either case, then builds the value one hex digit at a
        /// time. "0x1aF" gives 1·256 + 10·16 + 15 = 431. A bare "0x" gives 0, because the empty
        /// check runs before the prefix is removed.
        /// </summary>
        public static ushort Parse(string s)
        {
            ushort ret = 0;

            if (s == null)
                throw new ArgumentNullException();

            string ups = s.Trim();
            bool valid = (ups.Length > 0) ? true : false;

            if (valid)
            {
                if (ups.ToLower().StartsWith("0x"))
                {
                    ups = ups.Substring(2);
                }

                foreach (char c in ups)
                {
                    // Only '0'-'9' count as digits; other Unicode decimal digits make the text
                    // invalid.
                    if (c >= '0' && c <= '9')
                    {
                        // In the default unchecked context the cast keeps only the low 16 bits, so
                        // more than four digits shift earlier ones out: "12345" gives 0x2345.
                        ret = (ushort)(ret * 0x10 + (c - '0'));
                        continue;
                    }

                    // Non-letters fail here, and letters above 'F' fail next, so only A to F in
                    // either case get through.
                    if (!Char.IsLetter(c))
                    {
                        valid = false;
                        break;
                    }

                    if (Char.ToUpper(c) > 'F')
                    {
                        valid = false;
                        break;
                    }

                    ret = (ushort)(ret * 0x10 + (Char.ToUpper(c) - 'A' + 10));
                }

                if (valid)
                    return ret;
            }

            // Reached for empty or all-whitespace text and for any character that is not allowed.
            throw new ArgumentException("Invalid string argument", "s");
        }

        /// <summary>
        /// Catches every exception, including the null-argument one, and reports failure with u set
        /// to 0.
        /// </summary>
        public static bool TryParse(string s, out ushort u)
        {
            try
            {
                u = Hex16.Parse(s);
                return true;
            }
            catch (Exception e)
            {
                u = 0;
                return false;
            }
        }
    }
    
    /// <summary>
    /// Wraps a uint whose value can be changed through SetValue, and can read it as a time.
    /// </summary>
    public class Hex32
    {
        private UInt32 value;
        public static uint MaxValue =  0xFFFFFFFF;
        public static uint MinValue =  0x0;

        public Hex32(UInt32 u)
        {
            this.value = u;
        }

        public int CompareTo(UInt32 value)
        {
            return this.value.CompareTo(value);
        }

        public bool Equals(UInt32 value)
        {
            return this.value.Equals(value);
        }

        public override string ToString()
        {
            return value.ToString();
        }

        /// <summary>
        /// Treats the value as whole seconds from the start of 2000: 86400 gives 2000-01-02
        /// 00:00:00.
        /// </summary>
        public DateTime DateTime //2000, 1, 1
        {
            get
            {
                return new DateTime(2000, 1, 1).AddSeconds(value);
            }
        }

        public void SetValue(UInt32 u) { value = u; }

        public UInt32 GetValue() { return value; }

        /// <summary>
        /// Follows the same steps as Hex16.Parse but builds a 32-bit result; "FFFFFFFF" gives
        /// 4294967295.
        /// </summary>
        public static uint Parse(string s)
        {
            UInt32 ret = 0;

            if (s == null)
                throw new ArgumentNullException();

            string ups = s.Trim();
            bool valid = (ups.Length > 0) ? true : false;

            if (valid)
            {
                if (ups.ToLower().StartsWith("0x"))
                    ups = ups.Substring(2);

                foreach (char c in ups)
                {
                    if (Char.IsDigit(c))
                    {
                        ret = (UInt32)(ret * 0x10 + (c - '0'));
                        continue;
                    }

                    if (!Char.IsLetter(c))
                    {
                        valid = false;
                        break;
                    }

                    if (Char.ToUpper(c) > 'F')
                    {
                        valid = false;
                        break;
                    }

                    ret = (UInt32)(ret * 0x10 + (Char.ToUpper(c) - 'A' + 10));
                }

                if (valid)
                    return ret;
            }

            throw new ArgumentException("Invalid string argument", "s");
        }

        /// <summary>
        /// On success u is a new wrapper; on any exception u is null and the result is false.
        /// </summary>
        public static bool TryParse(string s, out Hex32 u)
        {
            try
            {
                u = new Hex32(Hex32.Parse(s));
                return true;
            }
            catch (Exception e)
            {
                u = null;
                return false;
            }
        }
   }
    
}
