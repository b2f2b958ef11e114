using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Reads the node graph that GraphWriter writes, through an IDataReader. A node's type is the one
/// in its header, else the type its place gives it: the property's type on the owner's type, or
/// the element, key or value type of its container. Shared nodes are remembered by id, and a
/// reference (tag 9) becomes a copy of the node it names.
/// </summary>
internal sealed class GraphReader : IObjectReaderSource
{
    private readonly IDataReader m_Formatter;
    private readonly Dictionary<int, NodeBase> m_Shared = new Dictionary<int, NodeBase>();

    public GraphReader(IDataReader formatter)
    {
        this.m_Formatter = formatter;
    }

    public void Load(Stream settingsStream)
    {
        this.m_Shared.Clear();
        this.m_Formatter.Load(settingsStream);
    }

    public ObjectNode ReadNode()
    {
        return this.ReadNode(null, null);
    }

    public void Reset()
    {
        this.m_Formatter.Reset();
    }

    private ObjectNode ReadNode(ComplexValue owner, Type expected)
    {
        byte tag = this.m_Formatter.ReadByte();
        string name = this.m_Formatter.ReadString();
        Type type = this.m_Formatter.ReadType();
        if (type == null)
        {
            type = (owner == null) ? expected : owner.GetMemberType().GetProperty(name).PropertyType;
        }

        switch (tag)
        {
            case 5:
                return new NullValue(name);

            case 6:
                SimpleValue item = new SimpleValue(name, type);
                item.SetValue(this.m_Formatter.ReadValue(type));
                return item;

            case 9:
                NodeBase target = this.m_Shared[this.m_Formatter.ReadInt32()];
                NodeBase copy = (NodeBase)ObjectNode.Create(target.GetKind(), name, type);
                copy.CopyFrom(target);
                return copy;
        }

        NodeBase node = (NodeBase)ObjectNode.Create(GetKind(tag), name, type);
        if (tag > 7)
        {
            // The shared forms (8, 10 to 13) carry their id before their content.
            int id = this.m_Formatter.ReadInt32();
            node.GetReference().SetId(id);
            this.m_Shared[id] = node;
        }

        this.ReadContent(node);
        return node;
    }

    private static NodeKind GetKind(byte tag)
    {
        switch (tag)
        {
            case 1:
            case 10:
                return NodeKind.Collection;
            case 2:
            case 8:
                return NodeKind.Complex;
            case 3:
            case 11:
                return NodeKind.Dictionary;
            case 4:
            case 13:
                return NodeKind.MultiDimensionalArray;
            case 7:
            case 12:
                return NodeKind.SingleDimensionalArray;
            default:
                return NodeKind.Unknown;
        }
    }

    private void ReadContent(NodeBase node)
    {
        MultiDimensionalArrayValue array = node as MultiDimensionalArrayValue;
        if (array != null)
        {
            array.SetElementType(this.m_Formatter.ReadType());
            int rank = this.m_Formatter.ReadInt32();
            for (int i = 0; i < rank; i++)
            {
                IndexRange range = new IndexRange();
                range.SetCount(this.m_Formatter.ReadInt32());
                range.SetStart(this.m_Formatter.ReadInt32());
                array.GetDimensions().Add(range);
            }

            int count = this.m_Formatter.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int[] indexes = this.m_Formatter.ReadInt32Array();
                array.GetItems().Add(new ElementInfo(indexes, this.ReadNode(null, array.GetElementType())));
            }

            return;
        }

        SingleDimensionalArrayValue vector = node as SingleDimensionalArrayValue;
        if (vector != null)
        {
            vector.SetElementType(this.m_Formatter.ReadType());
            vector.SetLowerBound(this.m_Formatter.ReadInt32());
            this.ReadItems(vector.GetItems(), vector.GetElementType());
            return;
        }

        DictionaryNode dictionary = node as DictionaryNode;
        if (dictionary != null)
        {
            dictionary.SetKeyType(this.m_Formatter.ReadType());
            dictionary.SetValueType(this.m_Formatter.ReadType());
            this.ReadProperties(dictionary);
            int count = this.m_Formatter.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                ObjectNode key = this.ReadNode(null, dictionary.GetKeyType());
                dictionary.GetItems().Add(new PropertyPair(key, this.ReadNode(null, dictionary.GetValueType())));
            }

            return;
        }

        CollectionValue collection = node as CollectionValue;
        if (collection != null)
        {
            collection.SetElementType(this.m_Formatter.ReadType());
            this.ReadProperties(collection);
            this.ReadItems(collection.GetItems(), collection.GetElementType());
            return;
        }

        this.ReadProperties((ComplexValue)node);
    }

    private void ReadProperties(ComplexValue node)
    {
        int count = this.m_Formatter.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            node.GetProperties().Add(this.ReadNode(node, null));
        }
    }

    private void ReadItems(ICollection<ObjectNode> items, Type itemType)
    {
        int count = this.m_Formatter.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            items.Add(this.ReadNode(null, itemType));
        }
    }
}
