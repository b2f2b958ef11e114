// Stand-in for the hidden string table behind Resources.GetString(int) (the keyboard's serializer): the
// table is not in the files, so each id gives an opaque token, its decimal text.
using System.Globalization;

internal static class Resources
{
    public static string GetString(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}
