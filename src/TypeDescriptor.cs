/*
 * Records the shape of a type for serialization: whether it is primitive, an array, a collection,
 * a generic dictionary or a key/value collection, plus its element type, key type and array rank.
 * GetDescriptor builds a descriptor on first request, classifying the type through TypeReflector.
 * It then adds the descriptor to a static cache, which later requests check first.
 */
using System;
using System.Reflection;
using System.Text;

internal sealed class TypeDescriptor
{
    /// <summary>
    /// Created by GetCache on first use.
    /// </summary>
    private static TypeDescriptorCache s_Cache;
    private Boolean m_IsPrimitive = false;
    private Boolean m_IsArray = false;
    private Boolean m_IsCollection = false;
    private Boolean m_IsGenericDictionary = false;
    private Boolean m_IsKeyValueCollection = false;
    private Type m_ElementType = null;
    private Type m_KeyType = null;
    /// <summary>
    /// Stays 0 unless the type is an array.
    /// </summary>
    private int m_ArrayRank = 0;
    private Type m_UnderlyingType = null;

    public TypeDescriptor()
    {
    }

    public bool IsPrimitive()
    {
        return this.m_IsPrimitive;
    }

    public void SetIsPrimitive(bool value)
    {
        this.m_IsPrimitive = value;
    }

    public bool IsArray()
    {
        return this.m_IsArray;
    }

    public void SetIsArray(bool value)
    {
        this.m_IsArray = value;
    }

    public bool IsCollection()
    {
        return this.m_IsCollection;
    }

    public void SetIsCollection(bool value)
    {
        this.m_IsCollection = value;
    }

    public bool IsGenericDictionary()
    {
        return this.m_IsGenericDictionary;
    }

    public void SetIsGenericDictionary(bool value)
    {
        this.m_IsGenericDictionary = value;
    }

    public bool IsKeyValueCollection()
    {
        return this.m_IsKeyValueCollection;
    }

    public void SetIsKeyValueCollection(bool value)
    {
        this.m_IsKeyValueCollection = value;
    }

    public Type GetElementType()
    {
        return this.m_ElementType;
    }

    public void SetElementType(Type value)
    {
        this.m_ElementType = value;
    }

    public Type GetKeyType()
    {
        return this.m_KeyType;
    }

    public void SetKeyType(Type value)
    {
        this.m_KeyType = value;
    }

    public int GetArrayRank()
    {
        return this.m_ArrayRank;
    }

    public void SetArrayRank(int value)
    {
        this.m_ArrayRank = value;
    }

    public Type GetUnderlyingType()
    {
        return this.m_UnderlyingType;
    }

    public void SetUnderlyingType(Type value)
    {
        this.m_UnderlyingType = value;
    }

    private static TypeDescriptorCache GetCache()
    {
        if (s_Cache == null)
        {
            s_Cache = new TypeDescriptorCache();
        }

        return s_Cache;
    }

    /// <summary>
    /// Describes the value's runtime type; a null value throws ArgumentNullException.
    /// </summary>
    public static TypeDescriptor GetDescriptor(Object value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(Resources.GetString(1576925990));
        }

        return GetDescriptor(value.GetType());
    }

    public static TypeDescriptor GetDescriptor(Type type)
    {
        TypeDescriptor descriptor = GetCache().Find(type);
        if (descriptor == null)
        {
            descriptor = new TypeDescriptor();
            descriptor.SetUnderlyingType(type);
            descriptor.SetIsPrimitive(TypeReflector.IsPrimitive(type));

            // byte[] gets byte as its element type before any other check, so it has one even if
            // it is classed primitive and the array branch is skipped.
            if (type == typeof(byte[]))
            {
                descriptor.SetElementType(typeof(byte));
            }

            // The checks nest: a primitive gets no further flags, an array is never tested as a
            // collection, and only collections are tested as generic dictionaries. A type failing
            // every test keeps all flags false.
            if (!descriptor.IsPrimitive())
            {
                descriptor.SetIsArray(TypeReflector.IsArray(type));
                if (descriptor.IsArray())
                {
                    if (type.HasElementType)
                    {
                        descriptor.SetElementType(type.GetElementType());
                    }

                    // For int[,], for example, the rank is 2 and the element type is int.
                    descriptor.SetArrayRank(type.GetArrayRank());

                }
                else
                {
                    descriptor.SetIsCollection(TypeReflector.IsCollection(type));
                    if (descriptor.IsCollection())
                    {
                        descriptor.SetIsGenericDictionary(TypeReflector.IsGenericDictionary(type));
                        if (descriptor.IsGenericDictionary())
                        {
                            descriptor.SetIsKeyValueCollection(TypeReflector.IsKeyValueCollection(type));

                            // Walks up the base chain until a generic type supplies arguments,
                            // stopping before object. A non-generic class deriving from
                            // Dictionary<string, int> fails on itself, then takes key string and
                            // element int from its base if classed key/value.
                            Boolean flag;
                            Type baseType = type;
                            do
                            {
                                flag = ResolveGenericArguments(descriptor, baseType);
                                baseType = baseType.BaseType;
                            }
                            while (!flag && baseType != null && baseType != typeof(object));
                        }
                    }
                }
            }
            GetCache().Add(descriptor);
        }

        return descriptor;
    }

    /// <summary>
    /// A key/value descriptor takes the first generic argument as its key type and the second as
    /// its element type; otherwise the first is the element type. Returns true for a generic type
    /// with any arguments, which ends the walk.
    /// </summary>
    private static Boolean ResolveGenericArguments(TypeDescriptor descriptor, Type baseType)
    {
        if (baseType.IsGenericType)
        {
            Type[] types = baseType.GetGenericArguments();
            if (descriptor.IsKeyValueCollection())
            {
                descriptor.SetKeyType(types[0]);
                descriptor.SetElementType(types[1]);
            }
            else
            {
                descriptor.SetElementType(types[0]);
            }

            return types.Length > 0;
        }

        return false;
    }
}
