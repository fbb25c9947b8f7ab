/*
 * Describes an application's parameter definitions: its AppID, name and definition version, with
 * application-level parameter definitions and module definitions as child elements.
 * linearSearchModule finds the module definition for a replication type number, and linking uses
 * it to pair each configured module with its definition.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Windows;

namespace Lanrino.CommonPlatform.ParameterDefinitions
{
    public class CP_ApplicationDefinition
    {
        // attributes
        [XmlAttribute]
        public int AppID { get; set; }
        [XmlAttribute]
        public String Name { get; set; }
        [XmlAttribute]
        public String DefnFileVer { get; set; }

        // children
        [XmlElement]
        public Collection<CP_ParameterDefinition> Parameter { get; set; }
        [XmlElement]
        public Collection<CP_ModuleDefinition> Module { get; set; }

        public CP_ApplicationDefinition()
        {
			this.Parameter = new Collection<CP_ParameterDefinition>();
            this.Module = new Collection<CP_ModuleDefinition>();
        }

        /// <summary>
        /// Searches the 'Module' collection for the desired module
        /// </summary>
        /// <param name="repType">The replication type number of the module</param>
        /// <returns>The module, or null if doesn't exist</returns>
        public CP_ModuleDefinition linearSearchModule(int repType)
        {
            int desiredIndex = -1, count = this.Module.Count;
            bool found = false;

            for (int i = 0; i < count; i++)
            {
                // The scan stops at the first match, so if two modules share a ReplicationTypeNum
                // only the earlier one is returned. With an empty Module list the loop never runs
                // and the method returns null.
                if (this.Module[i].ReplicationTypeNum == repType)
                {
                    found = true;
                    desiredIndex = i;
                    break;
                }
            }

            if (found)
                return this.Module[desiredIndex];

            return null;
        }
    }
}
