using System;

/// <summary>
/// Base of the nodes that stand for an object of their own (complex values, collections, arrays).
/// Its reference info counts how often the object occurs, so that a shared object is written once
/// and referred to by id after that.
/// </summary>
internal abstract class NodeBase : ObjectNode
{
    private ReferenceInfo m_Reference;

    protected NodeBase(String name, Type type) : base(name, type)
    {
    }

    public ReferenceInfo GetReference()
    {
        if (this.m_Reference == null)
        {
            this.m_Reference = new ReferenceInfo();
        }

        return this.m_Reference;
    }

    /// <summary>
    /// Makes this node another occurrence of the source: same type, same reference info.
    /// </summary>
    internal virtual void CopyFrom(NodeBase arg)
    {
        this.SetMemberType(arg.GetMemberType());
        this.m_Reference = arg.GetReference();
    }
}

/// <summary>
/// Id and occurrence count of an object in the graph; processed once its node has been written.
/// </summary>
internal sealed class ReferenceInfo
{
    private int m_Id;
    private int m_Count;
    private bool m_Processed;

    public int GetId()
    {
        return this.m_Id;
    }

    public void SetId(int value)
    {
        this.m_Id = value;
    }

    public int GetCount()
    {
        return this.m_Count;
    }

    public void SetCount(int value)
    {
        this.m_Count = value;
    }

    public bool IsProcessed()
    {
        return this.m_Processed;
    }

    public void SetProcessed(bool value)
    {
        this.m_Processed = value;
    }
}

/// <summary>
/// A null value: the name only.
/// </summary>
internal sealed class NullValue : ObjectNode
{
    public NullValue(String name) : base(name, null)
    {
    }

    protected override NodeKind ComputeKind()
    {
        return NodeKind.Null;
    }
}
