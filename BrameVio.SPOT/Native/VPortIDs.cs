/*
 * Declares virtual port identifiers; VersionInfo casts its entry to ushort.
 */
namespace BrameVio.SPOT.Native
{
    enum VPortIDs : int
    {
        VPORT_DEV_VERSION = 0xEF00,
    }
}
