/*
 * Checks the port building blocks. It covers Fifo's wrap, empty and full handling, and that its
 * count holds with one writer thread and one reader. It also shows FifoStream pairs acting as the
 * two ends of a link, the version port's reply and the PWM port's decoding. RecordingPWM keeps
 * each PWMData the port decodes, and Record returns its frequency, duty and enable for comparison;
 * DeviceLibraryTests uses it too.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BrameVio.SPOT.EmulatorComponents;
using BrameVio.SPOT.EmulatorComponents.iMXS;
using Xunit;

namespace BrameVio.SPOT.Tests
{
    class RecordingPWM : PWM
    {
        /// <summary>
        /// Holds each decoded record in the order it arrived.
        /// </summary>
        public readonly List<PWMData> Received = new List<PWMData>();

        protected override void OnPWMData(PWMData RxData)
        {
            this.Received.Add(RxData);
        }

        public Object[] Record(Int32 Index)
        {
            var Data = this.Received[Index];
            return new Object[] { Data.Frequency, Data.Duty, Data.Enable };
        }
    }

    public class PortTests
    {
        [Fact]
        public void FifoWrapsAndHandlesEmptyAndFull()
        {
            var Fifo = new Fifo<Int32>(2) { EmptyValue = -1 };
            // With capacity 2, the Fifo stores 1 and 2 and drops 3 rather than throwing, since
            // ThrowOnWriteWhenFull is still off.
            Fifo.Write(new[] { 1, 2, 3 }, 0, 3);
            Assert.True(Fifo.IsFull);
            Assert.Equal(1, Fifo.Read());
            // Reading 1 frees a slot, and 4 goes into it, which needs the write position to wrap.
            // The queue now holds 2 and 4.
            Fifo.Write(4);

            var Items = new Int32[3];
            // The third read finds the queue empty and yields EmptyValue, -1.
            Fifo.Read(Items, 0, 3);
            Assert.Equal(new[] { 2, 4, -1 }, Items);

            Fifo.ThrowOnReadWhenEmpty = true;
            Assert.Throws<InvalidOperationException>(() => Fifo.Read());
            Fifo.Write(5);
            Fifo.Write(6);
            Fifo.ThrowOnWriteWhenFull = true;
            // When the queue is full and ThrowOnWriteWhenFull is on, a write throws. Flush then
            // empties the queue.
            Assert.Throws<InvalidOperationException>(() => Fifo.Write(7));
            Fifo.Flush();
            Assert.True(Fifo.IsEmpty);
        }

        [Fact]
        public void FifoKeepsItsCountWhileOneThreadWritesAndAnotherReads()
        {
            // Capacity 16 against 100000 items makes the positions wrap many times while both
            // threads run. Every item must come out once and in order.
            var Fifo = new Fifo<Int32>(16);
            const Int32 Total = 100000;
            var Writer = Task.Run(() =>
            {
                for (int i = 1; i <= Total; i++)
                {
                    SpinWait.SpinUntil(() => !Fifo.IsFull);
                    Fifo.Write(i);
                }
            });
            for (int i = 1; i <= Total; i++)
            {
                Assert.True(SpinWait.SpinUntil(() => !Fifo.IsEmpty, 5000), "Item " + i + " never came");
                Assert.Equal(i, Fifo.Read());
            }
            Writer.Wait();
            Assert.Equal(0, Fifo.Count);
        }

        [Fact]
        public void FifoStreamsOverOnePairAreTheTwoEndsOfALink()
        {
            var Forth = new Fifo<Byte>(4);
            var Back = new Fifo<Byte>(4);
            // The two streams take the same pair of Fifos in opposite order, so what one writes
            // the other reads.
            var Near = new FifoStream(Back, Forth);
            var Far = new FifoStream(Forth, Back);
            Int32 Received = 0, Flushed = 0;
            Near.DataReceived += (s, e) => Received++;
            Near.Flushed += (s, e) => Flushed++;

            // Near's own Write raises its DataReceived once for the two bytes.
            Near.Write(new Byte[] { 1, 2 }, 0, 2);
            Assert.Equal(1, Received);
            Assert.Equal(2, Far.AvailableBytes);
            var Buffer = new Byte[3];
            // Read returns the 3 bytes asked for although only two were waiting; the third comes
            // out as 0.
            Assert.Equal(3, Far.Read(Buffer, 0, 3));
            Assert.Equal(new Byte[] { 1, 2, 0 }, Buffer);

            Far.Write(new Byte[] { 3 }, 0, 1);
            // Near.Flush raises Flushed and discards the byte Far wrote, leaving nothing to read.
            Near.Flush();
            Assert.Equal(1, Flushed);
            Assert.Equal(0, Near.AvailableBytes);
        }

        [Fact]
        public void VersionPortAnswersAFlushWithTheVersion()
        {
            var Version = new VersionInfo { Major = 1, Minor = 2, Build = 3, Revision = 0x04050607 };
            Version.SetupComponent();
            Version.Stream.Flush();
            var Data = new Byte[16];
            Version.Stream.Read(Data, 0, 16);

            // Each field is four little-endian bytes, in the order Major, Minor, Build, Revision,
            // so Revision 0x04050607 comes out as 7, 6, 5, 4.
            Assert.Equal(new Byte[] { 1, 0, 0, 0, 2, 0, 0, 0, 3, 0, 0, 0, 7, 6, 5, 4 }, Data);
            // Once set up, the version can no longer be changed.
            Assert.Throws<InvalidOperationException>(() => Version.Major = 5);
        }

        [Fact]
        public void PwmPortDecodesEachRecord()
        {
            var Pwm = new RecordingPWM();
            Pwm.SetupComponent();
            // Nine bytes in a single write make one record, decoded in field order.
            Pwm.Stream.Write(new Byte[] { 0xE8, 0x03, 0, 0, 25, 0, 0, 0, 1 }, 0, 9);

            Assert.Equal(new Object[] { 1000u, 25u, true }, Pwm.Record(0));
        }
    }
}
