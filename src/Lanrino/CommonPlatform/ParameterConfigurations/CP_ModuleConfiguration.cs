/*
 * Holds the configuration of one module inside an application: its ID, name, tag and replication
 * type, plus module-level parameters and points as child elements.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace Lanrino.CommonPlatform.ParameterConfigurations
{
    public class CP_ModuleConfiguration
    {
        // attributes
        [XmlAttribute]
        public int ModuleID { get; set; }
        [XmlAttribute]
        public String Name { get; set; }
        [XmlAttribute]
        public String ReplicationTypeName { get; set; }
        /// <summary>
        /// Linking uses ReplicationTypeNum as the key to find this module's definition, comparing
        /// it against CP_ModuleDefinition.ReplicationTypeNum in the application definition's linear
        /// search.
        /// </summary>
        [XmlAttribute]
        public int ReplicationTypeNum { get; set; }
        [XmlAttribute]
        public String Tag { get; set; }

        // children
        [XmlElement]
        public Collection<CP_ParameterConfiguration> Parameter { get; set; }
        [XmlElement]
        public Collection<CP_PointConfiguration> Point { get; set; }

        [XmlIgnore]
        public CP_Tag TagStruct { get; set; }

        public CP_ModuleConfiguration()
        {
            this.Parameter = new Collection<CP_ParameterConfiguration>();
            this.Point = new Collection<CP_PointConfiguration>();
        }
    }
}
