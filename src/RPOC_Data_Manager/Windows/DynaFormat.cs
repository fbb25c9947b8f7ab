/*
 * Picks a format: NONE, WDYN or DYN, numbered 0 to 2.
 */
namespace RPOC_Data_Manager.Windows
{
    public enum DynaFormat
    {
        NONE,
        WDYN,
        DYN
    }
}
