using System;

/// <summary>
/// An object written as its properties, each a child node named after the property.
/// </summary>
internal class ComplexValue : NodeBase
{
    private OwnedItemCollection m_Properties;

    public ComplexValue(String name, Type type) : base(name, type)
    {
    }

    public OwnedItemCollection GetProperties()
    {
        if (this.m_Properties == null)
        {
            this.m_Properties = new OwnedItemCollection();
            this.m_Properties.SetOwner(this);
        }

        return this.m_Properties;
    }

    protected override NodeKind ComputeKind()
    {
        return NodeKind.Complex;
    }
}

/// <summary>
/// A list: its properties, then its items of the element type.
/// </summary>
internal sealed class CollectionValue : ComplexValue
{
    private Type m_ElementType;
    private OwnedItemCollection m_Items;

    public CollectionValue(String name, Type type) : base(name, type)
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
        return NodeKind.Collection;
    }
}
