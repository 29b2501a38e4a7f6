namespace BrameVio.SPOT.EmulatorComponents
{
    using System;

    /// <summary>
    /// A Simple Fifo
    /// </summary>
    public class Fifo<T> where T : new()
    {
        /// <summary>
        /// Ring buffer. Items sit from ReadIndex forward for _Count slots and wrap at
        /// Buffer.Length; WriteIndex is where the next item goes.
        /// </summary>
        private T[] Buffer;

        //  
        //  Read/Writes are (generally) atomic
        //      With the assumption that only one thread may read a Fifo and only another
        //      Thread may Write it.
        //

        //
        //  Write pointer and the Count are volatile because the ReadSynch may need to read
        //  them without holding a lock on the write synch
        //
        private volatile Int32  ReadIndex;
        private volatile Int32 WriteIndex;

        //
        //  Ensure the Read/Write pointer updates and inspections are atomic
        //
        private Object ReadSynch;
        private Object WriteSynch;

        /// <summary>
        /// Capacity must be positive; with zero the Count starts equal to the length, so the Fifo
        /// is always full and every write is dropped or throws.
        /// </summary>
        public Fifo(int  Capacity)
        {
            this. ReadSynch = new Object();
            this.WriteSynch = new Object();

            // The new T() constraint exists so there is a default filler for reads from an empty
            // Fifo and for slots after they are read.
            this._EmptyValue = new T();
            this.Buffer = new T[Capacity];
        }

        public int Capacity { get { return Buffer.Length; } }

        /// <summary>
        /// Remove everything from the Fifo atomically
        /// </summary>
        public void Flush()
        {
            // The read lock is taken before the write lock. Any other code needing both must use
            // the same order or it can deadlock against Flush.
            lock (ReadSynch)
            {
                lock (WriteSynch)
                {
                    //
                    //  Zero everything, but don't worry about zero-ing the data contents
                    //
                    this.ReadIndex  = 0;
                    this.WriteIndex = 0;
                    this._Count = 0;
                }
            }
        }

        //
        //  Read and Writing uses these
        //
        private volatile Int32 _Count;

        private T   _EmptyValue;

        private Boolean _ThrowOnWriteWhenFull;
        private Boolean _ThrowOnReadWhenEmpty;

        public bool IsEmpty   { get { return this._Count == 0; }             }
        public bool IsFull    { get { return this._Count == Buffer.Length; } }

        public int  Count { get { return this._Count; } }
        public T EmptyValue
        {
            get
            {
                return _EmptyValue;
            }
            set
            {
                _EmptyValue = value;
            }
        }

        public Boolean ThrowOnWriteWhenFull 
        {
            get
            {
                return _ThrowOnWriteWhenFull;
            }
            set
            {
                _ThrowOnWriteWhenFull = value;
            }
        }
        public Boolean ThrowOnReadWhenEmpty 
        { 
            get
            {
                return _ThrowOnReadWhenEmpty;
            }
            set
            {
                _ThrowOnReadWhenEmpty = value;
            } 
        }

        /// <summary>
        /// Read one value from the buffer
        /// </summary>
        public T Read()
        {
            // The empty check is made outside ReadSynch, so it relies on a single reader; two
            // readers could both pass it for the last item.
            if (IsEmpty)
            {
                if (_ThrowOnReadWhenEmpty)
                {
                    throw new InvalidOperationException("Attempt to read from an empty FIFO");
                }

                return this._EmptyValue;
            }

            return InternalRead();
        }
        /// <summary>
        /// Read "Count" values, starting at Offset, placing the values in the ReadBuffer
        /// </summary>
        public void Read(T[] ReadBuffer, int Offset, int Count)
        {
            // Count items are placed at ReadBuffer[Offset..Offset+Count-1]; each slot gets
            // EmptyValue once the Fifo runs dry, so Count 4 with 1 queued yields the item plus 3
            // fillers.
            for (int i = Offset; i < Offset + Count; i++)
            {
                ReadBuffer[i] = Read();
            }
        }

        private T InternalRead()
        {
            lock (ReadSynch)
            {
                T Result = this.Buffer[this.ReadIndex];
                // Clears the slot so the buffer holds no reference to a value already handed out.
                this.Buffer[this.ReadIndex] = this.EmptyValue;
                System.Threading.Interlocked.Decrement(ref this._Count);

                // Wraps the index: with capacity 4, index 3 advances to 0.
                this.ReadIndex = (this.ReadIndex + 1) % this.Buffer.Length;

                return Result;
            }
        }

        /// <summary>
        /// Write into the buffer
        /// </summary>
        public void Write(T Value)
        {
            // As with Read, the full check is outside the lock and assumes one writer thread.
            if (IsFull)
            {
                if (_ThrowOnWriteWhenFull)
                {
                    throw new InvalidOperationException("Attempt to write to a full FIFO");
                }

                return;
            }

            InternalWrite(Value);
        }
        /// <summary>
        /// Write at most Count values starting at Offset in WriteBufffer to the buffer
        /// </summary>
        public void Write(T[] WriteBuffer, int Offset, int Count)
        {
            // Items past the free space are silently dropped, or the first overflowing one throws
            // when ThrowOnWriteWhenFull is set; earlier items stay written.
            for (int i = Offset; i < Offset + Count; i++)
            {
                Write(WriteBuffer[i]);
            }
        }

        private void InternalWrite(T Value)
        {
            lock (WriteSynch)
            {
                this.Buffer[this.WriteIndex] = Value;
                System.Threading.Interlocked.Increment(ref this._Count);

                this.WriteIndex = (this.WriteIndex + 1) % this.Buffer.Length;
            }
        }
    }
}
