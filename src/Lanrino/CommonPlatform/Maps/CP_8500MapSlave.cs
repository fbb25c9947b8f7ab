/*
 * Represents a map's slave element, holding its FID attribute and its parameters, each written as
 * a repeated Parameter element.
 */
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Windows;
using Lanrino.CommonPlatform.ParameterConfigurations;
using Lanrino.CommonPlatform.ParameterDefinitions;

namespace Lanrino.CommonPlatform.Maps
{
    public class CP_8500MapSlave
    {
        [XmlAttribute]
        public int FID { get; set; }

        // children
        [XmlElement]
        public Collection<CP_8500MapParameter> Parameter { get; set; }

        public CP_8500MapSlave()
        {
            // Starting with an empty collection lets callers add parameters without checking for
            // null.
            this.Parameter = new Collection<CP_8500MapParameter>();
        }
    }
}
