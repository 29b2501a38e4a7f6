/*
 * Virtual-port device IDs; PWM opens its VPortDriver with VPORT_DEV_PWM.
 */
using Microsoft.SPOT;

namespace BrameVio.SPOT.Hardware.iMXS {
    internal enum vportid {
        VPORT_DEV_PWM = 61185
    }
}
