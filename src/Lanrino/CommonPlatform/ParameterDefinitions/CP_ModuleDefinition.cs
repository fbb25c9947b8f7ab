/*
 * Describes one module type in an application definition: its replication type name and number,
 * the allowed replication count range, a default parameter ID, and its parameter and point
 * definitions as child elements. linearSearchPoint finds a point definition by its replication
 * type number.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;

namespace Lanrino.CommonPlatform.ParameterDefinitions
{
    public class CP_ModuleDefinition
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
        /// <summary>
        /// DefaultParamID is omitted from written XML when it is 0 and reads back as 0 when absent.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(0)]
        public int DefaultParamID { get; set; }

        // children
        [XmlElement]
        public Collection<CP_ParameterDefinition> Parameter { get; set; }
        [XmlElement]
        public Collection<CP_PointDefinition> Point { get; set; }

        public CP_ModuleDefinition()
        {
            // Linking pairs configured module parameters with this Parameter list by index, so the
            // order of this list matters.
            this.Parameter = new Collection<CP_ParameterDefinition>();
            this.Point = new Collection<CP_PointDefinition>();
        }

        /// <summary>
        /// Searches the 'Point' collection for the desired point
        /// </summary>
        /// <param name="repType">The replication type number of the point</param>
        /// <returns>The point, or null if doesn't exist</returns>
        public CP_PointDefinition linearSearchPoint( int repType )
        {
            int desiredIndex = -1, count = this.Point.Count;
            bool found = false;

            for( int i = 0; i < count; i++)
            {
                // The first match wins: for repType 3 over points numbered 1, 3, 3, the point at
                // index 1 is returned. An empty Point list yields null.
                if (this.Point[i].ReplicationTypeNum == repType)
                {
                    found = true;
                    desiredIndex = i;
                    break;
                }
            }

            if( found )
                return this.Point[desiredIndex];

            return null;
        }
    }
}
