/*
 * Defines one parameter's fixed properties as XML attributes: ID, name, position, data type,
 * default value, unit, optional bounds, value range, logical group, and the storage, access and
 * online strings.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows;

namespace Lanrino.CommonPlatform.ParameterDefinitions
{
    public class CP_ParameterDefinition
    {
        [XmlAttribute]
        public int ParamID { get; set; }
        [XmlAttribute]
        public String Name { get; set; }
        [XmlAttribute]
        public int PositionIndex { get; set; }
        [XmlAttribute]
        public CP_Datatype DataType { get; set; }
        [XmlAttribute]
        public String DefaultValue { get; set; }
        [XmlAttribute]
        public String Unit { get; set; }
        /// <summary>
        /// MinValue, MaxValue and ValueRange each use DefaultValue(null), so each is left out of
        /// written XML when it is null.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(null)]
        public String MinValue { get; set; }
        [XmlAttribute]
        [DefaultValue(null)]
        public String MaxValue { get; set; }
        /// <summary>
        /// LogicalGroup is omitted when it is 0 and reads back as 0 when absent.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(0)]
        public int LogicalGroup { get; set; }
        [XmlAttribute]
        [DefaultValue(null)]
        public String ValueRange { get; set; }

        [XmlAttribute]
        public String StorageType { get; set; }
        [XmlAttribute]
        public String AccessType { get; set; }
        [XmlAttribute]
        public String Online { get; set; }

    }
}
