/*
 * Defines how a parameter is described: direct or indirect, its type, combinable modifiers,
 * security level and engineering-unit label.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lanrino.RPOC.ParameterDefinitions
{
    public enum ParameterAttributeType
    {
        Direct,
        Indirect
    }

    public enum ParameterType
    {
        None,
        Byte,
        Word,
        Long,
        Date,
        Time,
        IEEE_Float,
        String,
        Command,
        Display,
        IP_Address,
        DateTime
    }

    /// <summary>
    /// Each modifier is its own bit, so they combine with bitwise OR: ReadOnly | Signed gives 0x3,
    /// and Time24 | Select gives 0x30.
    /// </summary>
    [System.Flags]
    public enum ParameterModifier
    {
        None = 0x0,
        Time24 = 0x10,
        Signed = 0x2,
        ReadOnly = 0x1,
        TimeOfDay = 0x8,
        Bitmapped = 0x4,
        Select = 0x20
    }

    public enum SecurityLevel
    {
        Sec0,
        Sec1,
        Sec2,
        Sec3,
        Sec4,
        Sec5
    }

    public enum EU_Label
    {
        Custom = 0,
        VLTS = 1,
        AMPS = 2,
        PSIG = 3,
        DEGF = 4,
        DEGC = 5,
        FEET = 6,
        METR = 7,
        BBLS = 8,
        MSCF = 9,
        /// <summary>
        /// BLANK is written as "%20" by XmlSerializer and as an empty string by data-contract
        /// serialization, so the two formats disagree here.
        /// </summary>
        [XmlEnumAttribute("%20")]
        [EnumMemberAttribute(Value="")]
        BLANK = 10,
        /// <summary>
        /// PCT is written as "%" by data-contract serialization and as "%25" by XmlSerializer.
        /// </summary>
        [EnumMemberAttribute(Value="%")]
        [XmlEnumAttribute("%25")]
        PCT = 11,
        BPD = 12,
        SPM = 13
    }
}
