using System;
using System.IO;
using System.Reflection;

namespace BrameVio.SPOT.Runtime.Serialization
{
    /// <summary>
    /// Writes fields in declaration order with no type tags or lengths, so reading back needs an
    /// object of the same type with the same shape, including pre-sized arrays.
    /// </summary>
    public static class BinarySerializer
    {
        #region Public API - static methods

        /// <summary>
        /// Serialize the object 'o' into the array of bytes.
        /// </summary>
        /// <param name="o">Object to serialize.</param>
        /// <returns>Serialized array of bytes.</returns>
        /// <remarks>Note that you cannot serialize (through this class) a delegate (callback) because they are not serializable</remarks>
        static public byte[] Serialize(object o)
        {
            byte[] Buffer;
            using (MemoryStream Stream = new MemoryStream())
            {
                Serialize(o, Stream);
                Buffer = Stream.ToArray();
            }
            return Buffer;
        }

        /// <summary>
        /// Serialize the object 'o' into the Stream passed.
        /// </summary>
        /// <param name="o">Object to serialize.</param>
        /// <param name="stream">Stream to serialize the object into.</param>
        /// <remarks>The serialized object is written at the current position of the stream.</remarks>
        static public void Serialize(object o, Stream stream)
        {
            // Disposing the writer also closes the caller's stream, so the stream cannot be used
            // after this returns.
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                SerializeFields(writer, o);
            }
        }

        /// <summary>
        /// Deserialize the object 'o' from the Stream passed.
        /// </summary>
        /// <param name="o">Object to DeSerialize</param>
        /// <param name="stream">Stream from which to DeSerialize the object.</param>
        /// <seealso cref="Deserialize(byte[],Type)"/>
        static public void Deserialize(object o, Stream stream)
        {
            // Disposing the reader closes the caller's stream as well.
            using (BinaryReader reader = new BinaryReader(stream))
            {
                DeserializeFields(reader, o);
            }
        }

        /// <summary>
        /// Deserialize the object 'o' from the Buffer passed.
        /// </summary>
        /// <param name="o">Object to DeSerialize</param>
        /// <param name="Buffer">Buffer from which to DeSerialize the object.</param>
        /// <remarks>if 'Buffer' is null, then a new array of bytes (of one element) is created and passed to
        /// MemoryStream class as the byte array to serialize from.</remarks>
        static public void Deserialize(object o, byte[] Buffer)
        {
            // A null buffer is swapped for a single zero byte so the stream is never empty;
            // reading anything past that byte throws EndOfStreamException.
            using (MemoryStream Stream = new MemoryStream((Buffer == null) ? new byte[1] : Buffer))
            {
                Deserialize(o, Stream);
            }
        }

        /// <summary>
        /// Given a byte array 'Buffer', deserialize it into an object of type 'T' and return it.
        /// </summary>
        /// <param name="Buffer">Buffer to DeSerialize the object from.</param>
        /// <param name="T">Type of object to create and DeSerialize the data from buffer into.</param>
        /// <returns>Object with data from 'Buffer' deserialized into it.</returns>
        /// <remarks>Type must have a public default constructor. Only uint, bool, char, ushort, int, string and
        /// constructed types used strictly for data members are allowed.</remarks>
        static public object Deserialize(byte[] Buffer, Type T)
        {
            if (T == null)
            {
                throw new ArgumentNullException("T");
            }
            // An empty type list asks for the parameterless constructor; a null result means there
            // is no public one.
            ConstructorInfo Ctor = T.GetConstructor(new Type[]{});
            if (Ctor == null)
            {
                throw new ArgumentException("Type must have public default constructor to DeSerialize", T.Name);
            }
            // Fields keep whatever the constructor set, and arrays it allocates fix how many
            // elements are read.
            object o = Ctor.Invoke(null);
            BinarySerializer.Deserialize(o, Buffer);
            return o;
        }

        /// <summary>
        /// Deserialize the object type 'T' from the stream 'S'.
        /// </summary>
        /// <param name="S">Stream to DeSerialize the object from</param>
        /// <param name="T">Type of object to create and DeSerialize the data from the stream into.</param>
        /// <returns>Object with data from 's' deserialized into it.</returns>
        /// <remarks>Type must have a public default constructor. Only uint, bool, char, ushort, int, string and
        /// constructed types used strictly for data members are allowed.</remarks>
        static public object Deserialize(Stream S, Type T)
        {
            if (T == null)
            {
                throw new ArgumentNullException("T");
            }
            ConstructorInfo Ctor = T.GetConstructor(new Type[] { });
            if (Ctor == null)
            {
                throw new ArgumentException("Type must have public default constructor to DeSerialize", T.Name);
            }
            object o = Ctor.Invoke(null);
            BinarySerializer.Deserialize(o, S);
            return o;
        }

        #endregion

        #region Deserialize - stream extraction private methods

        static private void DeserializeFields(BinaryReader reader, object o)
        {
            // o must not be null; GetType would throw here.
            Type T = o.GetType();
            if (T.IsArray)
            {
                // handle top-level array differently
                InternalDeserializeInstance(reader, o, T);
            }
            else
            {
                // Field order here must match InternalSerializeFields exactly or every later value
                // is read from the wrong offset.
                InternalDeserializeFields(reader, o, T);
            }
        }

        static private void InternalDeserializeFields(BinaryReader reader, object o, Type t)
        {
            // get the basetype and invoke on it (used for inheritance checks
            if (t.BaseType != null)
            {
                // Base-class fields are read before derived ones, matching the write order.
                InternalDeserializeFields(reader, o, t.BaseType);
            }
            foreach (FieldInfo Field in t.GetFields(
                                    BindingFlags.DeclaredOnly |
                                    BindingFlags.Instance |
                                    BindingFlags.Public |
                                    BindingFlags.NonPublic))
            {
                // Fields whose type is not marked serializable are skipped on both sides, so they
                // keep their constructed values.
                if (Field.FieldType.IsSerializable)
                {
                    Type FieldType = Field.FieldType;
                    // update the fieldvalue and set it its a class or its not null
                    object FieldValue = Field.GetValue(o);
                    // The current value is passed in so arrays and nested objects are filled in
                    // place, with their runtime type used.
                    FieldValue = InternalDeserializeInstance(reader, FieldValue, FieldType);

                    Field.SetValue(o, FieldValue);
                }
            }
        }

        /// <summary>
        /// Deserialize an instance from the binary reader
        /// </summary>
        /// <param name="reader">Reader to read data from</param>
        /// <param name="o">Instance of the object being DeSerialized</param>
        /// <param name="t">Type of the instance being DeSerialized</param>
        /// <returns>Value to be assigned to the object</returns>
        static private object InternalDeserializeInstance(BinaryReader reader, object o, Type t)
        {
            // A non-null current value overrides the declared type, so a field typed as a base
            // class reads as its actual subclass.
            if (o != null)
            {
                t = o.GetType();
            }
            // Because t was just set from o, this check cannot fail as written.
            if ((o != null) && (o.GetType() != t))
            {
                throw new ArgumentException("type 't' doesn't match provided object 'o'");
            }
            if (t == typeof(bool))
            {
                return reader.ReadBoolean();
            }
            else if (t == typeof(char))
            {
                return reader.ReadChar();
            }
            else if (t == typeof(sbyte))
            {
                return reader.ReadSByte();
            }
            else if (t == typeof(byte))
            {
                return reader.ReadByte();
            }
            else if (t == typeof(short))
            {
                return reader.ReadInt16();
            }
            else if (t == typeof(ushort))
            {
                return reader.ReadUInt16();
            }
            else if (t == typeof(int))
            {
                return reader.ReadInt32();
            }
            else if (t == typeof(uint))
            {
                return reader.ReadUInt32();
            }
            else if (t == typeof(long))
            {
                return reader.ReadInt64();
            }
            else if (t == typeof(ulong))
            {
                return reader.ReadUInt64();
            }
            else if (t == typeof(float))
            {
                return reader.ReadSingle();
            }
            else if (t == typeof(double))
            {
                return reader.ReadDouble();
            }
            else if (t == typeof(string))
            {
                return reader.ReadString();
            }
            else if (t.IsArray)
            {
                Array A = (Array)o;
                // No length is stored, so the element count comes from the array already in place;
                // a null array field throws here.
                for (int i = 0; i < A.Length; i++)
                {
                    object OI = A.GetValue(i);
                    OI = InternalDeserializeInstance(reader, OI, t.GetElementType());
                    A.SetValue(OI, i);
                }
                return o;
            }
            else if (t.IsValueType || t.IsClass)
            {
                // Nested objects are filled in place, so a null nested reference cannot be
                // recreated.
                DeserializeFields(reader, o);
                return o;
            }
            else
            {
                throw new ArgumentException(@"unsupported type for parameter 'o'");
            }
        }

        #endregion
        #region Serialize - stream output private methods

        static private void SerializeFields(BinaryWriter writer, object o)
        {
            Type T = o.GetType();
            if (T.IsArray)
            {
                // handle top-level array differently
                InternalSerializeInstance(writer, o, T);
            }
            else
            {
                InternalSerializeFields(writer, o, T);
            }
        }

        static private void InternalSerializeFields(BinaryWriter writer, object o, Type T)
        {
            // get the basetype and invoke on it (used for inheritance checks
            if (T.BaseType != null)
            {
                // Passing the base type through InternalSerializeInstance writes base-class fields
                // first; a base of object writes nothing because it has no instance fields.
                InternalSerializeInstance(writer, o, T.BaseType);
            }
            // strings are serialized directly rather than field by field
            if (T == typeof(string))
            {
                InternalSerializeInstance(writer, o, T);
                return;
            }
            foreach (FieldInfo Field in T.GetFields(
                                    BindingFlags.DeclaredOnly |
                                    BindingFlags.Instance |
                                    BindingFlags.Public |
                                    BindingFlags.NonPublic))
            {
                if (Field.FieldType.IsSerializable)
                {
                    // As on the read side, a value's runtime type decides the encoding, so a
                    // subclass stored in a base-typed field writes all its fields; a null value
                    // falls back to the declared type.
                    object FieldValue = Field.GetValue(o);
                    InternalSerializeInstance(writer, FieldValue, (FieldValue != null) ? FieldValue.GetType() : Field.FieldType);
                }
            }
        }

        static private void InternalSerializeInstance(BinaryWriter writer, object o, Type t)
        {
            if (t == typeof(bool))
            {
                writer.Write((bool)o);
            }
            else if (t == typeof(char))
            {
                writer.Write((char)o);
            }
            else if (t == typeof(sbyte))
            {
                writer.Write((sbyte)o);
            }
            else if (t == typeof(byte))
            {
                writer.Write((byte)o);
            }
            else if (t == typeof(short))
            {
                writer.Write((short)o);
            }
            else if (t == typeof(ushort))
            {
                writer.Write((ushort)o);
            }
            else if (t == typeof(int))
            {
                writer.Write((int)o);
            }
            else if (t == typeof(uint))
            {
                writer.Write((uint)o);
            }
            else if (t == typeof(long))
            {
                writer.Write((long)o);
            }
            else if (t == typeof(ulong))
            {
                writer.Write((ulong)o);
            }
            else if (t == typeof(float))
            {
                writer.Write((float)o);
            }
            else if (t == typeof(double))
            {
                writer.Write((double)o);
            }
            else if (t == typeof(string))
            {
                // A null string is written as an empty string, so it reads back as "" and not
                // null.
                if (o == null)
                {
                    writer.Write("");
                }
                else
                {
                    writer.Write((string)o);
                }
            }
            else if (t.IsArray)
            {
                Array A = (Array)o;
                // Only the elements are written, with no count, which is why the reader needs a
                // pre-sized array; a null array throws here.
                for (int i = 0; i < A.Length; i++)
                {
                    object OI = A.GetValue(i);

                    // Each element is encoded by its runtime type, so a null element throws at
                    // GetType.
                    InternalSerializeInstance(writer, OI, OI.GetType());
                }
            }
            else if (t.IsValueType || t.IsClass)
            {
                // Structs and classes are written field by field; a null object writes nothing for
                // its own fields and throws only once a value-type field cast is reached.
                InternalSerializeFields(writer, o, t);
            }
            else
            {
                throw new ArgumentException("unsupported type", "o");
            }
        }

        #endregion
    }
}
