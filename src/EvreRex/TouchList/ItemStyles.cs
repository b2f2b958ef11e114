using System;
using System.Drawing;

namespace EvreRex.TouchList {
    /// <summary>
    /// Represents the collection of item styles of a row style.
    /// </summary>
    public class ItemStyles : System.Collections.CollectionBase, IDisposable {

        /// <summary>
        /// Occurs when the collection of item styles changes.
        /// </summary>
        internal event RowItemChangedEventHandler Changed;

        public ItemStyle this[int index] {
            get { return (ItemStyle)List[index]; }
        }

        public int Add(ItemStyle anItem) {
            return List.Add(anItem);
        }

        /// <summary>
        /// Moves or stretches every item by its anchor for a change of the row's size.
        /// </summary>
        public void ResizeItems(int deltaWidth, int deltaHeight) {
            foreach (ItemStyle item in List) {
                item.Resize(deltaWidth, deltaHeight);
            }
            OnChanged(ItemChangeType.DimensionsChanged);
        }

        public void ScaleItems(SizeF scaleFactor) {
            foreach (ItemStyle item in List) {
                item.Scale(scaleFactor);
            }
        }

        protected override void OnClearComplete() {
            base.OnClearComplete();
            OnChanged(ItemChangeType.AllRowItemsRemoved);
        }

        protected override void OnInsertComplete(int index, object value) {
            base.OnInsertComplete(index, value);
            OnChanged(ItemChangeType.RowItemInserted);
        }

        protected override void OnRemoveComplete(int index, object value) {
            base.OnRemoveComplete(index, value);
            OnChanged(ItemChangeType.OneRowItemRemoved);
        }

        private void OnChanged(ItemChangeType aChangeType) {
            if (Changed != null)
                Changed(this, new ItemChangedEventArgs(aChangeType));
        }

        public void Dispose() {
            Clear();
        }
    }
}
