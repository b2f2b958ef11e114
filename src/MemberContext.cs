using System;

/// <summary>
/// Pairs a node with the type it is handled as (member type) and the type written in its header
/// (declared type).
/// </summary>
internal sealed class MemberContext<T0> where T0 : ObjectNode
{
    private Type m_MemberType;
    private Type m_DeclaredType;
    private String m_Name;
    private T0 m_Member;

    /// <summary>
    /// The declared type defaults to the node's own member type. proxy must not be null.
    /// </summary>
    public MemberContext(T0 proxy, Type outType)
    {
        this.SetMember(proxy);
        this.SetMemberType(outType);
        this.SetDeclaredType(proxy.GetMemberType());
        this.SetName(proxy.GetName());
    }

    /// <summary>
    /// Lets the caller give a declared type that differs from the node's member type.
    /// </summary>
    public MemberContext(T0 proxy, Type outType, Type inType)
    {
        this.SetMember(proxy);
        this.SetMemberType(outType);
        this.SetDeclaredType(inType);
        this.SetName(proxy.GetName());
    }

    public Type GetMemberType()
    {
        return this.m_MemberType;
    }

    public void SetMemberType(Type value)
    {
        this.m_MemberType = value;
    }
    
    public Type GetDeclaredType()
    {
        return this.m_DeclaredType;
    }

    public void SetDeclaredType(Type value)
    {
        this.m_DeclaredType = value;
    }        

    public String GetName()
    {
        return this.m_Name;
    }

    public void SetName(String value)
    {
        this.m_Name = value;
    }

    public T0 GetMember()
    {
        return this.m_Member;
    }

    public void SetMember(T0 value)
    {
        this.m_Member = value;
    }
}
