/*
 * Describes one point type within a module definition: its replication type name and number, the
 * allowed replication count range, a default parameter ID and its parameter definitions.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;

namespace Lanrino.CommonPlatform.ParameterDefinitions
{
    public class CP_PointDefinition
    {
        // attributes
        [XmlAttribute]
        public String ReplicationTypeName { get; set; }
        [XmlAttribute]
        public int ReplicationTypeNum { get; set; }
        [XmlAttribute]
        public int ReplicationMinNum { get; set; }
        [XmlAttribute]
        public int ReplicationMaxNum { get; set; }
        [XmlAttribute]
        [DefaultValue(0)]
        public int DefaultParamID { get; set; }

        // children
        [XmlElement]
        public Collection<CP_ParameterDefinition> Parameter { get; set; }

        public CP_PointDefinition()
        {
            // Linking pairs each point configuration's parameters with this list by index, so this
            // list must keep the same order as the configured parameters.
            this.Parameter = new Collection<CP_ParameterDefinition>();
        }
    }
}
