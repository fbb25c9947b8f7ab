/*
 * Describes one parameter in a map's slave; its number, tag, data type and unit are stored as XML
 * attributes.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using Lanrino.CommonPlatform.ParameterConfigurations;
using Lanrino.CommonPlatform.ParameterDefinitions;

namespace Lanrino.CommonPlatform.Maps
{
    public class CP_8500MapParameter
    {

        [XmlAttribute]
        public int ParamNum { get; set; }
        [XmlAttribute]
        public String Tag { get; set; }
        [XmlAttribute]
        public CP_Datatype DataType { get; set; }
        [XmlAttribute]
        public String Unit { get; set; }

        /// <summary>
        /// TagStruct is XmlIgnore, so it is never read from or written to the file and stays null
        /// unless code sets it.
        /// </summary>
        [XmlIgnore]
        public CP_Tag TagStruct { get; set; }

    }
}
