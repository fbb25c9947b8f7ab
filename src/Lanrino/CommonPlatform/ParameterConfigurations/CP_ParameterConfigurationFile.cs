/*
 * Models the root Project element of a parameter configuration file, holding one Application and a
 * FileUID stamp; FilePath is kept only in memory. A new instance starts with an empty Application.
 */
using System;
using System.Xml.Serialization;

namespace Lanrino.CommonPlatform.ParameterConfigurations
{
    [XmlRoot(ElementName = "Project")]
    public class CP_ParameterConfigurationFile
    {
        private static CP_ParameterConfigurationFile instance;
        public CP_ParameterConfigurationFile()
        {
            this.Application = new CP_ApplicationConfiguration();
			instance = this;
        }

        [XmlAttribute]
        public String Name { get; set; }

        [XmlElement]
        public CP_ApplicationConfiguration Application { get; set; }
        
        [XmlElement]
        public CP_FileUID FileUID { get; set; }

        [XmlIgnore]
        public String FilePath { get; set; }

    }
}
