/*
 * Lets the user pick parameters in a project tree and writes their flat indexes into a text box
 * owned by the caller, as a comma-separated list with optional ranges. Each pick walks the
 * project's configuration files in order. The walk turns the parameter's place in the
 * application/module/point hierarchy into one running index that starts at 10000, and records how
 * many parameters follow it in the same group. Fill then appends a range end from that count.
 * paramIndex links a pick to its fill: it is reset to 0 after a fill, a clear or an empty
 * selection, which disables Fill until the next pick.
 */
using System.Windows;
using System.Windows.Controls;

using Lanrino.CommonPlatform.Project;
using Lanrino.CommonPlatform.ParameterConfigurations;

namespace RPOC_Data_Manager.Windows
{
    /// <summary>
    /// Interaction logic for CPProjectNavWindow.xaml
    /// </summary>
    public partial class CPProjectNavWindow : Window
    {
        #region Data members
        /// <summary>
        /// The last computed index. A value of 10000 or more means a pick is waiting for Fill; 0
        /// means none is.
        /// </summary>
        private int paramIndex;
        /// <summary>
        /// The number of parameters after the picked one in its own group. It is never reset, so it
        /// is meaningful only while a pick is pending.
        /// </summary>
        private int fillCount;
        /// <summary>
        /// The caller's text box that receives the list, which might read 10002,10014-10016.
        /// </summary>
        public TextBox RTUParamGroups;
        #endregion Data members

        #region Properties
        private CP_Project cpProject;
        public bool IsOpen
        {get;set;}
        #endregion Properties

        #region Public methods
        public CPProjectNavWindow(Window owner, CP_Project newProject, TextBox RTUGroup)
        {
            IsOpen = true;
            Owner = owner;
            cpProject = newProject;
            this.RTUParamGroups = RTUGroup;

            InitializeComponent();

            projectView.LinkCPProject(cpProject, null);
            paramIndex = 0;
        }
        #endregion Public methods
        


        private void CpProjectNavWindow_Closed(object sender, System.EventArgs e)
        {
            IsOpen = false;
            
        }

        private void projectView_SelectedParamChangedEvent(object sender, RoutedEventArgs e)
        {
            if (projectView.selectedParameter != null)
            {
                CP_ParameterConfiguration paramTag = projectView.selectedParameter;

                CP_ParameterConfigurationFile file;
                CP_ApplicationConfiguration app;
                CP_ModuleConfiguration module;
                CP_PointConfiguration point;
                // Fills in the file, application, module and point that contain the tag. app must
                // come back non-null, since its AppID is read below. A null module marks an
                // application-level parameter, and a null point marks a module-level one.
                this.projectView.GetTagHiarchy(paramTag, out file, out app, out module, out point);
                // The running index starts at 10000 and grows by every parameter that comes before
                // the pick in this order: each file's application parameters, then for each module
                // its own parameters followed by its points' parameters.
                paramIndex = 10000;
                bool bFind = false;
                foreach (CP_ParameterConfigurationFile ParamConfigFile in cpProject.paramConfigurations.ParamConfigFiles)
                {
                    if (ParamConfigFile.Application.AppID == app.AppID)
                    {// Application match
                        if (module == null)
                        {// module == null
                            // ParamID is 1-based. Picking ParamID 3 of an application with 5
                            // parameters in the first file gives 10002, with fillCount 2.
                            paramIndex += paramTag.ParamID - 1;
                            fillCount = ParamConfigFile.Application.Parameter.Count - paramTag.ParamID;
                            bFind = true;
                            break;
                        }
                        else
                        {// module != null
                            // The pick lies below this application, so all of the application's
                            // own parameters come before it.
                            paramIndex += ParamConfigFile.Application.Parameter.Count;
                            foreach (CP_ModuleConfiguration CP_Module in ParamConfigFile.Application.Module)
                            {
                                if (CP_Module.ModuleID == module.ModuleID)
                                {// module id match
                                    if (point == null)
                                    {//point == null
                                        paramIndex += paramTag.ParamID - 1;
                                        fillCount = CP_Module.Parameter.Count - paramTag.ParamID;
                                        bFind = true;
                                        break;
                                    }
                                    else
                                    {//point != null
                                        // Example: an application with 5 parameters, an earlier
                                        // module with 3 parameters and points of 4 and 1, then the
                                        // matched module with 2. Picking ParamID 1 of that
                                        // module's first point gives 10000+5+3+4+1+2 = 10015.
                                        paramIndex += CP_Module.Parameter.Count;
                                        foreach (CP_PointConfiguration CP_Point in CP_Module.Point)
                                        {
                                            if (CP_Point.PointID == point.PointID)
                                            {
                                                paramIndex += paramTag.ParamID - 1;
                                                fillCount = CP_Point.Parameter.Count - paramTag.ParamID;
                                                bFind = true;
                                                break;
                                            }
                                            else
                                            {
                                                paramIndex += CP_Point.Parameter.Count;
                                            }
                                            if (bFind)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A module listed before the matched one adds its own
                                    // parameters and all of its points' parameters.
                                    paramIndex += CP_Module.Parameter.Count;
                                    foreach (CP_PointConfiguration CP_Point in CP_Module.Point)
                                    {
                                        paramIndex += CP_Point.Parameter.Count;
                                    }
                                }
                                if (bFind)
                                {
                                    break;
                                }
                            }
                        }

                    }
                    else
                    {// not matched
                        // The walk reaches this branch only for files before the match, so every
                        // parameter of another application's file is counted.
                        paramIndex += ParamConfigFile.Application.Parameter.Count;
                        foreach (CP_ModuleConfiguration CP_Module in ParamConfigFile.Application.Module)
                        {
                            paramIndex += CP_Module.Parameter.Count;
                            foreach (CP_PointConfiguration CP_Point in CP_Module.Point)
                            {
                                paramIndex += CP_Point.Parameter.Count;
                            }
                        }
                    }
                    if (bFind)
                    {
                        break;
                    }
                }

                this.RTUParamGroups.Focus();
                // The first entry is written bare, and later ones are appended after a comma.
                if (this.RTUParamGroups.Text.Length == 0)
                {
                    this.RTUParamGroups.Text = paramIndex.ToString();
                }
                else
                {
                    this.RTUParamGroups.Text += ("," + paramIndex.ToString());
                }
                // Focus enters the box and then leaves it around each edit. If Text is bound with
                // the default WPF trigger, leaving focus is when the new text reaches its source.
                this.RTUParamGroups.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Down));
            }
            else
            {
                paramIndex = 0;
            }
        }

        private void projectView_SelectedObjChangedEvent(object sender, RoutedEventArgs e)
        {

        }

        private void btnFill_Click(object sender, RoutedEventArgs e)
        {
            // Fill needs a pending pick and at least one parameter after it. For example,
            // paramIndex 10002 with fillCount 2 appends -10004, the last parameter of that group.
            if ((paramIndex <= 9999) || (fillCount <= 0))
                return;
            this.RTUParamGroups.Focus();
            this.RTUParamGroups.Text += ("-" + (paramIndex + fillCount).ToString());
            this.RTUParamGroups.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Down));
            // Clearing the pick here means each pick can be filled only once.
            paramIndex = 0;
        }

        private void btnClearAll_Click(object sender, RoutedEventArgs e)
        {
            this.RTUParamGroups.Focus();
            this.RTUParamGroups.Text = "";
            this.RTUParamGroups.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Down));
            paramIndex = 0;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


    }//end class CPProjectNavWindow:Window
}//end namespace
