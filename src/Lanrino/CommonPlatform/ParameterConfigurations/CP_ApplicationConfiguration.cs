/*
 * Holds one application's configured settings: identifying and version attributes, plus its
 * application-level parameters and its modules as repeated child elements.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using System.Collections.ObjectModel;

namespace Lanrino.CommonPlatform.ParameterConfigurations
{
    public class CP_ApplicationConfiguration
    {
        // attributes
        [XmlAttribute]
        public int AppID { get; set; }
        [XmlAttribute]
        public String Name { get; set; }
        [XmlAttribute]
        public String AppVer { get; set; }
        [XmlAttribute]
        public String ConfigFileVer { get; set; }
        [XmlAttribute]
        public String DefnFileVer { get; set; }
        [XmlAttribute]
        public String Tag { get; set; }
        [XmlAttribute]
        public String AuditLog { get; set; }

        // children
        [XmlElement]
        public Collection<CP_ParameterConfiguration> Parameter { get; set; }
        [XmlElement]
        public Collection<CP_ModuleConfiguration> Module { get; set; }

        /// <summary>
        /// TagStruct is excluded from the XML and stays null unless code assigns it.
        /// </summary>
        [XmlIgnore]
        public CP_Tag TagStruct { get; set; }

        public CP_ApplicationConfiguration()
        {
            // Both collections start empty, so an application with no Parameter or Module elements
            // still has usable zero-length lists.
            this.Parameter = new Collection<CP_ParameterConfiguration>();
            this.Module = new Collection<CP_ModuleConfiguration>();
        }
    }
}
