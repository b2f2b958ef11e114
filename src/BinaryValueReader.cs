/*
 * Reads values back from a BinaryReader in the layout that BinaryValueWriter produces. Optional
 * values and strings carry a leading presence flag, and counts and lengths use a width-prefixed
 * compact integer. Other values use a fixed encoding chosen from a Type the caller supplies.
 * ReadIntArray, ReadOptionalValue and ReadBytes all build on ReadCompactInt and ReadValue, so each
 * call consumes exactly the bytes that the matching writer call emitted. Reads must come in the
 * same order as the writes.
 */
using System;
using System.IO;
using System.Collections.Generic;

static class BinaryValueReader {
    public static string ReadOptionalString(BinaryReader reader) {
        // A false flag stands for a null or empty string on the writing side, so both cases come
        // back as null.
        if (!reader.ReadBoolean()) return null;
        return reader.ReadString();
    }
    public static Int32 ReadCompactInt(BinaryReader reader) {
        // The width byte selects the payload. 0 means no payload and a value of zero, 1 an
        // unsigned byte, 2 a signed 16-bit value, and any other byte a full 32-bit value. For
        // example, 300 arrives as width 2 followed by Int16 300.
        byte width = reader.ReadByte();
        switch (width) {
        case 0:
            return 0;
        case 1:
            return reader.ReadByte();
        case 2:
            return reader.ReadInt16();
        default:
            return reader.ReadInt32();
        }
    }
    public static Int32[] ReadIntArray(BinaryReader reader) {
        int count = ReadCompactInt(reader);
        // The empty case returns without allocating the list, and a count of zero consumes nothing
        // past its width byte.
        if (count == 0) return new Int32[0];
        List<int> values = new List<int>();
        for (int i = 0; i < count; i++) {
            values.Add(ReadCompactInt(reader));
        }
        return values.ToArray();
    }
    public static Object ReadOptionalValue(Type type, BinaryReader reader) {
        if (!reader.ReadBoolean()) return null;
        return ReadValue(type, reader);
    }
    /// <summary>
    /// The format is chosen from the type the caller passes, while the writer chooses from the
    /// value's runtime type. Both must be the same exact type or the stream goes out of step. Any
    /// failure, including an unsupported type, is rethrown as ChainedException naming the type.
    /// </summary>
    private static Object ReadValue(Type type, BinaryReader reader) {
        try {
            if (type == typeof(byte[])) return ReadBytes(reader);
            if (type == typeof(String)) return reader.ReadString();
            if (type == typeof(Boolean)) return reader.ReadBoolean();
            if (type == typeof(Byte)) return reader.ReadByte();
            if (type == typeof(Char)) return reader.ReadChar();
            // Only ticks are stored, so the DateTime comes back with Kind Unspecified, whatever
            // Kind it was written with.
            if (type == typeof(DateTime)) return new DateTime(reader.ReadInt64());
            // The 16 bytes are in Guid.ToByteArray order, as the writer emits them.
            if (type == typeof(Guid)) return new Guid(reader.ReadBytes(16));
            if (type == typeof(Decimal)) return ReadDecimal(reader);
            if (type == typeof(Double)) return reader.ReadDouble();
            if (type == typeof(Int16)) return reader.ReadInt16();
            if (type == typeof(Int32)) return reader.ReadInt32();
            if (type == typeof(Int64)) return reader.ReadInt64();
            if (type == typeof(SByte)) return reader.ReadSByte();
            if (type == typeof(Single)) return reader.ReadSingle();
            if (type == typeof(UInt16)) return reader.ReadUInt16();
            if (type == typeof(UInt32)) return reader.ReadUInt32();
            if (type == typeof(UInt64)) return reader.ReadUInt64();
            if (type == typeof(TimeSpan)) return new TimeSpan(reader.ReadInt64());
            // Enums are always read as an Int32, whatever their underlying type, and then
            // converted to the requested enum type.
            if (type.IsEnum) return ReadEnum(type, reader);
            if (IsTypeType(type)) {
                string typeName = reader.ReadString();
                // Type.GetType is told to throw when the name can't be resolved, and the catch
                // below wraps that failure in ChainedException.
                return Type.GetType(typeName, true);
            }
            throw new InvalidOperationException(string.Format(@"Unsupported property type {0}", type.FullName));
        } catch (Exception e) {
            throw new ChainedException(string.Format("Exception occurred while parsing value for property of type [{0}]", type), e);
        }
    }
    private static object ReadDecimal(BinaryReader reader) {
        int[] bits = new int[4];
        // The four Int32 parts are read in the order Decimal.GetBits produced them on writing:
        // low, middle and high bits, then the sign and scale word.
        bits[0] = reader.ReadInt32();
        bits[1] = reader.ReadInt32();
        bits[2] = reader.ReadInt32();
        bits[3] = reader.ReadInt32();
        return new Decimal(bits);
    }
    private static bool IsTypeType(Type type) {
        return type == typeof(Type) || type.IsSubclassOf(typeof(Type));
    }
    private static object ReadEnum(Type enumType, BinaryReader reader) {
        int number = reader.ReadInt32();
        return Enum.ToObject(enumType, number);
    }
    private static byte[] ReadBytes(BinaryReader reader) {
        int length = ReadCompactInt(reader);
        // A zero length yields null rather than an empty array, so an empty byte array that was
        // written reads back as null.
        if (length == 0) return null;
        return reader.ReadBytes(length);
    }
}
