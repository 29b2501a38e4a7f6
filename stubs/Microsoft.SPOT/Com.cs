// Stand-in for the host emulator's com ports, which can't be had here: only the members that this
// project calls, written from those calls.
namespace Microsoft.SPOT.Emulator.Com
{
    using System;
    using System.IO;

    public enum TransportType
    {
        Usart
    }

    /// <summary>
    /// Names a com port; two handles with the same transport and number are equal.
    /// </summary>
    public struct ComPortHandle
    {
        public ComPortHandle(TransportType TransportType, Int32 PortNumber)
        {
            this.TransportType = TransportType;
            this.PortNumber = PortNumber;
        }

        public TransportType TransportType { get; }
        public Int32 PortNumber { get; }
    }

    /// <summary>
    /// A com port whose CLR side reads, writes and flushes go to Stream.
    /// </summary>
    public abstract class ComPortToStream : EmulatorComponent
    {
        public ComPortHandle ComPortHandle { get; set; }
        public Stream Stream { get; set; }

        public abstract Int32 AvailableBytes { get; }
    }
}
