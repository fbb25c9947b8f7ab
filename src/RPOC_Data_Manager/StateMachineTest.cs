/*
 * Groups state-machine cases, attaches actions to a case found by its enum value, and builds a
 * reduced test holding only chosen cases and actions. The Case list must be assigned before any
 * lookup or filtering, since none of these methods create it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Lanrino.RPOC;
using System.Windows.Controls;

namespace RPOC_Data_Manager {
	public class StateMachineTest
	{
        public List<StateMachineCase> Case;
        public StateMachineTest(){

        }

        /// <summary>
        /// Nothing happens when no case matches. The given list is stored by reference.
        /// </summary>
        public void setActions(testCases caseSearch, List<StateMachineAction> caseActions) {
            StateMachineCase testCase = this.getCase(caseSearch);
            if (testCase != null)
            {
                testCase.Actions = caseActions;  
            }
        }

        /// <summary>
        /// A linear search that returns the first case with that value, or null.
        /// </summary>
        public StateMachineCase getCase(testCases caseSearch)
        {
            foreach (StateMachineCase testCase in Case)
            {
                if (testCase.Case == caseSearch)
                {
                    return testCase;
                }
            }
            return null;
        }

        /// <summary>
        /// The result holds the same case objects as this test. Removing actions here therefore
        /// also removes them from this test's cases and from any list handed to setActions.
        /// </summary>
        public StateMachineTest filterStateMachine(List<testCases> filteredCases, List<testActions> filteredActions)
        {
            StateMachineTest filteredStateMachine = new StateMachineTest();
            // Filter Cases
            filteredStateMachine.Case = new List<StateMachineCase>();
            foreach (StateMachineCase caseInStateMachine in Case)
            {

                if (filteredCases.Contains(caseInStateMachine.Case))
                {
                    filteredStateMachine.Case.Add(caseInStateMachine);
                }// end If
            }// end foreach
            // Filter Actions
            foreach (StateMachineCase testCase in filteredStateMachine.Case)
            {
                int i = 0;
                // The index advances only when an action is kept, because RemoveAt shifts the next
                // item into position i.
                while (i < testCase.Actions.Count)
                {
                    if (!filteredActions.Contains(testCase.Actions[i].Action))
                    {
                        testCase.Actions.RemoveAt(i);
                    }// end If
                    else
                    {
                        i = i + 1;
                    }// end else
                }//end for while           
            }//end foreach  

            return filteredStateMachine;            
        }//end filterStateMachine
	}
}
