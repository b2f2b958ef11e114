/*
 * Collection of ObjectNode that keeps each item's parent pointed at the collection's owner.
 * Inserting or replacing an item sets its parent, and removing, replacing it out or clearing
 * resets the parent to null.
 */
using System.Collections.ObjectModel;

internal sealed class OwnedItemCollection : Collection<ObjectNode> {
    private ObjectNode owner;
    public OwnedItemCollection() {
    }
    public ObjectNode GetOwner() {
        return owner;
    }
    public void SetOwner(ObjectNode value) {
       owner = value;
    }
    protected override void ClearItems() {
        foreach (ObjectNode item in Items) {
            item.SetParent(null);
        }
        base.ClearItems();
    }
    protected override void InsertItem(int index, ObjectNode item) {
        base.InsertItem(index, item);
        // The owner is read at insertion time, so items added before SetOwner keep the earlier
        // owner, or null, and are not updated when the owner changes.
        item.SetParent(GetOwner());
    }
    protected override void RemoveItem(int index) {
        this.Items[index].SetParent(null);
        base.RemoveItem(index);
    }
    protected override void SetItem(int index, ObjectNode item) {
        this.Items[index].SetParent(null);
        base.SetItem(index, item);
        item.SetParent(GetOwner());
    }
}
