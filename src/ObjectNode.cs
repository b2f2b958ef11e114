/*
 * Base class for object-graph nodes, each with a name, a member type and a parent link. Subclasses
 * report their NodeKind through ComputeKind, and Create builds the subclass for a given kind.
 */
using System;

internal abstract class ObjectNode
{
    private String m_Name;
    private Type m_MemberType;
    private ObjectNode m_Parent;

    protected ObjectNode(String name, Type type)
    {
        this.SetName(name);
        this.SetMemberType(type);
    }

    public String GetName()
    {
        return this.m_Name;
    }

    public void SetName(String value)
    {
        this.m_Name = value;
    }        

    public Type GetMemberType()
    {
        return this.m_MemberType;
    }

    public void SetMemberType(Type value)
    {
        this.m_MemberType = value;
    }

    public ObjectNode GetParent()
    {
        return this.m_Parent;
    }

    public void SetParent(ObjectNode value)
    {
        this.m_Parent = value;
    }

    protected abstract NodeKind ComputeKind();

    /// <summary>
    /// Calls ComputeKind each time rather than storing the result.
    /// </summary>
    public NodeKind GetKind()
    {
        return this.ComputeKind();
    }

    /// <summary>
    /// Each kind maps to one node class. Reference yields null, Null ignores type, and any other
    /// unlisted value throws InvalidOperationException with a formatted resource message.
    /// </summary>
    public static ObjectNode Create(NodeKind kind, String name, Type type)
    {
        switch (kind)
        {
            case NodeKind.Collection:
                return new CollectionValue(name, type);

            case NodeKind.Complex:
                return new ComplexValue(name, type);

            case NodeKind.Dictionary:
                return new DictionaryNode(name, type);

            case NodeKind.MultiDimensionalArray:
                return new MultiDimensionalArrayValue(name, type);

            case NodeKind.Null:
                return new NullValue(name);

            case NodeKind.Reference:
                return null;

            case NodeKind.Simple:
                return new SimpleValue(name, type);

            case NodeKind.SingleDimensionalArray:
                return new SingleDimensionalArrayValue(name, type);

            default:
                throw new InvalidOperationException(String.Format(Resources.GetString(1576923427), kind));
        }
    }

    /// <summary>
    /// Fills a resource template with the runtime class name, node name, member type name and
    /// parent's class name, putting a resource placeholder in for any that is null.
    /// </summary>
    public override String ToString()
    {
        String name = this.GetName() ?? Resources.GetString(1576924877);
        String type = (this.GetMemberType() == null) ? Resources.GetString(1576924877) : this.GetMemberType().Name;
        String parentType = (this.GetParent() == null) ? Resources.GetString(1576924877) : this.GetParent().GetType().Name;

        return String.Format(Resources.GetString(1576924890), this.GetType().Name, name, type, parentType);
    }
}
