/*
 * Runs three ribbon menu commands for the main window: an automated test of the RTU state machine,
 * opening the PDF manual, and showing the About box. The test builds a tab of volatile parameter
 * views in memory and writes a starting configuration. For each action of each case returned by
 * buildStateMachineCases, it then applies the case's override flags, presets and drives the
 * bypass, clears faults, and sends the initial commands. Next it performs the action and reads the
 * mode and state parameters back into a seven-value vector, which compareExpected checks. Writes
 * are followed by fixed sleeps, and reads come after refreshAllGroupsInTab, so the steps rely on
 * that write, wait, refresh order. Mismatches are collected per case into one report, shown at the
 * end with the elapsed time.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Lanrino.RPOC;
using Lanrino.RPOC.ParameterDefinitions;
using System.Configuration;
using System.Xml.Serialization;
using System.Windows.Markup;
using System.Diagnostics;
using Microsoft.Win32;
using RPOC_Data_Manager.ParameterViews;
using RPOC_Data_Manager.Utilities;
using System.Reflection;
using System.Threading;
using System.Windows.Controls.Ribbon;

namespace RPOC_Data_Manager
{
    public partial class MainWindow : RibbonWindow
    {
        /// <summary>
        /// Runs on the UI thread and blocks it with Thread.Sleep between steps, so the window does
        /// not respond until the final message boxes appear. Each action costs at least 6 s: the
        /// fault clear and the two snapshot waits. Override, bypass, initial-command, action and
        /// polling waits come on top of that, and SENSE_ON alone adds 60 s before it starts
        /// polling.
        /// </summary>
        private void tsmiStateMachine_Click(object sender, RoutedEventArgs e)
        {
            // Times the whole run, setup included; the elapsed time goes into the optional
            // per-case boxes and the closing box.
            System.Diagnostics.Stopwatch stopWatch = System.Diagnostics.Stopwatch.StartNew();
            // The focus handler is called directly with a null sender and null event arguments
            // rather than being raised by WPF.
            AutoRefresh_PreviewGotKeyboardFocus(null, null);

            // Wraps the window's m_Parameters definitions so that createVolitileParameterView can
            // be handed bare parameter numbers below.
            ParameterDatabase lastModifiedParamDatabase = new ParameterDatabase();
            lastModifiedParamDatabase.parameterDefinitons = m_Parameters;

            // The tab is built only in memory and holds a single parameter set. Passing tabView to
            // writeAllParametersChangedInTab and refreshAllGroupsInTab acts on every view in that
            // set at once.
            ParameterTabView tabView = new ParameterTabView();
            tabView.Header = "myTab";
            tabView.paramSetViews.Add(new ParameterSetView());

            // Each view comes back through an out argument. Every view created in this method is
            // then added to paramSetViews[0], the set reached through tabView by the tab-wide
            // write and refresh calls.
            ParameterView param526ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 526, tabView.paramSetViews[0], out param526ParamView);     // normal or sensor    uint8
            ParameterView param400ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 400, tabView.paramSetViews[0], out param400ParamView);     //current mode        DigitalState
            ParameterView param420ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 420, tabView.paramSetViews[0], out param420ParamView);     //state machine state uint8
            ParameterView param9980ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 9980, tabView.paramSetViews[0], out param9980ParamView);     //Run 2 example       DigitalState
            ParameterView param9981ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 9981, tabView.paramSetViews[0], out param9981ParamView);     //Idle 2 example      DigitalState
            ParameterView param9982ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 9982, tabView.paramSetViews[0], out param9982ParamView);     //Off 2 example       DigitalState
            ParameterView param9983ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 9983, tabView.paramSetViews[0], out param9983ParamView);     //Soft reset 2 example DigitalState

            // Read-back group: 526 and 9980–9983 are parsed as integers into the result vector,
            // while 400 and 420 are compared as text to detect a rise.
            tabView.paramSetViews[0].parameterViews.Add(param526ParamView);
            tabView.paramSetViews[0].parameterViews.Add(param400ParamView);
            tabView.paramSetViews[0].parameterViews.Add(param420ParamView);
            tabView.paramSetViews[0].parameterViews.Add(param9980ParamView);     //RUN 2 example
            tabView.paramSetViews[0].parameterViews.Add(param9981ParamView);     //Idle 2 example
            tabView.paramSetViews[0].parameterViews.Add(param9982ParamView);     //Off 2 example
            tabView.paramSetViews[0].parameterViews.Add(param9983ParamView);     //Soft reset 2 example

            // Command parameters are sent one at a time through writeCommandParameter rather than
            // by a tab-wide write of changed values.
            ParameterView param523ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 523, tabView.paramSetViews[0], out param523ParamView);     //fault clear command DigitalState
            ParameterView param524ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 524, tabView.paramSetViews[0], out param524ParamView);     //control  run command DigitalState
            ParameterView param525ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 525, tabView.paramSetViews[0], out param525ParamView);     //control idle command DigitalState
            ParameterView param31ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 31, tabView.paramSetViews[0], out param31ParamView);     // Control Off Command DigitalState
            ParameterView param33ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 33, tabView.paramSetViews[0], out param33ParamView);     // Control Soft Reset Command DigitalState

            tabView.paramSetViews[0].parameterViews.Add(param523ParamView);
            tabView.paramSetViews[0].parameterViews.Add(param524ParamView);
            tabView.paramSetViews[0].parameterViews.Add(param525ParamView);
            tabView.paramSetViews[0].parameterViews.Add(param31ParamView);
            tabView.paramSetViews[0].parameterViews.Add(param33ParamView);



            // Simulation and override inputs. The ACT_ actions set 9984–9989 to "1", and each is
            // set back to "0" after the read-back, before the next action's setup.
            ParameterView param9984ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 9984, tabView.paramSetViews[0], out param9984ParamView);     //RUN auto simulation DigitalState
            ParameterView param9985ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 9985, tabView.paramSetViews[0], out param9985ParamView);     //Idle auto simulation DigitalState
            ParameterView param9986ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 9986, tabView.paramSetViews[0], out param9986ParamView);     //Off auto simulation DigitalState
            ParameterView param9987ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 9987, tabView.paramSetViews[0], out param9987ParamView);     //Soft reset auto simulation DigitalState
            ParameterView param9988ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 9988, tabView.paramSetViews[0], out param9988ParamView);     //Inhibit digital input
            ParameterView param9989ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 9989, tabView.paramSetViews[0], out param9989ParamView);     //Force digital input

            tabView.paramSetViews[0].parameterViews.Add(param9984ParamView);
            tabView.paramSetViews[0].parameterViews.Add(param9985ParamView);
            tabView.paramSetViews[0].parameterViews.Add(param9986ParamView);
            tabView.paramSetViews[0].parameterViews.Add(param9987ParamView);
            tabView.paramSetViews[0].parameterViews.Add(param9988ParamView);
            tabView.paramSetViews[0].parameterViews.Add(param9989ParamView);

            // 206, 20 and the bypass 9990 get their starting values just below. After that, 9990
            // is rewritten by the bypass steps and the SENSE actions throughout the run.
            ParameterView param206ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 206, tabView.paramSetViews[0], out param206ParamView); // PHYSICAL OUTPUT 1 STATUS
            ParameterView param20ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 20, tabView.paramSetViews[0], out param20ParamView); // 03 Configuration Bit Map 1
            ParameterView param9990ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 9990, tabView.paramSetViews[0], out param9990ParamView); // Bypass

            tabView.paramSetViews[0].parameterViews.Add(param206ParamView);
            tabView.paramSetViews[0].parameterViews.Add(param20ParamView);
            tabView.paramSetViews[0].parameterViews.Add(param9990ParamView);

            // Override status flags. They are set to "1" by the INHIB and FORCE pre-initialize
            // states, and set to "0" by CLR_INHIB, CLR_FORCE and the release loop at the end of
            // each action.
            ParameterView param9991ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 9991, tabView.paramSetViews[0], out param9991ParamView); // Inhibit (Digital Input Override)
            ParameterView param9992ParamView;
            createVolitileParameterView(lastModifiedParamDatabase, 9992, tabView.paramSetViews[0], out param9992ParamView); // Force (Digital Input Override)


            tabView.paramSetViews[0].parameterViews.Add(param9991ParamView);
            tabView.paramSetViews[0].parameterViews.Add(param9992ParamView);

            //Configure: set the configuration map and physical output
            //           Bypass = 0
            param20ParamView.param.Value = "010100010000";
            param206ParamView.param.Value = "010100010000";
            param9990ParamView.param.Value = "0";

            //Write the data to the RTU
            writeAllParametersChangedInTab(tabView);
                // Brief pause after the configuration write before the first case begins; later
                // steps wait 2 s or more.
                System.Threading.Thread.Sleep(100);

            // Both flags are false, so no intermediate boxes appear. displayLoopMessages shows the
            // running report after each case that adds to it, and displayCaseMessages shows each
            // mismatch as it is found.
            bool displayLoopMessages = false;
            bool displayCaseMessages = false;
            // finalMessage is the whole report, message2 collects one case's mismatches, and
            // message1 holds a single mismatch line.
            string finalMessage = "";
            string message1 = "";
            string message2 = "";
            // The setup steps below are repeated for every action in a case, so each action is
            // preceded by the same override, bypass, fault-clear and initial-command sequence.
            StateMachineTest testCases = buildStateMachineCases();

            // Slots 1 and 2 hold the text of 400 and 420 as last sampled; each later poll or
            // read-back is compared against them.
            List<string> sMData = new List<string>() { "", "", "", "", "", "", "" };
            // Filled after each action in this order: 526 as an integer, 1 if 400 rose, 1 if 420
            // rose, then 9980, 9981, 9982 and 9983 as integers. For example, 526 "1", 400 risen,
            // 420 unchanged and 9980–9983 reading "0", "0", "1", "0" give {1,1,0,0,0,1,0}.
            List<int> results = new List<int>() { 0, 0, 0, 0, 0, 0, 0 };            //the vector used for comparison

            foreach (StateMachineCase tCase in testCases.Case)
            {
                // A case with no actions is written into the report as untested, without the
                // leading line break that failing cases get. This makes finalMessage non-empty, so
                // the closing box shows the report instead of the success text.
                if (tCase.Actions == null)
                {
                    message2 = tCase.Case.ToString() + "\r\nNo actions to test\r\n";
                    finalMessage += message2;
                    if (displayLoopMessages) MessageBox.Show("Time Elapsed: " + stopWatch.Elapsed.ToString() + "\r\n" + finalMessage);
                    message2 = "";
                    continue;
                }
                // Everything from here to the override release runs once per action, in a fixed
                // order: overrides, bypass preset, fault clear, initial commands, bypass drive,
                // action, wait, read-back, simulation reset, comparison, release.
                foreach (StateMachineAction tAction in tCase.Actions)
                {
                    //First, set the intial states for the test case.........

                    //      first do the pre-initialize states in the test case
                    foreach (preInitializeStates pSt in tCase.preInitializeStatesList)
                    {
                        //      Digital Input Override Status For Inhibit Input DigitalState (RTU.DigInhibitOverride)   Parameter 9991
                        //      Digital Input Override Status For Force Input DigitalState (RTU.DigForceOverride)        Parameter 9992
                        switch (pSt)
                        {
                            // INHIB and FORCE turn on 9991 and 9992; the flags stay on through the
                            // action and the read-back and are turned off at the end of the
                            // action.
                            case preInitializeStates.INHIB:
                                param9991ParamView.param.Value = "1";
                                writeAllParametersChangedInTab(tabView);
                                System.Threading.Thread.Sleep(2000);
                                break;
                            case preInitializeStates.FORCE:
                                param9992ParamView.param.Value = "1";
                                writeAllParametersChangedInTab(tabView);
                                System.Threading.Thread.Sleep(2000);
                                break;
                            default:
                                break;
                        }
                    }
                    //      now set the bypass to the appropriate state for the test case
                    switch (tCase.bypassStateList[0])
                    {
                        // Presets the bypass to the opposite of what the drive loop writes for the
                        // same state (MOVING later writes "1", STOPPED writes "0"), so the first
                        // drive step writes a changed value to 9990. Reading bypassStateList[0]
                        // needs at least one entry; an empty list throws here.
                        case bypassState.MOVING:
                            //Bypass = 9990
                            param9990ParamView.param.Value = "0";
                            writeAllParametersChangedInTab(tabView);
                            System.Threading.Thread.Sleep(2000);
                            break;
                        case bypassState.STOPPED:
                            param9990ParamView.param.Value = "1";
                            writeAllParametersChangedInTab(tabView);
                            System.Threading.Thread.Sleep(2000);
                            break;
                        // NORMAL and any unlisted value leave the bypass as it stands.
                        case bypassState.NORMAL:
                        default:
                            break;

                    }

                    //      clear any fault before setting the initial states
                    writeCommandParameter(param523ParamView.param);
                    // The fault clear is sent whether or not a fault is present, and is given 2 s
                    // before the initial commands follow.
                    System.Threading.Thread.Sleep(2000);

                    //      now send the commands for the initial states of the test case
                    foreach (initialStates iSt in tCase.initialStatesList)
                    {
                        // Initial states map to commands as follows: OFF sends 525, ON sends 524,
                        // RST sends 31 and SOFT sends 33, each followed by 2 s. They go out in
                        // list order, so ON then SOFT sends the run command first and the soft
                        // reset last.
                        switch (iSt)
                        {
                            case initialStates.OFF:
                                writeCommandParameter(param525ParamView.param);
                                System.Threading.Thread.Sleep(2000);
                                break;
                            case initialStates.ON:
                                writeCommandParameter(param524ParamView.param);
                                System.Threading.Thread.Sleep(2000);
                                break;
                            case initialStates.RST:
                                writeCommandParameter(param31ParamView.param);
                                System.Threading.Thread.Sleep(2000);
                                break;
                            case initialStates.SOFT:
                                writeCommandParameter(param33ParamView.param);
                                System.Threading.Thread.Sleep(2000);
                                break;
                            default:
                                break;
                        }
                    }

                    //      now drive the bypass through the states of the test case
                    foreach (bypassState bSt in tCase.bypassStateList)
                    {
                        // Every entry in bypassStateList is applied in order, including the first
                        // entry that was preset above.
                        switch (bSt)
                        {
                            case bypassState.MOVING:
                                param9990ParamView.param.Value = "1";
                                writeAllParametersChangedInTab(tabView);
                                System.Threading.Thread.Sleep(2000);
                                refreshAllGroupsInTab(tabView, false);
                                // The snapshot is taken again on every pass before the 2 s sleep,
                                // so this compares two consecutive polls, not the state from
                                // before the bypass write. The loop ends when a poll shows 420
                                // sorting after the previous one, or after 30 polls (a minute).
                                int polls = 0;
                                do
                                {
                                    sMData[1] = param400ParamView.param.Value;
                                    sMData[2] = param420ParamView.param.Value;
                                    System.Threading.Thread.Sleep(2000);
                                    refreshAllGroupsInTab(tabView, false);
                                }
                                while (sMData[2].CompareTo(param420ParamView.param.Value) >= 0 && ++polls < 30);          //enum can be compared as a string iff the enumBit are ascending
                                break;
                            // Copies the freshly refreshed text of 9983 into the bypass view and
                            // writes it, with 1 s waits before and after the write.
                            case bypassState.NORMAL:
                                refreshAllGroupsInTab(tabView, false);
                                param9990ParamView.param.Value = param9983ParamView.param.Value;
                                System.Threading.Thread.Sleep(1000);
                                writeAllParametersChangedInTab(tabView);
                                System.Threading.Thread.Sleep(1000);
                                break;
                            // The counterpart of MOVING: writes "0", then keeps polling while each
                            // poll shows 420 sorting after the previous one, and stops at the
                            // first poll where it is equal or lower. This loop has no poll limit.
                            case bypassState.STOPPED:
                                param9990ParamView.param.Value = "0";
                                writeAllParametersChangedInTab(tabView);
                                System.Threading.Thread.Sleep(2000);
                                refreshAllGroupsInTab(tabView, false);
                                do
                                {
                                    sMData[1] = param400ParamView.param.Value;
                                    sMData[2] = param420ParamView.param.Value;
                                    System.Threading.Thread.Sleep(2000);
                                    refreshAllGroupsInTab(tabView, false);
                                } while (sMData[2].CompareTo(param420ParamView.param.Value) < 0);        //enum can be compared as a string iff the enumBit are ascending
                                break;
                            default:
                                break;
                        }
                    }

                    //This trial runs the action
                    switch (tAction.Action)
                    {
                        // CMD_ actions send a command parameter. ACT_ actions raise a simulation
                        // input that is lowered again after the read-back. CLR_ actions send the
                        // fault clear or drop an override flag.
                        case testActions.CMD_RUN:
                            //08 RUN = param 524
                            writeCommandParameter(param524ParamView.param);
                            System.Threading.Thread.Sleep(2000);
                            break;
                        case testActions.ACT_RUN:
                            //Run auto simulation = 9984
                            param9984ParamView.param.Value = "1";
                            writeAllParametersChangedInTab(tabView);
                            System.Threading.Thread.Sleep(2000);
                            break;
                        case testActions.CMD_IDLE:
                            //08 IDLE = param 525
                            writeCommandParameter(param525ParamView.param);
                            System.Threading.Thread.Sleep(2000);
                            break;
                        case testActions.ACT_IDLE:
                            //Idle auto simulation = 9985
                            param9985ParamView.param.Value = "1";
                            writeAllParametersChangedInTab(tabView);
                            System.Threading.Thread.Sleep(2000);
                            break;
                        case testActions.CMD_OFF:
                            //08 OFF = param 31
                            writeCommandParameter(param31ParamView.param);
                            System.Threading.Thread.Sleep(2000);
                            break;
                        case testActions.ACT_OFF:
                            //Off auto simulation = 9986
                            param9986ParamView.param.Value = "1";
                            writeAllParametersChangedInTab(tabView);
                            System.Threading.Thread.Sleep(2000);
                            break;
                        case testActions.CMD_SOFT:
                            //08 SOFT RESET = param 33
                            writeCommandParameter(param33ParamView.param);
                            System.Threading.Thread.Sleep(2000);
                            break;
                        case testActions.ACT_SOFT:
                            //Soft reset auto simulation = 9987
                            param9987ParamView.param.Value = "1";
                            writeAllParametersChangedInTab(tabView);
                            System.Threading.Thread.Sleep(2000);
                            break;
                        case testActions.ACT_INHIB:
                            //      Inhibit (Digital Input Override)          9988
                            param9988ParamView.param.Value = "1";
                            writeAllParametersChangedInTab(tabView);
                            System.Threading.Thread.Sleep(2000);
                            break;
                        case testActions.ACT_FORCE:
                            //      Force (Digital Input Override)            9989
                            param9989ParamView.param.Value = "1";
                            writeAllParametersChangedInTab(tabView);
                            System.Threading.Thread.Sleep(2000);
                            break;

                        case testActions.CLR_ERR:
                            //fault clear command = param 523
                            writeCommandParameter(param523ParamView.param);
                            System.Threading.Thread.Sleep(2000);
                            break;
                        case testActions.CLR_INHIB:
                            //      Inhibit override status                   9991
                            param9991ParamView.param.Value = "0";
                            writeAllParametersChangedInTab(tabView);
                            System.Threading.Thread.Sleep(2000);
                            break;
                        case testActions.CLR_FORCE:
                            //      Force override status                     9992
                            param9992ParamView.param.Value = "0";
                            writeAllParametersChangedInTab(tabView);
                            System.Threading.Thread.Sleep(2000);
                            break;

                        // SENSE_ON raises the bypass and then waits a full minute before the
                        // polling below begins; SENSE_OFF waits only 2 s.
                        case testActions.SENSE_ON:
                            //Bypass = 9990
                            param9990ParamView.param.Value = "1";
                            writeAllParametersChangedInTab(tabView);
                            System.Threading.Thread.Sleep(60000);
                            break;
                        case testActions.SENSE_OFF:
                            //Bypass = 9990
                            param9990ParamView.param.Value = "0";
                            writeAllParametersChangedInTab(tabView);
                            System.Threading.Thread.Sleep(2000);
                            break;

                        // Any other action sends nothing, but the wait, read-back and comparison
                        // below still run for it.
                        default:
                            break;
                    }

                    // Only the SENSE actions wait on the state here. They use the same rise (at
                    // most 30 polls) and stop-rising tests as the MOVING and STOPPED bypass steps.
                    switch (tAction.Action)
                    {
                        case testActions.SENSE_ON:
                            refreshAllGroupsInTab(tabView, false);
                            int polls = 0;
                            do
                            {
                                sMData[1] = param400ParamView.param.Value;
                                sMData[2] = param420ParamView.param.Value;
                                System.Threading.Thread.Sleep(2000);
                                refreshAllGroupsInTab(tabView, false);
                            }
                            while (sMData[2].CompareTo(param420ParamView.param.Value) >= 0 && ++polls < 30);          //enum can be compared as a string iff the enumBit are ascending
                            break;
                        case testActions.SENSE_OFF:
                            refreshAllGroupsInTab(tabView, false);
                            do
                            {
                                sMData[1] = param400ParamView.param.Value;
                                sMData[2] = param420ParamView.param.Value;
                                System.Threading.Thread.Sleep(2000);
                                refreshAllGroupsInTab(tabView, false);
                            } while (sMData[2].CompareTo(param420ParamView.param.Value) < 0);        //enum can be compared as a string iff the enumBit are ascending
                            break;
                        default:
                            break;
                    }

                    // Takes the reference snapshot of 400 and 420 after a refresh and a 2 s wait,
                    // then refreshes once more. results[1] and results[2] compare the snapshot
                    // with the values from that second refresh, so they flag only a rise between
                    // two reads about 2 s apart.
                    refreshAllGroupsInTab(tabView, false);
                    System.Threading.Thread.Sleep(2000);
                    sMData[1] = param400ParamView.param.Value;
                    sMData[2] = param420ParamView.param.Value;

                    refreshAllGroupsInTab(tabView, false);
                    System.Threading.Thread.Sleep(2000);

                    // No refresh happens between these simulation resets and the read-back below.
                    switch (tAction.Action)
                    {
                        case testActions.ACT_RUN:
                            param9984ParamView.param.Value = "0";                 //reset the ACT before computing the cases trail outcome
                            writeAllParametersChangedInTab(tabView);
                            System.Threading.Thread.Sleep(2000);
                            break;
                        case testActions.ACT_IDLE:
                            param9985ParamView.param.Value = "0";                 //reset the ACT before computing the cases trail outcome
                            writeAllParametersChangedInTab(tabView);
                            System.Threading.Thread.Sleep(2000);
                            break;
                        case testActions.ACT_OFF:
                            param9986ParamView.param.Value = "0";                 //reset the ACT before computing the cases trail outcome
                            writeAllParametersChangedInTab(tabView);
                            System.Threading.Thread.Sleep(2000);
                            break;
                        case testActions.ACT_SOFT:
                            param9987ParamView.param.Value = "0";                 //reset the ACT before computing the cases trail outcome
                            writeAllParametersChangedInTab(tabView);
                            System.Threading.Thread.Sleep(2000);
                            break;
                        case testActions.ACT_INHIB:
                            param9988ParamView.param.Value = "0";                 //reset the ACT before computing the cases trail outcome
                            writeAllParametersChangedInTab(tabView);
                            System.Threading.Thread.Sleep(2000);
                            break;
                        case testActions.ACT_FORCE:
                            param9989ParamView.param.Value = "0";                 //reset the ACT before computing the cases trail outcome
                            writeAllParametersChangedInTab(tabView);
                            System.Threading.Thread.Sleep(2000);
                            break;
                        default:
                            break;
                    }

                    // int.Parse throws FormatException on text that is not an integer, and nothing
                    // in this method catches it, so such a value ends the run. CompareTo orders
                    // text, not numbers: "10".CompareTo("9") is negative, so a change from 9 to 10
                    // counts as a rise. Convert.ToInt32 turns the comparison into 1 or 0.
                    results[0] = int.Parse(param526ParamView.param.Value);                                                    //normal or sensor    uint8
                    results[1] = Convert.ToInt32(sMData[1].CompareTo(param400ParamView.param.Value) < 0);    //current mode if changed
                    results[2] = Convert.ToInt32(sMData[2].CompareTo(param420ParamView.param.Value) < 0);    //state machine state if changed
                    results[3] = int.Parse(param9980ParamView.param.Value);
                    results[4] = int.Parse(param9981ParamView.param.Value);
                    results[5] = int.Parse(param9982ParamView.param.Value);
                    results[6] = int.Parse(param9983ParamView.param.Value);
                    // compareExpected receives the vector, and a positive return counts as a
                    // mismatch; getResult supplies the text reported for it.
                    if (tAction.compareExpected(results) > 0)
                    {
                        message1 = tAction.Action.ToString() + ": " + tAction.getResult();
                        message2 += message1 + "\r\n";
                        if (displayCaseMessages) MessageBox.Show(tCase.Case.ToString() + " " + message1);
                    }

                    //now release the Pre-initialize states in the test case
                    foreach (preInitializeStates pSt in tCase.preInitializeStatesList)
                    {
                        //      Digital Input Override Status For Inhibit Input DigitalState (RTU.DigInhibitOverride)   Parameter 9991
                        //      Digital Input Override Status For Force Input DigitalState (RTU.DigForceOverride)        Parameter 9992
                        switch (pSt)
                        {
                            case preInitializeStates.INHIB:
                                param9991ParamView.param.Value = "0";
                                writeAllParametersChangedInTab(tabView);
                                System.Threading.Thread.Sleep(2000);
                                break;
                            case preInitializeStates.FORCE:
                                param9992ParamView.param.Value = "0";
                                writeAllParametersChangedInTab(tabView);
                                System.Threading.Thread.Sleep(2000);
                                break;
                            default:
                                break;
                        }
                    }
                }
                // Only cases with at least one mismatch enter the report, each headed by its case
                // name.
                if (message2.Length > 0)
                {
                    message2 = message2.Insert(0, tCase.Case.ToString() + "\r\n");
                    finalMessage += "\r\n" + message2;
                    if (displayLoopMessages) MessageBox.Show("Time Elapsed: " + stopWatch.Elapsed.ToString() + "\r\n" + finalMessage);
                    message2 = "";
                }
            }
            // Stopped before the closing boxes, so the time the user spends reading them is not
            // counted.
            stopWatch.Stop();
            // An empty report means no action produced a mismatch and no case lacked actions.
            if (finalMessage.Length > 0)
                MessageBox.Show(finalMessage);
            else
                MessageBox.Show("Success! (nothing failed)");
            // The elapsed time is shown in its own box after the report or the success message.
            MessageBox.Show("Time Elapsed: " + stopWatch.Elapsed.ToString());
        }

        /// <summary>
        /// Opens the PDF manual from the Manuals folder beside the running assembly, which
        /// Process.Start hands to the shell's associated viewer. Any exception, such as a missing
        /// file or no viewer, is reported through ErrorHandler instead of propagating.
        /// </summary>
        private void tsmiContents_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //First figure out where the Data Manager is
                String fullPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                // Assembly.Location can be empty, for instance for an assembly loaded from bytes;
                // in that case the method stops here with an error.
                if ((null == fullPath) || (fullPath.Length <= 0))
                {
                    ErrorHandler.ShowError("Manual path not found.");
                    return;
                }

                //Remove the filename
                int slashIndex = fullPath.LastIndexOf("\\");

                // Keeps the trailing backslash. For C:\Tools\App.exe, slashIndex is 8 and the
                // result is C:\Tools\, which gives C:\Tools\Manuals\WPRPOCDM-00A.pdf.
                if (slashIndex > 0)
                {
                    fullPath = fullPath.Substring(0, slashIndex + 1);
                }
                else
                {
                    // If there is no backslash after the first character, the manual path becomes
                    // relative to the process's current directory.
                    fullPath = "";
                }

                System.Diagnostics.Process.Start(fullPath + "Manuals\\WPRPOCDM-00A.pdf");
            }
            catch (Exception fail)
            {
                // Shows only the exception's message; the path that was tried is not included.
                ErrorHandler.ShowError(fail.Message);
            }
        }

        private void tsmiAbout_Click(object sender, RoutedEventArgs e)
        {
            // Passes this window to the About box's constructor.
            WPFAboutBox myAboutBox = new WPFAboutBox(this);
            // ShowDialog is modal, so this handler does not return until the About box is closed.
            myAboutBox.ShowDialog();
        }
    }
}
