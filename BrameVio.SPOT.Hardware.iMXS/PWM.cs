/*
 * Drives the PWM output by serializing a frequency, duty and enable record to a virtual-port
 * channel. The channel is static, so only one PWM object can exist at a time. Each change rewrites
 * the whole record while holding a lock on it.
 */
using System;
using Microsoft.SPOT;
using BrameVio.SPOT.Native;

namespace BrameVio.SPOT.Hardware.iMXS {
    public class PWM : DisposableObject {
        [Serializable]
        private class PWMData {
            public uint Frequency;
            public uint Duty;
            public bool Enable;
        }
        private PWMData Data = new PWMData();
        /// <summary>
        /// A non-null value means some PWM instance owns the channel, and the constructor refuses
        /// to run.
        /// </summary>
        private static VPortDriver VPortChannel = null;

        protected override void Dispose(bool disposing) {
            if(this.IsDisposed == false) {
                if(disposing == true) {
                    // Clearing the static field after disposing lets a later constructor open a
                    // fresh channel.
                    PWM.VPortChannel.Dispose();
                    PWM.VPortChannel = null;
                }
            }
        }

        public PWM()
            : base() {
            if(PWM.VPortChannel != null) {
                throw new InvalidOperationException("PWM already in use");
            }
            PWM.VPortChannel = new VPortDriver((int)vportid.VPORT_DEV_PWM);
        }

        public void Disable() {
            lock(Data) {
                // Frequency and Duty keep their last configured values, and only Enable changes
                // before the record is written.
                Data.Enable = false;
                PWM.VPortChannel.Write(Data);
            }
        }

        public void Configure(UInt32 Frequency,UInt32 Duty) {
			lock(Data) {
                Data.Frequency = Frequency;
                Data.Duty = Duty;
                Data.Enable = true;
                PWM.VPortChannel.Write(Data);
            }
        }
    }
}
