namespace EvreRex.iWheel
{
    /// <summary>
    /// What changed, as told by <see cref="CylindersChangedEventArgs.ChangeType"/>.
    /// </summary>
    public enum CylinderChangeType
    {
        AllCylindersRemoved,
        CylinderInserted,
        OneCylinderRemoved,
        ContentChanged,
        DimensionsChanged
    }

    /// <summary>
    /// The unit of a <see cref="Distance"/>.
    /// </summary>
    public enum DistanceUnits
    {
        Pixels,
        Percentage
    }

    /// <summary>
    /// Handles <see cref="Cylinder.SelectedIndexChanged"/>.
    /// </summary>
    public delegate void IndexChangedEventHandler(object sender, IndexChangedEventArgs e);

    /// <summary>
    /// Carries a cylinder that has finished spinning to its wheel (see Cylinder's SpinningComplete).
    /// </summary>
    public delegate void CylinderSpinningShim(Cylinder c);
}
