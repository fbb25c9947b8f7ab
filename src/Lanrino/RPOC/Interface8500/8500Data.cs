using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Drawing.Design;
using static System.IO.Protocol.Protocol85xx;

namespace Lanrino.RPOC.Interface8500
{
    #region P8500Command class
    /// <summary>
    /// Class of 8500 and user simulation commands.
    /// </summary>
    public class P8500Command
    {
        /// <summary>
        /// Creates a new <see cref="P8500Command"/>.
        /// </summary>
        public P8500Command()
            : this(CmdFunction.GetUnitType)
        {
        }
        /// <summary>
        /// Creates a new <see cref="P8500Command"/> of the
        /// specified type.
        /// </summary>
        /// <param name="Type">Type of command.</param>
        public P8500Command(CmdFunction Type)
            : this(Type, "")
        {
        }
        /// <summary>
        /// Creates a new <see cref="P8500Command"/> of the
        /// specified type with the specified request data.
        /// </summary>
        /// <param name="Type">Type of command.</param>
        /// <param name="CmdData">Request data.</param>
        public P8500Command(CmdFunction Type, string CmdData)
        {
            // Create returns null for functions it does not list. Those become a custom-command
            // structure that carries the raw function value as its command byte, and the command
            // is Custom, so setting Function below keeps that structure.
            m_DataStructure = DataStructure.Create(Type);

            if (m_DataStructure == null)
            {
                CustomCommandDataStructure custom = new CustomCommandDataStructure();
                custom.Command = (byte)Type;
                m_DataStructure = custom;
                m_function = CmdFunction.Custom;
            }

            // The first RequestData assignment goes to the structure built above.
            m_DataStructure.RequestData = CmdData;
            // Setting Function can replace m_DataStructure with a fresh one from Create, which
            // would drop the data written above.
            Function = Type;
            // Data is written again after Function so that it lands on whichever structure is
            // current.
            Data = CmdData;
        }
        /// <summary>
        /// Gets the command's data structure.
        /// </summary>
        public DataStructure DataStructure
        {
            get { return m_DataStructure; }
        }
        /// <summary>
        /// Gets or sets the command's function.
        /// </summary>
        public CmdFunction Function
        {
            get { return m_function; }
            // A value equal to the current function changes nothing and keeps the existing
            // structure and its data.
            set
            {
                if (value != m_function)
                {
                    // Once the function is Custom, later assignments only change the custom
                    // command byte, and Function stays Custom.
                    if (m_function == CmdFunction.Custom)
                    {
                        ((CustomCommandDataStructure)m_DataStructure).Command = (byte)value;
                        return;
                    }
                    // Replacing the structure discards the previous request data.
                    m_DataStructure = DataStructure.Create(value);
                    m_function = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets the command's request data.
        /// </summary>
        public string Data
        {
            get
            {
                return m_DataStructure.RequestData;
            }
            set
            {
                m_DataStructure.RequestData = value;
            }
        }
        /// <summary>
        /// Returns the command's Function and Data values.
        /// </summary>
        /// <returns>Function and Data values.</returns>
        public override string ToString()
        {
            // The command byte is the function value, except in Custom mode, where the structure's
            // own Command byte is used.
            byte cmd = (byte)m_function;
            if (m_function == CmdFunction.Custom)
            {
                cmd = ((CustomCommandDataStructure)DataStructure).Command;
            }

            // Two hex digits of command followed by the request data as stored. For example, a
            // custom command 0x2A with data "AB" gives "2AAB".
            return string.Format("{0:X2}{1}", cmd, m_DataStructure.RequestData);
        }
        /// <summary>
        /// Command's data structure.
        /// </summary>
        protected DataStructure m_DataStructure;
        private CmdFunction m_function;
    }
    #endregion

    #region Data structures

    /// <summary>
    /// Represents a 24 hour time.
    /// </summary>
    public struct Time
    {
        /// <summary>
        /// Second of the time.
        /// </summary>
        public byte Sec;
        /// <summary>
        /// Minute of the time.
        /// </summary>
        public byte Min;
        /// <summary>
        /// Hour of the time.
        /// </summary>
        public byte Hrs;
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="T">Time to copy.</param>
        public Time(Time T)
        {
            Sec = T.Sec;
            Min = T.Min;
            Hrs = T.Hrs;
        }
        /// <summary>
        /// Constructor from component values.
        /// </summary>
        /// <param name="HH">Hour</param>
        /// <param name="MM">Minute</param>
        /// <param name="SS">Second</param>
        public Time(byte HH, byte MM, byte SS)
        {
            Sec = SS;
            Min = MM;
            Hrs = HH;
        }
        /// <summary>
        /// Converts a time expressed as an offset from midnight to
        /// a Time objject.
        /// </summary>
        /// <param name="T">Number of seconds since midnight.</param>
        public Time(long T)
        {
            // Splits seconds since midnight. For example, 3725 gives Hrs 1, then 125 remains,
            // giving Min 2 and Sec 5. Values of 256 hours or more wrap in the byte cast.
            Hrs = (byte)(T / 3600);
            T = T % 3600;
            Min = (byte)(T / 60);
            Sec = (byte)(T % 60);
        }

        /// <summary>
        /// Parses a Time object from memory dump data.
        /// </summary>
        /// <param name="Data">Memory dump string to parse.</param>
        /// <returns>The parsed Time data structure.</returns>
        public static Time Parse(string Data)
        {
            // Exactly three two-digit hex fields, in the order hours, minutes, seconds. For
            // example, "0A1E05" is 10:30:05. The field values are not range-checked.
            if (Data.Length != 6)
            {
                throw new ArgumentException("Time Data must be exactly 6 hex characters", "Data");
            }

            Time T = new Time();

            T.Hrs = byte.Parse(Data.Substring(0, 2), NumberStyles.HexNumber);
            T.Min = byte.Parse(Data.Substring(2, 2), NumberStyles.HexNumber);
            T.Sec = byte.Parse(Data.Substring(4, 2), NumberStyles.HexNumber);

            return T;
        }
        /// <summary>
        /// Converts the time to a string of Hex values.
        /// </summary>
        /// <returns>Time as a Hex value string.</returns>
        internal string ToHexString()
        {
            // Same HHMMSS hex layout that Parse reads, so the two round-trip.
            return string.Format("{0:X2}{1:X2}{2:X2}", Hrs, Min, Sec);
        }
        /// <summary>
        /// Converts the time to a string of decimal values.
        /// </summary>
        /// <returns>Time as a decimal value string.</returns>
        internal string ToDecString()
        {
            // Decimal with colons, for example 10:30:05. This is not the format Parse accepts.
            return string.Format("{0:D2}:{1:D2}:{2:D2}", Hrs, Min, Sec);
        }
        /// <summary>
        /// Returns the time in the same format as returned from <see cref="ToHexString"/>.
        /// </summary>
        /// <returns>The time as a Hex value string.</returns>
        public override string ToString()
        {
            return ToHexString();
        }
    }
    /// <summary>
    /// Structure representing a date.
    /// </summary>
    public struct Date
    {
        /// <summary>
        /// Day of the month.
        /// </summary>
        public byte Day;
        /// <summary>
        /// Month of the year.
        /// </summary>
        public byte Mon;
        /// <summary>
        /// Year.
        /// </summary>
        public byte Year;
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="D">Date to copy.</param>
        public Date(Date D)
        {
            // Field order in the copy does not matter. Each field is copied one-to-one.
            Year = D.Year;
            Mon = D.Mon;
            Day = D.Day;
        }
        /// <summary>
        /// Constructor from component values.
        /// </summary>
        /// <param name="YY">Year</param>
        /// <param name="MM">Month</param>
        /// <param name="DD">Day of Month</param>
        public Date(byte YY, byte MM, byte DD)
        {
            Year = YY;
            Mon = MM;
            Day = DD;
        }
        /// <summary>
        /// Parses a Date object from memory dump data.
        /// </summary>
        /// <param name="Data">Memory dump string to parse.</param>
        /// <returns>The parsed Date data structure.</returns>
        public static Date Parse(string Data)
        {
            // Three two-digit hex fields, in the order year, month, day. For example, "180C1F"
            // gives Year 24, Mon 12, Day 31.
            if (Data.Length != 6)
            {
                throw new ArgumentException("Date Data must be exactly 6 hex characters", "Data");
            }

            Date D = new Date();

            D.Year = byte.Parse(Data.Substring(0, 2), NumberStyles.HexNumber);
            D.Mon = byte.Parse(Data.Substring(2, 2), NumberStyles.HexNumber);
            D.Day = byte.Parse(Data.Substring(4, 2), NumberStyles.HexNumber);

            return D;
        }
        /// <summary>
        /// Converts the Date object to a string of Hex values.
        /// </summary>
        /// <returns>The Date object as a Hex value sting.</returns>
        internal string ToHexString()
        {
            // Same YYMMDD hex layout that Parse reads.
            return string.Format("{0:X2}{1:X2}{2:X2}", Year, Mon, Day);
        }
        /// <summary>
        /// Converts the Date object to a string of decimal values.
        /// </summary>
        /// <returns>The Date object as a decimal value string.</returns>
        internal string ToDecString()
        {
            // The decimal form reorders the fields to MM/DD/YY, unlike the hex form.
            return string.Format("{0:D2}/{1:D2}/{2:D2}", Mon, Day, Year);
        }
        /// <summary>
        /// Returns the Date object in the same format as returned from <see cref="ToHexString"/>.
        /// </summary>
        /// <returns>The Date object as a Hex value string.</returns>
        public override string ToString()
        {
            return ToHexString();
        }
    }
    #endregion

    #region POC Data Types
    /// <summary>
    /// Abstract class representing POC parameter data types.
    /// </summary>
    public abstract class BaseData
    {
        /// <summary>
        /// Data Type Enumeration.
        /// </summary>
        public enum DataType
        {
            /// <summary>
            /// The numeric values index DataTypes and m_TypeNames, so any reorder or addition must
            /// be mirrored in both arrays.
            /// </summary>
            TypeByte = 0,
            TypeWord,
            TypeTime,
            TypeDate,
            TypeLong,
        }
        /// <summary>
        /// Gets .NET type of data.
        /// </summary>
        [Browsable(false)]
        public System.Type ObjectType
        {
            get
            {
                return ParameterType(m_Type);
            }
        }
        /// <summary>
        /// Returns true to display data as Hex values.
        /// </summary>
        [Browsable(false)]
        public static bool DisplayHex
        {
            get
            {
                return m_DisplayHex;
            }
            set
            {
                m_DisplayHex = value;
            }
        }
        /// <summary>
        /// Gets or sets the type of the object.
        /// </summary>
        /// <value>The type of the object.</value>
        public DataType Data_Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }
        /// <summary>
        /// Returns a System.Type object for a DataType enumeration.
        /// </summary>
        /// <param name="Type">DataType enumeration.</param>
        /// <returns>A System.Type object corresponding to the passed
        /// enumeration.</returns>
        public static System.Type ParameterType(DataType Type)
        {
            // Indexing by the enum value means a value outside 0..4 throws
            // IndexOutOfRangeException.
            return BaseData.DataTypes[(int)Type];
        }
        /// <summary>
        /// Creates a data object of the same type as the DataType enumeration.
        /// </summary>
        /// <param name="Type">DataType enumeration value.</param>
        /// <returns>A new data value.</returns>
        public static BaseData Create(DataType Type)
        {
            switch (Type)
            {
                case DataType.TypeByte:
                    return new ByteData(0);
                case DataType.TypeWord:
                    return new WordData(0);
                case DataType.TypeTime:
                    // A TimeData default of midnight, with all fields 0.
                    return new TimeData(new Time(0));
                case DataType.TypeDate:
                    // The date default uses month 1 and day 1, with year byte 0.
                    return new DateData(new Date(0, 1, 1));
                case DataType.TypeLong:
                    return new LongData(0);
            }

            // Reached only for values outside the declared enum members.
            throw new ArgumentException("Unknown Parameter data type", "Type");
        }
        /// <summary>
        /// Parses a memory dump string and initializes this data.
        /// </summary>
        /// <param name="Data">Memory dump string.</param>
        public virtual void Parse(string Data)
        {
            // Derived types override this. The base class throws one shared exception instance.
            throw NotImplemented;
        }
        /// <summary>
        /// Returns a Hex value string of the data value.
        /// </summary>
        /// <returns>Hex value string.</returns>
        internal virtual string ToHexString()
        {
            throw NotImplemented;
        }
        /// <summary>
        /// Returns a decimal value string of the data value.
        /// </summary>
        /// <returns>Decimal value string.</returns>
        internal virtual string ToDecString()
        {
            throw NotImplemented;
        }
        /// <summary>
        /// Returns a value string. If the <see cref="DisplayHex"/>
        /// property is true then the value is passed to <see cref="ToHexString"/>
        /// otherwise to <see cref="ToDecString"/> and the returned value
        /// is returned.
        /// </summary>
        /// <returns>A formatted value string.</returns>
        public override string ToString()
        {
            // DisplayHex is static, so switching it changes the formatting of every data object at
            // once.
            if (DisplayHex)
            {
                return ToHexString();
            }
            return ToDecString();
        }
        /// <summary>
        /// Returns a descriptive type name for a POC data type.
        /// </summary>
        /// <param name="Type">POC data type enumeration value.</param>
        /// <returns>Descriptive type name of a POC data type.</returns>
        public static string DataTypeName(DataType Type)
        {
            // Same index rule as ParameterType. m_TypeNames must stay in enum order.
            return m_TypeNames[(int)Type];
        }

        /// <summary>
        /// Whether to display decimal or hex data
        /// </summary>
        private static bool m_DisplayHex = false;
        /// <summary>
        /// Type names of POC data
        /// </summary>
        private static string[] m_TypeNames = { "Byte", "Word", "Time", "Date", "Long" };
        /// <summary>
        /// Data type.
        /// </summary>
        protected DataType m_Type;
        /// <summary>
        /// Data type to .NET type mapping table
        /// </summary>
        protected static System.Type[] DataTypes = { typeof(Byte), typeof(UInt16), typeof(Time), typeof(Date), typeof(UInt32) };
        /// <summary>
        /// Exception for some invalid operations on a BaseData_Type object.
        /// </summary>
        protected static System.ArgumentException WrongTypeEx = new System.ArgumentException("Incorrect type for Parameter access.");
        /// <summary>
        /// Exception for some unimplemented operations on BaseData_Type objects.
        /// </summary>
        protected static System.Exception NotImplemented = new System.Exception("The method or operation is not implemented.");
    }
    /// <summary>
    /// Representation of a byte (byte) data type.
    /// </summary>
    public class ByteData : BaseData
    {
        /// <summary>
        /// Creates a new <see cref="ByteData"/> object.
        /// </summary>
        /// <param name="Data">Initial data value.</param>
        public ByteData(byte Data)
        {
            m_Type = DataType.TypeByte;
            m_Data = Data;
        }
        /// <summary>
        /// Gets or sets the objects byte value.
        /// </summary>
        public byte Byte
        {
            get
            {
                return m_Data;
            }
            set
            {
                m_Data = value;
            }
        }
        /// <summary>
        /// Parses a memory dump string and initializes this object to
        /// its equivalent value.
        /// </summary>
        /// <param name="Data">Hex memory dump string to parse.</param>
        public override void Parse(string Data)
        {
            // Hex input. For example, "FF" gives 255. More than two significant digits overflow
            // and throw.
            Byte = byte.Parse(Data, NumberStyles.HexNumber);
        }
        /// <summary>
        /// Returns a string of Hex values representing the data value..
        /// </summary>
        /// <returns>Hex value string.</returns>
        internal override string ToHexString()
        {
            // Always two uppercase hex digits, for example 0x0A gives "0A".
            return string.Format("{0:X2}", m_Data);
        }
        /// <summary>
        /// Returns a string of decimal values representing the data value..
        /// </summary>
        /// <returns>Decimal value string.</returns>
        internal override string ToDecString()
        {
            return m_Data.ToString();
        }

        byte m_Data;
    }
    /// <summary>
    /// Representation of a word (ushort) data type.
    /// </summary>
    public class WordData : BaseData
    {
        /// <summary>
        /// Creates a new <see cref="WordData"/> instance.
        /// </summary>
        /// <param name="Data">Initial value.</param>
        public WordData(UInt16 Data)
        {
            m_Type = DataType.TypeWord;
            m_Data = Data;
        }
        /// <summary>
        /// Gets or sets the value ushort value.
        /// </summary>
        public UInt16 Word
        {
            get
            {
                // Data_Type is public and settable, so the accessor refuses access once the type
                // has been changed away from Word.
                if (m_Type != DataType.TypeWord)
                {
                    throw WrongTypeEx;
                }
                return m_Data;
            }
            set
            {
                if (m_Type != DataType.TypeWord)
                {
                    throw WrongTypeEx;
                }
                m_Data = value;
            }
        }
        /// <summary>
        /// Parses a memory dump string and sets the value equivalent to the
        /// value object's value.
        /// </summary>
        /// <param name="Data">Hex memory dump string.</param>
        public override void Parse(string Data)
        {
            // Hex input through the checked setter. For example, "FFFF" gives 65535.
            this.Word = ushort.Parse(Data, NumberStyles.HexNumber);
        }
        /// <summary>
        /// Returns a string of Hex values representing the data value..
        /// </summary>
        /// <returns>Hex value string.</returns>
        internal override string ToHexString()
        {
            // Four hex digits, zero padded. For example, 10 gives "000A".
            return string.Format("{0:X4}", m_Data);
        }
        /// <summary>
        /// Returns a string of decimal values representing the data value..
        /// </summary>
        /// <returns>Decimal value string.</returns>
        internal override string ToDecString()
        {
            return m_Data.ToString();
        }

        UInt16 m_Data;
    }
    /// <summary>
    /// Representation of a <see cref="Time"/> data type.
    /// </summary>
    public class TimeData : BaseData
    {
        /// <summary>
        /// Creates a new <see cref="TimeData"/> object.
        /// </summary>
        /// <param name="Data">Initial time value.</param>
        public TimeData(Time Data)
        {
            m_Type = DataType.TypeTime;
            m_Data = Data;
        }
        /// <summary>
        /// Gets or sets the object's time value.
        /// </summary>
        public Time Time
        {
            get
            {
                if (m_Type != DataType.TypeTime)
                {
                    throw WrongTypeEx;
                }
                return m_Data;
            }
            set
            {
                if (m_Type != DataType.TypeTime)
                {
                    throw WrongTypeEx;
                }
                m_Data = value;
            }
        }
        /// <summary>
        /// Parses a memory dump sting.
        /// </summary>
        /// <param name="Data">Hex memory dump string.</param>
        public override void Parse(string Data)
        {
            // Delegates to Time.Parse, so the six-character rule applies.
            this.Time = Time.Parse(Data);
        }
        /// <summary>
        /// Returns a string of Hex values representing the data value..
        /// </summary>
        /// <returns>Hex value string.</returns>
        internal override string ToHexString()
        {
            return m_Data.ToHexString();
        }
        /// <summary>
        /// Returns a string of decimal values representing the data value..
        /// </summary>
        /// <returns>Decimal value string.</returns>
        internal override string ToDecString()
        {
            return m_Data.ToDecString();
        }

        Time m_Data;
    }
    /// <summary>
    /// Representation of a <see cref="Date"/> data type.
    /// </summary>
    public class DateData : BaseData
    {
        /// <summary>
        /// Creates a new <see cref="DateData"/> object.
        /// </summary>
        /// <param name="Data">Initial <see cref="Date"/> value.</param>
        public DateData(Date Data)
        {
            m_Type = DataType.TypeDate;
            m_Data = Data;
        }
        /// <summary>
        /// Gets or sets the object's date value.
        /// </summary>
        public Date Date
        {
            get
            {
                if (m_Type != DataType.TypeDate)
                {
                    throw WrongTypeEx;
                }
                return m_Data;
            }
            set
            {
                if (m_Type != DataType.TypeDate)
                {
                    throw WrongTypeEx;
                }
                m_Data = value;
            }
        }
        /// <summary>
        /// Parses a memory dump sting.
        /// </summary>
        /// <param name="Data">Hex memory dump string.</param>
        public override void Parse(string Data)
        {
            // Delegates to Date.Parse, so the six-character rule applies.
            this.Date = Date.Parse(Data);
        }
        /// <summary>
        /// Returns a string of Hex values representing the data value..
        /// </summary>
        /// <returns>Hex value string.</returns>
        internal override string ToHexString()
        {
            return m_Data.ToHexString();
        }
        /// <summary>
        /// Returns a string of decimal values representing the data value..
        /// </summary>
        /// <returns>Decimal value string.</returns>
        internal override string ToDecString()
        {
            return m_Data.ToDecString();
        }

        Date m_Data;
    }
    /// <summary>
    /// Representation of a long (Uint32) data type.
    /// </summary>
    public class LongData : BaseData
    {
        /// <summary>
        /// Creates a new <see cref="LongData"/> object.
        /// </summary>
        /// <param name="Data">Initial Long value.</param>
        public LongData(UInt32 Data)
        {
            m_Type = DataType.TypeLong;
            m_Data = Data;
        }
        /// <summary>
        /// Gets/sets the object's long value.
        /// </summary>
        public UInt32 Long
        {
            get
            {
                if (m_Type != DataType.TypeLong)
                {
                    throw WrongTypeEx;
                }
                return m_Data;
            }
            set
            {
                if (m_Type != DataType.TypeLong)
                {
                    throw WrongTypeEx;
                }
                m_Data = value;
            }
        }
        /// <summary>
        /// Parses a memory dump sting.
        /// </summary>
        /// <param name="Data">Hex memory dump string.</param>
        public override void Parse(string Data)
        {
            // Writes the field directly, so parsing does not go through the type check in the Long
            // setter.
            this.m_Data = uint.Parse(Data, NumberStyles.HexNumber);
        }
        /// <summary>
        /// Returns a string of Hex values representing the data value..
        /// </summary>
        /// <returns>Hex value string.</returns>
        internal override string ToHexString()
        {
            // Eight hex digits, zero padded. For example, 255 gives "000000FF".
            return string.Format("{0:X8}", m_Data);
        }
        /// <summary>
        /// Returns a string of decimal values representing the data value..
        /// </summary>
        /// <returns>Decimal value string.</returns>
        internal override string ToDecString()
        {
            return m_Data.ToString();
        }

        UInt32 m_Data;
    }
    #endregion

    #region ParameterData
    /// <summary>
    /// A wrapper class for a <see cref="BaseData"/> object.
    /// </summary>
    public class ParameterData
    {
        /// <summary>
        /// Creates a new <see cref="ParameterData"/> object of a
        /// default type.
        /// </summary>
        /// <param name="Type">Type of data to create.</param>
        public ParameterData(BaseData.DataType Type)
        {
            // Starts with the default value for the type from BaseData.Create.
            m_Data = BaseData.Create(Type);
        }
        /// <summary>
        /// Gets or sets whether to display the value in hex or decimal format.
        /// </summary>
        [NotifyParentProperty(true), Category("Parameter Data"),
        Description("Display Haxadecimal data value.")]
        public static bool DisplayHex
        {
            get
            {
                return BaseData.DisplayHex;
            }
            set
            {
                // Writes the static BaseData flag, so every parameter's display mode changes, not
                // just this one.
                BaseData.DisplayHex = value;
            }
        }
        /// <summary>
        /// Gets or sets the type of the data.
        /// </summary>
        [NotifyParentProperty(true), Category("Parameter Data"),
        Description("Parameter Data type.")]
        public BaseData.DataType Data_Type
        {
            get
            {
                return m_Data.Data_Type;
            }
            set
            {
                m_Data.Data_Type = value;
            }
        }
        /// <summary>
        /// Gets or sets the data value.
        /// </summary>
        [NotifyParentProperty(true), Category("Parameter Data"),
        Description("Parameter Data value.")]
        public BaseData Data
        {
            get
            {
                return m_Data;
            }
            set
            {
                m_Data = value;
            }
        }
        /// <summary>
        /// Gets the data as a Hex value.
        /// </summary>
        [Browsable(false)]
        public string HexData
        {
            get
            {
                // Always hex, whatever DisplayHex is set to.
                return m_Data.ToHexString();
            }
        }
        /// <summary>
        /// Returns the data value as a formatted string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (BaseData.DisplayHex)
            {
                return m_Data.ToHexString();
            }
            return m_Data.ToDecString();
        }

        private BaseData m_Data;
    }
    #endregion

    #region ParameterAndData
    /// <summary>
    /// This class encapsulates a Parameter, Parameter data type and a
    /// parameter value.
    /// </summary>
    [Description("A Parameter number/Parameter value pair.")]
    public class ParameterAndData
    {
        /// <summary>
        /// Creates a new <see cref="ParameterAndData"/> object with a default
        /// data type, which is a <see cref="WordData"/> object.
        /// </summary>
        public ParameterAndData()
            : this(new ParameterData(BaseData.DataType.TypeWord))
        {
        }
        /// <summary>
        /// Creates a new <see cref="ParameterAndData"/> object with
        /// a specified data type.
        /// </summary>
        /// <param name="Value">A <see cref="ParameterData"/> object.</param>
        public ParameterAndData(ParameterData Value)
        {
            // Parameter numbers start at 0 until they are set.
            m_Parameter = 0;
            m_Data = Value;
        }
        /// <summary>
        /// Gets or sets whether to display the data in hex or decimal form.
        /// </summary>
        [NotifyParentProperty(true), Category("Parameter Data"),
        Description("Display Decimal data value.")]
        public bool DisplayHex
        {
            get
            {
                return ParameterData.DisplayHex;
            }
            set
            {
                // Shared static flag, so this affects every instance.
                ParameterData.DisplayHex = value;
            }
        }
        /// <summary>
        /// Gets or sets this object's Parameter number.
        /// </summary>
        [NotifyParentProperty(true), Category("Parameter Data"),
        Description("Parameter Number.")]
        public int Parameter
        {
            get
            {
                return m_Parameter;
            }
            set
            {
                m_Parameter = value;
            }
        }
        /// <summary>
        /// Gets or sets this object's data type.
        /// </summary>
        [NotifyParentProperty(true), Category("Parameter Data"),
        Description("Parameter Type.")]
        public BaseData.DataType Type
        {
            get
            {
                return m_Data.Data_Type;
            }
            set
            {
                // Changing the type replaces the data with a fresh default-valued ParameterData.
                // The old value is not converted.
                if (m_Data.Data_Type != value)
                {
                    m_Data.Data_Type = value;
                    m_Data = new ParameterData(value);
                }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="ParameterData"/> object.
        /// </summary>
        [NotifyParentProperty(true), Category("Parameter Data"),
        Description("Parameter Data (hexadecimal).")]
        public ParameterData Data
        {
            get
            {
                return m_Data;
            }
            set
            {
                m_Data = value;
            }
        }
        /// <summary>
        /// Gets the value expressed as a Hex value.
        /// </summary>
        [Browsable(false)]
        public string HexData
        {
            get
            {
                return m_Data.HexData;
            }
        }
        /// <summary>
        /// String representation of the <see cref="ParameterAndData"/>. 
        /// </summary>
        /// <returns>String of the <see cref="ParameterAndData"/> object.</returns>
        public override string ToString()
        {
            // For example, parameter 12 holding word 10 in decimal mode gives "P12: (Word)10".
            return string.Format("P{0}: ({1}){2}", m_Parameter, BaseData.DataTypeName(m_Data.Data_Type), m_Data);
        }

        private int m_Parameter;
        private ParameterData m_Data;
    }
    #endregion

    #region DataStructure
    /// <summary>
    /// This structure models a POC Request Data Structure
    /// </summary>
    public abstract class DataStructure
    {
        /// <summary>
        /// Command type.
        /// </summary>
        [Browsable(false)]
        public CmdFunction Type
        {
            get { return m_Type; }
        }
        /// <summary>
        /// Indicates if the data structure has any data.
        /// </summary>
        [Browsable(false)]
        public virtual bool HasData
        {
            // Most structures carry data. NullDataStructure overrides this to return false.
            get { return true; }
        }
        /// <summary>
        /// Gets/sets the formatted request data.
        /// </summary>
        [NotifyParentProperty(true), Category("Data"),
        Description("Request data.")]
        public virtual string RequestData
        {
            get { return m_Data; }
            set { m_Data = value; }
        }
        /// <summary>
        /// Request data function type.
        /// </summary>
        protected CmdFunction m_Type;
        /// <summary>
        /// Formatted request data.
        /// </summary>
        protected string m_Data;
        /// <summary>
        /// Creates a new <see cref="DataStructure"/> object for a pecified
        /// command function type.
        /// </summary>
        /// <param name="Type">Command function type.</param>
        /// <returns>A new <see cref="DataStructure"/> object.</returns>
        public static DataStructure Create(CmdFunction Type)
        {
            // Returns null for functions not listed here. P8500Command relies on that to fall back
            // to a custom-command structure.
            switch (Type)
            {
                case CmdFunction.SimulateKey:
                    return new P8500Command00Data();
                case CmdFunction.ParameterInfo:
                    return new P8500Command01Data();
                case CmdFunction.GetLoadScaling:
                case CmdFunction.ClearAlarms:
                    return new NullDataStructure(Type);
                case CmdFunction.DisplayFixedMsg:
                case CmdFunction.GetSelectedParams:
                case CmdFunction.GetContiguousParams:
                case CmdFunction.GetPredefinedParams:
                case CmdFunction.SetContiguousParams:
                case CmdFunction.SetPredefinedParams:
                    return new CustomDataStructure(Type);
                case CmdFunction.SetSelectedParams:
                    return new P8500Command0CData();
                case CmdFunction.ExecuteCommand:
                    return new CustomDataStructure(Type);
                case CmdFunction.GetDynograph:
                    return new P8500Command10Data();
                case CmdFunction.ForcePumpIdle:
                case CmdFunction.ForcePumpRun:
                case CmdFunction.GetUnitType:
                    return new NullDataStructure(Type);
                case CmdFunction.DisplayRollingMsg:
                    return new CustomDataStructure(Type);
                case CmdFunction.Custom:
                    return new CustomCommandDataStructure();
            }
            return null;
        }
    }

    /// <summary>
    /// Request data structure for one with no data.
    /// </summary>
    public class NullDataStructure : DataStructure
    {
        /// <summary>
        /// Creates a new <see cref="NullDataStructure"/> object.
        /// </summary>
        /// <param name="Type">Command function type.</param>
        public NullDataStructure(CmdFunction Type)
            : this(Type, "")
        {
        }
        /// <summary>
        /// Creates a new <see cref="NullDataStructure"/>.
        /// </summary>
        /// <param name="Type">Command function type.</param>
        /// <param name="Data">Request data.</param>
        public NullDataStructure(CmdFunction Type, string Data)
        {
            // The Data argument is not stored. The request data is always empty.
            m_Type = Type;
            m_Data = "";
        }
        /// <summary>
        /// Indicates if the data structure has any data.
        /// </summary>
        [Browsable(false)]
        public override bool HasData
        {
            get { return false; }
        }
        /// <summary>
        /// Null (empty string) request data.
        /// </summary>
        [Browsable(false)]
        public override string RequestData
        {
            get
            {
                return "";
            }
            // Assignments are discarded so the request stays empty.
            set
            {
            }
        }
    }
    /// <summary>
    /// Request data structure for general commands.
    /// </summary>
    public class CustomDataStructure : DataStructure
    {
        /// <summary>
        /// Creates a new <see cref="CustomDataStructure"/>.
        /// </summary>
        public CustomDataStructure()
        {
        }
        /// <summary>
        /// Creates a new <see cref="CustomDataStructure"/>.
        /// </summary>
        /// <param name="Type">Command function type.</param>
        public CustomDataStructure(CmdFunction Type)
            : this(Type, "")
        {
        }
        /// <summary>
        /// Creates a new <see cref="CustomDataStructure"/>.
        /// </summary>
        /// <param name="Type">Command function type.</param>
        /// <param name="Data">Request data.</param>
        public CustomDataStructure(CmdFunction Type, string Data)
        {
            m_Type = Type;
            m_Data = Data;
        }
    }
    /// <summary>
    /// Request data structure for a general POC command.
    /// </summary>
    public class CustomCommandDataStructure : CustomDataStructure
    {
        /// <summary>
        /// Gets or sets the custom cusotm command.
        /// </summary>
        [NotifyParentProperty(true), Category("Command"),
        Description("Custom command value (00-FF).")]
        public byte Command
        {
            get
            {
                return m_Command;
            }
            set
            {
                m_Command = value;
            }
        }

        /// <summary>
        /// Creates a new <see cref="CustomCommandDataStructure"/> object.
        /// </summary>
        public CustomCommandDataStructure()
        {
        }

        private byte m_Command;
    }
    /// <summary>
    /// Request data structure for POC command 00.
    /// </summary>
    [DefaultProperty("Keys")]
    public class P8500Command00Data : DataStructure
    {
        /// <summary>
        /// 8500 Equivalent keys.
        /// </summary>
        public enum P8500KeyCode
        {
            /// <summary>
            /// The ordinal values are the key codes on the wire, from 0 to 19. Their order must not
            /// change.
            /// </summary>
            Key_1,
            Key_4,
            Key_7,
            Key_Enter,
            Key_2,
            Key_5,
            Key_8,
            Key_0,
            Key_3,
            Key_6,
            Key_9,
            Key_Clear,
            Key_ExamParm,
            Key_AbortMod,
            Key_POC_Display,
            Key_NormDisplay,
            Key_ModParm,
            Key_ClearAlarms,
            Key_PumpRun,
            Key_PumpIdle
        }
        private List<P8500KeyCode> m_KeyCodes;
        /// <summary>
        /// Creates a new <see cref="P8500Command00Data"/> object
        /// with no request data.
        /// </summary>
        public P8500Command00Data()
            : this("")
        {
        }
        /// <summary>
        /// Creates a new <see cref="P8500Command00Data"/> object
        /// with the specified data.
        /// </summary>
        /// <param name="Data">Initial request data.</param>
        public P8500Command00Data(string Data)
        {
            m_Type = CmdFunction.SimulateKey;
            // Empty input gives an empty key list rather than a parse.
            if (Data.Length > 0)
            {
                m_KeyCodes = ParseKeyData(Data);
            }
            else
            {
                m_KeyCodes = new List<P8500KeyCode>();
            }
            m_Data = Data;
        }
        /// <summary>
        /// Parses a string of 8500 key data.
        /// </summary>
        /// <param name="Data">Formatted request data string</param>
        /// <returns>Parsed keycodes.</returns>
        public static List<P8500KeyCode> ParseKeyData(string Data)
        {
            List<P8500KeyCode> Keys;
            // Each key takes two hex characters, so an odd length cannot be split.
            if ((Data.Length % 2) != 0)
            {
                throw new ArgumentException("Data must contain an even number of characters", "Data");
            }

            Keys = new List<P8500KeyCode>();

            for (int I = 0; I < Data.Length; I += 2)
            {
                // For example, "0A03" gives Key_9 (0x0A = 10), then Key_Enter (3).
                P8500KeyCode Key = (P8500KeyCode)byte.Parse(Data.Substring(I, 2), NumberStyles.HexNumber);
                // Bytes above the highest key, Key_PumpIdle, are rejected.
                if (Key < P8500KeyCode.Key_1 || Key > P8500KeyCode.Key_PumpIdle)
                {
                    throw new ArgumentException("Invalid KeyCode in data.", "Data");
                }
                Keys.Add(Key);
            }
            return Keys;
        }
        /// <summary>
        /// Gets or sets the request's key symbols.
        /// </summary>
        [NotifyParentProperty(true), Category("Key Codes"),
        Description("Key Codes")]
        public List<P8500KeyCode> Keys
        {
            get
            {
                return m_KeyCodes;
            }
            set
            {
                // The existing list instance is refilled rather than replaced, so holders of the
                // old reference see the new keys.
                m_KeyCodes.Clear();
                m_KeyCodes.AddRange(value);
            }
        }

        /// <summary>
        /// Gets/sets the formatted request data.
        /// </summary>
        [NotifyParentProperty(true), Category("Request Data"),
        Description("Formatted request data.")]
        public override string RequestData
        {
            get
            {
                string Data = "";

                foreach (P8500KeyCode Key in m_KeyCodes)
                {
                    // The inverse of ParseKeyData: two hex digits per key, in list order.
                    Data += string.Format("{0:X2}", (byte)Key);
                }

                return Data;
            }
            set
            {
                // The setter replaces the list instance with the parsed one. Invalid data throws
                // before anything changes.
                m_KeyCodes = ParseKeyData(value);
            }
        }
    }
    /// <summary>
    /// Request data structure for POC command 01.
    /// </summary>
    [DefaultProperty("Parameter")]
    public class P8500Command01Data : DataStructure
    {
        private int m_Parameter;
        /// <summary>
        /// Creates a new <see cref="P8500Command01Data"/> object.
        /// </summary>
        public P8500Command01Data()
        {
            m_Type = CmdFunction.ParameterInfo;
            m_Parameter = 1;
        }
        /// <summary>
        /// Gets or sets the Parameter value.
        /// </summary>
        /// <value>The parameter.</value>
        [NotifyParentProperty(true), Category("Parameter"),
        Description("Parameter Number.")]
        public int Parameter
        {
            get
            {
                return m_Parameter;
            }
            set
            {
                // Clamped to 1..65535 so that the value always fits the four hex digits of
                // RequestData.
                if (value < 1)
                {
                    m_Parameter = 1;
                }
                else if (value > 65535)
                {
                    m_Parameter = 65535;
                }
                else
                {
                    m_Parameter = value;
                }
            }
        }
        /// <summary>
        /// Gets/sets the formatted request data.
        /// </summary>
        [NotifyParentProperty(true), Category("Request Data"),
        Description("Formatted request data.")]
        public override string RequestData
        {
            get
            {
                // For example, parameter 300 gives "012C".
                return string.Format("{0:X4}", m_Parameter);
            }
            set
            {
                // Empty or non-hex input sets 0, which the Parameter setter clamps to 1.
                if (value == "")
                {
                    this.Parameter = 0;
                    return;
                }
                try
                {
                    this.Parameter = int.Parse(value, NumberStyles.HexNumber);
                }
                catch (FormatException)
                {
                    this.Parameter = 0;
                }

            }
        }
    }
    #endregion
}
