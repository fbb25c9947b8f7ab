/*
 * Holds a file's identity stamp: a CRC, an editor ID and last-modified text, each stored as an XML
 * attribute.
 */
using System;
using System.Xml.Serialization;

namespace Lanrino.CommonPlatform.ParameterConfigurations
{
    public class CP_FileUID
    {
        [XmlAttribute]
        public String CRC { get; set; }
        [XmlAttribute]
        public String EditorID { get; set; }
        [XmlAttribute]
        public String LastModified { get; set; }
    }
}
