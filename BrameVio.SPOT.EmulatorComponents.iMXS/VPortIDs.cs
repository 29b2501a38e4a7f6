/*
 * Numeric virtual port IDs; PWM casts its entry to ushort.
 */
namespace BrameVio.SPOT.EmulatorComponents.iMXS
{
    enum VPortIDs
    {
        VPORT_DEV_VERSION       = 61184,
        VPORT_DEV_PWM           = 61185
    }
}
