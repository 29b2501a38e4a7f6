namespace BrameVio.SPOT.Native
{
    using System;
    using Microsoft.SPOT.Hardware;
    using BrameVio.SPOT.Runtime.Serialization;

    /// <summary>
    /// Device end of a virtual port: the serial port whose number is the port id. The emulator
    /// side decodes what arrives with BinarySerializer, in field order.
    /// </summary>
    public class VPortDriver : IDisposable
    {
        private SerialPort Port;

        public VPortDriver(Int32 PortId)
        {
            this.Port = new SerialPort((SerialPort.Serial)PortId);
        }

        /// <summary>
        /// Sends the object's fields in one write, so the emulator receives the whole record at
        /// once.
        /// </summary>
        public void Write(Object o)
        {
            Byte[] Buffer = BinarySerializer.Serialize(o);
            this.Port.Write(Buffer, 0, Buffer.Length);
        }

        public void Dispose()
        {
            this.Port.Dispose();
        }
    }
}
