using System;
using System.Collections.Generic;

namespace EvreRex.TouchList {
    /// <summary>
    /// Represents a collection of row styles.
    /// </summary>
    public class RowStyles: System.Collections.CollectionBase, IDisposable {

        /// <summary>
        /// Occurs, when the collection of row styles is changed or 
        /// when any row style is changed.
        /// </summary>
        internal event RowItemChangedEventHandler Changed = null;

        /// <summary>
        /// Fires the Changed event.
        /// </summary>
        /// <param name="e"><see cref="ItemChangedEventArgs"/></param>
        internal void OnChanged(ItemChangedEventArgs e) {

            // Without a subscriber the notice is dropped.
            if (Changed != null)
                Changed(this, e);
        }
        private bool mDisposed = false;
        #region Constructor
        /// <summary>
        /// <see cref="RowStyles"/> constructor.
        /// </summary>
        public RowStyles(){}

        /// <summary>
        /// <see cref="RowStyles"/> constructor.
        /// </summary>
        /// <param name="capacity">Determines the initial capacity for the collection.</param>
        public RowStyles(int capacity)
            : base(capacity) {}

        /// <summary>
        /// <see cref="RowStyles"/> constructor.
        /// </summary>
        /// <param name="aParent">Parent for the collection. Currently not used.</param>
        public RowStyles(TouchList aParent) {}
        #endregion Constructor

        #region Indexer
        /// <summary>
        /// Gets a row style located at the specified index in the collection.
        /// </summary>
        public RowStyle this[int index] {
            get {
                // Reading outside the range, including with -1 from IndexOf, returns null instead
                // of throwing. The setter has no such check.
                if (index >= 0 && index < List.Count)
                    return ((RowStyle)(List[index]));
                else
                    return null;
            }
            set { List[index] = value; }
        }
        #endregion Indexer

        #region Methods
        /// <summary>
        /// Adds a row style to the collection.
        /// </summary>
        /// <param name="anItem">A <see cref="RowStyle"/> object to add to the collection.</param>
        /// <returns>The index of the added row style</returns>
        public int Add(RowStyle anItem) {
            // CollectionBase then calls OnInsertComplete, which subscribes to the item and raises
            // RowItemInserted.
            return List.Add(anItem);
        }

        /// <summary>
        /// Determines, if a <see cref="RowStyle"/> is in the collection.
        /// </summary>
        /// <param name="anItem">An <see cref="RowStyle"/> to search for in the collection.</param>
        /// <returns><see langword="true"/> if the <see cref="RowStyle"/> exist 
        /// in the collection; otherwise <see langword="false"/></returns>
        public virtual bool Contains(RowStyle anItem) {
            return List.Contains(anItem);
        }

        /// <summary>
        /// Gets the index of a row style in the collection.
        /// </summary>
        /// <param name="anItem">Determines the item, which index should be retrieved.</param>
        /// <returns>Gets an index of the given row style in the collection.
        /// Returns <see langword="-1"/> when there is no such item.</returns>
        public virtual int IndexOf(RowStyle anItem) {
            return List.IndexOf(anItem);
        }

        /// <summary>
        /// Inserts a <see cref="RowStyle"/> item at the specified position.
        /// </summary>
        /// <param name="index">Index of the new item. After calling this operation, this will be the new index of 
        /// the passed item.</param>
        /// <param name="anItem">New row style, which will be inserted.</param>
        public virtual void Insert(int index, RowStyle anItem) {
            List.Insert(index, anItem);
        }

        /// <summary>
        /// Removes a row style from the collection.
        /// </summary>
        /// <param name="anItem">The <see cref="RowStyle"/> object to remove from the collection.</param>
        public virtual void Remove(RowStyle anItem) {
            List.Remove(anItem);
        }

        /// <summary>
        /// Scales all row styles in the collection.
        /// </summary>
        /// <param name="scaleFactor">Determines the scale factor. 
        /// The <see cref="SizeF.Width"/> is the factor for scaling width, the <see cref="SizeF.Height"/> is the factor for scaling height.</param>
        public void ScaleItems(System.Drawing.SizeF scaleFactor) {

            // Each row style scales its own height and items. Scaling changes no membership, so
            // enumerating List here is fine.
            foreach (RowStyle item in List) {
                item.Scale(scaleFactor);
            }
        }
        #endregion Methods

        #region Extension of CollectionBase
        /// <summary>
        /// Called before the collection is cleared, while it still holds its row styles. Unregisters events.
        /// </summary>
        protected override void OnClear() {
            base.OnClear();

            foreach (object style in List) {
                RowStyle rowStyle = style as RowStyle;
                if (rowStyle != null) {
                    rowStyle.Changed -= new RowItemChangedEventHandler(Item_Changed);
                    rowStyle.Clear();
                }
            }
        }

        /// <summary>
        /// Called after the collection is cleared. Fires the <see cref="Changed"/> event.
        /// </summary>
        protected override void OnClearComplete() {
            base.OnClearComplete();

            // Raised once per clear with this collection as sender, even when the collection was
            // already empty.
            Item_Changed(this, new ItemChangedEventArgs(ItemChangeType.AllRowItemsRemoved));
        }

        /// <summary>
        /// Called after the new row style item is added to the collection. 
        /// Registers the event and fires the <see cref="Changed"/> event.
        /// </summary>
        /// <param name="index">Index of the new added element.</param>
        /// <param name="value">Instance of the new added item.</param>
        protected override void OnInsertComplete(int index, object value) {
            base.OnInsertComplete(index, value);

            // The untyped list can hold other objects. Those are not subscribed but still raise
            // the insert notice.
            RowStyle item = value as RowStyle;

            if (item != null) {
                // Subscribed after insertion, so a contained row style's changes reach this
                // collection's subscribers with that row style as sender.
                item.Changed += new RowItemChangedEventHandler(Item_Changed);
            }

            Item_Changed(this, new ItemChangedEventArgs(ItemChangeType.RowItemInserted));
        }

        /// <summary>
        ///  Called after a row style item is removed from the collection.
        /// </summary>
        /// <param name="index">Index of the removed element. 
        /// At this point the element was already removed, so you can't access it with this index.</param>
        /// <param name="value">Instance of the removed item.</param>
        protected override void OnRemoveComplete(int index, object value) {
            base.OnRemoveComplete(index, value);

            RowStyle item = value as RowStyle;

            if (item != null) {
                // A new delegate removes the earlier subscription because delegates with the same
                // target and method compare equal.
                item.Changed -= new RowItemChangedEventHandler(Item_Changed);
            }
            Item_Changed(this, new ItemChangedEventArgs(ItemChangeType.OneRowItemRemoved));

        }

        /// <summary>
        /// Called after a row style item is replaced through the indexer.
        /// Moves the event registration to the new item and fires the <see cref="Changed"/> event.
        /// </summary>
        /// <param name="index">Index of the replaced element.</param>
        /// <param name="oldValue">Instance of the replaced item.</param>
        /// <param name="newValue">Instance of the new item.</param>
        protected override void OnSetComplete(int index, object oldValue, object newValue) {
            base.OnSetComplete(index, oldValue, newValue);

            RowStyle item = oldValue as RowStyle;

            if (item != null) {
                item.Changed -= new RowItemChangedEventHandler(Item_Changed);
            }
            item = newValue as RowStyle;

            if (item != null) {
                item.Changed += new RowItemChangedEventHandler(Item_Changed);
            }
            Item_Changed(this, new ItemChangedEventArgs(ItemChangeType.ContentChanged));
        }
        #endregion Extension of CollectionBase

        #region ItemChanged Handling
        /// <summary>
        /// The original sender is passed on. Subscribers see the RowStyle for its own changes and
        /// this collection for membership changes.
        /// </summary>
        private void Item_Changed(object sender, ItemChangedEventArgs eventArgs) {

            if (Changed != null)
                Changed(sender, eventArgs);
        }
        #endregion ItemChanged Handling

        #region Implement IDisposable

        /// <summary>
        /// Dispose the object.
        /// </summary>
        /// <param name="bDisposing">Determines, whether call to the method 
        /// comes from GC. If <see langword="false"/>, call comes from GC; 
        /// <see langword="true"/>, call does not comes from GC.</param>
        protected virtual void Dispose(bool bDisposing) {
            if (!mDisposed) {
                if (bDisposing) {
                    // Clear raises AllRowItemsRemoved to subscribers. The contained row styles are
                    // not disposed here.
                    Clear();
                }
                mDisposed = true;
            }
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalization of the object.
        /// </summary>
        ~RowStyles() {
            // The finalizer path skips Clear, since the contained objects may already have been
            // finalized.
            Dispose(false);
        }
        #endregion Implement IDisposable
    }
}
