/*
 * Lists the data types a parameter can hold, from commands and booleans to date-time, valued 0 to
 * 12.
 */
namespace Lanrino.CommonPlatform.ParameterDefinitions
{
    public enum CP_Datatype
    {
        DT_COMMAND,
        DT_BOOLEAN,
        DT_UINT8,
        DT_UINT16,
        DT_INT16,
        DT_FLOAT32,
        DT_UINT32,
        DT_INT32,
        DT_FLOAT64,
        DT_TAG,
        DT_STRING,
        DT_LONG_STRING,
        DT_DATEANDTIME
    }
}
