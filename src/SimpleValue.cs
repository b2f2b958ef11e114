/*
 * Leaf node that holds one boxed value and reports NodeKind.Simple. ToString adds the value in
 * brackets, or "(null)", to the base text.
 */
using System;

internal sealed class SimpleValue : ObjectNode {
    private object value;
    public SimpleValue(string name, Type type) : base(name, type) {
    }
    public object GetValue() {
        return this.value;
    }
    public void SetValue(object value) {
        this.value = value;
    }
    protected override NodeKind ComputeKind() {
        return NodeKind.Simple;
    }
    public override string ToString() {
        string text = base.ToString();
        if (GetValue() == null) return string.Format("{0} = (null)", text);
        return string.Format("{0} = [{1}]", text, GetValue());
    }
}
