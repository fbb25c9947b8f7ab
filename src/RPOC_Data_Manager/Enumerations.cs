/*
 * Enumerates connection modes and the states, actions and cases used when setting up and checking
 * tests.
 */
namespace RPOC_Data_Manager
{
    public enum ConnectionType
    {
        NONE,
        MONITOR,
        SEND,
        RETRIEVE
    }

    public enum bypassState
    {
        NORMAL,
        MOVING,
        STOPPED
    }

    public enum initialStates
    {
        NONE,
        ON,
        OFF,
        RST,
        SOFT
    }

    public enum preInitializeStates
    {
        NONE,
        INHIB,
        FORCE
    }

    /// <summary>
    /// NONE is -1, so every real action has a value from 0 to 14, in declaration order.
    /// </summary>
    public enum testActions
    {
        NONE = -1,
        CMD_RUN = 0,
        CMD_IDLE = 1,
        CMD_OFF = 2,
        CMD_SOFT = 3,
        ACT_RUN = 4,
        ACT_IDLE = 5,
        ACT_OFF = 6,
        ACT_SOFT = 7,
        ACT_INHIB = 8,
        ACT_FORCE = 9,
        CLR_ERR = 10,
        SENSE_ON = 11,
        SENSE_OFF = 12,
        CLR_INHIB = 13,
        CLR_FORCE = 14
    }

    /// <summary>
    /// Each case name is built from the member names of bypassState, initialStates and
    /// preInitializeStates, such as MOVING_OFF_SOFT_INHIB_FORCE. Values run from 0 for NONE to 30,
    /// in declaration order.
    /// </summary>
    public enum testCases
    {
        NONE,
        NORMAL_ON,
        NORMAL_OFF,
        STOPPED_ON,
        MOVING_OFF,
        MOVING_RST,
        NORMAL_RST,
        MOVING_RST_INHIB,
        NORMAL_RST_INHIB,
        MOVING_RST_FORCE,
        NORMAL_RST_FORCE,
        MOVING_INHIB,
        NORMAL_INHIB,
        NORMAL_FORCE,
        STOPPED_FORCE,
        NORMAL_ON_SOFT,
        NORMAL_OFF_SOFT,
        STOPPED_ON_SOFT,
        MOVING_OFF_SOFT,
        STOPPED_ON_MOVING,
        MOVING_OFF_STOPPED,
        MOVING_OFF_SOFT_INHIB,
        NORMAL_OFF_SOFT_INHIB,
        MOVING_INHIB_FORCE,
        NORMAL_INHIB_FORCE,
        NORMAL_ON_SOFT_FORCE,
        STOPPED_ON_SOFT_FORCE,
        STOPPED_ON_SOFT_MOVING,
        MOVING_OFF_SOFT_STOPPED,
        MOVING_OFF_SOFT_INHIB_FORCE,
        NORMAL_OFF_SOFT_INHIB_FORCE
    }
}
