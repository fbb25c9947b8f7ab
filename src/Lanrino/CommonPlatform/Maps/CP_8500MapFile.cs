/*
 * Models the root Project element of a map file and writes it to disk. The constructor gives a new
 * map an empty Application. Save serializes the whole tree, including Application, its Slave and
 * FileUID, to the path in FilePath; FilePath itself is not written.
 */
using Lanrino.CommonPlatform.ParameterConfigurations;
using Lanrino.CommonPlatform.ParameterDefinitions;
using System;
using System.Xml.Serialization;
using Lanrino.CommonPlatform.Maps;
using System.IO;

using System.Windows;

namespace Lanrino.CommonPlatform.Maps
{
    [XmlRoot(ElementName = "Project")]
    public class CP_8500MapFile
    {
        private static CP_8500MapFile instance;
        public CP_8500MapFile()
        {
            this.Application = new CP_8500MapApplication();
			instance = this;
        }

        [XmlAttribute]
        public String Name { get; set; }

        [XmlElement]
        public CP_8500MapApplication Application { get; set; }

        [XmlElement]
        public CP_FileUID FileUID { get; set; }

        [XmlIgnore]
        public String FilePath { get; set; }

        public void Save()
        {
            FileStream fs = null;
            try
            {
                // FileMode.Create replaces any existing file at FilePath with the newly serialized
                // contents.
                fs = new FileStream(FilePath, FileMode.Create);

                XmlSerializer x = new XmlSerializer(typeof(CP_8500MapFile));

                x.Serialize(fs, this);

                fs.Close();
            }
            catch (Exception ex)
            {
                if (fs != null)
                    fs.Close();

                // Errors, including a null or invalid FilePath, are shown in a message box and not
                // rethrown, so the caller cannot tell whether the save succeeded.
                MessageBox.Show("Project parsing Error or " + ex.Message + "\nCannot save Map.", "Save Map", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
