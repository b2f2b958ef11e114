using System;
using System.Collections.Generic;

/// <summary>
/// A single-dimensional array: element type, lower bound and items.
/// </summary>
internal sealed class SingleDimensionalArrayValue : NodeBase
{
    private Type m_ElementType;
    private int m_LowerBound;
    private OwnedItemCollection m_Items;

    public SingleDimensionalArrayValue(String name, Type type) : base(name, type)
    {
    }

    public Type GetElementType()
    {
        return this.m_ElementType;
    }

    public void SetElementType(Type value)
    {
        this.m_ElementType = value;
    }

    public int GetLowerBound()
    {
        return this.m_LowerBound;
    }

    public void SetLowerBound(int value)
    {
        this.m_LowerBound = value;
    }

    public OwnedItemCollection GetItems()
    {
        if (this.m_Items == null)
        {
            this.m_Items = new OwnedItemCollection();
            this.m_Items.SetOwner(this);
        }

        return this.m_Items;
    }

    protected override NodeKind ComputeKind()
    {
        return NodeKind.SingleDimensionalArray;
    }
}

/// <summary>
/// A multi-dimensional array: element type, one range per dimension and the elements by index.
/// </summary>
internal sealed class MultiDimensionalArrayValue : NodeBase
{
    private Type m_ElementType;
    private readonly List<IndexRange> m_Dimensions = new List<IndexRange>();
    private readonly List<ElementInfo> m_Items = new List<ElementInfo>();

    public MultiDimensionalArrayValue(String name, Type type) : base(name, type)
    {
    }

    public Type GetElementType()
    {
        return this.m_ElementType;
    }

    public void SetElementType(Type value)
    {
        this.m_ElementType = value;
    }

    public IList<IndexRange> GetDimensions()
    {
        return this.m_Dimensions;
    }

    public IList<ElementInfo> GetItems()
    {
        return this.m_Items;
    }

    protected override NodeKind ComputeKind()
    {
        return NodeKind.MultiDimensionalArray;
    }
}

/// <summary>
/// One element of a multi-dimensional array: its index vector and its value node.
/// </summary>
internal sealed class ElementInfo
{
    private readonly int[] m_Indexes;
    private readonly ObjectNode m_Value;

    public ElementInfo(int[] indexes, ObjectNode value)
    {
        this.m_Indexes = indexes;
        this.m_Value = value;
    }

    public int[] GetIndexes()
    {
        return this.m_Indexes;
    }

    public ObjectNode GetValue()
    {
        return this.m_Value;
    }
}

/// <summary>
/// The index ranges of an array's dimensions, first dimension first.
/// </summary>
internal sealed class DimensionList
{
    private readonly List<IndexRange> m_Ranges = new List<IndexRange>();

    public IList<IndexRange> GetRanges()
    {
        return this.m_Ranges;
    }
}
