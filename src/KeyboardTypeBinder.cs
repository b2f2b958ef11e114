/*
 * Maps the Keyboard and Key types to fixed resource names when writing type names, and back when
 * reading; any other type goes through ToString and Type.GetType.
 */
using System;

internal sealed class KeyboardTypeBinder : ITypeNameMapper
{
    public KeyboardTypeBinder()
    {
    }

    public string FormatTypeName(Type type)
    {
        if (type == typeof(EvreRex.Keyboard.Keyboard))
        {
            return Resources.GetString(1576923141);
        }

        if (type == typeof(EvreRex.Keyboard.Key))
        {
            return Resources.GetString(1576923195);
        }

        return type.ToString();
    }

    public Type ParseTypeName(string typeName)
    {
        if (string.IsNullOrEmpty(typeName))
        {
            return null;
        }

        // Matching is by substring, and this check runs before the Key one, so any name containing
        // the Keyboard string maps to Keyboard.
        if (typeName.IndexOf(Resources.GetString(1576923141)) > -1)
        {
            return typeof(EvreRex.Keyboard.Keyboard);
        }

        if (typeName.IndexOf(Resources.GetString(1576923195)) > -1)
        {
            return typeof(EvreRex.Keyboard.Key);
        }

        // With throwOnError true, a name that doesn't resolve throws.
        return Type.GetType(typeName, true);
    }
}
