// Stand-in for the message box's hidden string table (its table is not in the files): each id
// gives back an opaque token made from the id's decimal text; no string is decoded.
internal static class StringResources2
{
    internal static string ResolveString(int id)
    {
        return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
