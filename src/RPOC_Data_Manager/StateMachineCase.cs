/*
 * Describes one state-machine test case whose enum value name encodes its states as
 * underscore-separated tokens. Setting Case splits that name and sorts each token into the bypass,
 * initial or pre-initialize state list, so those lists exist only after Case is assigned. The case
 * also carries its actions and an expected-value list, which this class never fills itself.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Lanrino.RPOC;
using System.Windows.Controls;

namespace RPOC_Data_Manager {
	public class StateMachineCase
	{
        private testCases _Case;
        public List<StateMachineAction> Actions;
        public List<int> Expected ;
        public List < preInitializeStates > preInitializeStatesList ;
        public List<initialStates> initialStatesList ;
        public List<bypassState> bypassStateList;
        public testCases Case
        {
            get
            {
                return _Case;
            }
            set
            {
                _Case = value;
                // The name is parsed again on every assignment, and the three lists are replaced
                // rather than added to.
                ParseCase();
            }
        }
        public StateMachineCase(){
           

        }
		private void ParseCase(){
            preInitializeStatesList = new List<preInitializeStates>();
            initialStatesList = new List<initialStates>();
            bypassStateList = new List<bypassState>();
            // A value named ON_NORMAL would put ON in initialStatesList and NORMAL in
            // bypassStateList. Token order and repeats are kept.
            foreach (string c in _Case.ToString().Split('_'))
            {
                if (c.Equals(bypassState.NORMAL.ToString()))
                {
                    bypassStateList.Add(bypassState.NORMAL);
                }
                else if (c.Equals(bypassState.MOVING.ToString()))
                {
                    bypassStateList.Add(bypassState.MOVING);
                }
                else if (c.Equals(bypassState.STOPPED.ToString()))
                {
                    bypassStateList.Add(bypassState.STOPPED);
                }
                else if (c.Equals(initialStates.OFF.ToString()))
                {
                    initialStatesList.Add(initialStates.OFF);
                }
                else if (c.Equals(initialStates.ON.ToString()))
                {
                    initialStatesList.Add(initialStates.ON);
                }
                else if (c.Equals(initialStates.RST.ToString()))
                {
                    initialStatesList.Add(initialStates.RST);
                }
                else if (c.Equals(initialStates.SOFT.ToString()))
                {
                    initialStatesList.Add(initialStates.SOFT);
                }
                else if (c.Equals(preInitializeStates.FORCE.ToString()))
                {
                    preInitializeStatesList.Add(preInitializeStates.FORCE);
                }
                else if (c.Equals(preInitializeStates.INHIB.ToString()))
                {
                    preInitializeStatesList.Add(preInitializeStates.INHIB);
                }
                else
                {
                    // A token matching none of the known state names throws, so the setter fails
                    // and leaves the lists partly filled.
                    throw new ArgumentNullException();
                }

            }
		}

		
	}
}
