/*
 * Reads one localized text through a ResourceManager created lazily over this assembly's
 * resources, using a culture that callers may set for all later reads.
 */
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[DebuggerNonUserCode]
internal sealed class LocalizedText
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal LocalizedText()
    {
    }

    internal static ResourceManager GetResourceManager()
    {
        // The manager is built on the first call and reused by every later one.
        if (ReferenceEquals(resourceManager, null))
        {
            ResourceManager manager = new ResourceManager(StringResources2.ResolveString(-1873027934), typeof(LocalizedText).Assembly);
            resourceManager = manager;
        }
        return resourceManager;
    }

    internal static CultureInfo GetCulture()
    {
        return resourceCulture;
    }

    /// <summary>
    /// Applies to every later GetText call, across the whole process.
    /// </summary>
    internal static void SetCulture(CultureInfo value)
    {
        resourceCulture = value;
    }

    internal static string GetText()
    {
        // When no culture has been set, resourceCulture is null, and ResourceManager then looks
        // the string up for the thread's current UI culture.
        return GetResourceManager().GetString(StringResources2.ResolveString(-1873027890), resourceCulture);
    }
}
