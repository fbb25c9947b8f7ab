/*
 * Holds one test action with the case it leads to, and checks actual values against that case's
 * expected list, keeping a per-position match record for reporting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Lanrino.RPOC;
using System.Windows.Controls;

namespace RPOC_Data_Manager {
    public class StateMachineAction
    {
        public testActions Action;
        public StateMachineCase Result;
        private List<bool> testResult;
        public StateMachineAction(){
            testResult = new List<bool>();
        }

        /// <summary>
        /// actual must have at least as many entries as Result.Expected. The method returns the
        /// mismatch count: expected [1,2,3] against actual [1,5,3] gives 1.
        /// </summary>
        public int compareExpected(List<int> actual){
            testResult.Clear();
            for (int i = 0; i < Result.Expected.Count; i++) {
                testResult.Add(actual[i] == Result.Expected[i]);
            }    
            return testResult.Count(x => !x);
        }
        public string getResult(){
            // For that example this gives "1 , 0 , 1"; the string is empty until compareExpected
            // has run.
            return string.Join(" , ", testResult.Select(x => x == false ? 0 : 1));
        }
	}
}
