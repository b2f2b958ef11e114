using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// Writes an object graph to a file and reads it back, in the binary form: the object becomes a
/// node tree (see NodeBuilder), GraphWriter writes it, GraphReader reads it and ObjectBuilder makes
/// the objects again. Type names go through the options' KeyboardTypeNameOptions customization
/// when there is one.
/// </summary>
internal sealed class Serializer
{
    private readonly BaseOptions m_Options;

    public Serializer(BaseOptions options)
    {
        this.m_Options = options;
    }

    public void Serialize(object value, string file)
    {
        GraphWriter writer = new GraphWriter(new BinaryDataWriter(this.GetTypeNameMapper(), new SerializerSettings()));
        using (FileStream stream = File.Create(file))
        {
            writer.Save(stream);
            writer.WriteNode(new NodeBuilder().Build(value));
            writer.Flush();
        }
    }

    public object Deserialize(string file)
    {
        return this.Deserialize(null, file);
    }

    /// <summary>
    /// Fills target (when given) from the file's root node, else makes a new root object. A file
    /// that cannot be read as this form gives null.
    /// </summary>
    public object Deserialize(object target, string file)
    {
        try
        {
            GraphReader reader = new GraphReader(new BinaryDataReader(this.GetTypeNameMapper(), new SerializerSettings()));
            using (FileStream stream = File.OpenRead(file))
            {
                reader.Load(stream);
                ObjectNode root = reader.ReadNode();
                reader.Reset();
                return new ObjectBuilder().Build(root, target);
            }
        }
        catch (Exception)
        {
            return null;
        }
    }

    private ITypeNameMapper GetTypeNameMapper()
    {
        foreach (object customization in this.m_Options.Customizations)
        {
            if (customization is KeyboardTypeNameOptions)
            {
                return new KeyboardTypeBinder();
            }
        }

        return null;
    }
}

/// <summary>
/// Serializer options. Flavor None is the binary form, the one this serializer reads and writes.
/// </summary>
internal class BaseOptions
{
    private readonly List<object> m_Customizations = new List<object>();

    public BaseOptions() : this(MarkupFlavor.None)
    {
    }

    public BaseOptions(MarkupFlavor flavor)
    {
        this.Flavor = flavor;
        this.Types = true;
        this.State = true;
    }

    public bool Types { get; set; }
    public bool State { get; set; }
    public bool Prettyprint { get; set; }
    public MarkupFlavor Flavor { get; set; }

    public IList<object> Customizations
    {
        get { return this.m_Customizations; }
    }
}

/// <summary>
/// Options the control passes for a compressed XML package (a file that begins with the Keyboard
/// element). This serializer reads and writes the binary form only, so such a file gives null.
/// </summary>
internal sealed class CompressedOptions : BaseOptions
{
}

/// <summary>
/// The keyboard customization: names the Keyboard and Key types through KeyboardTypeBinder.
/// </summary>
internal sealed class KeyboardTypeNameOptions
{
}

internal enum MarkupFlavor
{
    None
}

/// <summary>
/// Builds the node tree of an object graph: values BinaryValueWriter handles become simple nodes,
/// arrays array nodes, lists and dictionaries collection nodes, everything else complex nodes of
/// the properties PropertySelector picks (DesignerIgnore ones left out). An object met again
/// becomes a copy of its first node, which counts the occurrence.
/// </summary>
internal sealed class NodeBuilder
{
    private readonly PropertySelector m_Selector = new PropertySelector();
    private readonly Dictionary<object, NodeBase> m_Nodes = new Dictionary<object, NodeBase>(new IdentityComparer());

    public NodeBuilder()
    {
        this.m_Selector.GetIgnoredTypes().Add(typeof(EvreRex.Keyboard.DesignerIgnoreAttribute));
    }

    public ObjectNode Build(object value)
    {
        return this.Build(null, value);
    }

    private ObjectNode Build(string name, object value)
    {
        if (value == null)
        {
            return new NullValue(name);
        }

        Type type = value.GetType();
        TypeDescriptor descriptor = TypeDescriptor.GetDescriptor(type);
        if (descriptor.IsPrimitive())
        {
            SimpleValue item = new SimpleValue(name, type);
            item.SetValue(value);
            return item;
        }

        NodeBase node;
        if (this.m_Nodes.TryGetValue(value, out node))
        {
            node.GetReference().SetCount(node.GetReference().GetCount() + 1);
            NodeBase copy = (NodeBase)ObjectNode.Create(node.GetKind(), name, type);
            copy.CopyFrom(node);
            return copy;
        }

        node = (NodeBase)ObjectNode.Create(GetKind(descriptor), name, type);
        node.GetReference().SetId(this.m_Nodes.Count + 1);
        node.GetReference().SetCount(1);
        this.m_Nodes.Add(value, node);

        if (descriptor.IsArray())
        {
            this.AddElements(node, (Array)value, descriptor.GetElementType());
            return node;
        }

        ComplexValue complex = (ComplexValue)node;
        foreach (PropertyInfo property in this.m_Selector.GetProperties(descriptor))
        {
            complex.GetProperties().Add(this.Build(property.Name, property.GetValue(value, null)));
        }

        DictionaryNode dictionary = node as DictionaryNode;
        if (dictionary != null)
        {
            dictionary.SetKeyType(descriptor.GetKeyType());
            dictionary.SetValueType(descriptor.GetElementType());
            foreach (DictionaryEntry entry in (IDictionary)value)
            {
                dictionary.GetItems().Add(new PropertyPair(this.Build(null, entry.Key), this.Build(null, entry.Value)));
            }
        }

        CollectionValue collection = node as CollectionValue;
        if (collection != null)
        {
            collection.SetElementType(descriptor.GetElementType());
            foreach (object entry in (IEnumerable)value)
            {
                collection.GetItems().Add(this.Build(null, entry));
            }
        }

        return node;
    }

    private void AddElements(NodeBase node, Array array, Type elementType)
    {
        SingleDimensionalArrayValue vector = node as SingleDimensionalArrayValue;
        if (vector != null)
        {
            vector.SetElementType(elementType);
            vector.SetLowerBound(array.GetLowerBound(0));
            foreach (object entry in array)
            {
                vector.GetItems().Add(this.Build(null, entry));
            }

            return;
        }

        MultiDimensionalArrayValue multi = (MultiDimensionalArrayValue)node;
        MultiDimArrayWrapper wrapper = new MultiDimArrayWrapper(array);
        multi.SetElementType(elementType);
        foreach (IndexRange range in wrapper.GetDimensions().GetRanges())
        {
            multi.GetDimensions().Add(range);
        }

        foreach (int[] indexes in wrapper.EnumerateIndices())
        {
            multi.GetItems().Add(new ElementInfo(indexes, this.Build(null, array.GetValue(indexes))));
        }
    }

    private static NodeKind GetKind(TypeDescriptor descriptor)
    {
        if (descriptor.IsArray())
        {
            return (descriptor.GetArrayRank() > 1) ? NodeKind.MultiDimensionalArray : NodeKind.SingleDimensionalArray;
        }

        if (descriptor.IsGenericDictionary())
        {
            return NodeKind.Dictionary;
        }

        return descriptor.IsCollection() ? NodeKind.Collection : NodeKind.Complex;
    }

    private sealed class IdentityComparer : IEqualityComparer<object>
    {
        bool IEqualityComparer<object>.Equals(object x, object y)
        {
            return ReferenceEquals(x, y);
        }

        public int GetHashCode(object value)
        {
            return RuntimeHelpers.GetHashCode(value);
        }
    }
}

/// <summary>
/// Makes the objects of a node tree that GraphReader read: each node's object is made from its
/// member type and filled from its properties, items or elements. Copies of a shared node give the
/// one object made for it.
/// </summary>
internal sealed class ObjectBuilder
{
    private readonly Dictionary<ReferenceInfo, object> m_Objects = new Dictionary<ReferenceInfo, object>();

    public object Build(ObjectNode node, object target)
    {
        SimpleValue item = node as SimpleValue;
        if (item != null)
        {
            return item.GetValue();
        }

        NodeBase shared = node as NodeBase;
        if (shared == null)
        {
            return null;
        }

        object value;
        if (this.m_Objects.TryGetValue(shared.GetReference(), out value))
        {
            return value;
        }

        SingleDimensionalArrayValue vector = node as SingleDimensionalArrayValue;
        if (vector != null)
        {
            Array array = Array.CreateInstance(vector.GetElementType(), new int[] { vector.GetItems().Count }, new int[] { vector.GetLowerBound() });
            this.m_Objects.Add(shared.GetReference(), array);
            for (int i = 0; i < vector.GetItems().Count; i++)
            {
                array.SetValue(this.Build(vector.GetItems()[i], null), vector.GetLowerBound() + i);
            }

            return array;
        }

        MultiDimensionalArrayValue multi = node as MultiDimensionalArrayValue;
        if (multi != null)
        {
            int rank = multi.GetDimensions().Count;
            int[] lengths = new int[rank];
            int[] starts = new int[rank];
            for (int i = 0; i < rank; i++)
            {
                lengths[i] = multi.GetDimensions()[i].GetCount();
                starts[i] = multi.GetDimensions()[i].GetStart();
            }

            Array array = Array.CreateInstance(multi.GetElementType(), lengths, starts);
            this.m_Objects.Add(shared.GetReference(), array);
            foreach (ElementInfo element in multi.GetItems())
            {
                array.SetValue(this.Build(element.GetValue(), null), element.GetIndexes());
            }

            return array;
        }

        Type type = node.GetMemberType();
        value = target ?? Activator.CreateInstance(type, true);
        this.m_Objects.Add(shared.GetReference(), value);
        foreach (ObjectNode property in ((ComplexValue)node).GetProperties())
        {
            type.GetProperty(property.GetName()).SetValue(value, this.Build(property, null), null);
        }

        DictionaryNode dictionary = node as DictionaryNode;
        if (dictionary != null)
        {
            foreach (PropertyPair pair in dictionary.GetItems())
            {
                ((IDictionary)value).Add(this.Build(pair.GetFirst(), null), this.Build(pair.GetSecond(), null));
            }
        }

        CollectionValue collection = node as CollectionValue;
        if (collection != null)
        {
            foreach (ObjectNode entry in collection.GetItems())
            {
                ((IList)value).Add(this.Build(entry, null));
            }
        }

        return value;
    }
}
