using System;
using System.IO;

/// <summary>
/// Routes each node to the abstract handler for its concrete kind. Subclasses implement the
/// handlers and the stream output.
/// </summary>
internal abstract class ChangeDispatcher : IObjectWriter {
    public abstract void Save(Stream stream);
    public abstract void Flush();
    protected abstract void OnFieldChanged(MemberContext<FieldItem> arg);
    protected abstract void OnItemChanged(MemberContext<ObjectItem> arg);
    protected abstract void OnRecordChanged(MemberContext<MultiDimensionalArrayValue> arg);
    protected abstract void OnNodeChanged(MemberContext<NodeItem> arg);
    protected abstract void OnDictionaryChanged(MemberContext<DictionaryNode> arg);
    protected abstract void OnSetChanged(MemberContext<CollectionValue> arg);
    protected abstract void OnPropertyChanged(MemberContext<ComplexValue> arg);
    protected abstract void OnNodeRemoved(NodeBase arg);
    protected ChangeDispatcher() {
    }
    /// <summary>
    /// Entry point for a root node; the context is built with a null second argument.
    /// </summary>
    public void WriteNode(ObjectNode e) {
        Dispatch(new MemberContext<ObjectNode>(e, null));
    }
    protected void Dispatch(MemberContext<ObjectNode> arg) {
        if (arg == null) throw new ArgumentNullException(@"valueClone");
        // Field items keep their declared type even when it equals the member type.
        FieldItem field = (arg.GetMember() as FieldItem);
        if (field != null) {
            OnFieldChanged(new MemberContext<FieldItem>(field, arg.GetMemberType(), arg.GetDeclaredType()));
        } else {
            // For other members, a declared type equal to the member type is cleared, so handlers
            // receive null there.
            if (arg.GetMemberType() != null && arg.GetMemberType() == arg.GetDeclaredType()) {
                arg.SetDeclaredType(null);
            }
            ObjectItem item = (arg.GetMember() as ObjectItem);
            if (item != null) {
                OnItemChanged(new MemberContext<ObjectItem>(item, arg.GetMemberType(), arg.GetDeclaredType()));
            } else {
                NodeBase node = (arg.GetMember() as NodeBase);
                if (node != null) {
                    // A node that passes TryRemoveShared gets only OnNodeRemoved and none of the
                    // kind-specific handlers.
                    if (TryRemoveShared(node)) return;
                    if (TryDispatchNode(new MemberContext<NodeBase>(node, arg.GetMemberType(), arg.GetDeclaredType()))) return;
                }
                // Reached for members that are none of the handled kinds.
                throw new InvalidOperationException(string.Format("[CSSLib] Unsupported member type: [{0}]", arg.GetMember().GetType()));
            }
        }
    }
    /// <summary>
    /// Each match marks the node's reference processed before its handler. DictionaryNode derives from ComplexValue,
    /// so its check must stay ahead of the ComplexValue one, or dictionaries would go to
    /// OnPropertyChanged.
    /// </summary>
    private bool TryDispatchNode(MemberContext<NodeBase> arg) {
        MultiDimensionalArrayValue arrayValue = (arg.GetMember() as MultiDimensionalArrayValue);
        if (arrayValue != null) {
            arrayValue.GetReference().SetProcessed(true);
            OnRecordChanged(new MemberContext<MultiDimensionalArrayValue>(arrayValue, arg.GetMemberType(), arg.GetDeclaredType()));
            return true;
        }
        NodeItem nodeItem = (arg.GetMember() as NodeItem);
        if (nodeItem != null) {
            nodeItem.GetReference().SetProcessed(true);
            OnNodeChanged(new MemberContext<NodeItem>(nodeItem, arg.GetMemberType(), arg.GetDeclaredType()));
            return true;
        }
        DictionaryNode dictionary = (arg.GetMember() as DictionaryNode);
        if (dictionary != null) {
            dictionary.GetReference().SetProcessed(true);
            OnDictionaryChanged(new MemberContext<DictionaryNode>(dictionary, arg.GetMemberType(), arg.GetDeclaredType()));
            return true;
        }
        CollectionValue collection = (arg.GetMember() as CollectionValue);
        if (collection != null) {
            collection.GetReference().SetProcessed(true);
            OnSetChanged(new MemberContext<CollectionValue>(collection, arg.GetMemberType(), arg.GetDeclaredType()));
            return true;
        }
        ComplexValue complex = (arg.GetMember() as ComplexValue);
        if (complex != null) {
            complex.GetReference().SetProcessed(true);
            OnPropertyChanged(new MemberContext<ComplexValue>(complex, arg.GetMemberType(), arg.GetDeclaredType()));
            return true;
        }
        return false;
    }
    /// <summary>
    /// True only when the node occurs more than once and has already been written.
    /// </summary>
    private bool TryRemoveShared(NodeBase arg) {
        if (arg.GetReference().GetCount() > 1 && arg.GetReference().IsProcessed()) {
            OnNodeRemoved(arg);
            return true;
        }
        return false;
    }
}
