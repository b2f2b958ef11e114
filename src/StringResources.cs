/*
 * Creates one ResourceManager over this assembly on first use, with a base name from
 * StringResources2.ResolveString. It looks up a single string in the culture set through
 * SetCulture.
 */
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[DebuggerNonUserCode]
internal sealed class StringResources {
    private static ResourceManager resourceManager;
    private static CultureInfo culture;
    internal StringResources() {
    }
    internal static ResourceManager ResourceManagerInstance() {
        if (object.ReferenceEquals(resourceManager, null)) {
            ResourceManager manager = new ResourceManager(StringResources2.ResolveString(-1873028358), typeof(StringResources).Assembly);
            resourceManager = manager;
        }
        return resourceManager;
    }
    internal static CultureInfo Culture() {
        return culture;
    }
    internal static void SetCulture(CultureInfo value) {
        culture = value;
    }
    internal static string GetText() {
        // The culture starts as null, and a null culture makes ResourceManager use the current UI
        // culture.
        return ResourceManagerInstance().GetString(StringResources2.ResolveString(-1873028589), culture);
    }
}
