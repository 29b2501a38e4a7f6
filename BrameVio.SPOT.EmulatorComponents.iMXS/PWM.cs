/*
 * Receives PWM settings over a virtual COM port, turns each message into a PWMData record and
 * passes it to an overridable hook.
 */
using System;
using BrameVio.SPOT.Runtime.Serialization;

namespace BrameVio.SPOT.EmulatorComponents.iMXS
{
    internal class PWM : ComPortComponent
    {
        public PWM()
            : base((ushort) VPortIDs.VPORT_DEV_PWM, 9, 1)
        {
        }

        protected override void OnDataReceived()
        {
            // A new record for each message, so a subclass that keeps one is not overwritten
            // later.
            var receivedData = new PWMData();
            BinarySerializer.Deserialize(receivedData, DeviceViewStream);

            DeviceViewStream.Flush();

            OnPWMData(receivedData);
        }

        /// <summary>
        /// Does nothing here; a subclass overrides it to act on each decoded setting.
        /// </summary>
        protected virtual void OnPWMData(PWMData RxData) { }

        [Serializable]
        public class PWMData
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")] public UInt32 Frequency;
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")] public UInt32 Duty;
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")] public bool Enable;

            /// <summary>
            /// Only this assembly creates records, and each starts disabled with zero frequency and
            /// duty.
            /// </summary>
            internal PWMData()
            {
                Frequency = 0;
                Duty = 0;
                Enable = false;
            }
        }
    }
}
