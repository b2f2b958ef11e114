/*
 * Base for writers that walk an object graph. WriteNode wraps the root and hands it to Dispatch,
 * which routes each member by its node kind to one abstract handler: nulls, simple values, arrays,
 * dictionaries, collections or complex objects. Nodes that occur more than once are written in
 * full only at their first visit. Later visits become WriteReference calls, using the reference's
 * count and processed flag, which Dispatch and TryDispatchNode share with the subclass handlers.
 */
using System;
using System.IO;

internal abstract class GraphWriterBase : IObjectWriter {
    public abstract void Save(Stream stream);
    public abstract void Flush();
    protected abstract void WriteNullNode(MemberContext<NullValue> arg);
    protected abstract void WriteSimpleNode(MemberContext<SimpleValue> arg);
    protected abstract void WriteMultiDimensionalArray(MemberContext<MultiDimensionalArrayValue> arg);
    protected abstract void WriteSingleDimensionalArray(MemberContext<SingleDimensionalArrayValue> arg);
    protected abstract void WriteDictionary(MemberContext<DictionaryNode> arg);
    protected abstract void WriteCollection(MemberContext<CollectionValue> arg);
    protected abstract void WriteComplex(MemberContext<ComplexValue> arg);
    protected abstract void WriteReference(NodeBase arg);
    protected GraphWriterBase() {
    }
    public void WriteNode(ObjectNode node) {
        // The root has no member or declared type, so both are null in its context.
        Dispatch(new MemberContext<ObjectNode>(node, null));
    }
    protected void Dispatch(MemberContext<ObjectNode> arg) {
        if (arg == null) throw new ArgumentNullException(@"valueClone");
        // Null values keep their declared type even when it equals the member type.
        NullValue nullValue = (arg.GetMember() as NullValue);
        if (nullValue != null) {
            WriteNullNode(new MemberContext<NullValue>(nullValue, arg.GetMemberType(), arg.GetDeclaredType()));
        } else {
            // When the declared type equals the member type it is dropped, so handlers receive
            // null and need not record a type that adds nothing.
            if (arg.GetMemberType() != null && arg.GetMemberType() == arg.GetDeclaredType()) {
                arg.SetDeclaredType(null);
            }
            SimpleValue item = (arg.GetMember() as SimpleValue);
            if (item != null) {
                WriteSimpleNode(new MemberContext<SimpleValue>(item, arg.GetMemberType(), arg.GetDeclaredType()));
            } else {
                NodeBase node = (arg.GetMember() as NodeBase);
                if (node != null) {
                    // A node that passes TryWriteReference gets only WriteReference and none of the
                    // kind-specific handlers.
                    if (TryWriteReference(node)) return;
                    // A node that matches none of the handled kinds falls through to the exception
                    // below.
                    if (TryDispatchNode(new MemberContext<NodeBase>(node, arg.GetMemberType(), arg.GetDeclaredType()))) return;
                }
                throw new InvalidOperationException(string.Format("[CSSLib] Unsupported member type: [{0}]", arg.GetMember().GetType()));
            }
        }
    }
    /// <summary>
    /// Each match marks the node's reference processed before its handler. DictionaryNode derives from ComplexValue,
    /// so its check must stay ahead of the ComplexValue one, or dictionaries would go to
    /// WriteComplex.
    /// </summary>
    private bool TryDispatchNode(MemberContext<NodeBase> arg) {
        MultiDimensionalArrayValue arrayValue = (arg.GetMember() as MultiDimensionalArrayValue);
        if (arrayValue != null) {
            // The processed mark is set before the handler runs, so a cycle back to this node
            // during its own write is emitted as a reference instead of recursing forever.
            arrayValue.GetReference().SetProcessed(true);
            WriteMultiDimensionalArray(new MemberContext<MultiDimensionalArrayValue>(arrayValue, arg.GetMemberType(), arg.GetDeclaredType()));
            return true;
        }
        SingleDimensionalArrayValue vector = (arg.GetMember() as SingleDimensionalArrayValue);
        if (vector != null) {
            vector.GetReference().SetProcessed(true);
            WriteSingleDimensionalArray(new MemberContext<SingleDimensionalArrayValue>(vector, arg.GetMemberType(), arg.GetDeclaredType()));
            return true;
        }
        DictionaryNode dictionary = (arg.GetMember() as DictionaryNode);
        if (dictionary != null) {
            dictionary.GetReference().SetProcessed(true);
            WriteDictionary(new MemberContext<DictionaryNode>(dictionary, arg.GetMemberType(), arg.GetDeclaredType()));
            return true;
        }
        CollectionValue collection = (arg.GetMember() as CollectionValue);
        if (collection != null) {
            collection.GetReference().SetProcessed(true);
            WriteCollection(new MemberContext<CollectionValue>(collection, arg.GetMemberType(), arg.GetDeclaredType()));
            return true;
        }
        ComplexValue complex = (arg.GetMember() as ComplexValue);
        if (complex != null) {
            complex.GetReference().SetProcessed(true);
            WriteComplex(new MemberContext<ComplexValue>(complex, arg.GetMemberType(), arg.GetDeclaredType()));
            return true;
        }
        return false;
    }
    /// <summary>
    /// True only when the node occurs more than once and has already been written.
    /// </summary>
    private bool TryWriteReference(NodeBase arg) {
        // Suppose a node has a count of 2. On the first visit it is not yet processed and gets a
        // full write that marks it processed. On the second visit it becomes a reference. A node
        // with a count of 1 is always written in full.
        if (arg.GetReference().GetCount() > 1 && arg.GetReference().IsProcessed()) {
            WriteReference(arg);
            return true;
        }
        return false;
    }
}
