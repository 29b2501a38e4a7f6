/*
 * Presents a pair of Fifo<byte> queues as a non-seekable Stream, where reads drain ReadFifo and
 * writes fill WriteFifo. Two instances built over the same FIFOs in swapped order therefore act as
 * the two ends of a duplex pipe. Writes raise DataReceived and Flush raises Flushed, both with
 * null event args, after the FIFOs have been updated.
 */
namespace BrameVio.SPOT.EmulatorComponents
{
    using System;
    using System.IO;

    public class FifoStream : Stream
    {
        private Fifo<Byte>  ReadFifo;
        private Fifo<Byte> WriteFifo;

        public FifoStream(Fifo<byte> ReadFifo, Fifo<Byte> WriteFifo)
        {
            this.ReadFifo  =  ReadFifo;
            this.WriteFifo = WriteFifo;
        }

        private event EventHandler _DataReceived;
        public  event EventHandler  DataReceived
        {
            // Subscription changes lock on the instance so that concurrent add and remove calls
            // don't lose handlers.
            add
            {
                lock(this)
                    _DataReceived += value;
            }
            remove
            {
                lock (this)
                    _DataReceived -= value;
            }
        }

        private event EventHandler _Flushed;
        public  event EventHandler  Flushed
        {
            add
            {
                lock (this)
                    _Flushed += value;
            }
            remove
            {
                lock (this)
                    _Flushed -= value;
            }
        }

        public override void Flush()
        {
            // Both directions are emptied; each Fifo.Flush resets its indices and count while
            // holding both of its locks.
            ReadFifo. Flush();
            WriteFifo.Flush();

            if (_Flushed != null)
                _Flushed(this, null);
        }

        public override int  Read(byte[] buffer, int offset, int count)
        {
            this.ReadFifo.Read(buffer, offset, count);
            return count;
        }
        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // When WriteFifo is full, the remaining bytes are dropped without error unless its
            // ThrowOnWriteWhenFull is set; the event fires once per call, after every byte has
            // been offered.
            this.WriteFifo.Write(buffer, offset, count);

            if (_DataReceived != null)
                _DataReceived(this, null);
        }

        public int AvailableBytes
        {
            get
            {
                // These are the bytes this end can read now; the peer stream sees the same FIFO as
                // its outgoing queue.
                return this.ReadFifo.Count;
            }
        }

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }
        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        public override long Length
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public override long Position
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }
    }
}
