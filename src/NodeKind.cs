using System;
using System.Collections.Generic;

/// <summary>
/// Define reference types.
/// </summary>
enum NodeKind
{
    /// <summary>
    /// Unknown reference type.
    /// </summary>
    Unknown,
    /// <summary>
    /// Simple reference type.
    /// </summary>
    Simple,
    /// <summary>
    /// Complex reference type.
    /// </summary>
    Complex,
    /// <summary>
    /// Collection reference type.
    /// </summary>
    Collection,
    /// <summary>
    /// Dictionary reference type.
    /// </summary>
    Dictionary,
    /// <summary>
    /// Single dimensional array reference type.
    /// </summary>
    SingleDimensionalArray,
    /// <summary>
    /// Multi dimensional array reference type.
    /// </summary>
    MultiDimensionalArray,
    /// <summary>
    /// Null reference.
    /// </summary>
    Null,
    /// <summary>
    /// Reference.
    /// </summary>
    Reference
}
