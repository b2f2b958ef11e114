using System;
using System.Collections.Generic;

/// <summary>
/// Interface containing methods to read an object instance from a settings file.
/// </summary>
interface IKeyedDataReader
{
    /// <summary>
    /// Gets current instance name.
    /// </summary>
    /// <returns>Instance name.</returns>
    string GetName();

    /// <summary>
    /// Gets property names within the current object.
    /// </summary>
    /// <returns>Property names.</returns>
    IEnumerable<string> GetNames();

    /// <summary>
    /// Gets a string value by name.
    /// </summary>
    /// <param name="name">Object name.</param>
    /// <returns>String value.</returns>
    string GetStringOf(string name);
    
    /// <summary>
    /// Gets a type serialized value.
    /// </summary>
    /// <param name="name">Object name.</param>
    /// <returns>Type serialized value.</returns>
    Type GetTypeOf(string name);

    /// <summary>
    /// Gets an int serialized value by name.
    /// </summary>
    /// <param name="name">Object name.</param>
    /// <returns>Integer value.</returns>
    int GetInt32Of(string name);

    /// <summary>
    /// Gets an integer array value by name.
    /// </summary>
    /// <param name="name">Object name.</param>
    /// <returns>Integer array value.</returns>
    int[] GetInt32ArrayOf(string name);

    /// <summary>
    /// Gets a serialized value by name.
    /// </summary>
    /// <param name="name">Object name.</param>
    /// <param name="type">Object type(static type).</param>
    /// <returns>Serialized value.</returns>
    object GetValueOf(string name, Type type);

    /// <summary>
    /// Sets the settingsStream stream and prepares for reader processing.
    /// </summary>
    /// <param name="settingsStream">Settings file stream.</param>
    void LoadStream(System.IO.Stream settingsStream);

    /// <summary>
    /// Finishes reader processing.
    /// </summary>
    void Reset();
}
