using System;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace EvreRex.TouchList {
    /// <summary>
    /// Provides row style definition.
    /// </summary>
    public class RowStyle : ICloneable, IDisposable {


        /// <summary>
        /// Occurs, when the collection of item styles is changed or 
        /// when any item style is changed.
        /// </summary>
        internal event RowItemChangedEventHandler Changed;

        /// <summary>
        /// Fires the Changed event.
        /// </summary>
        /// <param name="e"><see cref="ItemChangedEventArgs"/></param>
        internal void OnChanged(ItemChangedEventArgs e) {

            // Without a subscriber the change notice is dropped, and the change is not queued or
            // replayed later.
            if (Changed != null)
                Changed(this, e);
        }

        /// <summary>
        /// Fires the Changed event with ConentChanged event parameter.
        /// </summary>
        internal void OnChanged() {

            // This overload always reports ContentChanged with this row style as sender. The row
            // style's own setters use it.
            ItemChangedEventArgs args = new ItemChangedEventArgs(ItemChangeType.ContentChanged);

            if (Changed != null)
                Changed(this, args);
        }
        #region Fields

        private string mName;

        // RowHeight
        private int mRowHeight = 32;
        /// <summary>
        /// Created in the constructor and owned by this row style. It becomes null only on
        /// disposal, so members that use it fail after Dispose.
        /// </summary>
        private ItemStyles mItemStyles = null; 
        private bool mShowCursorInDesigner = false;
        private bool mDisposed = false;
        bool mRepositionItemStyles = false;
        #endregion Fields

        #region Constructor
        /// <summary>
        /// Constructor, the row style.
        /// </summary>
        public RowStyle() {
            mItemStyles = new ItemStyles();
            // Item style notices are forwarded through this row style's Changed event. One
            // subscription to the row style therefore also covers its items.
            mItemStyles.Changed += new RowItemChangedEventHandler(ItemStyles_Changed);
        }

        /// <summary>
        /// Copy constructor, creates a copy of row style.
        /// </summary>
        /// <param name="original">Instance of <see cref="RowStyle"/>, that will be used as source to copy.</param>
        public RowStyle(RowStyle original)
            : this() {

            Name = original.Name;
            ShowCursorInDesigner = original.ShowCursorInDesigner;
            // A fresh instance has RepositionItemStylesOnHeightChange false, so copying the height
            // here never resizes items. The cloned items keep their own positions.
            RowHeight = original.RowHeight;
            RepositionItemStylesOnHeightChange = original.RepositionItemStylesOnHeightChange;

            if (original.ItemStyles != null && original.ItemStyles.Count > 0) {
                foreach (ItemStyle itemStyle in original.ItemStyles) {
                    // Each item style is cloned, so the copy and the original share no ItemStyle
                    // instances.
                    this.ItemStyles.Add((ItemStyle)itemStyle.Clone());
                }
            }
        }
        #endregion Constructor

        /// <summary>
        /// Clears the row style, by removing all item styles.
        /// </summary>
        public virtual void Clear() {

            mItemStyles.Clear();
        }
        
        #region Event Handling
        void ItemStyles_Changed(object sender, ItemChangedEventArgs e) {
            OnChanged(e);
        }
        #endregion Event Handling

        #region Properties declaration
        /// <summary>
        /// Gets or sets a value indicating whether to reposition item styles on height change.
        /// </summary>
        [Description("Gets or sets a value indicating whether to reposition item styles on height change.")]
        [Browsable(true)]
        [DefaultValue(true)]
        public bool RepositionItemStylesOnHeightChange {
            get { return mRepositionItemStyles; }
            set { mRepositionItemStyles = value;}
        }
        /// <summary>
        /// Determines whether <see cref="RepositionItemStylesOnHeightChange"/> should be serialized.
        /// </summary>
        /// <returns>A value of <see langword="true" /> if <see cref="RepositionItemStylesOnHeightChange"/> should be serialized; otherwise, <see langword="false" />.</returns>
        protected virtual bool ShouldSerializeRepositionItemStylesOnHeightChange() {
            // Always false, so the reposition flag is never written when the row style is
            // serialized.
            return false;
        }

        /// <summary>
        /// Gets or sets the row style name.
        /// </summary>
        [Description("Gets or sets the row style name.")]
        [Browsable(false)]
        [DefaultValue("")]
        public virtual string Name {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// Determines, whether <see cref="Name"/> should be serialized.
        /// </summary>
        /// <returns>A value of <see langword="true" /> if <see cref="Name"/> should be serialized; otherwise, <see langword="false" />.</returns>
        protected virtual bool ShouldSerializeName() {
            // A null name and an empty name are both left out of serialization.
            return Name != null && Name.Length > 0;
        }
        /// <summary>
        /// Gets or sets the row style's height.
        /// </summary>
        [Description("Gets or sets the row style's height.")]
        [DefaultValue(32)]
        public int RowHeight {
            get { return mRowHeight; }
            set {
                if (mRowHeight != value) {
                    if (RepositionItemStylesOnHeightChange) {
                        // Only the difference is passed. Going from 32 to 40 passes 8, and going
                        // from 32 to 24 passes -8. Items are resized before mRowHeight takes the
                        // new value.
                        int DeltaHeight = value - mRowHeight;

                        ItemStyles.ResizeItems(0, DeltaHeight);
                    }
                    // Assigning the current height does nothing and raises no event.
                    mRowHeight = value;

                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets a collection of item styles.
        /// </summary>
        [DefaultValue(null)]
        [Description("Gets a collection of item styles.")]
        public virtual ItemStyles ItemStyles {
            get { return mItemStyles; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the cursor of <see cref="TouchList"/> should be shown in Visual Studio Design Time.
        /// </summary>
        [DefaultValue(false)]
        [Description("Gets a value indicating whether the cursor of TouchList should be shown in Visual Studio Design Time.")]
        public bool ShowCursorInDesigner {
            get { return mShowCursorInDesigner; }
            set {

                // Raises Changed even when the value is unchanged.
                mShowCursorInDesigner = value;
                OnChanged();
            }
        }
        #endregion Properties declaration

        /// <summary>
        /// Allow to scale the row style by the given <see cref="SizeF"/> factor.
        /// </summary>
        /// <param name="scaleFactor">Determines the scale factor. 
        /// The <see cref="SizeF.Width"/> is the factor for scaling width, the <see cref="SizeF.Height"/> is the factor for scaling height.</param>
        public void Scale(SizeF scaleFactor) {

            // Truncates toward zero: 32 × 1.5 gives 48, and 32 × 1.1 gives 35. The field is
            // written directly, so scaling raises no Changed event for the height and never
            // repositions items.
            mRowHeight = (int)(mRowHeight * scaleFactor.Height);

            ItemStyles.ScaleItems(scaleFactor);
        }

        #region Cloning
        /// <summary>
        /// Creates a copy of the <see cref="RowStyle"/> instance.
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        public object Clone() {
            return new RowStyle(this);
        }
        #endregion  Cloning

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
                    // Items are cleared while still subscribed, so any notices raised by the clear
                    // are still forwarded.
                    mItemStyles.Clear();
                    mItemStyles.Changed -= ItemStyles_Changed;
                    mItemStyles.Dispose();
                    mItemStyles = null;
                }
                // Set on the finalizer path too, so a later Dispose(true) skips the cleanup of the
                // item styles.
                mDisposed = true;
            }
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            // After explicit disposal the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalization of the object.
        /// </summary>
        ~RowStyle() {
            Dispose(false);
        }
        #endregion Implement IDisposable
    }
}
