using System;

/// <summary>
/// Interface for mapping types to names and back.
/// </summary>
interface ITypeNameMapper
{
    /// <summary>
    /// Gets a type's name.
    /// </summary>
    /// <param name="aType">Type to get a name for.</param>
    string FormatTypeName(Type aType);

    /// <summary>
    /// Gets a System.Type based on this name.
    /// </summary>
    /// <param name="typeName">Type name.</param>
    Type ParseTypeName(string typeName);
}
