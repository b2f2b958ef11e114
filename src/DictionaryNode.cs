/*
 * Graph node for dictionary values. It is a ComplexValue that also records the key type, the value
 * type and a list of key/value pairs, and it reports NodeKind.Dictionary.
 */
using System;
using System.Collections.Generic;

internal sealed class DictionaryNode : ComplexValue {
    private System.Collections.Generic.IList<PropertyPair> items;
    private Type keyType;
    private Type valueType;
    public DictionaryNode(string name, Type type) : base(name, type) {
    }
    public System.Collections.Generic.IList<PropertyPair> GetItems() {
        // The pair list is created on first access, so GetItems never returns null unless SetItems
        // stored a null.
        if (items == null) items = new List<PropertyPair>();
        return items;
    }
    public void SetItems(System.Collections.Generic.IList<PropertyPair> value) {
        items = value;
    }
    public Type GetKeyType() {
        return this.keyType;
    }
    public void SetKeyType(Type value) {
        this.keyType = value;
    }
    public Type GetValueType() {
        return this.valueType;
    }
    public void SetValueType(Type value) {
        this.valueType = value;
    }
    internal override void CopyFrom(NodeBase arg) {
        DictionaryNode source = (arg as DictionaryNode);
        if (source == null) {
            throw new InvalidCastException(string.Format("[CSSLib] Cannot copy node from type [{0}] to type [{1}]", typeof(DictionaryNode), arg.GetType()));
        }
        // Base fields are copied first, and then the dictionary-specific key type, value type and
        // items.
        base.CopyFrom(arg);
        this.SetKeyType(source.GetKeyType());
        this.SetValueType(source.GetValueType());
        // The source's list instance is assigned as it stands, so both nodes hold the same list
        // afterward and a pair added through one is visible through the other.
        SetItems(source.GetItems());
    }
    protected override NodeKind ComputeKind() {
        return NodeKind.Dictionary;
    }
}
