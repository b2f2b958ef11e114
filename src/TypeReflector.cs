using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Classifies types for the serializer. Primitive means written as one value by BinaryValueWriter.
/// Collections are those the reader can fill again: lists and dictionaries.
/// </summary>
internal static class TypeReflector
{
    public static bool IsPrimitive(Type type)
    {
        return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(byte[])
            || type == typeof(DateTime) || type == typeof(Guid) || type == typeof(decimal)
            || type == typeof(TimeSpan) || typeof(Type).IsAssignableFrom(type);
    }

    public static bool IsArray(Type type)
    {
        return type.IsArray;
    }

    public static bool IsCollection(Type type)
    {
        return typeof(IList).IsAssignableFrom(type) || IsGenericDictionary(type);
    }

    public static bool IsGenericDictionary(Type type)
    {
        return typeof(IDictionary).IsAssignableFrom(type);
    }

    /// <summary>
    /// True when the type implements IDictionary&lt;TKey, TValue&gt;, whose generic arguments are
    /// the key and the value type.
    /// </summary>
    public static bool IsKeyValueCollection(Type type)
    {
        foreach (Type contract in type.GetInterfaces())
        {
            if (contract.IsGenericType && contract.GetGenericTypeDefinition() == typeof(IDictionary<,>))
            {
                return true;
            }
        }

        return false;
    }
}

/// <summary>
/// Thread-safe cache of type descriptors by type.
/// </summary>
internal sealed class TypeDescriptorCache
{
    private readonly Dictionary<Type, TypeDescriptor> m_Descriptors = new Dictionary<Type, TypeDescriptor>();

    public TypeDescriptor Find(Type type)
    {
        lock (this.m_Descriptors)
        {
            TypeDescriptor descriptor;
            this.m_Descriptors.TryGetValue(type, out descriptor);
            return descriptor;
        }
    }

    public void Add(TypeDescriptor descriptor)
    {
        lock (this.m_Descriptors)
        {
            this.m_Descriptors[descriptor.GetUnderlyingType()] = descriptor;
        }
    }
}
