/*
 * Enumerates map kinds; SERIAL_8500_SLAVE is fixed at 12, so TCP_8500_SLAVE becomes 13.
 */
namespace Lanrino.CommonPlatform.Maps
{
    public enum CP_MapType
    {
        NO_MAP,
        SERIAL_MODBUS_SLAVE,
        TCP_MODBUS_SLAVE,
        SERIAL_MODBUS_SCANNER,
        TCP_MODBUS_SCANNER,
        SERIAL_8500_SLAVE = 12,
        TCP_8500_SLAVE
    }
}
