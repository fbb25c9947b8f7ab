/*
 * Holds one RTU parameter's user-facing text value and tracks whether it has been edited since it
 * was last read or accepted. The template reached through m_paramDef decides the conversion.
 * FromHex turns the RTU's hex text into display text, and ToRTU turns it back, both switching on
 * the same type and modifier flags. SetFromRTU reads a value and marks it accepted. User edits
 * through Value set HasChanged, which cancelChange clears by either restoring or accepting.
 * m_paramDef must be set before SetFromRTU or ToRTU is called, since both read its template
 * without a null check.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Net;
using System.Xml.Serialization;
using Lanrino.RPOC.Interface8500;
using Lanrino.RPOC.ParameterDefinitions;
using RPOC_Data_Manager.Utilities;

namespace Lanrino.RPOC.Parameters
{
    /// <summary>
    /// One parameter of the RTU and its value. Value is the text the user sees and edits, in the
    /// forms ParameterTextBoxRule.manualValidate accepts (octal for Bitmapped, HHH:MM:SS for a time
    /// span, ...); SetFromRTU and ToRTU convert it from and to the RTU's hex text by the template's
    /// type and modifiers. Decimal-point transforms and labels are for display and leave Value raw.
    /// </summary>
    public class Parameter : INotifyPropertyChanged, IComparable
    {
        /// <summary>
        /// Parsed with ParseExact and the invariant culture, so a Date value must have a two-digit
        /// month, a two-digit day and a four-digit year, separated by slashes.
        /// </summary>
        private const string DateFormat = "MM/dd/yyyy";
        /// <summary>
        /// The '@' is a literal separator between the date and the time, and the year here has only
        /// two digits.
        /// </summary>
        private const string DateTimeFormat = "MM/dd/yy@HH:mm:ss";

        /// <summary>
        /// Both the value and the accepted value start at the empty marker, which
        /// ParameterParser.Evaluate treats as not yet read.
        /// </summary>
        private string m_Value = Globals.defaultEmptyParamValue;
        private string m_AcceptedValue = Globals.defaultEmptyParamValue;
        private bool m_HasChanged;

        /// <summary>
        /// The definition (and through it the template) of this parameter.
        /// </summary>
        [XmlIgnore]
        public ParameterDefinition m_paramDef;

        public event PropertyChangedEventHandler PropertyChanged;

        [XmlAttribute]
        public int Number { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Setting a different value marks the parameter changed until cancelChange.
        /// </summary>
        [XmlAttribute]
        public string Value
        {
            get { return m_Value; }
            set
            {
                // Assigning equal text raises neither HasChanged nor a notification, so re-reading
                // an unchanged value leaves bindings quiet.
                if (m_Value == value)
                    return;
                m_Value = value;
                HasChanged = true;
                OnPropertyChanged("Value");
            }
        }

        [XmlIgnore]
        public bool HasChanged
        {
            get { return m_HasChanged; }
            set
            {
                // Raises the notification on every set, even when the flag already had that value.
                m_HasChanged = value;
                OnPropertyChanged("HasChanged");
            }
        }

        /// <summary>
        /// Ends an edit: restoreValue goes back to the value last read or accepted, otherwise the
        /// current value is kept as the accepted one.
        /// </summary>
        public void cancelChange(bool restoreValue)
        {
            // Restoring goes through the Value setter, which sets HasChanged to true when the text
            // differs, so the clear below must come after it.
            if (restoreValue)
                Value = m_AcceptedValue;
            else
                m_AcceptedValue = m_Value;
            HasChanged = false;
        }

        /// <summary>
        /// Takes a value read from the RTU; the parameter is then unchanged.
        /// </summary>
        public void SetFromRTU(string hex)
        {
            // If FromHex throws, Value and the accepted value are left as they were; otherwise the
            // next line accepts the new text and clears HasChanged.
            Value = FromHex(hex);
            cancelChange(false);
        }

        /// <summary>
        /// The RTU's hex text of Value; throws (FormatException, OverflowException, ...) when the
        /// text is not a value of the parameter's type.
        /// </summary>
        public string ToRTU()
        {
            ParameterDetails t = m_paramDef.parameterTemplate;
            // Bitmapped is tested first, so a parameter with both flags is read as octal text and
            // not as signed.
            bool bitmapped = (t.Modifiers & ParameterModifier.Bitmapped) != 0;
            bool signed = (t.Modifiers & ParameterModifier.Signed) != 0;
            switch (t.ParamType)
            {
                case ParameterType.Byte:
                    // For example, bitmapped "17" is octal and gives 15. Signed "-1" parses as
                    // sbyte -1, and the cast keeps its two's-complement bits, giving 255.
                    byte b = bitmapped ? Convert.ToByte(Value, 8) : signed ? (byte)sbyte.Parse(Value) : byte.Parse(Value);
                    return new ByteData(b).ToHexString();
                case ParameterType.Word:
                    ushort w = bitmapped ? Convert.ToUInt16(Value, 8) : signed ? (ushort)short.Parse(Value) : ushort.Parse(Value);
                    return new WordData(w).ToHexString();
                case ParameterType.Long:
                    uint l = bitmapped ? Convert.ToUInt32(Value, 8) : signed ? (uint)int.Parse(Value) : uint.Parse(Value);
                    return new LongData(l).ToHexString();
                case ParameterType.IEEE_Float:
                    // Sends the float's bit pattern as a 32-bit word; for example, 1.5 becomes
                    // 0x3FC00000. The text is parsed in the current culture.
                    return new LongData(BitConverter.ToUInt32(BitConverter.GetBytes(float.Parse(Value)), 0)).ToHexString();
                case ParameterType.Time:
                    string[] parts = Value.Split(':');
                    if (parts.Length != 3)
                        throw new FormatException("A time is hours:minutes:seconds.");
                    // Hours are not limited here; a span is limited by its total seconds below,
                    // and a time of day by its own check.
                    uint hours = uint.Parse(parts[0]), minutes = uint.Parse(parts[1]), seconds = uint.Parse(parts[2]);
                    if (minutes > 59 || seconds > 59)
                        throw new OverflowException("Minutes and seconds are 0 to 59.");
                    if ((t.Modifiers & (ParameterModifier.Time24 | ParameterModifier.TimeOfDay)) != 0)
                    {
                        if (hours > 23)
                            throw new OverflowException("A time of day has hours 0 to 23.");
                        return new TimeData(new Time((byte)hours, (byte)minutes, (byte)seconds)).ToHexString();
                    }
                    // For example, "001:02:03" gives 3600 + 120 + 3 = 3723 seconds, written as
                    // "000E8B"; X6 pads the result to at least six hex digits.
                    ulong span = hours * 3600UL + minutes * 60 + seconds;
                    if (span > Globals.MaxTimeSpanInRPOC)
                        throw new OverflowException("The time is longer than the RTU holds.");
                    return string.Format("{0:X6}", span);
                case ParameterType.Date:
                    DateTime date = DateTime.ParseExact(Value, DateFormat, CultureInfo.InvariantCulture);
                    // The RTU holds the year as an offset from 2000 in a byte; the checked cast
                    // throws OverflowException for years before 2000 or after 2255.
                    return new DateData(new Date(checked((byte)(date.Year - 2000)), (byte)date.Month, (byte)date.Day)).ToHexString();
                case ParameterType.DateTime:
                    TimeSpan since = DateTime.ParseExact(Value, DateTimeFormat, CultureInfo.InvariantCulture) - new DateTime(Globals.defaultBaseDateInTicks);
                    // The value is seconds since the base date in Globals; the checked cast throws
                    // for a time before that base or past the uint range.
                    return new LongData(checked((uint)since.TotalSeconds)).ToHexString();
                case ParameterType.IP_Address:
                    byte[] address = IPAddress.Parse(Value).GetAddressBytes();
                    // IPAddress.Parse also accepts IPv6 text, which yields 16 bytes and is
                    // rejected here.
                    if (address.Length != 4)
                        throw new FormatException("An IP address has four parts.");
                    return BitConverter.ToString(address).Replace("-", "");
                default:
                    return Value;
            }
        }

        private string FromHex(string hex)
        {
            ParameterDetails t = m_paramDef.parameterTemplate;
            bool bitmapped = (t.Modifiers & ParameterModifier.Bitmapped) != 0;
            bool signed = (t.Modifiers & ParameterModifier.Signed) != 0;
            switch (t.ParamType)
            {
                case ParameterType.Byte:
                    ByteData b = new ByteData(0);
                    b.Parse(hex);
                    // After parsing, byte 255 shows as "377" when bitmapped, "-1" when signed, and
                    // "255" otherwise, mirroring ToRTU.
                    return bitmapped ? Convert.ToString(b.Byte, 8) : signed ? ((sbyte)b.Byte).ToString() : b.Byte.ToString();
                case ParameterType.Word:
                    WordData w = new WordData(0);
                    w.Parse(hex);
                    return bitmapped ? Convert.ToString(w.Word, 8) : signed ? ((short)w.Word).ToString() : w.Word.ToString();
                case ParameterType.Long:
                    LongData l = new LongData(0);
                    l.Parse(hex);
                    return bitmapped ? Convert.ToString(l.Long, 8) : signed ? ((int)l.Long).ToString() : l.Long.ToString();
                case ParameterType.IEEE_Float:
                    // Parses the hex as a uint and reinterprets its bits as a float; ToString uses
                    // the current culture, as float.Parse does in ToRTU.
                    return BitConverter.ToSingle(BitConverter.GetBytes(uint.Parse(hex, NumberStyles.HexNumber)), 0).ToString();
                case ParameterType.Time:
                    if ((t.Modifiers & (ParameterModifier.Time24 | ParameterModifier.TimeOfDay)) != 0)
                    {
                        TimeData time = new TimeData(new Time(0));
                        time.Parse(hex);
                        return time.ToDecString();
                    }
                    uint span = uint.Parse(hex, NumberStyles.HexNumber);
                    // For example, 3723 seconds gives "001:02:03". Hours are padded to at least
                    // three digits, a form ToRTU splits and parses back.
                    return string.Format("{0:D3}:{1:D2}:{2:D2}", span / 3600, span / 60 % 60, span % 60);
                case ParameterType.Date:
                    DateData date = new DateData(new Date(0, 1, 1));
                    date.Parse(hex);
                    // Date.Year is the offset from 2000, so this reverses the subtraction in
                    // ToRTU.
                    return new DateTime(2000 + date.Date.Year, date.Date.Mon, date.Date.Day).ToString(DateFormat, CultureInfo.InvariantCulture);
                case ParameterType.DateTime:
                    return new Hex32(Hex32.Parse(hex)).DateTime.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
                case ParameterType.IP_Address:
                    uint ip = uint.Parse(hex, NumberStyles.HexNumber);
                    // Takes the highest byte first, matching the byte order ToRTU writes.
                    return string.Format("{0}.{1}.{2}.{3}", ip >> 24, (ip >> 16) & 0xFF, (ip >> 8) & 0xFF, ip & 0xFF);
                default:
                    return hex;
            }
        }

        /// <summary>
        /// Orders parameters by number.
        /// </summary>
        public int CompareTo(object obj)
        {
            // Throws for an argument that is null or not a Parameter.
            return Number.CompareTo(((Parameter)obj).Number);
        }

        protected void OnPropertyChanged(string name)
        {
            // Copies the handler first, so an unsubscribe between the check and the call cannot
            // leave it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
