/*
 * Tests BinarySerializer round trips: field order with base-class fields first, the byte layout of
 * integers, strings, arrays and booleans, values held in Object or base-typed fields, and the
 * argument checks when deserializing by type.
 */
using System;
using System.IO;
using BrameVio.SPOT.Runtime.Serialization;
using Xunit;

namespace BrameVio.SPOT.Tests
{
    public class SerializerTests
    {
        [Serializable]
        public class Base
        {
            public Int32 First;
        }

        [Serializable]
        public class Record : Base
        {
            public String Name;
            public UInt16[] Values = new UInt16[2];
            public Boolean Flag;
        }

        public class Mixed
        {
            /// <summary>
            /// Deserialize makes a new Mixed from these initializers, so Boxed starts as an Int32
            /// and Nested as a Record; the round-trip test expects Boxed back as Int32 7 and Nested
            /// as a Record.
            /// </summary>
            public Object Boxed = 0;
            public Base Nested = new Record();
            public Single Ratio;
            public Double Scale;
            public Int32 Last;
        }

        class NoDefaultConstructor
        {
            public NoDefaultConstructor(Int32 Value) { }
        }

        [Fact]
        public void FieldsAreWrittenInOrderBaseFirstAndReadBack()
        {
            var Record = new Record { First = 1, Name = "hi", Values = new UInt16[] { 0x0203, 4 }, Flag = true };
            var Bytes = BinarySerializer.Serialize(Record);
            // The expected bytes are First as 1 in four little-endian bytes, "hi" after a length
            // byte of 2, both UInt16 elements low byte first with no count before them, and true
            // as 1.
            Assert.Equal(new Byte[] { 1, 0, 0, 0, 2, (Byte)'h', (Byte)'i', 3, 2, 4, 0, 1 }, Bytes);

            var Back = (Record)BinarySerializer.Deserialize(new MemoryStream(Bytes), typeof(Record));
            Assert.Equal(new Object[] { 1, "hi", (UInt16)0x0203, (UInt16)4, true }, new Object[] { Back.First, Back.Name, Back.Values[0], Back.Values[1], Back.Flag });
        }

        [Fact]
        public void ValuesAreWrittenByTheirOwnTypeAsTheyAreRead()
        {
            var Mixed = new Mixed { Boxed = 7, Nested = new Record { First = 1, Name = "n", Flag = true }, Ratio = 0.5f, Scale = 2.25, Last = 9 };
            var Back = (Mixed)BinarySerializer.Deserialize(BinarySerializer.Serialize(Mixed), typeof(Mixed));
            Assert.Equal(new Object[] { 7, "n", true, 0.5f, 2.25, 9 }, new Object[] { Back.Boxed, ((Record)Back.Nested).Name, ((Record)Back.Nested).Flag, Back.Ratio, Back.Scale, Back.Last });
        }

        [Fact]
        public void DeserializingByTypeNeedsADefaultConstructorAndAType()
        {
            // A type with no parameterless constructor gives ArgumentException and a null type
            // gives ArgumentNullException.
            Assert.Throws<ArgumentException>(() => BinarySerializer.Deserialize(new Byte[1], typeof(NoDefaultConstructor)));
            Assert.Throws<ArgumentNullException>(() => BinarySerializer.Deserialize(new Byte[1], null));
        }
    }
}
