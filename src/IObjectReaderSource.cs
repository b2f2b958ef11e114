using System.IO;

/// <summary>
/// Interface containing methods to read objects from a serialization source(settings file).
/// </summary>
interface IObjectReaderSource
{
    /// <summary>
    /// Sets the settingsStream stream and prepares for reader processing.
    /// </summary>
    /// <param name="settingsStream">Settings file stream.</param>
    void Load(System.IO.Stream settingsStream);

    /// <summary>
    /// Reads a node.
    /// </summary>
    /// <returns>Node read.</returns>
    ObjectNode ReadNode();

    /// <summary>
    /// Finishes reader processing.
    /// </summary>
    void Reset();
}
