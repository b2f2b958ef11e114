/*
 * Pairs an ObjectNode with the member type it is written under, a declared type and a name;
 * GraphWriter builds its headers from the declared type and name.
 */
using System;

internal sealed class MemberContext<TNode> where TNode : ObjectNode
{
    private Type m_MemberType;
    private Type m_DeclaredType;
    private String m_Name;
    private TNode m_Member;

    /// <summary>
    /// The declared type defaults to the node's own member type. node must not be null.
    /// </summary>
    public MemberContext(TNode node, Type memberType)
    {
        this.SetMember(node);
        this.SetMemberType(memberType);
        this.SetDeclaredType(node.GetMemberType());
        // The name is read once here, so renaming the node later doesn't change this context.
        this.SetName(node.GetName());
    }

    /// <summary>
    /// Lets the declared type differ from the node's own member type.
    /// </summary>
    public MemberContext(TNode node, Type memberType, Type declaredType)
    {
        this.SetMember(node);
        this.SetMemberType(memberType);
        this.SetDeclaredType(declaredType);
        this.SetName(node.GetName());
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

    public TNode GetMember()
    {
        return this.m_Member;
    }

    public void SetMember(TNode value)
    {
        this.m_Member = value;
    }
}
