using System;
using System.IO;

/// <summary>
/// Reads the values that BinaryDataWriter writes, through BinaryValueReader: ints and int arrays
/// compact, strings and values behind a presence flag, types as names through the type name
/// mapper (assembly-qualified names when there is none).
/// </summary>
internal sealed class BinaryDataReader : IDataReader
{
    private readonly ITypeNameMapper m_Mapper;
    private readonly SerializerSettings m_Settings;
    private BinaryReader m_Reader;

    public BinaryDataReader(ITypeNameMapper mapper, SerializerSettings settings)
    {
        this.m_Mapper = mapper;
        this.m_Settings = settings;
    }

    public byte ReadByte()
    {
        return this.m_Reader.ReadByte();
    }

    public Type ReadType()
    {
        string name = BinaryValueReader.ReadOptionalString(this.m_Reader);
        if (name == null)
        {
            return null;
        }

        return (this.m_Mapper == null) ? Type.GetType(name, true) : this.m_Mapper.ParseTypeName(name);
    }

    public int ReadInt32()
    {
        return BinaryValueReader.ReadCompactInt(this.m_Reader);
    }

    public int[] ReadInt32Array()
    {
        return BinaryValueReader.ReadIntArray(this.m_Reader);
    }

    public string ReadString()
    {
        return BinaryValueReader.ReadOptionalString(this.m_Reader);
    }

    public object ReadValue(Type valueType)
    {
        return BinaryValueReader.ReadOptionalValue(valueType, this.m_Reader);
    }

    /// <summary>
    /// The stream stays open; its owner closes it.
    /// </summary>
    public void Load(Stream settingsStream)
    {
        this.m_Reader = new BinaryReader(settingsStream, this.m_Settings.GetEncoding());
    }

    public void Reset()
    {
        this.m_Reader = null;
    }
}

/// <summary>
/// The writing counterpart of BinaryDataReader, through BinaryValueWriter.
/// </summary>
internal sealed class BinaryDataWriter : IValueWriter
{
    private readonly ITypeNameMapper m_Mapper;
    private readonly SerializerSettings m_Settings;
    private BinaryWriter m_Writer;

    public BinaryDataWriter(ITypeNameMapper mapper, SerializerSettings settings)
    {
        this.m_Mapper = mapper;
        this.m_Settings = settings;
    }

    public void WriteByte(byte value)
    {
        this.m_Writer.Write(value);
    }

    public void WriteType(Type type)
    {
        string name = null;
        if (type != null)
        {
            name = (this.m_Mapper == null) ? type.AssemblyQualifiedName : this.m_Mapper.FormatTypeName(type);
        }

        BinaryValueWriter.WriteOptionalString(name, this.m_Writer);
    }

    public void WriteString(string value)
    {
        BinaryValueWriter.WriteOptionalString(value, this.m_Writer);
    }

    public void WriteValue(object value)
    {
        BinaryValueWriter.WriteOptionalValue(value, this.m_Writer);
    }

    public void WriteInt32(int value)
    {
        BinaryValueWriter.WriteCompactInt(value, this.m_Writer);
    }

    public void WriteInt32Array(int[] value)
    {
        BinaryValueWriter.WriteIntArray(value, this.m_Writer);
    }

    public void Save(Stream settingsStream)
    {
        this.m_Writer = new BinaryWriter(settingsStream, this.m_Settings.GetEncoding());
    }

    public void Flush()
    {
        this.m_Writer.Flush();
    }
}
