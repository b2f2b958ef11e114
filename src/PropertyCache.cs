/*
 * Remembers a PropertyInfo list per type. Both methods lock the dictionary, so concurrent calls
 * don't interleave on it. Find returns null for an unknown type, and Add keeps the first list
 * stored for a type and ignores later ones.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal sealed class PropertyCache
{
    private readonly Dictionary<Type, IList<PropertyInfo>> m_Properties =
         new Dictionary<Type, IList<PropertyInfo>>();

    public PropertyCache()
    {
    }

    public IList<PropertyInfo> Find(Type type)
    {
        lock (this.m_Properties)
        {
            if (!this.m_Properties.ContainsKey(type))
            {
                return null;
            }

            return this.m_Properties[type];
        }
    }

    public void Add(Type type, IList<PropertyInfo> value)
    {
        lock (this.m_Properties)
        {
            if (this.m_Properties.ContainsKey(type))
            {
                return;
            }

            this.m_Properties.Add(type, value);
        }
    }
}
