using System;

/// <summary>
/// Key formatting interface.
/// </summary>
interface IKeyFormatter
{
    /// <summary>
    /// Formats a key as a string.
    /// </summary>
    /// <param name="key">Key to format.</param>
    string FormatKey(object key);

    /// <summary>
    /// Parses a key from a string.
    /// </summary>
    /// <param name="keyString">String to parse.</param>
    /// <param name="keyType">Type of the key.</param>
    object ParseKey(string keyString, Type keyType);
}
