/*
 * Holds one configured parameter value as XML attributes, together with two in-memory links that
 * are never serialized.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using Lanrino.CommonPlatform.ParameterDefinitions;

namespace Lanrino.CommonPlatform.ParameterConfigurations
{
    public class CP_ParameterConfiguration 
    {
        [XmlAttribute]
        public int ParamID { get; set; }
        [XmlAttribute]
        public String Name { get; set; }
        [XmlAttribute]
        public CP_Datatype DataType { get; set; }
        [XmlAttribute]
        public String Value { get; set; }
        [XmlAttribute]
        public String Tag { get; set; }
        [XmlAttribute]
        public String Unit { get; set; }

        /// <summary>
        /// ValueRange is left out of written XML when it equals its DefaultValue of null.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(null)]
        public String ValueRange { get; set; }

        /// <summary>
        /// LogicalGroup is omitted from written XML when it is 0, and a missing attribute reads
        /// back as the int default of 0.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(0)]
        public int LogicalGroup { get; set; }

        [XmlIgnore]
        public CP_Tag TagStruct { get; set; }

        /// <summary>
        /// Parameter definition for this configuration
        /// </summary>
        [XmlIgnore]
        public CP_ParameterDefinition paramDefinition { get; set; }
    }
}
