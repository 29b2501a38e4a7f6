/*
 * Emulates a serial port over two byte FIFOs viewed by two FifoStreams. The stream given to the
 * emulator base reads DeviceWriteFIFO and writes ClrWriteFIFO, and DeviceViewStream uses the same
 * FIFOs swapped. Bytes the CLR writes wait until a subclass reads DeviceViewStream, and bytes the
 * subclass writes wait for the CLR. Both FIFO sizes must be set before SetupComponent builds the
 * streams, and CLR-side writes and flushes reach subclasses through OnDataReceived and OnFlush.
 */
namespace BrameVio.SPOT.EmulatorComponents
{
    using System;
    using Microsoft.SPOT.Emulator.Com;
    using System.IO;

    public class ComPortComponent: ComPortToStream, IDisposable
    {
        private FifoStream _DeviceViewStream;

        //  In this Component:
        //      o The CLR, like the emulator, is the "Write" half
        //      o The Device is the "Read" half
        //  
        //  In the Serial Library:
        //      o The CLR is the "Read" half
        //      o The Device is the "Write" half

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(Boolean Disposing)
        {
            // Disposing is false on the finalizer path, where the stream is left alone; the stream
            // is null if SetupComponent never ran.
            if (Disposing && _DeviceViewStream != null)
            {
                _DeviceViewStream.Dispose();
            }
        }

        public Int32 PortNumber
        {
            get
            {
                return this.ComPortHandle.PortNumber;
            }
            set
            {
                // Values above 65535 are rejected; the handle gets one more than the value, so 0
                // becomes port 1.
                if (value > UInt16.MaxValue)
                    throw new ArgumentOutOfRangeException("value");

                //  ComPortHandles are not 0-indexed.  You get an AccessViolation if the
                //  PortNumber is < 1.
                this.ComPortHandle = new ComPortHandle(TransportType.Usart, value + 1);
            }
        }

        private Fifo<Byte> ClrWriteFIFO;
        private Fifo<Byte> DeviceWriteFIFO;

        public Int32 ClrWriteFifoSize
        {
            get
            {
                return ClrWriteFIFO.Capacity;
            }
            set
            {
                this.ThrowIfNotConfigurable();
                // Replaces the FIFO with a new, empty one, which is allowed only while the
                // component is still configurable.
                ClrWriteFIFO = new Fifo<byte>(value);
            }
        }

        public Int32 DeviceWriteFifoSize
        {
            get
            {
                return DeviceWriteFIFO.Capacity;
            }
            set
            {
                this.ThrowIfNotConfigurable();
                DeviceWriteFIFO = new Fifo<byte>(value);
            }
        }

        public ComPortComponent()
            : base()
        {
        }

        public ComPortComponent(Int32 ClrWriteFifoSize, Int32 DeviceWriteFifoSize)
        {
            this.ClrWriteFifoSize     = ClrWriteFifoSize;
            this.DeviceWriteFifoSize = DeviceWriteFifoSize;
        }

        public ComPortComponent(Int32 PortNumber, Int32 ClrWriteFifoSize, Int32 DeviceWriteFifoSize)
            : this(ClrWriteFifoSize, DeviceWriteFifoSize)
        {
            this.PortNumber = PortNumber;
        }

        public override void SetupComponent()
        {
            base.SetupComponent();
            var aStream = new FifoStream(this.DeviceWriteFIFO, this.ClrWriteFIFO);

            // Only the CLR-side stream has handlers, so writes through DeviceViewStream raise no
            // hook.
            aStream.DataReceived += this.OnDataReceived;
            aStream.Flushed      += this.OnFlushed;
            this.Stream           = aStream;

            // Flushing either view empties both FIFOs, since FifoStream.Flush clears its read FIFO
            // and its write FIFO.
            this._DeviceViewStream = new FifoStream(this.ClrWriteFIFO, this.DeviceWriteFIFO);
        }

        private void OnDataReceived(object sender, EventArgs e)
        {
            this.OnDataReceived();
        }
        private void OnFlushed(object sender, EventArgs e)
        {
            this.OnFlush();
        }

        protected virtual void OnDataReceived()
        {
        }
        protected virtual void OnFlush()
        {
        }

        /// <summary>
        /// Counts the bytes in DeviceWriteFIFO that the device side has written and the CLR has not
        /// read yet.
        /// </summary>
        public override Int32 AvailableBytes
        {
            get
            {
                return ((FifoStream)this.Stream).AvailableBytes;
            }
        }

        protected FifoStream DeviceViewStream
        {
            get
            {
                return _DeviceViewStream;
            }
        }
    }
}
