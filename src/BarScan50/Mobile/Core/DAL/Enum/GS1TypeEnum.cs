namespace BarScan50.Mobile.Core.DAL.Enum
{
    /// <summary>
    /// Kind of a GS1 application identifier read from a barcode.
    /// </summary>
    public enum GS1TypeEnum
    {
        None
    }
}
