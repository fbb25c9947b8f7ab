/*
 * Defines the application mode, card request and location codes, how errors are shown, and the
 * event categories.
 */
namespace RPOC_Data_Manager.Utilities
{
    public enum AppMode
    {
        Online,
        Offline
    }

    /// <summary>
    /// Each request type has an explicit code, so a value is set apart by its code rather than by
    /// its position.
    /// </summary>
    public enum CardDataRequestType
    {
        Live = 0x4c,
        Event = 0x45,
        Startup = 0x4e,
        Current = 0x50,
        Shutdown = 0x53
    }

    public enum CardLocationType
    {
        Surface = 0x53,
        Downhole = 0x44,
        Both = 0x42
    }

    public enum ErrorType
    {
        POPUP,
        STATUSBAR
    }

    /// <summary>
    /// The values are powers of two, so a combination such as Fault | Alarm, which is 3, stays
    /// distinct from each single category.
    /// </summary>
    public enum EventCollectionType
    {
        Fault = 1,
        Alarm = 2,
        Plain = 4
    }
}
