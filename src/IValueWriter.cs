using System;

/// <summary>
/// Interface containing methods to write values to a settings file.
/// </summary>
interface IValueWriter
{
    /// <summary>
    /// Writes a byte value.
    /// </summary>
    /// <param name="value">Value.</param>
    void WriteByte(byte value);

    /// <summary>
    /// Writes a type value.
    /// </summary>
    /// <param name="type">Type.</param>
    void WriteType(Type type);

    /// <summary>
    /// Writes a string value.
    /// </summary>
    /// <param name="value">Value.</param>
    void WriteString(string value);

    /// <summary>
    /// Writes a serialized value.
    /// </summary>
    /// <param name="value">Value.</param>
    void WriteValue(object value);

    /// <summary>
    /// Writes an int value.
    /// </summary>
    /// <param name="value">Value.</param>
    void WriteInt32(int value);

    /// <summary>
    /// Writes an int array value.
    /// </summary>
    /// <param name="value">Array value.</param>
    void WriteInt32Array(int[] value);

    /// <summary>
    /// Sets the settingsStream stream and prepares for writer processing.
    /// </summary>
    /// <param name="settingsStream">Settings file stream.</param>
    void Save(System.IO.Stream settingsStream);

    /// <summary>
    /// Finishes writer processing.
    /// </summary>
    void Flush();
}
