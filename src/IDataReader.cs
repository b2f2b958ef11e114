using System;

/// <summary>
/// Interface for reading serialized values from a settings stream.
/// </summary>
interface IDataReader
{
    /// <summary>
    /// Reads a byte value.
    /// </summary>
    /// <returns>Byte value.</returns>
    byte ReadByte();

    /// <summary>
    /// Reads a type value.
    /// </summary>
    /// <returns>Type value.</returns>
    Type ReadType();

    /// <summary>
    /// Reads an int value.
    /// </summary>
    /// <returns>Int value.</returns>
    int ReadInt32();

    /// <summary>
    /// Reads an int array value.
    /// </summary>
    /// <returns>Int array value.</returns>
    int[] ReadInt32Array();

    /// <summary>
    /// Reads a string value.
    /// </summary>
    /// <returns>String value.</returns>
    string ReadString();

    /// <summary>
    /// Reads a serialized value of the specified type.
    /// </summary>
    /// <param name="valueType">Type of the value.</param>
    /// <returns>The value read.</returns>
    object ReadValue(Type valueType);

    /// <summary>
    /// Sets the settingsStream stream and prepares for reader processing.
    /// </summary>
    /// <param name="settingsStream">Settings file stream.</param>
    void Load(System.IO.Stream settingsStream);

    /// <summary>
    /// Finishes reader processing.
    /// </summary>
    void Reset();
}
