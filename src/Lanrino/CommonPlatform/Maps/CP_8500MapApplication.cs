/*
 * Holds the application element of an XML map file: AppID, Name and the two version strings are
 * written as attributes, and the single Slave is written as a child element.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using Lanrino.CommonPlatform.ParameterConfigurations;
using Lanrino.CommonPlatform.ParameterDefinitions;

namespace Lanrino.CommonPlatform.Maps
{
    public class CP_8500MapApplication
    {
        // attributes
        [XmlAttribute]
        public int AppID { get; set; }
        [XmlAttribute]
        public String Name { get; set; }
        [XmlAttribute]
        public String ConfigFileVer { get; set; }
        [XmlAttribute]
        public String DefnFileVer { get; set; }


        // children
        [XmlElement]
        public CP_8500MapSlave Slave { get; set; }

        public CP_8500MapApplication()
        {
            // The constructor creates an empty Slave, so a newly built map already has a slave to
            // fill.
            this.Slave = new CP_8500MapSlave();
        }
    }
}
