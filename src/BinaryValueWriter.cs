/*
 * Writes values to a BinaryWriter in the layout that BinaryValueReader expects. Absent values get
 * a false presence flag, integers may get a width-prefixed compact form, and the encoding of other
 * values is picked from their runtime type. WriteCompactInt takes its width code from
 * IntWidthClassifier, and the reader's switch must interpret the same codes. WriteIntArray and
 * WriteBytes prefix their contents with a compact count.
 */
using System;
using System.IO;

static class BinaryValueWriter {
    public static void WriteCompactInt(Int32 value, BinaryWriter writer) {
        byte width = IntWidthClassifier.GetIntWidth(value);
        writer.Write(width);
        // Width 0 means the value is zero, so the width byte alone is enough and no payload
        // follows.
        if (width > 0) {
            switch (width) {
            case 1:
                writer.Write((byte)value);
                break;
            case 2:
                writer.Write((Int16)value);
                break;
            // Width 4, for values outside the Int16 range, falls here and writes all four bytes.
            default:
                writer.Write(value);
                break;
            }
        }
    }
    public static void WriteIntArray(Int32[] values, BinaryWriter writer) {
        // The length goes first so that ReadIntArray knows how many compact integers to read. Each
        // element then costs between one and five bytes.
        WriteCompactInt(values.Length, writer);
        foreach (int value in values) {
            WriteCompactInt(value, writer);
        }
    }
    public static void WriteOptionalValue(object value, BinaryWriter writer) {
        if (value == null) {
            writer.Write(false);
            return;
        }
        writer.Write(true);
        WriteValue(value, writer);
    }
    public static void WriteOptionalString(string value, BinaryWriter writer) {
        // Empty strings are recorded as absent, so ReadOptionalString returns null for them rather
        // than an empty string.
        if (string.IsNullOrEmpty(value)) {
            writer.Write(false);
            return;
        }
        writer.Write(true);
        writer.Write(value);
    }
    private static void WriteValue(object value, BinaryWriter writer) {
        if (value == null) throw new ArgumentNullException("value");
        // Dispatch uses the exact runtime type, so the reader must be given that same type for the
        // byte layout to line up.
        Type type = value.GetType();
        if (type == typeof(byte[])) {
            WriteBytes((byte[])value, writer);
        } else if (type == typeof(String)) {
            writer.Write((string)value);
        } else if (type == typeof(Boolean)) {
            writer.Write((Boolean)value);
        } else if (type == typeof(Byte)) {
            writer.Write((Byte)value);
        } else if (type == typeof(Char)) {
            writer.Write((Char)value);
        } else if (type == typeof(DateTime)) {
            writer.Write(((DateTime)value).Ticks);
        } else if (type == typeof(Guid)) {
            writer.Write(((Guid)value).ToByteArray());
        } else if (type == typeof(Decimal)) {
            WriteDecimal((Decimal)value, writer);
        } else if (type == typeof(Double)) {
            writer.Write((Double)value);
        } else if (type == typeof(Int16)) {
            writer.Write((Int16)value);
        } else if (type == typeof(Int32)) {
            writer.Write((Int32)value);
        } else if (type == typeof(Int64)) {
            writer.Write((Int64)value);
        } else if (type == typeof(SByte)) {
            writer.Write((SByte)value);
        } else if (type == typeof(Single)) {
            writer.Write((Single)value);
        } else if (type == typeof(UInt16)) {
            writer.Write((UInt16)value);
        } else if (type == typeof(UInt32)) {
            writer.Write((UInt32)value);
        } else if (type == typeof(UInt64)) {
            writer.Write((UInt64)value);
        } else if (type == typeof(TimeSpan)) {
            writer.Write(((TimeSpan)value).Ticks);
        } else if (type.IsEnum) {
            // Convert.ToInt32 throws OverflowException for an enum value outside the Int32 range,
            // such as a large value of a ulong-based enum.
            writer.Write(Convert.ToInt32(value));
        } else if (IsTypeType(type)) {
            // The assembly-qualified name lets Type.GetType on the reading side resolve types from
            // other assemblies.
            writer.Write(((Type)value).AssemblyQualifiedName);
        } else {
            throw new InvalidOperationException(string.Format(@"Unsupported property type {0}", type.FullName));
        }
    }
    private static void WriteDecimal(decimal value, BinaryWriter writer) {
        int[] bits = Decimal.GetBits(value);
        writer.Write(bits[0]);
        writer.Write(bits[1]);
        writer.Write(bits[2]);
        writer.Write(bits[3]);
    }
    private static bool IsTypeType(Type type) {
        return type == typeof(Type) || type.IsSubclassOf(typeof(Type));
    }
    private static void WriteBytes(byte[] bytes, BinaryWriter writer) {
        // An empty array writes only width byte 0 and no bytes, which the reader turns into null.
        WriteCompactInt(bytes.Length, writer);
        writer.Write(bytes);
    }
}
