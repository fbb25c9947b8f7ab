/*
 * Builds the table-driven model a state-machine test is checked against: thirty named cases, each
 * carrying seven expected integers, and for each case a table naming the case that every test
 * action leads to. The case list is assigned first, then one setActions call per case follows, in
 * the same order as the list. Each entry's Result is looked up through test.getCase while its list
 * is built, so a table stores case objects rather than names. Every table holds the same twelve
 * actions: six CMD_ and ACT_ pairs' worth of run, idle, off and soft, plus ACT_INHIB, ACT_FORCE,
 * CLR_ERR and exactly one of SENSE_ON or SENSE_OFF. CLR_INHIB is added only where the case name
 * holds INHIB, and CLR_FORCE only where it holds FORCE.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;

using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;



namespace RPOC_Data_Manager
{
    public partial class MainWindow : System.Windows.Controls.Ribbon.RibbonWindow
    {
        /// <summary>
        /// Creates a new StateMachineTest on every call and stores nothing in the window, so
        /// callers own the returned object. To read a table, find the setActions call for the
        /// current case, then the entry for the action; its Result is the next case. For example,
        /// from NORMAL_ON the action SENSE_OFF gives STOPPED_ON. NORMAL_ON expects {0,1,1,0,0,0,1}
        /// and STOPPED_ON expects {0,1,0,0,0,1,1}, so that step changes only the third and sixth
        /// values.
        /// </summary>
        private StateMachineTest buildStateMachineCases()
        {
            // All thirty cases are assigned to this object before any getCase call below. Every
            // table passes a case name to getCase and keeps what it returns, so the list is
            // already in place when the first lookup runs.
            StateMachineTest test = new StateMachineTest();
            // The seven values follow one position order shared by every case, and the values
            // themselves show the pattern. The first is 3 in the six RST cases, 1 in the twelve
            // SOFT cases and 0 elsewhere. The fourth is 1 exactly where the name holds RST or
            // INHIB, and the fifth exactly where it holds FORCE. The sixth is 1 only in the eight
            // STOPPED_ON or MOVING_OFF cases without INHIB or FORCE. The seventh is 1 in the eight
            // names with the ON token plus NORMAL_FORCE and STOPPED_FORCE. NORMAL_OFF is the only
            // all-zero vector.
            test.Case = new List<StateMachineCase>()   
            {
                new StateMachineCase(){Case=testCases.NORMAL_ON,Expected=new List<int>{0,1,1,0,0,0,1}},
                new StateMachineCase(){Case=testCases.NORMAL_OFF,Expected=new List<int>{0,0,0,0,0,0,0}},
                new StateMachineCase(){Case=testCases.STOPPED_ON,Expected=new List<int>{0,1,0,0,0,1,1}},
                new StateMachineCase(){Case=testCases.MOVING_OFF,Expected=new List<int>{0,0,1,0,0,1,0}},
                new StateMachineCase(){Case=testCases.MOVING_RST,Expected=new List<int>{3,1,1,1,0,0,0}},
                new StateMachineCase(){Case=testCases.NORMAL_RST,Expected=new List<int>{3,0,0,1,0,0,0}},
                new StateMachineCase(){Case=testCases.MOVING_RST_INHIB,Expected=new List<int>{3,1,1,1,0,0,0}},
                new StateMachineCase(){Case=testCases.NORMAL_RST_INHIB,Expected=new List<int>{3,0,0,1,0,0,0}},
                new StateMachineCase(){Case=testCases.MOVING_RST_FORCE,Expected=new List<int>{3,1,1,1,1,0,0}},
                new StateMachineCase(){Case=testCases.NORMAL_RST_FORCE,Expected=new List<int>{3,0,0,1,1,0,0}},
                new StateMachineCase(){Case=testCases.MOVING_INHIB,Expected=new List<int>{0,1,1,1,0,0,0}},
                new StateMachineCase(){Case=testCases.NORMAL_INHIB,Expected=new List<int>{0,0,0,1,0,0,0}},
                new StateMachineCase(){Case=testCases.NORMAL_FORCE,Expected=new List<int>{0,1,1,0,1,0,1}},
                new StateMachineCase(){Case=testCases.STOPPED_FORCE,Expected=new List<int>{0,0,0,0,1,0,1}},

                new StateMachineCase(){Case=testCases.NORMAL_ON_SOFT,Expected=new List<int>{1,1,1,0,0,0,1}},
                new StateMachineCase(){Case=testCases.NORMAL_OFF_SOFT,Expected=new List<int>{1,0,0,0,0,0,0}},
                new StateMachineCase(){Case=testCases.STOPPED_ON_SOFT,Expected=new List<int>{1,1,0,0,0,1,1}},
                new StateMachineCase(){Case=testCases.MOVING_OFF_SOFT,Expected=new List<int>{1,0,1,0,0,1,0}},
                new StateMachineCase(){Case=testCases.STOPPED_ON_MOVING,Expected=new List<int>{0,1,1,0,0,1,1}},
                new StateMachineCase(){Case=testCases.MOVING_OFF_STOPPED,Expected=new List<int>{0,0,0,0,0,1,0}},
                new StateMachineCase(){Case=testCases.MOVING_OFF_SOFT_INHIB,Expected=new List<int>{1,1,1,1,0,0,0}},
                new StateMachineCase(){Case=testCases.NORMAL_OFF_SOFT_INHIB,Expected=new List<int>{1,0,0,1,0,0,0}},
                new StateMachineCase(){Case=testCases.MOVING_INHIB_FORCE,Expected=new List<int>{0,1,1,1,1,0,0}},
                new StateMachineCase(){Case=testCases.NORMAL_INHIB_FORCE,Expected=new List<int>{0,0,0,1,1,0,0}},
                new StateMachineCase(){Case=testCases.NORMAL_ON_SOFT_FORCE,Expected=new List<int>{1,1,1,0,1,0,1}},
                new StateMachineCase(){Case=testCases.STOPPED_ON_SOFT_FORCE,Expected=new List<int>{1,0,0,0,1,0,1}},
                new StateMachineCase(){Case=testCases.STOPPED_ON_SOFT_MOVING,Expected=new List<int>{1,1,1,0,0,1,1}},
                new StateMachineCase(){Case=testCases.MOVING_OFF_SOFT_STOPPED,Expected=new List<int>{1,0,0,0,0,1,0}},
                new StateMachineCase(){Case=testCases.MOVING_OFF_SOFT_INHIB_FORCE,Expected=new List<int>{1,1,1,1,1,0,0}},
                new StateMachineCase(){Case=testCases.NORMAL_OFF_SOFT_INHIB_FORCE,Expected=new List<int>{1,0,0,1,1,0,0}},

            };

            // From NORMAL_ON, the run actions and CLR_ERR keep the case; idle goes to NORMAL_OFF,
            // off to NORMAL_RST and soft to NORMAL_ON_SOFT. ACT_INHIB and ACT_FORCE go to
            // NORMAL_INHIB and NORMAL_FORCE. SENSE_OFF leads to STOPPED_ON; SENSE_ON there gives
            // STOPPED_ON_MOVING, whose SENSE_OFF returns to STOPPED_ON. In this table and in all
            // those below, the CMD_ and ACT_ entries of a pair share one target, so editing one
            // without the other breaks a pattern that every table keeps.
            test.setActions(testCases.NORMAL_ON, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.NORMAL_ON)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.NORMAL_ON)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.NORMAL_OFF)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.NORMAL_OFF)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.NORMAL_ON_SOFT)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.NORMAL_ON_SOFT)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_ON)},
                new StateMachineAction(){Action=testActions.SENSE_OFF,Result=test.getCase(testCases.STOPPED_ON)}
            });
            // NORMAL_OFF differs from NORMAL_ON only where the run, idle and soft actions lead.
            // Run goes to NORMAL_ON, idle and CLR_ERR stay, and soft goes to NORMAL_OFF_SOFT. The
            // off, inhib and force targets match NORMAL_ON's table. Its single sense entry is
            // SENSE_ON, leading to MOVING_OFF. That step moves the expected values from all zeros
            // to {0,0,1,0,0,1,0}, setting only the third and sixth.
            test.setActions(testCases.NORMAL_OFF, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.NORMAL_ON)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.NORMAL_ON)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.NORMAL_OFF)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.NORMAL_OFF)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.NORMAL_OFF_SOFT)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.NORMAL_OFF_SOFT)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_OFF)},
                new StateMachineAction(){Action=testActions.SENSE_ON,Result=test.getCase(testCases.MOVING_OFF)}
            });
            // STOPPED_ON keeps itself under the run actions, while idle and CLR_ERR both drop to
            // NORMAL_OFF. So CLR_ERR here clears to {0,0,0,0,0,0,0}, where from NORMAL_ON it keeps
            // the case. Soft goes to STOPPED_ON_SOFT. Inhib and force go to NORMAL_INHIB and
            // NORMAL_FORCE, the same targets as from NORMAL_ON. SENSE_ON leads to
            // STOPPED_ON_MOVING, whose expected {0,1,1,0,0,1,1} adds only the third value to
            // STOPPED_ON's {0,1,0,0,0,1,1}.
            test.setActions(testCases.STOPPED_ON, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.STOPPED_ON)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.STOPPED_ON)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.NORMAL_OFF)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.NORMAL_OFF)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.STOPPED_ON_SOFT)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.STOPPED_ON_SOFT)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_OFF)},
                new StateMachineAction(){Action=testActions.SENSE_ON,Result=test.getCase(testCases.STOPPED_ON_MOVING)}
            });
            // MOVING_OFF is one of two tables outside the RST cases whose off actions lead to
            // MOVING_RST rather than NORMAL_RST; the other is MOVING_OFF_SOFT. Its ACT_INHIB
            // likewise keeps the MOVING prefix by going to MOVING_INHIB, while ACT_FORCE still
            // goes to NORMAL_FORCE. Run and CLR_ERR go to NORMAL_ON, and idle keeps the case.
            // SENSE_OFF leads to MOVING_OFF_STOPPED, whose SENSE_ON comes back here, changing
            // {0,0,0,0,0,1,0} back to {0,0,1,0,0,1,0}.
            test.setActions(testCases.MOVING_OFF, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.NORMAL_ON)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.NORMAL_ON)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.MOVING_OFF)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.MOVING_OFF)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.MOVING_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.MOVING_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.MOVING_OFF_SOFT)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.MOVING_OFF_SOFT)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.MOVING_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_ON)},
                new StateMachineAction(){Action=testActions.SENSE_OFF,Result=test.getCase(testCases.MOVING_OFF_STOPPED)}
            });
            // In MOVING_RST, nine entries lead back to the case itself: the run, idle, off and
            // soft pairs and ACT_INHIB. Only ACT_FORCE, CLR_ERR and SENSE_OFF move it. CLR_ERR
            // goes to NORMAL_ON, turning {3,1,1,1,0,0,0} into {0,1,1,0,0,0,1}, so the first value
            // drops from 3 to 0 and the fourth and seventh flip. SENSE_OFF leads to NORMAL_RST,
            // and ACT_FORCE to MOVING_RST_FORCE.
            test.setActions(testCases.MOVING_RST, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.MOVING_RST)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.MOVING_RST)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.MOVING_RST)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.MOVING_RST)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.MOVING_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.MOVING_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.MOVING_RST)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.MOVING_RST)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.MOVING_RST)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.MOVING_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_ON)},
                new StateMachineAction(){Action=testActions.SENSE_OFF,Result=test.getCase(testCases.NORMAL_RST)}
            });
            // NORMAL_RST has the same nine entries that lead back to itself as MOVING_RST, with
            // ACT_FORCE going to NORMAL_RST_FORCE. CLR_ERR also lands on NORMAL_ON, turning
            // {3,0,0,1,0,0,0} into {0,1,1,0,0,0,1}. SENSE_ON leads to MOVING_RST, and MOVING_RST's
            // SENSE_OFF leads back here, so the two form a pair that moves only on the sense
            // inputs.
            test.setActions(testCases.NORMAL_RST, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_ON)},
                new StateMachineAction(){Action=testActions.SENSE_ON,Result=test.getCase(testCases.MOVING_RST)}
            });
            // MOVING_RST_INHIB expects exactly the same seven values as MOVING_RST. The nine run,
            // idle, off, soft and ACT_INHIB entries all lead to MOVING_RST, and so does CLR_INHIB,
            // so those steps change no expected value. CLR_ERR goes to MOVING_INHIB, keeping the
            // INHIB token, and only the first value changes, 3 to 0. ACT_FORCE goes to
            // MOVING_RST_FORCE, and SENSE_OFF to NORMAL_RST, as from MOVING_RST.
            test.setActions(testCases.MOVING_RST_INHIB, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.MOVING_RST)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.MOVING_RST)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.MOVING_RST)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.MOVING_RST)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.MOVING_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.MOVING_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.MOVING_RST)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.MOVING_RST)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.MOVING_RST)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.MOVING_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.MOVING_INHIB)},
                new StateMachineAction(){Action=testActions.CLR_INHIB,Result=test.getCase(testCases.MOVING_RST)},
                new StateMachineAction(){Action=testActions.SENSE_OFF,Result=test.getCase(testCases.NORMAL_RST)}
            });
            // NORMAL_RST_INHIB likewise shares NORMAL_RST's vector {3,0,0,1,0,0,0}. Its nine
            // ordinary entries and CLR_INHIB all lead to NORMAL_RST. CLR_ERR goes to NORMAL_INHIB,
            // whose {0,0,0,1,0,0,0} differs only in the first value. ACT_FORCE gives
            // NORMAL_RST_FORCE. SENSE_ON goes to MOVING_RST, not to MOVING_RST_INHIB, so the INHIB
            // token is dropped by that step.
            test.setActions(testCases.NORMAL_RST_INHIB, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_INHIB)},
                new StateMachineAction(){Action=testActions.CLR_INHIB,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.SENSE_ON,Result=test.getCase(testCases.MOVING_RST)}
            });
            // In MOVING_RST_FORCE, ten entries lead back to the case, ACT_FORCE among them.
            // CLR_FORCE goes to MOVING_RST, clearing only the fifth value: {3,1,1,1,1,0,0} becomes
            // {3,1,1,1,0,0,0}. CLR_ERR goes to NORMAL_FORCE, {0,1,1,0,1,0,1}, so the FORCE token
            // survives while RST and the MOVING prefix are dropped. SENSE_OFF leads to
            // NORMAL_RST_FORCE.
            test.setActions(testCases.MOVING_RST_FORCE, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.MOVING_RST_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.MOVING_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.MOVING_RST_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.MOVING_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.MOVING_RST_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.MOVING_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.MOVING_RST_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.MOVING_RST_FORCE)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.MOVING_RST_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.MOVING_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_FORCE)},
                new StateMachineAction(){Action=testActions.CLR_FORCE,Result=test.getCase(testCases.MOVING_RST)},
                new StateMachineAction(){Action=testActions.SENSE_OFF,Result=test.getCase(testCases.NORMAL_RST_FORCE)}
            });
            // NORMAL_RST_FORCE mirrors MOVING_RST_FORCE, with ten entries leading back to itself.
            // CLR_ERR also goes to NORMAL_FORCE, so both RST_FORCE cases meet there. CLR_FORCE
            // goes to NORMAL_RST, turning {3,0,0,1,1,0,0} into {3,0,0,1,0,0,0}. SENSE_ON leads to
            // MOVING_RST_FORCE, whose SENSE_OFF leads back, forming the third RST sense pair.
            test.setActions(testCases.NORMAL_RST_FORCE, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.NORMAL_RST_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.NORMAL_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.NORMAL_RST_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.NORMAL_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.NORMAL_RST_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.NORMAL_RST_FORCE)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_RST_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_FORCE)},
                new StateMachineAction(){Action=testActions.CLR_FORCE,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.SENSE_ON,Result=test.getCase(testCases.MOVING_RST_FORCE)}
            });
            // MOVING_INHIB keeps itself under the run and idle pairs, ACT_INHIB and CLR_ERR. Its
            // off actions go to NORMAL_RST, while MOVING_OFF's go to MOVING_RST. Soft goes to
            // MOVING_OFF_SOFT_INHIB and ACT_FORCE to MOVING_INHIB_FORCE. CLR_INHIB leads to
            // NORMAL_ON, turning {0,1,1,1,0,0,0} into {0,1,1,0,0,0,1}. SENSE_OFF leads to
            // NORMAL_INHIB.
            test.setActions(testCases.MOVING_INHIB, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.MOVING_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.MOVING_INHIB)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.MOVING_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.MOVING_INHIB)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.MOVING_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.MOVING_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.MOVING_INHIB)},
                new StateMachineAction(){Action=testActions.CLR_INHIB,Result=test.getCase(testCases.NORMAL_ON)},
                new StateMachineAction(){Action=testActions.SENSE_OFF,Result=test.getCase(testCases.NORMAL_INHIB)}
            });
            // NORMAL_INHIB has the same shape as MOVING_INHIB. Run, idle, ACT_INHIB and CLR_ERR
            // stay; off goes to NORMAL_RST; soft to NORMAL_OFF_SOFT_INHIB; force to
            // NORMAL_INHIB_FORCE. CLR_INHIB from both INHIB cases gives NORMAL_ON, here turning
            // {0,0,0,1,0,0,0} into {0,1,1,0,0,0,1}. SENSE_ON leads to MOVING_INHIB, whose
            // SENSE_OFF returns here.
            test.setActions(testCases.NORMAL_INHIB, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.NORMAL_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.NORMAL_INHIB)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.NORMAL_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.NORMAL_INHIB)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_INHIB)},
                new StateMachineAction(){Action=testActions.CLR_INHIB,Result=test.getCase(testCases.NORMAL_ON)},
                new StateMachineAction(){Action=testActions.SENSE_ON,Result=test.getCase(testCases.MOVING_INHIB)}
            });
            // NORMAL_FORCE stays under run, idle, ACT_FORCE and CLR_ERR. Off goes to
            // NORMAL_RST_FORCE, soft to NORMAL_ON_SOFT_FORCE and ACT_INHIB to NORMAL_INHIB_FORCE,
            // so each keeps the FORCE token. CLR_FORCE returns to NORMAL_ON; {0,1,1,0,1,0,1} and
            // {0,1,1,0,0,0,1} differ only in the fifth value. SENSE_OFF leads to STOPPED_FORCE.
            test.setActions(testCases.NORMAL_FORCE, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.NORMAL_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.NORMAL_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.NORMAL_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.NORMAL_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.NORMAL_ON_SOFT_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.NORMAL_ON_SOFT_FORCE)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_FORCE)},
                new StateMachineAction(){Action=testActions.CLR_FORCE,Result=test.getCase(testCases.NORMAL_ON)},
                new StateMachineAction(){Action=testActions.SENSE_OFF,Result=test.getCase(testCases.STOPPED_FORCE)},

            });
            // STOPPED_FORCE stays under run, idle, ACT_FORCE and CLR_ERR, and its SENSE_ON returns
            // to NORMAL_FORCE. Soft goes to STOPPED_ON_SOFT_FORCE, keeping the STOPPED prefix,
            // while ACT_INHIB goes to NORMAL_INHIB_FORCE. CLR_FORCE also leads to NORMAL_ON, and
            // from here that step changes three values: {0,0,0,0,1,0,1} becomes {0,1,1,0,0,0,1}.
            test.setActions(testCases.STOPPED_FORCE, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.STOPPED_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.STOPPED_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.STOPPED_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.STOPPED_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.STOPPED_ON_SOFT_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.STOPPED_ON_SOFT_FORCE)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.STOPPED_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.STOPPED_FORCE)},
                new StateMachineAction(){Action=testActions.CLR_FORCE,Result=test.getCase(testCases.NORMAL_ON)},
                new StateMachineAction(){Action=testActions.SENSE_ON,Result=test.getCase(testCases.NORMAL_FORCE)}
            });
            // NORMAL_ON_SOFT follows NORMAL_ON's table with SOFT variants. Run and soft stay, idle
            // goes to NORMAL_OFF_SOFT and SENSE_OFF to STOPPED_ON_SOFT. Off still goes to
            // NORMAL_RST, and ACT_INHIB to NORMAL_OFF_SOFT_INHIB. ACT_FORCE gives
            // NORMAL_ON_SOFT_FORCE. CLR_ERR drops the SOFT token by going to NORMAL_ON:
            // {1,1,1,0,0,0,1} becomes {0,1,1,0,0,0,1}, changing only the first value.
            test.setActions(testCases.NORMAL_ON_SOFT, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.NORMAL_ON_SOFT)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.NORMAL_ON_SOFT)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.NORMAL_OFF_SOFT)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.NORMAL_OFF_SOFT)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.NORMAL_ON_SOFT)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.NORMAL_ON_SOFT)},


                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_ON_SOFT_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_ON)},
                new StateMachineAction(){Action=testActions.SENSE_OFF,Result=test.getCase(testCases.STOPPED_ON_SOFT)}
            });
            // NORMAL_OFF_SOFT mirrors NORMAL_OFF. Run goes to NORMAL_ON_SOFT; idle and soft stay;
            // off goes to NORMAL_RST. CLR_ERR gives NORMAL_OFF, changing {1,0,0,0,0,0,0} to all
            // zeros. ACT_FORCE leads to NORMAL_ON_SOFT_FORCE, as it does from all six SOFT cases
            // without INHIB. SENSE_ON goes to MOVING_OFF_SOFT.
            test.setActions(testCases.NORMAL_OFF_SOFT, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.NORMAL_ON_SOFT)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.NORMAL_ON_SOFT)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.NORMAL_OFF_SOFT)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.NORMAL_OFF_SOFT)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.NORMAL_OFF_SOFT)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.NORMAL_OFF_SOFT)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_ON_SOFT_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_OFF)},
                new StateMachineAction(){Action=testActions.SENSE_ON,Result=test.getCase(testCases.MOVING_OFF_SOFT)}
            });
            // STOPPED_ON_SOFT mirrors STOPPED_ON. Run and soft stay, idle goes to NORMAL_OFF_SOFT,
            // and CLR_ERR to NORMAL_OFF. That clear turns {1,1,0,0,0,1,1} into all zeros, the
            // largest change any CLR_ERR entry makes. ACT_INHIB goes to NORMAL_OFF_SOFT_INHIB and
            // ACT_FORCE to NORMAL_ON_SOFT_FORCE. SENSE_ON leads to STOPPED_ON_SOFT_MOVING, whose
            // SENSE_OFF comes back here.
            test.setActions(testCases.STOPPED_ON_SOFT, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.STOPPED_ON_SOFT)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.STOPPED_ON_SOFT)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.NORMAL_OFF_SOFT)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.NORMAL_OFF_SOFT)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.STOPPED_ON_SOFT)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.STOPPED_ON_SOFT)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_ON_SOFT_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_OFF)},
                new StateMachineAction(){Action=testActions.SENSE_ON,Result=test.getCase(testCases.STOPPED_ON_SOFT_MOVING)}
            });
            // MOVING_OFF_SOFT is the only SOFT case whose off actions go to MOVING_RST; every
            // other SOFT table sends them to NORMAL_RST or NORMAL_RST_FORCE. Run goes to
            // NORMAL_ON_SOFT, idle and soft stay, and ACT_INHIB keeps the prefix with
            // MOVING_OFF_SOFT_INHIB. CLR_ERR goes to NORMAL_ON, not MOVING_OFF. SENSE_OFF leads to
            // MOVING_OFF_SOFT_STOPPED.
            test.setActions(testCases.MOVING_OFF_SOFT, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.NORMAL_ON_SOFT)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.NORMAL_ON_SOFT)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.MOVING_OFF_SOFT)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.MOVING_OFF_SOFT)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.MOVING_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.MOVING_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.MOVING_OFF_SOFT)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.MOVING_OFF_SOFT)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_ON_SOFT_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_ON)},
                new StateMachineAction(){Action=testActions.SENSE_OFF,Result=test.getCase(testCases.MOVING_OFF_SOFT_STOPPED)}
            });
            // STOPPED_ON_MOVING has STOPPED_ON's targets for idle, off, inhib and force:
            // NORMAL_OFF, NORMAL_RST, NORMAL_INHIB and NORMAL_FORCE. Run stays and soft goes to
            // STOPPED_ON_SOFT_MOVING. CLR_ERR goes to NORMAL_ON, turning {0,1,1,0,0,1,1} into
            // {0,1,1,0,0,0,1}, which clears only the sixth value. SENSE_OFF returns to STOPPED_ON.
            test.setActions(testCases.STOPPED_ON_MOVING, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.STOPPED_ON_MOVING)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.STOPPED_ON_MOVING)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.NORMAL_OFF)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.NORMAL_OFF)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.STOPPED_ON_SOFT_MOVING)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.STOPPED_ON_SOFT_MOVING)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_ON)},
                new StateMachineAction(){Action=testActions.SENSE_OFF,Result=test.getCase(testCases.STOPPED_ON)}
            });
            // MOVING_OFF_STOPPED sends run to NORMAL_ON and keeps itself under idle. Off, inhib
            // and force go to NORMAL_RST, NORMAL_INHIB and NORMAL_FORCE. Soft goes to
            // MOVING_OFF_SOFT_STOPPED. CLR_ERR gives NORMAL_OFF, turning {0,0,0,0,0,1,0} into all
            // zeros. SENSE_ON returns to MOVING_OFF, closing the loop with MOVING_OFF's SENSE_OFF.
            test.setActions(testCases.MOVING_OFF_STOPPED, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.NORMAL_ON)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.NORMAL_ON)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.MOVING_OFF_STOPPED)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.MOVING_OFF_STOPPED)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.MOVING_OFF_SOFT_STOPPED)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.MOVING_OFF_SOFT_STOPPED)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_OFF)},
                new StateMachineAction(){Action=testActions.SENSE_ON,Result=test.getCase(testCases.MOVING_OFF)}
            });
            // MOVING_OFF_SOFT_INHIB stays under the run, idle and soft pairs and ACT_INHIB, and
            // sends off to NORMAL_RST. Each clear removes one token. CLR_ERR goes to MOVING_INHIB,
            // dropping SOFT: {1,1,1,1,0,0,0} becomes {0,1,1,1,0,0,0}. CLR_INHIB goes to
            // NORMAL_ON_SOFT, dropping INHIB, which gives {1,1,1,0,0,0,1}. ACT_FORCE adds FORCE
            // via MOVING_OFF_SOFT_INHIB_FORCE, and SENSE_OFF leads to NORMAL_OFF_SOFT_INHIB.
            test.setActions(testCases.MOVING_OFF_SOFT_INHIB, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.MOVING_INHIB)},
                new StateMachineAction(){Action=testActions.CLR_INHIB,Result=test.getCase(testCases.NORMAL_ON_SOFT)},
                new StateMachineAction(){Action=testActions.SENSE_OFF,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB)}
            });
            // NORMAL_OFF_SOFT_INHIB stays under run, idle, soft and ACT_INHIB, and off goes to
            // NORMAL_RST. CLR_ERR gives NORMAL_INHIB, changing only the first value. CLR_INHIB
            // gives NORMAL_ON_SOFT, not NORMAL_OFF_SOFT: {1,0,0,1,0,0,0} becomes {1,1,1,0,0,0,1}.
            // ACT_FORCE gives NORMAL_OFF_SOFT_INHIB_FORCE, and SENSE_ON leads to
            // MOVING_OFF_SOFT_INHIB.
            test.setActions(testCases.NORMAL_OFF_SOFT_INHIB, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_INHIB)},
                new StateMachineAction(){Action=testActions.CLR_INHIB,Result=test.getCase(testCases.NORMAL_ON_SOFT)},
                new StateMachineAction(){Action=testActions.SENSE_ON,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB)}
            });
            // MOVING_INHIB_FORCE is one of four tables with fourteen entries, holding both
            // CLR_INHIB and CLR_FORCE. Seven entries stay: run, idle, ACT_INHIB, ACT_FORCE and
            // CLR_ERR. CLR_INHIB goes to NORMAL_FORCE, {0,1,1,0,1,0,1}, and CLR_FORCE to
            // MOVING_INHIB, {0,1,1,1,0,0,0}. Each clears one flag of {0,1,1,1,1,0,0}. Off goes to
            // NORMAL_RST_FORCE, soft to MOVING_OFF_SOFT_INHIB_FORCE, and SENSE_OFF to
            // NORMAL_INHIB_FORCE.
            test.setActions(testCases.MOVING_INHIB_FORCE, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.MOVING_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.MOVING_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.MOVING_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.MOVING_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.MOVING_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.MOVING_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.MOVING_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.CLR_INHIB,Result=test.getCase(testCases.NORMAL_FORCE)},
                new StateMachineAction(){Action=testActions.CLR_FORCE,Result=test.getCase(testCases.MOVING_INHIB)},
                new StateMachineAction(){Action=testActions.SENSE_OFF,Result=test.getCase(testCases.NORMAL_INHIB_FORCE)}
            });
            // NORMAL_INHIB_FORCE stays under the same seven entries. Clearing both flags reaches
            // NORMAL_ON in either order. CLR_INHIB then CLR_FORCE goes through NORMAL_FORCE, and
            // CLR_FORCE then CLR_INHIB goes through NORMAL_INHIB. Off goes to NORMAL_RST_FORCE and
            // soft to NORMAL_OFF_SOFT_INHIB_FORCE. SENSE_ON leads to MOVING_INHIB_FORCE.
            test.setActions(testCases.NORMAL_INHIB_FORCE, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.NORMAL_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.NORMAL_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.NORMAL_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.NORMAL_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.CLR_INHIB,Result=test.getCase(testCases.NORMAL_FORCE)},
                new StateMachineAction(){Action=testActions.CLR_FORCE,Result=test.getCase(testCases.NORMAL_INHIB)},
                new StateMachineAction(){Action=testActions.SENSE_ON,Result=test.getCase(testCases.MOVING_INHIB_FORCE)}
            });
            // NORMAL_ON_SOFT_FORCE is the only table whose sense entry, SENSE_ON here, leads back
            // to its own case. Together with run, idle, soft and ACT_FORCE, that gives eight
            // entries that stay. ACT_INHIB goes to NORMAL_OFF_SOFT_INHIB_FORCE and off to
            // NORMAL_RST_FORCE. CLR_ERR drops SOFT via NORMAL_FORCE, and CLR_FORCE drops FORCE via
            // NORMAL_ON_SOFT; from {1,1,1,0,1,0,1} each changes one value, the first or the fifth.
            test.setActions(testCases.NORMAL_ON_SOFT_FORCE, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.NORMAL_ON_SOFT_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.NORMAL_ON_SOFT_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.NORMAL_ON_SOFT_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.NORMAL_ON_SOFT_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.NORMAL_ON_SOFT_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.NORMAL_ON_SOFT_FORCE)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_ON_SOFT_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_FORCE)},
                new StateMachineAction(){Action=testActions.CLR_FORCE,Result=test.getCase(testCases.NORMAL_ON_SOFT)},
                new StateMachineAction(){Action=testActions.SENSE_ON,Result=test.getCase(testCases.NORMAL_ON_SOFT_FORCE)}
            });
            // STOPPED_ON_SOFT_FORCE stays under run, idle, soft and ACT_FORCE. CLR_ERR goes to
            // STOPPED_FORCE, turning {1,0,0,0,1,0,1} into {0,0,0,0,1,0,1}. CLR_FORCE goes to
            // NORMAL_ON_SOFT instead of a STOPPED case, giving {1,1,1,0,0,0,1}. ACT_INHIB goes to
            // NORMAL_OFF_SOFT_INHIB_FORCE and off to NORMAL_RST_FORCE. SENSE_ON leads to
            // NORMAL_ON_SOFT_FORCE.
            test.setActions(testCases.STOPPED_ON_SOFT_FORCE, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.STOPPED_ON_SOFT_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.STOPPED_ON_SOFT_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.STOPPED_ON_SOFT_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.STOPPED_ON_SOFT_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.STOPPED_ON_SOFT_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.STOPPED_ON_SOFT_FORCE)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.STOPPED_ON_SOFT_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.STOPPED_FORCE)},
                new StateMachineAction(){Action=testActions.CLR_FORCE,Result=test.getCase(testCases.NORMAL_ON_SOFT)},
                new StateMachineAction(){Action=testActions.SENSE_ON,Result=test.getCase(testCases.NORMAL_ON_SOFT_FORCE)}
            });
            // STOPPED_ON_SOFT_MOVING mirrors STOPPED_ON_MOVING with SOFT targets. Idle goes to
            // NORMAL_OFF_SOFT, inhib to NORMAL_OFF_SOFT_INHIB and force to NORMAL_ON_SOFT_FORCE,
            // while off still goes to NORMAL_RST. CLR_ERR goes to NORMAL_ON, clearing the first
            // and sixth values of {1,1,1,0,0,1,1}. SENSE_OFF returns to STOPPED_ON_SOFT.
            test.setActions(testCases.STOPPED_ON_SOFT_MOVING, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.STOPPED_ON_SOFT_MOVING)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.STOPPED_ON_SOFT_MOVING)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.NORMAL_OFF_SOFT)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.NORMAL_OFF_SOFT)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.STOPPED_ON_SOFT_MOVING)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.STOPPED_ON_SOFT_MOVING)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_ON_SOFT_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_ON)},
                new StateMachineAction(){Action=testActions.SENSE_OFF,Result=test.getCase(testCases.STOPPED_ON_SOFT)}
            });
            // MOVING_OFF_SOFT_STOPPED sends run to NORMAL_ON_SOFT, stays under idle and soft, and
            // sends off to NORMAL_RST. Inhib goes to NORMAL_OFF_SOFT_INHIB and force to
            // NORMAL_ON_SOFT_FORCE. CLR_ERR gives NORMAL_OFF, turning {1,0,0,0,0,1,0} into all
            // zeros. SENSE_ON returns to MOVING_OFF_SOFT, closing the loop with that table's
            // SENSE_OFF.
            test.setActions(testCases.MOVING_OFF_SOFT_STOPPED, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.NORMAL_ON_SOFT)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.NORMAL_ON_SOFT)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.MOVING_OFF_SOFT_STOPPED)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.MOVING_OFF_SOFT_STOPPED)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.MOVING_OFF_SOFT_STOPPED)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.MOVING_OFF_SOFT_STOPPED)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_ON_SOFT_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_OFF)},
                new StateMachineAction(){Action=testActions.SENSE_ON,Result=test.getCase(testCases.MOVING_OFF_SOFT)}
            });
            // MOVING_OFF_SOFT_INHIB_FORCE stays under run, idle, soft, ACT_INHIB and ACT_FORCE.
            // Each clear drops exactly one token from {1,1,1,1,1,0,0}. CLR_ERR goes to
            // MOVING_INHIB_FORCE, {0,1,1,1,1,0,0}, dropping SOFT. CLR_FORCE goes to
            // MOVING_OFF_SOFT_INHIB, {1,1,1,1,0,0,0}, dropping FORCE. CLR_INHIB goes to
            // NORMAL_ON_SOFT_FORCE, {1,1,1,0,1,0,1}. Off goes to NORMAL_RST_FORCE, and SENSE_OFF
            // to NORMAL_OFF_SOFT_INHIB_FORCE.
            test.setActions(testCases.MOVING_OFF_SOFT_INHIB_FORCE, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.MOVING_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.CLR_INHIB,Result=test.getCase(testCases.NORMAL_ON_SOFT_FORCE)},
                new StateMachineAction(){Action=testActions.CLR_FORCE,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB)},
                new StateMachineAction(){Action=testActions.SENSE_OFF,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB_FORCE)}
            });
            // NORMAL_OFF_SOFT_INHIB_FORCE has the same eight entries that stay. Three clears in a
            // row reach NORMAL_ON: CLR_ERR gives NORMAL_INHIB_FORCE, CLR_INHIB then gives
            // NORMAL_FORCE, and CLR_FORCE then gives NORMAL_ON. Along the way the vector goes from
            // {1,0,0,1,1,0,0} to {0,1,1,0,0,0,1}. Off goes to NORMAL_RST_FORCE, and SENSE_ON leads
            // to MOVING_OFF_SOFT_INHIB_FORCE.
            test.setActions(testCases.NORMAL_OFF_SOFT_INHIB_FORCE, new List<StateMachineAction>()
            {
                new StateMachineAction(){Action=testActions.CMD_RUN,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_RUN,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_IDLE,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_IDLE,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_OFF,Result=test.getCase(testCases.NORMAL_RST_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_OFF,Result=test.getCase(testCases.NORMAL_RST_FORCE)},

                new StateMachineAction(){Action=testActions.CMD_SOFT,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_SOFT,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.ACT_INHIB,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.ACT_FORCE,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB_FORCE)},

                new StateMachineAction(){Action=testActions.CLR_ERR,Result=test.getCase(testCases.NORMAL_INHIB_FORCE)},
                new StateMachineAction(){Action=testActions.CLR_INHIB,Result=test.getCase(testCases.NORMAL_ON_SOFT_FORCE)},
                new StateMachineAction(){Action=testActions.CLR_FORCE,Result=test.getCase(testCases.NORMAL_OFF_SOFT_INHIB)},
                new StateMachineAction(){Action=testActions.SENSE_ON,Result=test.getCase(testCases.MOVING_OFF_SOFT_INHIB_FORCE)}
            });

            // Across all thirty tables, checked entry by entry, several rules hold. Every CLR_ERR
            // target has 0 as its first expected value, and every CMD_SOFT target a nonzero one.
            // Every ACT_INHIB target has 1 in the fourth place and every ACT_FORCE target 1 in the
            // fifth. Every CMD_OFF target is MOVING_RST, NORMAL_RST or one of the two RST_FORCE
            // cases. No CLR_INHIB target holds INHIB, and no CLR_FORCE target holds FORCE.
            return test;
        }

    }
}
