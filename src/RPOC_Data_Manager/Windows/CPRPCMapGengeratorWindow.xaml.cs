/*
 * Builds device files from a converter list and an unzipped project that the user picks when the
 * window loads; if either pick is cancelled, the window closes. Assigning selectedMapType sets
 * mapID and a replication type, then fills listOfModules with the tags of matching modules in that
 * application's configuration file. The Select button writes an 8500 map file for the module
 * chosen in lbModules. The definition-file button turns the same converter rows into a parameter
 * definition set with shared templates and saves it as XML. Both builders use only rows whose tag
 * exists in the project's tag database, and both need the myConverterList and cpProject that
 * openFile loads.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lanrino;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;
using Lanrino.CommonPlatform;
using Lanrino.CommonPlatform.Project;
using Lanrino.CommonPlatform.ParameterConfigurations;
using Lanrino.CommonPlatform.ParameterDefinitions;
using System.ComponentModel;
using RPOC_Data_Manager.Utilities;
using System.Xml.Serialization;
using Lanrino.CommonPlatform.Maps;
using RPOC_Data_Manager.Windows;
using Lanrino.RPOC.ParameterDefinitions;
using MessageBox = System.Windows.MessageBox;
using RPOC = Lanrino.RPOC;

namespace RPOC_Data_Manager.Windows
{
    /// <summary>
    /// Interaction logic for CPRPCMapGengeratorWindow.xaml
    /// </summary>
    public partial class CPRPCMapGengeratorWindow : Window
    {
        /// <summary>
        /// Backing field. The public setter below is the one place that refreshes the module list.
        /// </summary>
        private CP_MapType _selectedMapType;
        /// <summary>
        /// Every assignment, even of the same value, rebuilds listOfModules and mapID through
        /// ListPotentialCPModules. For the Modbus and 8500 types that call reads cpProject, so
        /// those types work only after openFile has loaded a project.
        /// </summary>
        public CP_MapType selectedMapType
        {
            get { return _selectedMapType; }
            set
            {
                _selectedMapType = value;
                this.ListPotentialCPModules();
            }
        }
        /// <summary>
        /// Application ID chosen by ListPotentialCPModules: 18 for the Modbus types and 31 for the
        /// 8500 types, plus 100 when the base ID has no configuration file, and 0 for any other
        /// type. Build8500Map writes it as the map's AppID.
        /// </summary>
        private int mapID;
        /// <summary>
        /// Converter rows loaded by openFile; both builders walk its itemList.
        /// </summary>
        private RPOCtoCPList myConverterList { get; set; }
        /// <summary>
        /// Project opened from the folder picked in openFile; it supplies the tag database,
        /// configurations and definitions.
        /// </summary>
        private CP_Project cpProject { get; set; }


        /// <summary>
        /// Tags of the modules whose replication type matches the selected map type; cleared and
        /// refilled on each map type change.
        /// </summary>
        public ObservableCollection<string> listOfModules { set; get; }
        public CPRPCMapGengeratorWindow(Window owner)
        {
            this.Owner = owner;
            // This runs before listOfModules exists. NO_MAP takes the default branch of
            // ListPotentialCPModules and returns before the list or cpProject is touched.
            this.selectedMapType = CP_MapType.NO_MAP;
            this.listOfModules = new ObservableCollection<string>();
            InitializeComponent();
            
        }



        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void SelectBtn_Click(object sender, RoutedEventArgs e)
        {
            // NO_MAP leaves without a message. Every other type reaches the DONE message, and only
            // the two 8500 types write a map file before it.
            switch (this.selectedMapType)
            {
                case CP_MapType.TCP_MODBUS_SLAVE:
                case CP_MapType.SERIAL_MODBUS_SLAVE:
                    break;
                case CP_MapType.TCP_8500_SLAVE:
                case CP_MapType.SERIAL_8500_SLAVE:
                    Build8500Map();
                    break;
                case CP_MapType.NO_MAP:
                    return;
                default:
                    break;
            }
            MessageBox.Show("DONE!");
            
        }

        private void BuildDefFileBtn_Click(object sender, RoutedEventArgs e)
        {
            // A new set is made on each click, so nothing from an earlier build carries over; its
            // template list fills up as definitions need templates.
            ParameterDefinitionSet myDefFile = new ParameterDefinitionSet();

            // Templates are kept sorted by name through binarySearch and binaryInsert, so each
            // template name is created once and shared by every definition that needs it.
            ParameterTemplateSet templList = myDefFile.Templates as ParameterTemplateSet;

            myDefFile.paramDefID = 1;
            myDefFile.productName = myConverterList.productName;
            myDefFile.productVersion = myConverterList.productVersion;
            foreach (RPOCtoCPItem rowItem in myConverterList.itemList)
            {
                // Rows whose tag is not in the project's tag database produce no definition.
                CP_Tag tag= cpProject.tagDatabase.binarySearchTag(rowItem.Tag());
                if (tag != null)
                {
                    CP_ParameterConfiguration cp_param = tag.sourcePtr as CP_ParameterConfiguration;
                    CP_ParameterDefinition cp_paramDef = cp_param.paramDefinition;
                    // The definition takes its number from the converter row, its name from the
                    // project definition and the configuration's tag as its description.
                    ParameterDefinition rpparamDef = new ParameterDefinition()
                    {
                        Name = cp_paramDef.Name,
                        Number = rowItem.ParamNum,
                        Description = cp_param.Tag
                    };

                    // Read-write parameters get Sec2; any other access type, including null, gets
                    // Sec5.
                    if (cp_paramDef.AccessType == "RW")
                    {
                        rpparamDef.Security = SecurityLevel.Sec2;
                    }
                    else
                    {
                        rpparamDef.Security = SecurityLevel.Sec5;
                    }

                    ParameterTemplate rpTemplate = null;

                    // A value range other than ANY_UNIT becomes a selection template. For example,
                    // a definition named Mode gets ModeSelection, a Byte whose selections are the
                    // range's strings.
                    if (cp_paramDef.ValueRange != null && !cp_paramDef.ValueRange.Equals("ANY_UNIT"))
                    {
                        string tempName = cp_paramDef.Name + "Selection";
                        rpTemplate = templList.binarySearch(tempName);
                        if (rpTemplate == null)
                        {
                            rpTemplate = new ParameterTemplate()
                            {
                                Name = tempName,
                                Modifiers = ParameterModifier.Select,
                                ParamType = RPOC.ParameterDefinitions.ParameterType.Byte,
                                Selections = CP_ValueRangeSet.ToStringCollection(cp_paramDef.ValueRange, true)
                            };
                            templList.binaryInsert(rpTemplate);
                        }
                    }
                    else
                    {
                        bool modifyParamName = false;
                        string tempName = "";
                        RPOC.ParameterDefinitions.ParameterType rptempType;
                        RPOC.ParameterDefinitions.ParameterModifier rpmodifiers;

                        // The template name starts from the data type. modifyParamName marks the
                        // Byte, Word and Long families, the only ones that UNIT_SEC turns into
                        // timestamps.
                        switch (cp_paramDef.DataType)
                        {
                            case CP_Datatype.DT_BOOLEAN:
                            case CP_Datatype.DT_UINT8:
                                tempName = "Byte";
                                rptempType = RPOC.ParameterDefinitions.ParameterType.Byte;
                                rpmodifiers = ParameterModifier.None;
                                modifyParamName = true;
                                break;
                            case CP_Datatype.DT_COMMAND:
                                tempName = "Command";
                                rptempType = RPOC.ParameterDefinitions.ParameterType.Command;
                                rpmodifiers = ParameterModifier.None;
                                break;
                            // tempName stays empty here because the DateTime check below always
                            // renames it.
                            case CP_Datatype.DT_DATEANDTIME:
                                rptempType = RPOC.ParameterDefinitions.ParameterType.DateTime;
                                rpmodifiers = ParameterModifier.None;
                                break;
                            case CP_Datatype.DT_FLOAT32:
                            case CP_Datatype.DT_FLOAT64:
                                tempName = "Float";
                                rptempType = RPOC.ParameterDefinitions.ParameterType.IEEE_Float;
                                rpmodifiers = ParameterModifier.None;
                                break;
                            case CP_Datatype.DT_INT16:
                                tempName = "Sword";
                                rptempType = RPOC.ParameterDefinitions.ParameterType.Word;
                                rpmodifiers = ParameterModifier.Signed;
                                break;
                            case CP_Datatype.DT_INT32:
                                tempName = "Slong";
                                rptempType = RPOC.ParameterDefinitions.ParameterType.Long;
                                rpmodifiers = ParameterModifier.Signed;
                                break;
                            case CP_Datatype.DT_STRING:
                            case CP_Datatype.DT_TAG:
                            case CP_Datatype.DT_LONG_STRING:
                                tempName = "String";
                                rptempType = RPOC.ParameterDefinitions.ParameterType.String;
                                rpmodifiers = ParameterModifier.None;
                                break;
                            case CP_Datatype.DT_UINT16:
                                tempName = "Word";
                                rptempType = RPOC.ParameterDefinitions.ParameterType.Word;
                                rpmodifiers = ParameterModifier.None;
                                modifyParamName = true;
                                break;
                            // Any data type not listed above falls back to an unsigned Long
                            // template.
                            default:
                                tempName = "Long";
                                rptempType = RPOC.ParameterDefinitions.ParameterType.Long;
                                rpmodifiers = ParameterModifier.None;
                                modifyParamName = true;
                                break;
                        }

                        // DateTime values, and Byte, Word or Long values in UNIT_SEC, all share
                        // one TimeStampParameter template; a UINT16 with UNIT_SEC ends up here.
                        if (rptempType==RPOC.ParameterDefinitions.ParameterType.DateTime || (modifyParamName&&cp_paramDef.Unit.Equals("UNIT_SEC")))
                        {
                            tempName = "TimeStampParameter";
                            rpTemplate = templList.binarySearch(tempName);
                            if (rpTemplate == null)
                            {
                                rpTemplate= new ParameterTemplate()
                                {
                                    Name = tempName,
                                    ParamType = RPOC.ParameterDefinitions.ParameterType.DateTime
                                };
                                templList.binaryInsert(rpTemplate);
                            }
                        }
                        else if (cp_paramDef.Unit.Equals("UNIT_NONE"))
                        {
                            tempName += "Parameter";
                            rpTemplate = templList.binarySearch(tempName);
                            if (rpTemplate == null)
                            {
                                rpTemplate = new ParameterTemplate()
                                {
                                    Name = tempName,
                                    ParamType = rptempType,
                                    Modifiers = rpmodifiers
                                };
                                templList.binaryInsert(rpTemplate);
                            }
                        }
                        else
                        {
                            // Any other unit is added to the name and shown as a custom label. A
                            // FLOAT32 with unit U becomes FloatUParameter, and a COMMAND in
                            // UNIT_SEC becomes CommandUNIT_SECParameter because commands skip the
                            // timestamp branch.
                            tempName += cp_paramDef.Unit;
                            tempName += "Parameter";
                            rpTemplate = templList.binarySearch(tempName);
                            if (rpTemplate == null)
                            {
                                rpTemplate = new ParameterTemplate()
                                {
                                    Name = tempName,
                                    ParamType = rptempType,
                                    Modifiers = rpmodifiers,
                                    LabelDefinition = new ParameterLabel()
                                    {
                                        Label = EU_Label.Custom,
                                        Custom = cp_paramDef.Unit
                                    }
                                };
                                templList.binaryInsert(rpTemplate);
                            }
                        }
                    }

                    // A definition refers to its template by name only.
                    rpparamDef.Template = rpTemplate.Name;
                    myDefFile.Definitions.Add(rpparamDef);
                    
                }
            }
            


            FileStream fs=null;
            try
            {
                string _fpath = null;
                // The file goes under the shared CommonApplicationData folder, not the per-user
                // folder that openFile reads from.
                _fpath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                _fpath += "\\" + Globals.APPLICATION_DIRECTORY;
                _fpath += "\\" + Globals.PARAMDEF_DIRECTORY;
                string fullpath;
                // The version needs at least three numeric dot-separated parts: 5.0.30 gives the
                // suffix _v050030. Fewer parts, or parts that are not numbers, throw into the
                // catch below and nothing is written.
                string[] tokens = myDefFile.productVersion.Split(new char[] { '.' });
                fullpath = _fpath + "\\" + myDefFile.productName + "_ParameterDefinition_v" + Int32.Parse(tokens[0]).ToString("D2")  
                        + Int32.Parse(tokens[1]).ToString("D2") + Int32.Parse(tokens[2]).ToString("D2") + ".xml";
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // An empty prefix mapped to an empty namespace keeps the serializer from adding
                // its default xsi and xsd declarations to the root element.
                ns.Add("", "");
                XmlSerializer mySerializer = new XmlSerializer(typeof(ParameterDefinitionSet));
                // FileMode.Create overwrites an existing file for the same product name and
                // version.
                fs = new FileStream(fullpath, FileMode.Create);
                mySerializer.Serialize(fs, myDefFile, ns);
                fs.Close();
                MessageBox.Show("DONE!");
            }
            catch (Exception ex)
            {
                // The stream is set only if the failure happened after it was opened; closing it
                // here releases the file handle.
                if (fs != null)
                    fs.Close();
                MessageBox.Show("Error Saving File: " + ex.Message);
            }
        }

        /// <summary>
        /// Asks first for a converter list file, then for an unzipped project folder, and returns
        /// false if either dialog is cancelled. Both are loaded only after both are chosen, so
        /// myConverterList and cpProject change together.
        /// </summary>
        private bool openFile()
        {
            string CPLinkPath = null;
            // Converter lists are looked for in the CPLink subfolder of the application directory
            // under the per-user roaming folder.
            CPLinkPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            CPLinkPath += "\\" + Globals.APPLICATION_DIRECTORY;
            CPLinkPath += "\\CPLink";
            ConfigFileExtractorWindow myWindow = new ConfigFileExtractorWindow(this, CPLinkPath, null);
            myWindow.ShowDialog();
            // Default, or Select with no row, picks no converter list.
            if (myWindow.DialogResult != true || myWindow.selectedPath == null)
            {
                return false;
            }
            FolderBrowserDialog myProjectBrowser;
            myProjectBrowser = new System.Windows.Forms.FolderBrowserDialog();
            myProjectBrowser.ShowNewFolderButton = false;
            myProjectBrowser.Description = "Find WCM Project (unzipped)";
            // Cancelling the folder picker returns false even though a converter list was already
            // chosen.
            if (myProjectBrowser.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return false;
            myConverterList = RPOCtoCPList.Load(myWindow.selectedPath.FullPath);
            cpProject = new CP_Project(myProjectBrowser.SelectedPath);
            return true;
        }


        /// <summary>
        /// Derives mapID and the replication type from the selected map type. It then lists the
        /// tags of the modules in that application's configuration file whose replication type
        /// matches.
        /// </summary>
        private void ListPotentialCPModules()
        {
            int rep_type;
            switch (this.selectedMapType)
            {
                case CP_MapType.TCP_MODBUS_SLAVE:
                    mapID = 18;
                    break;
                case CP_MapType.SERIAL_MODBUS_SLAVE:
                    mapID = 18;
                    break;
                case CP_MapType.TCP_8500_SLAVE:
                    mapID = 31;
                    break;
                case CP_MapType.SERIAL_8500_SLAVE:
                    mapID = 31;
                    break;
                default:
                    mapID = 0;
                    return;
            }
            // TCP types use replication type 2 and serial types use 1; for example, TCP_8500_SLAVE
            // gives mapID 31 and replication type 2.
            switch (this.selectedMapType)
            {
                case CP_MapType.TCP_MODBUS_SLAVE:
                case CP_MapType.TCP_8500_SLAVE:
                    rep_type = 2;
                    break;
                default:
                    rep_type = 1;
                    break;
            }
            CP_ParameterConfigurationFile paramConfigFilePtr;
            listOfModules.Clear();

            // If the base ID has no configuration file, the ID plus 100 is tried and kept in
            // mapID. If neither exists, the list stays empty and mapID keeps the larger value,
            // such as 131. The first switch resets mapID on every call, so the added 100 never
            // builds up.
            paramConfigFilePtr = cpProject.paramConfigurations.findAppConfigFile(this.mapID);
            if (paramConfigFilePtr == null)
            {
                paramConfigFilePtr = cpProject.paramConfigurations.findAppConfigFile(this.mapID += 100);
            }
            if (paramConfigFilePtr != null)
            {
                foreach (CP_ModuleConfiguration moduleConfigDef in paramConfigFilePtr.Application.Module)
                {
                    if (moduleConfigDef.ReplicationTypeNum == rep_type)
                        listOfModules.Add(moduleConfigDef.Tag);
                }
            }
        }

        private void Map_Gen_Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Every builder needs both files, so the window closes when either dialog is
            // cancelled.
            if (!this.openFile())
            {
                this.Close();
            }
        }
        /// <summary>
        /// Writes an 8500 map for the module selected in lbModules, with one parameter per
        /// converter row whose tag's source is a parameter configuration. It uses the mapID from
        /// the last map type selection.
        /// </summary>
        private void Build8500Map()
        {
            string SelectedModName = lbModules.SelectedItem as string;

            CP_8500MapFile mapFile = new CP_8500MapFile();
            // The map goes to the project's xml folder as the module name plus Map.xml. With no
            // module selected the name is null, which joins as empty and gives Map.xml.
            mapFile.FilePath = this.cpProject.m_projectPath + "\\xml\\" + SelectedModName + "Map.xml";
            // The name comes from the first configuration file, so the project needs at least one.
            mapFile.Name = this.cpProject.paramConfigurations.ParamConfigFiles[0].Name;

            CP_8500MapApplication mapApp = mapFile.Application;
            mapApp.AppID = this.mapID;
            // The application name comes from the project's definition for the same ID.
            mapApp.Name = this.cpProject.paramDefinitions.binarySearchApp(this.mapID).Name;
            mapApp.ConfigFileVer = "05.00.30";
            mapApp.DefnFileVer = "05.00.30";

            CP_8500MapSlave mapSlave = mapApp.Slave;
            // FID is the map type's numeric enum value.
            mapSlave.FID = (int)this.selectedMapType;


            

            foreach (RPOCtoCPItem rowItem in myConverterList.itemList)
            {
                CP_Tag tag = cpProject.tagDatabase.binarySearchTag(rowItem.Tag());
                if (tag != null)
                {
                    CP_8500MapParameter mapParam = new CP_8500MapParameter();
                    mapParam.ParamNum = rowItem.ParamNum;
                    mapParam.Tag = rowItem.Tag();
                    // typeDict maps the tag source's runtime type to a code. Only code 3, a
                    // parameter configuration, adds a parameter; rows with any other code are
                    // skipped.
                    switch (CP_Tag.typeDict[tag.sourcePtr.GetType()])
                    {
                        case 3://CP_ParameterConfiguration
                            CP_ParameterConfiguration paramConfig = tag.sourcePtr as CP_ParameterConfiguration;
                            mapParam.DataType = paramConfig.paramDefinition.DataType;
                            mapParam.Unit = paramConfig.paramDefinition.Unit;
                            // The container tag is the map parameter's TagStruct; it points at the
                            // configuration, whose tag lists the map parameter, as linkTags does.
                            CP_Tag mapContainerTag = new CP_Tag(mapParam,null);
                            mapContainerTag.pointerTag = paramConfig;
                            tag.pointedTag.Add(mapParam);
                            mapSlave.Parameter.Add(mapParam);
                            break;
                    }
                }
            }

            mapFile.FileUID = new CP_FileUID();
            mapFile.FileUID.CRC = "1111";
            mapFile.FileUID.EditorID = "00-00-5E-00-53-01";
            // LastModified is the tick count of today's date at midnight, not of the current time.
            mapFile.FileUID.LastModified = DateTime.Today.Ticks.ToString();
            mapFile.Save();


        }
    }
}
