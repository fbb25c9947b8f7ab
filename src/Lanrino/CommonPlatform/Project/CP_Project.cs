/*
 * Loads a project from the xml folder under a project path. Parameter definition files and
 * configuration files are deserialized with XmlSerializer, and configurations are linked to
 * definitions. Each application, module, point and parameter of every configuration file is
 * wrapped in a CP_Tag inside one CP_TagSet, which is then sorted and linked. The constructor runs
 * this sequence in order, and each step relies on the one before it. File errors are shown in
 * message boxes instead of being thrown, and later steps still run on whatever was loaded. The
 * serialize methods write each loaded file back to the path it came from.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

namespace Lanrino.CommonPlatform.Project
{
    public class CP_Project
    {
        /// <summary>
        /// Project File path
        /// </summary>
        public string m_projectPath
        {
            // open_XML_folder appends "\\xml" to this path, so it names the folder that contains
            // the xml folder.
            get;
            set;
        }
        
        /// <summary>
        /// Collection of project XML files containing paramdefs
        /// </summary>
        Collection<string> m_xmlParamDefFiles
        {
            // Full paths of files whose names contain "AppParamDef". Its count also serves as the
            // already-opened check in open_XML_folder.
            get;
            set;
        }
        
        /// <summary>
        /// Collection of project XML files containing paramconfigs
        /// </summary>
        Collection<string> m_xmlParamConfigFiles
        {
            // Full paths of files whose names contain "AppConfig" but not "AppParamDef".
            get;
            set;
        }

        /// <summary>
        ///  Collection of deserialized parameter definition files
        /// </summary>
        public Lanrino.CommonPlatform.ParameterDefinitions.CP_ParameterDefinitionSet paramDefinitions
        {
            get;
            set;
        }

        /// <summary>
        /// Collection of deserialized parameter configuration files
        /// </summary>
        public Lanrino.CommonPlatform.ParameterConfigurations.CP_ParameterConfigurationSet paramConfigurations
        {
            get;
            set;
        }

        /// <summary>
        /// Collection of tags
        /// </summary>
        public CP_TagSet tagDatabase
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor
        /// loads the project's XML files, builds, sorts and links the tags
        /// </summary>
        /// <param name="projectPath"></param>
        public CP_Project(string projectPath)
        {
            // The collections are created before open_XML_folder, because that method reads
            // m_xmlParamDefFiles.Count and the deserializers add to the sets.
            m_projectPath = projectPath;
            paramDefinitions = new ParameterDefinitions.CP_ParameterDefinitionSet();
            paramConfigurations = new ParameterConfigurations.CP_ParameterConfigurationSet();
            tagDatabase = new CP_TagSet();
            m_xmlParamDefFiles = new Collection<string>();
            m_xmlParamConfigFiles = new Collection<string>();
            open_XML_folder();
            // Definitions load first, because deserializeParamConfigs ends by linking
            // configurations to them.
            deserializeParamDefs();
            deserializeParamConfigs();
            // Tags are built only after both loads, sorted once, and linked last, because linkTags
            // relies on binary search over the sorted set.
            generateTags();
            tagDatabase.quickSort();
            tagDatabase.linkTags();
        }

        /// <summary>
        /// Method extracts project's XML path for parameter deserialization
        /// </summary>
        public void open_XML_folder()
        {
            
            // A non-empty definition list is taken as proof that the folder was already read,
            // which keeps paths from being added twice.
            if (m_xmlParamDefFiles.Count > 0)
            {
                MessageBox.Show("XML folder already opened!");
                return;
            }

            string xmlFolder = m_projectPath + "\\xml";

            if (!Directory.Exists(xmlFolder))
            {
                MessageBox.Show("XML folder missing!");
                return;
            }

            // Only files directly in the xml folder are listed, not files in its subfolders.
            string[] files = Directory.GetFiles(xmlFolder);

            string curFile;
            string keyParamDef = "AppParamDef";
            string keyAppConfig = "AppConfig";
            foreach(string filePath in files)
            {
                curFile = Path.GetFileName(filePath);
                // The key test is a case-sensitive substring test on the file name alone. A name
                // containing both keys counts as a definition file, and files matching neither key
                // are ignored.
                if (curFile.Contains(keyParamDef))
                    m_xmlParamDefFiles.Add(filePath);
                else if (curFile.Contains(keyAppConfig))
                    m_xmlParamConfigFiles.Add(filePath);
            }
        }

        public void deserializeParamDefs()
        {
            if (m_xmlParamDefFiles.Count == 0)
            {
                MessageBox.Show("XML paramdef files missing!");
                return;
            }

            Lanrino.CommonPlatform.ParameterDefinitions.CP_ParameterDefinitionFile tempParamDefFile;
            FileStream fs;
            foreach (string filePath in m_xmlParamDefFiles)
            {
                fs = null;
                try
                {
                    fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                    XmlSerializer xs = new XmlSerializer(typeof(Lanrino.CommonPlatform.ParameterDefinitions.CP_ParameterDefinitionFile));
                    tempParamDefFile = (Lanrino.CommonPlatform.ParameterDefinitions.CP_ParameterDefinitionFile)xs.Deserialize(fs);
                    fs.Close();
                    // FilePath is recorded after deserializing so that serializeParamDefs can
                    // write each file back over its source.
                    tempParamDefFile.FilePath = filePath;
                    paramDefinitions.ParamDefFiles.Add(tempParamDefFile);
                }
                catch (Exception ExceptionInfo)
                {
                    // fs is still null when the FileStream constructor itself failed, so it is
                    // closed only if it was opened.
                    if (fs != null)
                        fs.Close();
                    MessageBox.Show("Project parsing Error or " + ExceptionInfo.Message.ToString() + "\nCannot load project.",
                            "Open Project",
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);

                    // Loading stops at the first bad file. Files read before it stay in
                    // ParamDefFiles, later ones are not read, and SelectionSort is skipped.
                    return;
                }
            }
            paramDefinitions.SelectionSort();
        }

        public void deserializeParamConfigs()
        {
            if (m_xmlParamConfigFiles.Count == 0)
            {
                MessageBox.Show("XML config files missing!");
                return;
            }

            Lanrino.CommonPlatform.ParameterConfigurations.CP_ParameterConfigurationFile tempParamConfigFile;
            FileStream fs;
            foreach (string filePath in m_xmlParamConfigFiles)
            {
                fs = null;
                try
                {
                    fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                    XmlSerializer xs = new XmlSerializer(typeof(Lanrino.CommonPlatform.ParameterConfigurations.CP_ParameterConfigurationFile));
                    tempParamConfigFile = (Lanrino.CommonPlatform.ParameterConfigurations.CP_ParameterConfigurationFile)xs.Deserialize(fs);
                    fs.Close();
                    tempParamConfigFile.FilePath = filePath;
                    paramConfigurations.ParamConfigFiles.Add(tempParamConfigFile);
                }
                catch (Exception ExceptionInfo)
                {
                    if (fs != null)
                        fs.Close();
                    MessageBox.Show("Project parsing Error or " + ExceptionInfo.Message.ToString() + "\nCannot load project.",
                            "Open Project",
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);

                    // Loading stops at the first bad file. Neither SelectionSortByAppName nor
                    // linkConfig2Def runs, so the configurations already read stay unsorted and
                    // unlinked.
                    return;
                }
            }
            paramConfigurations.SelectionSortByAppName();
            // Runs against whatever definitions were loaded; linkTags later reads each parameter's
            // paramDefinition.
            paramConfigurations.linkConfig2Def(paramDefinitions);
        }

        public void serializeParamDefs()
        {
            // With nothing loaded, nothing is written and no file is touched.
            if (paramDefinitions.ParamDefFiles.Count == 0)
            {
                MessageBox.Show("No paramdef files loaded!");
                return;
            }

            FileStream fs;
            foreach (Lanrino.CommonPlatform.ParameterDefinitions.CP_ParameterDefinitionFile paramDefFile in paramDefinitions.ParamDefFiles)
            {
                fs = null;
                try
                {
                    // Writes back over the file it was read from.
                    fs = new FileStream(paramDefFile.FilePath, FileMode.Create);
                    XmlSerializer xs = new XmlSerializer(typeof(Lanrino.CommonPlatform.ParameterDefinitions.CP_ParameterDefinitionFile));
                    xs.Serialize(fs, paramDefFile);
                    fs.Close();
                }
                catch (Exception ExceptionInfo)
                {
                    if (fs != null)
                        fs.Close();

                    MessageBox.Show("Project parsing Error or " + ExceptionInfo.Message.ToString() + "\nCannot save project.",
                        "Save Project",
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    // Stops at the first failing file, so files after it keep their previous
                    // contents on disk.
                    return;
                }
            }
        }

        public void serializeParamConfigs()
        {
            if (paramConfigurations.ParamConfigFiles.Count == 0)
            {
                MessageBox.Show("No config files loaded!");
                return;
            }

            FileStream fs;
            foreach (Lanrino.CommonPlatform.ParameterConfigurations.CP_ParameterConfigurationFile paramConfigFile in paramConfigurations.ParamConfigFiles)
            {
                fs = null;
                try
                {
                    // FileMode.Create creates or truncates the file at the path recorded at load,
                    // replacing its contents with the current in-memory state.
                    fs = new FileStream(paramConfigFile.FilePath, FileMode.Create);
                    XmlSerializer xs = new XmlSerializer(typeof(Lanrino.CommonPlatform.ParameterConfigurations.CP_ParameterConfigurationFile));
                    xs.Serialize(fs, paramConfigFile);
                    fs.Close();
                }
                catch (Exception ExceptionInfo)
                {
                    if (fs != null)
                        fs.Close();

                    MessageBox.Show("Project parsing Error or " + ExceptionInfo.Message.ToString() + "\nCannot save project.",
                        "Save Project",
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    return;
                }
            }
        }

        /// <summary>
        /// Adds tags in document order: the application, its parameters, then each module followed
        /// by its parameters and points, with each point followed by its parameters. This order
        /// does not matter, because quickSort runs afterwards. Each tag's parent is the object
        /// directly above it, and the application's parent is the configuration file, which gets no
        /// tag of its own here. A source type missing from CP_Tag.typeDict, or a parameter Tag
        /// without '~', throws from the CP_Tag constructor, and nothing here catches it.
        /// </summary>
        public void generateTags()
        {
            foreach (Lanrino.CommonPlatform.ParameterConfigurations.CP_ParameterConfigurationFile paramConfigFile in paramConfigurations.ParamConfigFiles)
            {
                    tagDatabase.tagDatabase.Add(new CP_Tag(paramConfigFile.Application, paramConfigFile));
                    foreach (Lanrino.CommonPlatform.ParameterConfigurations.CP_ParameterConfiguration param in paramConfigFile.Application.Parameter )
                    {
                        tagDatabase.tagDatabase.Add(new CP_Tag(param, paramConfigFile.Application));
                    }
                    foreach (Lanrino.CommonPlatform.ParameterConfigurations.CP_ModuleConfiguration module in paramConfigFile.Application.Module)
                    {
                        tagDatabase.tagDatabase.Add(new CP_Tag(module, paramConfigFile.Application));
                        foreach (Lanrino.CommonPlatform.ParameterConfigurations.CP_ParameterConfiguration param in module.Parameter)
                        {
                            tagDatabase.tagDatabase.Add(new CP_Tag(param, module));
                        }
                        foreach (Lanrino.CommonPlatform.ParameterConfigurations.CP_PointConfiguration point in module.Point)
                        {
                            tagDatabase.tagDatabase.Add(new CP_Tag(point, module));
                            foreach (Lanrino.CommonPlatform.ParameterConfigurations.CP_ParameterConfiguration param in point.Parameter)
                            {
                                tagDatabase.tagDatabase.Add(new CP_Tag(param, point));
                            }
                        }
                    }
            }
        }
    }
}
