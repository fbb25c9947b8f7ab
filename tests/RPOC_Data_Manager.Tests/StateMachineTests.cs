/*
 * Tests the state-machine test cases: splitting a case name into bypass, initial and
 * pre-initialize state lists, and comparing observed results against a case's expected list.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace RPOC_Data_Manager.Tests
{
    public class StateMachineTests
    {
        [Fact]
        public void CaseNameFillsTheThreeStateListsAndAnUnknownPartIsRejected()
        {
            // The name is split on underscores, and each part goes into the list of the enum that
            // defines it, keeping its order. NONE belongs to none of those enums and makes the
            // setter throw.
            StateMachineCase testCase = new StateMachineCase() { Case = testCases.MOVING_OFF_SOFT_INHIB_FORCE };

            Assert.Equal(new List<bypassState> { bypassState.MOVING }, testCase.bypassStateList);
            Assert.Equal(new List<initialStates> { initialStates.OFF, initialStates.SOFT }, testCase.initialStatesList);
            Assert.Equal(new List<preInitializeStates> { preInitializeStates.INHIB, preInitializeStates.FORCE }, testCase.preInitializeStatesList);

            Assert.Throws<ArgumentNullException>(() => new StateMachineCase() { Case = testCases.NONE });
        }

        [Fact]
        public void CompareExpectedCountsMismatchesAndGetResultShowsThem()
        {
            StateMachineAction action = new StateMachineAction()
            {
                Action = testActions.CMD_RUN,
                Result = new StateMachineCase() { Case = testCases.NORMAL_ON, Expected = new List<int> { 0, 1, 1, 0, 0, 0, 1 } }
            };

            // Expected {0,1,1,0,0,0,1} and observed {0,0,1,0,1,0,1} differ at positions 1 and 4,
            // so the result is 2. `getResult` then gives 1 for each match and 0 for each mismatch,
            // joined with " , ".
            Assert.Equal(2, action.compareExpected(new List<int> { 0, 0, 1, 0, 1, 0, 1 }));
            Assert.Equal("1 , 0 , 1 , 1 , 0 , 1 , 1", action.getResult());
            Assert.Equal(0, action.compareExpected(new List<int> { 0, 1, 1, 0, 0, 0, 1 }));
        }
    }
}
