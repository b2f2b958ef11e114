/*
 * Serializes a tree of ObjectNode values through an IValueWriter. Each node starts with a header
 * of tag byte, name and declared type, followed by a body that depends on its kind. Containers
 * recurse by wrapping each child in a MemberContext and passing it to Dispatch, which routes to
 * the matching Write override. A node with a reference count of at least 2 gets its shared-kind
 * tag and its id after the header, and WriteReference emits tag 9 with an id and no type. Save and
 * Flush only forward to the formatter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal sealed class GraphWriter : GraphWriterBase
{
    private readonly IValueWriter m_Formatter;

    public GraphWriter(IValueWriter formatter)
    {
        // A null formatter throws here, since every other member writes through it.
        if (formatter == null)
        {
            throw new ArgumentNullException(Resources.GetString(1576923866));
        }

        this.m_Formatter = formatter;
    }

    public override void Save(Stream stream)
    {
        this.m_Formatter.Save(stream);
    }

    public override void Flush()
    {
        this.m_Formatter.Flush();
    }

    private void WriteHeader(byte tag, string name, Type type)
    {
        this.m_Formatter.WriteByte(tag);
        this.m_Formatter.WriteString(name);
        this.m_Formatter.WriteType(type);
    }

    /// <summary>
    /// Returns false and writes nothing when the node is referenced fewer than twice, so the caller
    /// writes the plain header instead; otherwise writes the header with the given tag, followed by
    /// the reference id.
    /// </summary>
    private bool WriteReferenceHeader(byte tag, ReferenceInfo reference, string name, Type type)
    {
        if (reference.GetCount() < 2)
        {
            return false;
        }

        this.WriteHeader(tag, name, type);
        this.m_Formatter.WriteInt32(reference.GetId());
        return true;
    }

    protected override void WriteNullNode(MemberContext<NullValue> value)
    {
        // Tag 5 with no body.
        this.WriteHeader(5, value.GetName(), value.GetDeclaredType());
    }

    protected override void WriteSimpleNode(MemberContext<SimpleValue> value)
    {
        this.WriteHeader(6, value.GetName(), value.GetDeclaredType());
        this.m_Formatter.WriteValue(value.GetMember().GetValue());
    }

    /// <summary>
    /// Layout: header (13 if shared, else 4), element type, range count with each range's count and
    /// start, then element count with each element's index array and value.
    /// </summary>
    protected override void WriteMultiDimensionalArray(MemberContext<MultiDimensionalArrayValue> value)
    {
        if (!this.WriteReferenceHeader(13, value.GetMember().GetReference(), value.GetName(), value.GetDeclaredType()))
        {
            this.WriteHeader(4, value.GetName(), value.GetDeclaredType());
        }

        this.m_Formatter.WriteType(value.GetMember().GetElementType());
        this.WriteRanges(value.GetMember().GetDimensions());
        this.WriteElements(value.GetMember().GetItems(), value.GetMember().GetElementType());
    }

    private void WriteElements(IList<ElementInfo> list, Type itemType)
    {
        this.m_Formatter.WriteInt32(list.Count);
        foreach (ElementInfo entry in list)
        {
            this.WriteElement(entry, itemType);
        }
    }

    /// <summary>
    /// The index array precedes the value so that each element carries its own position.
    /// </summary>
    private void WriteElement(ElementInfo element, Type valueType)
    {
        this.m_Formatter.WriteInt32Array(element.GetIndexes());
        this.Dispatch(new MemberContext<ObjectNode>(element.GetValue(), valueType));
    }

    private void WriteRanges(IList<IndexRange> list)
    {
        this.m_Formatter.WriteInt32(list.Count);
        foreach (IndexRange entry in list)
        {
            this.WriteRange(entry);
        }
    }

    /// <summary>
    /// Count precedes start; for example, a dimension of 3 items starting at 1 writes 3 then 1.
    /// </summary>
    private void WriteRange(IndexRange range)
    {
        this.m_Formatter.WriteInt32(range.GetCount());
        this.m_Formatter.WriteInt32(range.GetStart());
    }

    /// <summary>
    /// Layout: header (12 if shared, else 7), element type, lower bound, then item count and items,
    /// each dispatched with the element type as member type.
    /// </summary>
    protected override void WriteSingleDimensionalArray(MemberContext<SingleDimensionalArrayValue> value)
    {
        if (!this.WriteReferenceHeader(12, value.GetMember().GetReference(), value.GetName(), value.GetDeclaredType()))
        {
            this.WriteHeader(7, value.GetName(), value.GetDeclaredType());
        }

        this.m_Formatter.WriteType(value.GetMember().GetElementType());
        this.m_Formatter.WriteInt32(value.GetMember().GetLowerBound());
        this.WriteItems(value.GetMember().GetItems(), value.GetMember().GetElementType());
    }

    private void WriteItems(ICollection<ObjectNode> list, Type itemType)
    {
        this.m_Formatter.WriteInt32(list.Count);
        foreach (ObjectNode entry in list)
        {
            this.Dispatch(new MemberContext<ObjectNode>(entry, itemType));
        }
    }

    /// <summary>
    /// Layout: header (11 if shared, else 3), key type, value type, the dictionary's own
    /// properties, then pair count and each pair as key node then value node.
    /// </summary>
    protected override void WriteDictionary(MemberContext<DictionaryNode> value)
    {
        if (!this.WriteReferenceHeader(11, value.GetMember().GetReference(), value.GetName(), value.GetDeclaredType()))
        {
            this.WriteHeader(3, value.GetName(), value.GetDeclaredType());
        }

        this.m_Formatter.WriteType(value.GetMember().GetKeyType());
        this.m_Formatter.WriteType(value.GetMember().GetValueType());
        this.WriteProperties(value.GetMember().GetProperties(), value.GetMember().GetMemberType());
        this.WritePairs(value.GetMember().GetItems(), value.GetMember().GetKeyType(), value.GetMember().GetValueType());
    }

    private void WritePairs(IList<PropertyPair> dictionary, Type keyType, Type valueType)
    {
        this.m_Formatter.WriteInt32(dictionary.Count);
        foreach (PropertyPair item in dictionary)
        {
            this.WritePair(item, keyType, valueType);
        }
    }

    private void WritePair(PropertyPair item, Type keyType, Type valueType)
    {
        this.Dispatch(new MemberContext<ObjectNode>(item.GetFirst(), keyType));
        this.Dispatch(new MemberContext<ObjectNode>(item.GetSecond(), valueType));
    }

    /// <summary>
    /// Layout: header (10 if shared, else 1), element type, properties, then item count and items.
    /// </summary>
    protected override void WriteCollection(MemberContext<CollectionValue> value)
    {
        if (!this.WriteReferenceHeader(10, value.GetMember().GetReference(), value.GetName(), value.GetDeclaredType()))
        {
            this.WriteHeader(1, value.GetName(), value.GetDeclaredType());
        }

        this.m_Formatter.WriteType(value.GetMember().GetElementType());
        this.WriteProperties(value.GetMember().GetProperties(), value.GetMember().GetMemberType());
        this.WriteItems(value.GetMember().GetItems(), value.GetMember().GetElementType());
    }

    /// <summary>
    /// Header (8 if shared, else 2) followed only by the properties.
    /// </summary>
    protected override void WriteComplex(MemberContext<ComplexValue> value)
    {
        if (!this.WriteReferenceHeader(8, value.GetMember().GetReference(), value.GetName(), value.GetDeclaredType()))
        {
            this.WriteHeader(2, value.GetName(), value.GetDeclaredType());
        }

        this.WriteProperties(value.GetMember().GetProperties(), value.GetMember().GetMemberType());
    }

    /// <summary>
    /// Writes tag 9, the name and a null type in the header's type slot, then the id of the node it
    /// refers to.
    /// </summary>
    protected override void WriteReference(NodeBase value)
    {
        this.WriteHeader(9, value.GetName(), null);
        this.m_Formatter.WriteInt32(value.GetReference().GetId());
    }

    private void WriteProperties(OwnedItemCollection list, Type ownerType)
    {
        // Convert.ToInt16 throws OverflowException above 32767 properties; the count is then
        // written as a 32-bit int.
        this.m_Formatter.WriteInt32(Convert.ToInt16(list.Count));

        PropertyInfo hostingProperty;
        foreach (ObjectNode property in list)
        {
            // Each property's type comes from the public property of the same name on ownerType. A
            // name with no such property gives null, and the next line then throws.
            hostingProperty = ownerType.GetProperty(property.GetName());
            this.Dispatch(new MemberContext<ObjectNode>(property, hostingProperty.PropertyType));
        }
    }
}
