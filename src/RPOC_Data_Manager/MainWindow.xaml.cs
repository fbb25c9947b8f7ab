/*
 * The main ribbon window of a WPF program that edits a project of RTU parameters, reads and writes
 * them over a shared request pipe, and collects events and dyno cards from the unit. The
 * constructor gathers the shared application state, pipe and error handler, loads user settings,
 * and shows a new project built on the default definition name; on load, the user picks how to
 * start, which can open a project and then connect. Connect, the tab buttons and the refresh timer
 * gather parameters from tab views and hand them to readParameters or writeParameters, which split
 * them into FC08 reads and FC12 writes. Opened projects pass through LoadDefinitions and
 * ShowProject, which join parameters to definitions before tabs are shown. Errors reach the user
 * through ShowErrors and the error handler, on the status bar or in a box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Serialization;
using Microsoft.Win32;
using Lanrino.CommonPlatform.Project;
using Lanrino.RPOC.Interface8500;
using Lanrino.RPOC.ParameterDefinitions;
using Lanrino.RPOC.Parameters;
using RPOC_Data_Manager.ParameterViews;
using RPOC_Data_Manager.Utilities;
using RPOC_Data_Manager.Windows;

namespace RPOC_Data_Manager
{
    /// <summary>
    /// The main window's state: the project (a ParameterUI shown as tabs), the definition set it
    /// uses, the connection to the RTU and the tool windows opened from the ribbon.
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        /// <summary>
        /// Most parameters one "Read Groups" puts in a tab.
        /// </summary>
        private const int maxParamsInTab = 256;
        /// <summary>
        /// Most parameter numbers (of three hex digits) in one FC08 read.
        /// </summary>
        private const int maxParamsInRead = 32;

        /// <summary>
        /// Definition set of the current project, replaced by ShowProject; ReadGroups_Click keeps
        /// only the numbers it defines.
        /// </summary>
        private ParameterDefinitionSet m_Parameters;
        /// <summary>
        /// The project on show, with its tabs and parameter database; ShowProject sets it.
        /// </summary>
        private ParameterUI m_Project;
        private UserSettings m_UserSettings;
        /// <summary>
        /// Shared request pipe used by every read, write and command in this window.
        /// </summary>
        private RequestTransmit pipe;
        private ApplicationState applicationState;
        private ErrorHandler errorHandler;
        /// <summary>
        /// Each tick re-reads the selected tab with pop-ups suppressed; AutoRefresh_Checked starts
        /// it and editing stops it.
        /// </summary>
        private DispatcherTimer refreshTimer;
        /// <summary>
        /// Set by Connect once the dialog is accepted; ReadGroups_Click reads a new tab from the
        /// RTU only while it is set.
        /// </summary>
        private bool isConnected;
        /// <summary>
        /// Kept so a second click reuses the window while it is still open.
        /// </summary>
        private COMTrafficWindow trafficWindow;
        /// <summary>
        /// At most one navigator is kept; ProjectNavigator_Click closes the old one before opening
        /// another.
        /// </summary>
        private CPProjectNavWindow projectNavWindow;
        private DataCollection dataCollection;
        private DualAdvancedCardPlotting cardPlotting;

        public MainWindow()
        {
            // These shared instances come first because the timer handler and later steps rely on
            // them.
            applicationState = ApplicationState.GetInstance();
            m_UserSettings = UserSettings.Load();
            // The protocol is set again in Connect after the dialog; until then any send ends in a
            // connection error.
            pipe = RequestTransmit.GetInstance();
            // Sends before Connect (offline or after a cancelled dialog) end in a connection error.
            pipe.setProtocol(applicationState.Protocol_Type);
            errorHandler = ErrorHandler.GetInstance();
            // The folders the windows list and write into.
            Directory.CreateDirectory(ProjectFolder);
            Directory.CreateDirectory(DefinitionFolder);
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Globals.APPLICATION_DIRECTORY, "CPLink"));
            // The tick handler names ParameterTabs, which exists only after InitializeComponent,
            // but the timer is not started until AutoRefresh_Checked runs.
            refreshTimer = new DispatcherTimer();
            refreshTimer.Tick += (sender, e) => refreshAllGroupsInTab(ParameterTabs.SelectedItem as ParameterTabView, false);

            InitializeComponent();

            // The groups box starts with the prompt text, which RTUParamGroupBox_GotKeyboardFocus
            // clears on first focus.
            SetValue(RTUParameterGroupProperty, Globals.defaultRTUParamGroupsMsg);
            // Auto-refresh interval in seconds; AutoRefresh_Checked reads it when the toggle is
            // turned on.
            SetValue(TabRefreshRateProperty, 2f);
            StatusBar.DataContext = errorHandler;
            RecentDocumentsList.ItemsSource = m_UserSettings.RecentDocuments;
            // The default definition name makes LoadDefinitions use the file shipped beside the
            // program.
            ShowProject(NewProject(Globals.defaultParamDefFile));

            dataCollection = new DataCollection();
            EventsTab.DataContext = applicationState;
            EventsGrid.DataContext = dataCollection;
            // The plotter must exist before the handler below can fire, since PlotCards uses it.
            cardPlotting = new DualAdvancedCardPlotting(SurfaceGraph, DownholeGraph);
            dataCollection.PropertyChanged += DataCollection_PropertyChanged;
        }

        #region Start and close

        /// <summary>
        /// The program starts unconnected, so it asks how to start. Sending and retrieving first ask
        /// for the project to send or retrieve into.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The dialog is modal, so the switch runs only after the user has chosen.
            OfflineStartUpWindow startUp = new OfflineStartUpWindow(this);
            startUp.ShowDialog();
            switch (startUp.dialogResult)
            {
                case StartupType.MONITOR:
                    Connect(false, ConnectionType.MONITOR);
                    break;
                case StartupType.SEND:
                    // Called with null arguments because the handler ignores them; the connect
                    // follows only if IsProjectOpen, which SetCurrentProject sets after a
                    // successful open or save.
                    OpenProject_Click(null, null);
                    if (applicationState.IsProjectOpen)
                        Connect(false, ConnectionType.SEND);
                    break;
                case StartupType.RETRIEVE:
                    OpenProject_Click(null, null);
                    if (applicationState.IsProjectOpen)
                        Connect(false, ConnectionType.RETRIEVE);
                    break;
                case StartupType.EXISTING:
                    OpenProject_Click(null, null);
                    break;
                case StartupType.EXIT:
                    // Closing runs MainWindow_Closing, so settings are still saved.
                    Close();
                    break;
            }
        }

        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stopped first so no tick reads from the RTU while the window shuts.
            refreshTimer.Stop();
            // Saves the settings, including the recent documents that SetCurrentProject adds to.
            m_UserSettings.Save();
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        #region Connection

        private void Connect_Click(object sender, RoutedEventArgs e)
        {
            // The ribbon passes NONE, so the mode the user picks in the dialog decides.
            Connect(true, ConnectionType.NONE);
        }

        /// <summary>
        /// Shows the connect dialog; on Connect, the RTU is monitored (open tabs read), sent the
        /// project's writable parameters, or has all of them retrieved. A mode given here is used
        /// in place of the dialog's choice.
        /// </summary>
        private void Connect(bool showModeChoice, ConnectionType mode)
        {
            // showModeChoice tells the dialog whether to offer a mode; startup calls pass false
            // with a fixed mode.
            ConnectWindow connect = new ConnectWindow(this, showModeChoice);
            connect.ShowDialog();
            // NONE from the dialog means it was cancelled: nothing changes, not even isConnected.
            if (connect.dialogResult == ConnectionType.NONE)
                return;
            // A mode passed in wins: from startup SEND, a dialog answer of MONITOR still sends.
            if (mode == ConnectionType.NONE)
                mode = connect.dialogResult;

            // Read again after the dialog, so the protocol in the application state at this point
            // is used.
            pipe.setProtocol(applicationState.Protocol_Type);
            isConnected = true;
            errorHandler.ClearError();

            // One list for all tabs, so parameters from several tabs are sent or read in shared
            // requests.
            List<Parameter> parameters = new List<Parameter>();
            switch (mode)
            {
                case ConnectionType.SEND:
                    foreach (ParameterTabView tab in m_Project.paramTabViews)
                        tab.generateUniqueListOfRWParameters(parameters, false);
                    // An empty list gives a NO_PARAM_SEND error in place of a write; showErrors is
                    // true, so pop-up errors are shown.
                    ShowErrors(parameters.Count == 0 ? new DataManagerError(Globals.errorCode.ERROR_8500_NO_PARAM_SEND, ErrorType.STATUSBAR) : writeParameters(parameters), true);
                    break;
                case ConnectionType.RETRIEVE:
                    // Parser views are gathered with the parameters and evaluated after the read,
                    // even if it failed.
                    List<ParameterView> parsed = new List<ParameterView>();
                    foreach (ParameterTabView tab in m_Project.paramTabViews)
                        tab.generateUniqueListOfParameters(parameters, parsed, false);
                    ShowErrors(parameters.Count == 0 ? new DataManagerError(Globals.errorCode.ERROR_8500_NO_PARAM_READ, ErrorType.STATUSBAR) : readParameters(parameters), true);
                    evaluateParsers(parsed);
                    break;
                default:
                    // MONITOR and any other mode read every tab, each with its own errors shown.
                    foreach (ParameterTabView tab in m_Project.paramTabViews)
                        refreshAllGroupsInTab(tab, true);
                    break;
            }
        }

        #endregion

        #region Reading and writing parameters

        /// <summary>
        /// Reads every parameter of the tab from the RTU into its Value (pending edits are kept),
        /// then evaluates the tab's parser views.
        /// </summary>
        private void refreshAllGroupsInTab(ParameterTabView tab, bool showErrors)
        {
            // The timer passes the selected tab, which is null when no tab is selected.
            if (tab == null)
                return;
            List<Parameter> parameters = new List<Parameter>();
            List<ParameterView> parsed = new List<ParameterView>();
            tab.generateUniqueListOfParameters(parameters, parsed, false);
            // An empty tab makes no request, but its parsers are still evaluated.
            if (parameters.Count > 0)
                ShowErrors(readParameters(parameters), showErrors);
            evaluateParsers(parsed);
        }

        private void evaluateParsers(List<ParameterView> parsed)
        {
            foreach (ParameterView view in parsed)
            {
                // A non-null result is an error; each one overwrites the status text, so only the
                // last is left visible.
                Exception error = view.Parser.Evaluate(view.param);
                if (error != null)
                    errorHandler.ErrorMsg = view.param.Name + ": " + error.Message;
            }
        }

        /// <summary>
        /// FC08 reads of up to maxParamsInRead numbers; a number past three hex digits is read on
        /// its own, where its length is not ambiguous.
        /// </summary>
        private DataManagerError readParameters(List<Parameter> parameters)
        {
            // Extended numbers, as the pipe judges them, get one request each and are queued ahead
            // of the batched ones.
            List<List<Parameter>> requests = new List<List<Parameter>>();
            foreach (Parameter param in parameters.Where(p => pipe.isExtendedRead(p.Number)))
                requests.Add(new List<Parameter>() { param });
            List<Parameter> plain = parameters.Where(p => !pipe.isExtendedRead(p.Number)).ToList();
            // Plain numbers go in chunks of maxParamsInRead: 70 of them give requests of 32, 32
            // and 6, the last from GetRange(64, 6).
            for (int i = 0; i < plain.Count; i += maxParamsInRead)
                requests.Add(plain.GetRange(i, Math.Min(maxParamsInRead, plain.Count - i)));

            foreach (List<Parameter> request in requests)
            {
                // Only the first response string is decoded.
                string[] response = pipe.FC08_Read(request.Select(p => p.Number).ToList());
                DataManagerError error = pipe.validateResponse(response);
                // The first failing request ends the read; values from earlier requests stay
                // applied.
                if (error != null)
                    return error;

                // The data lies between the header and the CRC; its length is the response length
                // minus both.
                int length = response[0].Length - RequestTransmit.resultDataStartIndx - RequestTransmit.CRCLength;
                string[] values = RequestTransmit.convertResponseToParameterValues(response[0].Substring(RequestTransmit.resultDataStartIndx, length));
                // A count that differs from the request applies none of its values and ends the
                // read.
                if (values.Length != request.Count)
                    return new DataManagerError(values.Length > request.Count ? Globals.errorCode.ERROR_8500_TOO_MANY : Globals.errorCode.ERROR_8500_NOT_ENOUGH, ErrorType.STATUSBAR);
                for (int i = 0; i < values.Length; i++)
                {
                    // A parameter with a pending edit is skipped, so the read does not overwrite
                    // the user's value.
                    if (request[i].HasChanged)
                        continue;
                    try
                    {
                        request[i].SetFromRTU(values[i]);
                    }
                    catch (Exception e)
                    {
                        // A value the parameter rejects ends the read with its number; values
                        // already set stay.
                        return new DataManagerError("P" + request[i].Number + ": " + e.Message, ErrorType.STATUSBAR);
                    }
                }
            }
            // Null means every request was read and applied.
            return null;
        }

        /// <summary>
        /// Writes the tab's changed writable parameters to the RTU.
        /// </summary>
        private void writeAllParametersChangedInTab(ParameterTabView tab)
        {
            List<Parameter> parameters = new List<Parameter>();
            // True asks the tab for only its changed writable parameters, per this method's
            // purpose.
            tab.generateUniqueListOfRWParameters(parameters, true);
            // Nothing to write returns quietly and leaves the tab's changed flag as it is.
            if (parameters.Count == 0)
                return;
            DataManagerError error = writeParameters(parameters);
            // The tab's flag is cleared only when the whole write succeeded.
            if (error == null)
                tab.HasChanged = false;
            // Errors reach the status bar only; no box is shown.
            ShowErrors(error, false);
        }

        /// <summary>
        /// FC12 writes of the parameters in the RTU's hex form: a number past three hex digits is
        /// written on its own with four, as readParameters reads it, the rest in one write. A
        /// parameter's changed flag is cleared when its write succeeds.
        /// </summary>
        private DataManagerError writeParameters(List<Parameter> parameters)
        {
            // Every value is converted before any is sent, so a bad value aborts with nothing
            // written.
            string[] values = new string[parameters.Count];
            for (int i = 0; i < parameters.Count; i++)
            {
                try
                {
                    values[i] = parameters[i].ToRTU();
                }
                catch (Exception e)
                {
                    return new DataManagerError(Globals.errorCode.ERROR_8500_WRITE_FAILED, "P" + parameters[i].Number + ": " + e.Message, ErrorType.POPUP);
                }
            }
            // Holds indexes into parameters, so a number and its converted value stay paired.
            List<int> plain = new List<int>();
            for (int i = 0; i < parameters.Count; i++)
            {
                if (!pipe.isExtendedRead(parameters[i].Number))
                {
                    plain.Add(i);
                    continue;
                }
                // The number is sent as four hex digits before its value: 4660 becomes "1234".
                DataManagerError alone = pipe.validateResponse(pipe.FC12_Write(parameters[i].Number.ToString("X4") + values[i]));
                // A failure returns at once; earlier extended writes have already happened and had
                // their flags cleared.
                if (alone != null)
                    return alone;
                // Clears the parameter's pending change now that the RTU holds the value.
                parameters[i].cancelChange(false);
            }
            if (plain.Count == 0)
                return null;
            // All plain parameters go in one FC12 call, numbers and values in matching order.
            string[] response = pipe.FC12_Write(plain.Select(i => parameters[i].Number).ToArray(), plain.Select(i => values[i]).ToArray());
            // A null response counts as a failed write, not a validation error.
            DataManagerError error = (response == null) ? new DataManagerError(Globals.errorCode.ERROR_8500_WRITE_FAILED, ErrorType.STATUSBAR) : pipe.validateResponse(response);
            if (error == null)
            {
                // Flags are cleared only when the whole batch validated; on failure every plain
                // edit stays pending.
                foreach (int i in plain)
                    parameters[i].cancelChange(false);
            }
            return error;
        }

        /// <summary>
        /// Executes a command parameter on the RTU (FC15).
        /// </summary>
        private void writeCommandParameter(Parameter param)
        {
            if (param == null)
                return;
            // The command number is sent as three hex digits: 42 becomes "02A".
            ShowErrors(pipe.validateResponse(pipe.FC15_Write(param.Number.ToString("X3"))), false);
        }

        private void CmdButton_Click(object sender, RoutedEventArgs e)
        {
            // The button's DataContext is its row's ParameterView; any other context is ignored.
            ParameterView view = ((FrameworkElement)sender).DataContext as ParameterView;
            if (view != null)
                writeCommandParameter(view.param);
        }

        /// <summary>
        /// Pop-up errors go to a box only when showErrors is set; every error reaches the status bar.
        /// </summary>
        private void ShowErrors(DataManagerError error, bool showErrors)
        {
            if (error == null)
                return;
            // The box is optional, but the status text is always set for a non-null error.
            if (showErrors)
                errorHandler.ShowError(error);
            errorHandler.ErrorMsg = error.Message();
        }

        private void RefreshTab_Click(object sender, RoutedEventArgs e)
        {
            refreshAllGroupsInTab(ParameterTabs.SelectedItem as ParameterTabView, true);
        }

        private void WriteTab_Click(object sender, RoutedEventArgs e)
        {
            ParameterTabView tab = ParameterTabs.SelectedItem as ParameterTabView;
            if (tab != null)
                writeAllParametersChangedInTab(tab);
        }

        private void AutoRefresh_Checked(object sender, RoutedEventArgs e)
        {
            // Zero or a negative rate falls back to one second; 2.5 gives a 2.5-second interval.
            float seconds = (float)GetValue(TabRefreshRateProperty);
            refreshTimer.Interval = TimeSpan.FromSeconds(seconds > 0 ? seconds : 1);
            refreshTimer.Start();
        }

        private void AutoRefresh_Unchecked(object sender, RoutedEventArgs e)
        {
            refreshTimer.Stop();
        }

        /// <summary>
        /// Editing a parameter stops the auto-refresh, so a read does not overwrite the edit.
        /// </summary>
        private void AutoRefresh_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            refreshTimer.Stop();
            // The property is cleared too, so the stopped state is kept there and not only in the
            // timer.
            SetValue(isAutoRefreshProperty, false);
        }

        #endregion

        #region Tabs of parameter groups

        private void RTUParamGroupBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Only the prompt is cleared; text the user typed is left alone.
            if ((string)GetValue(RTUParameterGroupProperty) == Globals.defaultRTUParamGroupsMsg)
                SetValue(RTUParameterGroupProperty, "");
        }

        /// <summary>
        /// Reads the typed groups (e.g. "30-40,1020") into a new tab of the parameters the
        /// definition holds, and reads them from the RTU when connected.
        /// </summary>
        private void ReadGroups_Click(object sender, RoutedEventArgs e)
        {
            // A null box counts as empty text, which ends in the not-in-definition error below.
            string groups = (string)GetValue(RTUParameterGroupProperty) ?? "";
            List<int> numbers = new List<int>();
            // Empty entries are dropped, so "30,,40" reads as "30,40".
            foreach (string group in groups.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] ends = group.Split('-');
                int first, last;
                // A start that does not parse stops the whole read with a pop-up and adds no tab.
                if (!int.TryParse(ends[0].Trim(), out first))
                {
                    ShowErrors(new DataManagerError(Globals.errorCode.ERROR_PARAM_STARTING_GROUP, group, ErrorType.POPUP), true);
                    return;
                }
                // A lone number is its own range: "1020" gives first and last 1020.
                last = first;
                // More than one dash, an end that does not parse, or a reversed range such as
                // "40-30" is rejected.
                if (ends.Length > 2 || (ends.Length == 2 && !int.TryParse(ends[1].Trim(), out last)) || last < first)
                {
                    ShowErrors(new DataManagerError(Globals.errorCode.ERROR_PARAM_ENDING_GROUP, group, ErrorType.POPUP), true);
                    return;
                }
                for (int number = first; number <= last; number++)
                {
                    // A number is kept only if the definition holds it, and once even when ranges
                    // overlap.
                    if (m_Parameters.Definitions.GetParameterDefinition(number) != null && !numbers.Contains(number))
                        numbers.Add(number);
                    // The check follows the add, so 256 numbers pass and the 257th stops the read
                    // with a pop-up.
                    if (numbers.Count > maxParamsInTab)
                    {
                        ShowErrors(new DataManagerError(Globals.errorCode.ERROR_PARAM_LIMIT_EXCEEDED, ErrorType.POPUP), true);
                        return;
                    }
                }
            }
            // No defined number in any group gives a status-bar error and no tab.
            if (numbers.Count == 0)
            {
                ShowErrors(new DataManagerError(Globals.errorCode.ERROR_PARAM_NOT_IN_PARAM_DEF, groups, ErrorType.STATUSBAR), false);
                return;
            }

            // The typed text, as entered, names both the set and the tab.
            ParameterSetView set = new ParameterSetView() { Name = groups };
            foreach (int number in numbers)
                set.parameterViews.Add(new ParameterView() { Number = number });
            set.linkParameterViewsToDatabase(m_Project.paramDB, true);
            ParameterTabView tab = new ParameterTabView() { Header = groups };
            tab.paramSetViews.Add(set);
            // The tab joins the project, so a save keeps it, and ShowTabs selects it.
            m_Project.paramTabViews.Add(tab);
            ShowTabs(tab);
            // Offline, the tab shows whatever the project database holds.
            if (isConnected)
                refreshAllGroupsInTab(tab, true);
        }

        /// <summary>
        /// A view of one parameter of the database for a caller's own use; it is linked through
        /// the given group (which gains any hidden views it needs) but not left in it.
        /// </summary>
        private void createVolitileParameterView(ParameterDatabase paramDB, int number, ParameterSetView setView, out ParameterView view)
        {
            // The view is added only so linkParameterViewsToDatabase links it; it is then removed,
            // while views the linking added stay in the group.
            view = new ParameterView() { Number = number };
            setView.parameterViews.Add(view);
            setView.linkParameterViewsToDatabase(paramDB, true);
            setView.parameterViews.Remove(view);
        }

        private void ShowTabs(ParameterTabView selected)
        {
            // Clearing first makes the TabControl rebuild, since setting the same collection again
            // alone would not refresh it.
            ParameterTabs.ItemsSource = null;
            ParameterTabs.ItemsSource = m_Project.paramTabViews;
            // Without a given tab the first is selected, or none when the project has no tabs.
            ParameterTabs.SelectedItem = selected ?? m_Project.paramTabViews.FirstOrDefault();
        }

        #endregion

        #region Projects

        private static string ProjectFolder
        {
            // Per-user folder that the project dialogs open in.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Globals.APPLICATION_DIRECTORY, Globals.PROJECT_DIRECTORY); }
        }

        private static string DefinitionFolder
        {
            // Machine-wide folder that holds named definition files.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Globals.APPLICATION_DIRECTORY, Globals.PARAMDEF_DIRECTORY); }
        }

        /// <summary>
        /// The default definition shipped beside the program.
        /// </summary>
        internal static string DefaultDefinitionFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Globals.PARAMDEFDEFAULT_DIRECTORY, Globals.defaultParamDefFile + ".xml"); }
        }

        private ParameterUI NewProject(string definitionName)
        {
            // The definition name is stored in the project, so a saved project reloads the same
            // set.
            ParameterUI project = new ParameterUI() { paramDefVersion = definitionName };
            try
            {
                project.paramDB.parameterDefinitons = LoadDefinitions(definitionName);
            }
            catch (Exception except)
            {
                // On failure the project is still made, with an empty definition set in place of
                // the one named.
                ErrorHandler.ShowError("Cannot load the parameter definition " + definitionName + ": " + except.Message);
                project.paramDB.parameterDefinitons = new ParameterDefinitionSet();
            }
            return project;
        }

        /// <summary>
        /// The named definition set from the program's data folder, or the default one; its
        /// definitions are linked to their templates.
        /// </summary>
        private ParameterDefinitionSet LoadDefinitions(string definitionName)
        {
            // A null, empty or default name uses the shipped file; any other name maps to name +
            // ".xml" in the definition folder.
            string file = (string.IsNullOrEmpty(definitionName) || definitionName == Globals.defaultParamDefFile)
                ? DefaultDefinitionFile : Path.Combine(DefinitionFolder, definitionName + ".xml");
            ParameterDefinitionSet definitions;
            // A missing file or bad XML throws to the caller; NewProject and OpenProject catch it.
            using (FileStream stream = File.OpenRead(file))
                definitions = (ParameterDefinitionSet)new XmlSerializer(typeof(ParameterDefinitionSet)).Deserialize(stream);
            // Cleaned before linking, so linking works on the cleaned set.
            definitions.Clean();
            errorHandler.ShowError(definitions.linkDefiniton2Template(), 10);
            return definitions;
        }

        /// <summary>
        /// Makes the project current: its parameters are joined to their definitions (unknown ones
        /// are dropped), its views linked to its database and its tabs shown.
        /// </summary>
        private void ShowProject(ParameterUI project)
        {
            m_Project = project;
            m_Parameters = project.paramDB.parameterDefinitons;
            ParameterDatabase paramDB = project.paramDB;
            // i moves only when a parameter is kept, because RemoveAt shifts the next one into i:
            // numbers 5, 99, 7 with 99 undefined keep 5, remove 99 at index 1, then keep 7 at
            // index 1.
            for (int i = 0; i < paramDB.Parameters.Count; )
            {
                ParameterDefinition definition = m_Parameters.Definitions.GetParameterDefinition(paramDB.Parameters[i].Number);
                if (definition == null)
                {
                    // Each dropped parameter is reported on the status bar.
                    errorHandler.ShowError(new DataManagerError(Globals.errorCode.ERROR_PARAM_NOT_IN_PARAM_DEF,
                        "Removing parameter #" + paramDB.Parameters[i].Number + " from database.", ErrorType.STATUSBAR));
                    paramDB.Parameters.RemoveAt(i);
                    continue;
                }
                paramDB.Parameters[i++].m_paramDef = definition;
            }
            // Views are linked after the pruning, so linking sees only parameters that have
            // definitions.
            foreach (ParameterTabView tab in project.paramTabViews)
                foreach (ParameterSetView set in tab.paramSetViews)
                    set.linkParameterViewsToDatabase(paramDB, true);
            // Clears the flags the views and tabs hold; the parameters themselves are cleared
            // below.
            project.ClearAllHasChangedFlags();
            // Hidden parameters too: loading set each Value, which marked it changed.
            foreach (Parameter param in paramDB.Parameters)
                param.cancelChange(false);
            // Null selects the first tab.
            ShowTabs(null);
        }

        private void OpenProject_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog() { DefaultExt = "xml", Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*" };
            // The folder is only a starting place; the dialog still allows any path.
            if (Directory.Exists(ProjectFolder))
                dialog.InitialDirectory = ProjectFolder;
            if (dialog.ShowDialog(this) == true)
                OpenProject(dialog.FileName);
        }

        private void RecentDocument_Click(object sender, RoutedEventArgs e)
        {
            RecentFile file = ((FrameworkElement)sender).DataContext as RecentFile;
            if (file != null)
                OpenProject(file.Filepath);
        }

        private void OpenProject(string path)
        {
            try
            {
                ParameterUI project;
                // Any failure here, in the file, the XML or its definition set, shows a message
                // and leaves the current project on show.
                using (FileStream stream = File.OpenRead(path))
                    project = (ParameterUI)new XmlSerializer(typeof(ParameterUI)).Deserialize(stream);
                // The definition set is the one the project names, not the one now loaded.
                project.paramDB.parameterDefinitons = LoadDefinitions(project.paramDefVersion);
                ShowProject(project);
            }
            catch (Exception except)
            {
                ErrorHandler.ShowError("Cannot open the project " + path + ": " + except.Message);
                return;
            }
            // Reached only on success, so a failed open does not change the current path or recent
            // list.
            SetCurrentProject(path);
        }

        private void SaveProject_Click(object sender, RoutedEventArgs e)
        {
            // With a project open, Save writes to its path without asking; otherwise it acts as
            // Save As.
            if (applicationState.IsProjectOpen)
                SaveProject(applicationState.CurrentProjectPath);
            else
                SaveProjectAs_Click(sender, e);
        }

        private void SaveProjectAs_Click(object sender, RoutedEventArgs e)
        {
            // Created so InitialDirectory below points at a folder that exists.
            Directory.CreateDirectory(ProjectFolder);
            SaveFileDialog dialog = new SaveFileDialog() { DefaultExt = "xml", Filter = "XML Files (*.xml)|*.xml", InitialDirectory = ProjectFolder };
            if (dialog.ShowDialog(this) == true)
                SaveProject(dialog.FileName);
        }

        private void SaveProject(string path)
        {
            try
            {
                // FileMode.Create replaces any file already at the path.
                using (FileStream stream = new FileStream(path, FileMode.Create))
                    new XmlSerializer(typeof(ParameterUI)).Serialize(stream, m_Project);
            }
            catch (Exception except)
            {
                ErrorHandler.ShowError("Cannot save the project " + path + ": " + except.Message);
                // A failed save leaves the current path and title unchanged.
                return;
            }
            SetCurrentProject(path);
        }

        private void SetCurrentProject(string path)
        {
            applicationState.CurrentProjectPath = path;
            applicationState.CurrentProjectName = Path.GetFileName(path);
            applicationState.IsProjectOpen = true;
            // Each open or save adds an entry, named by the file name without its extension.
            m_UserSettings.RecentDocuments.Add(new RecentFile() { Filename = Path.GetFileNameWithoutExtension(path), Filepath = path });
            Title = "RPOC Data Manager - " + applicationState.CurrentProjectName;
        }

        #endregion

        #region Events and dyno cards

        private void DataCollection_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a new captured event replots; other changes are ignored.
            if (e.PropertyName == "CapturedEvent")
                PlotCards();
        }

        private void PlotCards()
        {
            // Cleared first so curves of the last event are not left on the graphs.
            cardPlotting.ClearGraph();
            cardPlotting.CreatePointCollectionsList(dataCollection.CapturedEvent);
            cardPlotting.PlotPointCollections();
        }

        private void EventType_Changed(object sender, RoutedEventArgs e)
        {
            // Returns while any box is still null, as when one box raises the event before the
            // others exist.
            if (FaultEvents == null || AlarmEvents == null || PlainEvents == null)
                return;
            // The checked boxes are combined as flags: Fault and Plain checked give Fault | Plain;
            // none checked gives 0.
            applicationState.EventType = (FaultEvents.IsChecked == true ? (int)EventCollectionType.Fault : 0)
                                       | (AlarmEvents.IsChecked == true ? (int)EventCollectionType.Alarm : 0)
                                       | (PlainEvents.IsChecked == true ? (int)EventCollectionType.Plain : 0);
        }

        private void EventsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Data.DataRowView row = EventsGrid.SelectedItem as System.Data.DataRowView;
            if (row != null)
                applicationState.EventID = (ushort)row["eventNum"];
        }

        private void CollectEvents_Click(object sender, RoutedEventArgs e)
        {
            // Progress starts at zero; the bar takes its final value once the collection returns.
            applicationState.TransactionProgress = 0;
            errorHandler.ShowError(dataCollection.CollectEvents());
            EventProgress.Value = applicationState.TransactionProgress;
        }

        private void ClearEvents_Click(object sender, RoutedEventArgs e)
        {
            dataCollection.ClearEventData();
            EventProgress.Value = 0;
        }

        private void ExportEvents_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog() { DefaultExt = Globals.EventFileExt, Filter = "Events (*.wevt)|*.wevt" };
            if (dialog.ShowDialog(this) == true)
                dataCollection.PocEventsDataSet.WriteXml(dialog.FileName, System.Data.XmlWriteMode.WriteSchema);
        }

        private void DownloadCards_Click(object sender, RoutedEventArgs e)
        {
            errorHandler.ShowError(dataCollection.DownloadCards());
            // The download sets CapturedEvent before it adds the points, so plot them again.
            PlotCards();
        }

        private void ClearCards_Click(object sender, RoutedEventArgs e)
        {
            dataCollection.ClearCardData();
        }

        /// <summary>
        /// Saves the cards as a .wdyn file, or the card numbered in the ribbon as a .dyn file.
        /// </summary>
        private void ExportCards_Click(object sender, RoutedEventArgs e)
        {
            // Without a captured event there is nothing to save, so no dialog is shown.
            if (dataCollection.CapturedEvent == null)
            {
                errorHandler.ShowError(new DataManagerError(Globals.errorCode.ERROR_8500_NO_EVENT, ErrorType.STATUSBAR));
                return;
            }
            SaveFileDialog dialog = new SaveFileDialog() { DefaultExt = Globals.DynoFileExt, Filter = "Cards (*.wdyn)|*.wdyn|One card (*.dyn)|*.dyn" };
            if (dialog.ShowDialog(this) != true)
                return;
            int card;
            // A .dyn name with a numeric card box saves that one card; if the box does not parse,
            // the name goes to IsDynoFile and is saved only if that check accepts it.
            if (dataCollection.IsDynFile(dialog.FileName) && int.TryParse(DynCardNumber.Text, out card))
                dataCollection.CapturedEvent.SaveToDyn(card, dialog.FileName);
            else if (dataCollection.IsDynoFile(dialog.FileName))
                dataCollection.CapturedEvent.SaveToXML(dialog.FileName);
        }

        private void OpenEventsOrCards_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog() { Filter = "Events and cards (*.wevt;*.wdyn;*.dyn)|*.wevt;*.wdyn;*.dyn" };
            if (dialog.ShowDialog(this) != true)
                return;
            Exception error = null;
            // The checks run in order and the first match loads; a file none accepts is ignored.
            if (dataCollection.IsEventFile(dialog.FileName))
                error = dataCollection.GetEventsFromXML(dialog.FileName);
            else if (dataCollection.IsDynoFile(dialog.FileName))
                error = dataCollection.GetDynoFromXML(dialog.FileName);
            else if (dataCollection.IsDynFile(dialog.FileName))
                error = dataCollection.GetDynFromXML(dialog.FileName);
            if (error != null)
                ErrorHandler.ShowError(error.Message);
        }

        #endregion

        #region Tool windows

        private void COMTraffic_Click(object sender, RoutedEventArgs e)
        {
            // Reused while open; a closed window is replaced by a new one.
            if (trafficWindow == null || !trafficWindow.IsOpen)
                trafficWindow = new COMTrafficWindow(this);
            trafficWindow.Show();
            // Activate brings a window that is already open to the front.
            trafficWindow.Activate();
        }

        /// <summary>
        /// Opens a definition file picked from the program's data folder (or the default file) in
        /// the editor; a save writes the default file, or the file named for its product and
        /// version in the data folder.
        /// </summary>
        private void DefinitionEditor_Click(object sender, RoutedEventArgs e)
        {
            // Null is passed when the definition folder is missing.
            ConfigFileExtractorWindow files = new ConfigFileExtractorWindow(this, Directory.Exists(DefinitionFolder) ? DefinitionFolder : null);
            if (files.ShowDialog() != true)
                return;
            // No selection falls back to the shipped default file.
            ConfigFileExtractor file = files.selectedPath ?? new ConfigFileExtractor(DefaultDefinitionFile);
            ParameterDefinitionEditorWindow editor = new ParameterDefinitionEditorWindow(this, file, true);
            if (editor.ShowDialog() != true)
                return;
            try
            {
                string path = DefaultDefinitionFile;
                // A non-default file is named for its product and version: version "1.2.3" gives
                // ..._ParameterDefinition_v010203.xml. A version with fewer than three numeric
                // parts throws and is reported below.
                if (!file.isDefault)
                {
                    string[] version = editor.m_Parameters.productVersion.Split('.');
                    path = Path.Combine(DefinitionFolder, editor.m_Parameters.productName + "_ParameterDefinition_v" + int.Parse(version[0]).ToString("D2")
                        + int.Parse(version[1]).ToString("D2") + int.Parse(version[2]).ToString("D2") + ".xml");
                }
                XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                // An empty prefix with an empty namespace keeps the xsi and xsd declarations off
                // the root element.
                namespaces.Add("", "");
                // FileMode.Create overwrites a file of the same name.
                using (FileStream stream = new FileStream(path, FileMode.Create))
                    new XmlSerializer(typeof(ParameterDefinitionSet)).Serialize(stream, editor.m_Parameters, namespaces);
            }
            catch (Exception except)
            {
                ErrorHandler.ShowError("Cannot save the parameter definition: " + except.Message);
            }
        }

        private void Merge_Click(object sender, RoutedEventArgs e)
        {
            // The merge window reports through the same error handler as this window.
            new MergeWindow(this) { errHandler = errorHandler }.ShowDialog();
        }

        /// <summary>
        /// Opens the navigator over a common-platform project folder; it fills the groups box.
        /// </summary>
        private void ProjectNavigator_Click(object sender, RoutedEventArgs e)
        {
            // The folder must already exist, since the new-folder button is hidden.
            System.Windows.Forms.FolderBrowserDialog browser = new System.Windows.Forms.FolderBrowserDialog() { ShowNewFolderButton = false, Description = "Common-platform project folder" };
            if (browser.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            // An open navigator is closed so only one is left.
            if (projectNavWindow != null && projectNavWindow.IsOpen)
                projectNavWindow.Close();
            // The groups box is passed so the navigator can fill it for Read Groups.
            projectNavWindow = new CPProjectNavWindow(this, new CP_Project(browser.SelectedPath), RTUParamGroupBox);
            projectNavWindow.Show();
        }

        private void MapGenerator_Click(object sender, RoutedEventArgs e)
        {
            // Modal: the main window waits until the generator closes.
            new CPRPCMapGengeratorWindow(this).ShowDialog();
        }

        #endregion
    }
}
