/*
 * Models the root Project element of a parameter definition file, holding one Application
 * definition and a CRC element; FilePath is kept only in memory. A new instance starts with an
 * empty Application.
 */
using System;
using System.Xml.Serialization;

namespace Lanrino.CommonPlatform.ParameterDefinitions
{
    [XmlRoot(ElementName="Project")]
    public class CP_ParameterDefinitionFile
    {
		private static CP_ParameterDefinitionFile instance;
        public CP_ParameterDefinitionFile()
        {
            this.Application = new CP_ApplicationDefinition();
			instance = this;
        }

        [XmlAttribute]
        public String Name { get; set; }

        [XmlElement]
        public CP_ApplicationDefinition Application { get; set; }

        [XmlElement]
        public CP_CRC CRC { get; set; }

        [XmlIgnore]
        public String FilePath { get; set; }

    }
}
