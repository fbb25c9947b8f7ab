/*
 * Enumerates check methods, master or slave device roles, and the 8500 or 8550 protocols.
 */
namespace System.IO.Protocol
{
    public enum CheckType
    {
        CheckCRC,
        CheckSUM
    }

    public enum DeviceType
    {
        Master,
        Slave
    }

    public enum ProtocolType
    {
        ProtocolType8500,
        ProtocolType8550
    }
}
