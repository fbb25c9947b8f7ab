/*
 * Wraps a definition file's CRC string as one XML attribute.
 */
using System;
using System.Xml.Serialization;

namespace Lanrino.CommonPlatform.ParameterDefinitions
{
    public class CP_CRC
    {
        [XmlAttribute]
        public String CRC { get; set; }
    }
}
