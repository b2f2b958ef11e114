// Stand-in for the hidden-string table behind StringResources.LoadString(int) (007's
// TrialKeyValidator): the table is not shipped, so each id gives an opaque token, its decimal text.
// It decodes nothing.
namespace EvreRex
{
    internal static class StringResources
    {
        internal static string LoadString(int id)
        {
            return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
