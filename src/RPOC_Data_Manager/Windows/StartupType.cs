namespace RPOC_Data_Manager.Windows
{
    /// <summary>
    /// Startup choices: the first four match ConnectionType's names, then EXISTING and EXIT.
    /// </summary>
    public enum StartupType
    {
        NONE,
        MONITOR,
        SEND,
        RETRIEVE,
        EXISTING,
        EXIT
    }
}
