/*
 * Holds the configuration of one point inside a module: its ID, name, tag and replication type,
 * with its parameters as repeated child elements.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace Lanrino.CommonPlatform.ParameterConfigurations
{
    public class CP_PointConfiguration
    {
        // attributes
        [XmlAttribute]
        public int PointID { get; set; }
        [XmlAttribute]
        public String Name { get; set; }
        [XmlAttribute]
        public String ReplicationTypeName { get; set; }
        /// <summary>
        /// During linking, ReplicationTypeNum selects the matching CP_PointDefinition. That
        /// definition's parameters are then paired with this point's parameters by index.
        /// </summary>
        [XmlAttribute]
        public int ReplicationTypeNum { get; set; }
        [XmlAttribute]
        public String Tag { get; set; }

        // children
        [XmlElement]
        public Collection<CP_ParameterConfiguration> Parameter { get; set; }

        [XmlIgnore]
        public CP_Tag TagStruct { get; set; }

        public CP_PointConfiguration()
        {
            this.Parameter = new Collection<CP_ParameterConfiguration>();
        }
    }
}
