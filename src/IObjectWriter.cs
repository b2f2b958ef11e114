using System.IO;

/// <summary>
/// Interface containing methods to write objects to a serialization target(a settings file).
/// </summary>
interface IObjectWriter
{
    /// <summary>
    /// Sets the settingsStream stream and prepares for writer processing.
    /// </summary>
    /// <param name="settingsStream">Settings file stream.</param>
    void Save(System.IO.Stream settingsStream);

    /// <summary>
    /// Writes a node.
    /// </summary>
    /// <param name="node">Node to write.</param>
    void WriteNode(ObjectNode node);

    /// <summary>
    /// Finishes writer processing.
    /// </summary>
    void Flush();
}
