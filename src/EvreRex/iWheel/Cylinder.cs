using System;
using System.Collections.Generic;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Drawing;
using EvreRex.Common.Drawing;

namespace EvreRex.iWheel
{
    /// <summary>
    /// The base class for elements of a <see cref="CylinderCollection"/>.
    /// </summary>
    /// <remarks>
    /// Its instances cannot be directly created. Every element of the specified
    /// <see cref="CylinderCollection"/> has to be of a type that is derived
    /// from this class.
    /// </remarks>
    /// <seealso cref="CylinderCollection"/>
    /// <seealso cref="ImageCylinder"/>
    public abstract class Cylinder
        : IAnimationTarget, IDisposable
    {
        #region private assets

        // The default width of a cylinder.
        private int fDefaultWidth = 50;

        // The scale of the cylinder. Basically this is a factor used in relation
        // to the standard cylinder size match.
        internal static SizeF fScaleFactor = new SizeF(1.0F, 1.0F);

        // Flag that determines whether or not the list behind the
        // Cylinder (whichever object that might be), is a circular
        // collection or if the minimum/maximum boundaries apply.
        private bool fContinuousList = false;

        // Keep a copy of the name...
        private string fName = string.Empty;

        // Additional text kept with the cylinder.
        private string fText = string.Empty;

        // Keep the optimized background image.
        private Image fBackgroundImage;

        private bool fPreRenderData = false;
        private Bitmap fPreRenderedBitmap;

        // By setting this, we basically get to override the "ThreeDShading"
        // such that we can choose to make the color render in any color that
        // we'd like to.
        private Color fBackColor = Color.White;
        private Color fDefaultBackColor = Color.White;

        // The internal size of our cylinder storage.
        private int fCylinderWidth;

        // The resource manager.
        private ResourceManager fResources;

        // Keep a variable handy that determines how "far" we've spun...
        private int fY = 0;

        // The scroll position of the cylinder.
        private int fScrollPosition = 0;

        // Keep a reference to the current selected index...
        private int fIndex = -1;

        // The thickness of the "damping wheel".
        private float fShadowWeight = 2.0F;

        // The direction of the last scroll.
        private int ScrollDirection = 0;

        // Flag to indicate if we're disposed or not...
        private bool m_bDisposed = false;

        // A physics object (for some fun stuff on the Cylinder...)
        private Physics fPhysics;

        // Reference back to the parent...
        private CylinderCollection fParent;

        // Our data object for these cylinders is encapsulated into a
        // generic array of objects.
        protected object[] m_Data;
        #endregion

        #region Optimized background code and support routines
        /// <summary>
        /// Determines whether the optimized background is used, which is
        /// the case whenever we are not running under Windows CE.
        /// </summary>
        /// <returns></returns>
        private bool UseOptimizedBackground()
        {
            // On Windows CE the shadow is baked into the cached background once. On other
            // platforms it is blended over that background on every paint. See DrawBackground.
            return Environment.OSVersion.Platform != PlatformID.WinCE;
        }

        #endregion

        #region Abstract definitions to be implemented in subclasses
        /// <summary>
        /// The DrawData method that is to be implemented in subclasses
        /// (Cylinders derived from this class). Allows for new Cylinder types
        /// to be implemented that would draw anything that can be drawn!
        /// </summary>
        /// <param name="aGraphics"></param>
        /// <param name="aRectF"></param>
        /// <param name="aIndex"></param>
        protected abstract void DrawItem(
            Graphics aGraphics, RectangleF aRectF, int aIndex);
        #endregion

        #region Public Events
        
        /// <summary>
        /// Occurs when the selected item changes.
        /// </summary>
        public event IndexChangedEventHandler SelectedIndexChanged;

        #endregion

        #region Constructor

        /// <summary>
        /// The constructor for the Cylinder object
        /// </summary>
        public Cylinder()
        {
            // Starts with no data, no selection (-1), an unscaled width of 50 and no parent.
            // fPhysics stays null until SetCollection attaches the cylinder to a collection.
            fIndex = -1;
            fBackColor = fDefaultBackColor;
            fCylinderWidth = fDefaultWidth;
            fName = string.Empty;
            fContinuousList = false;
            m_Data = new object[0];
            fText = string.Empty;
            fScrollPosition = 0;
        }
        #endregion

        /// <summary>
        /// gets or sets the parent collection for this Cylinder
        /// </summary>
        public CylinderCollection Parent
        {
            get { return fParent; }
            set
            {
                if (fParent != value)
                {
                    fParent = value;
                }
            }
        }

        /// <summary>
        /// Get the number of items in the underling data collection of the
        /// Cylinder
        /// </summary>
        public virtual int Items
        {
            get 
            { 
                return m_Data.Length;
            }
        }

        /// <summary>
        /// Gets or sets the step used when tuning the spinning of the
        /// cylinders.
        /// </summary>
        public static int TuneStep
        {
            // Static, so setting it changes the tune step for every cylinder's Physics, not only
            // this one.
            get { return Physics.TuneStep; }
            set { Physics.TuneStep = value; }
        }

        /// <summary>
        /// Sets the selected index directly and resets the spin offset.
        /// </summary>
        /// <param name="aIndex">The index to select.</param>
        internal void SetSelectedIndex(int aIndex)
        {
            // Unlike SelectedIndex, this throws on an out-of-range index. It raises neither
            // SelectedIndexChanged nor ContentChanged.
            if ((aIndex < 0) || (aIndex >= m_Data.Length))
            {
                throw new ArgumentException();
            }
            fIndex = aIndex;
            fY = 0;
        }

        /// <summary>
        /// Performs an action that pertains to falling off the end of the
        /// cylinder. Other code sets the appropriate flags and we simply
        /// respond to that queue here.
        /// </summary>
        /// <param name="itemSkip"></param>
        internal void SkipItems(int itemSkip)
        {
            // Moves the spin offset by itemSkip pixels and carries whole items into fIndex. Unlike
            // Scroll, the index is written directly, so SelectedIndexChanged is not raised.
            int nItems = m_Data.Length;
            if (!ContinuousList)
            {
                // On a bounded list, a centered first item cannot move back and a centered last
                // item cannot move forward.
                if (((SelectedIndex == 0) && (Y == 0) && (itemSkip < 0)) ||
                    ((SelectedIndex == nItems - 1) && (Y == 0) && (itemSkip > 0)))
                {
                    return;
                }
            }

            // Without a parent there is no item height, so nothing moves.
            if (fParent != null)
            {
                int nFull = FullTickSize;
                bool bPastZero = false;
                // Goes through the Y property so that a change raises ContentChanged. The
                // corrections below write fY directly and raise nothing more.
                Y = Y + itemSkip;
                
                // Crossing half an item height in either direction means another item is now
                // nearest the center.
                if ((Y >= nFull / 2) || (Y < -1 * (nFull / 2)))
                {
                    // C# integer division truncates toward zero. Example with nFull 40 and Y 25:
                    // (25 - 20) / 40 = 0, then +1 below, and fY = 5 % 40 - 20 = -15, which is 15
                    // px short of the next item.
                    fIndex += ((Y - (nFull/2)) / nFull);
                    if (Y > 0)
                    {
                        fIndex += 1;
                        fY = (Y - (nFull/2)) % nFull - (nFull/2);
                    }
                    else if (Y < 0)
                    {
                        // Example with nFull 40 and Y -25: the index moves by -45 / 40 = -1, and
                        // fY = (-25 + 40) % 40 = 15 relative to the previous item.
                        fY += nFull;
                        fY %= nFull;
                        bPastZero = true;
                    }

                    if (ContinuousList && (nItems > 0))
                    {
                        // % keeps the sign of the left operand, so a negative result is folded
                        // back. With 5 items, -1 becomes 4. Without items the clamps below apply.
                        fIndex = fIndex % nItems;
                        if (fIndex < 0)
                        {
                            fIndex = nItems + fIndex;
                        }
                    }
                    else if (fIndex< 0)
                    {
                        // A bounded list clamps to its first or last item. The offset is reset to
                        // 0 when the move went outward past that end.
                        fIndex = 0;
                        fY = (bPastZero) ? 0 : fY;
                    }
                    else if (fIndex >= nItems)
                    {
                        fIndex = nItems - 1;
                        fY = (bPastZero) ? fY : 0;
                    }
                }

                // Remembered for CenterSelectedItem(false). A skip of 0 counts as backward.
                ScrollDirection = ((itemSkip > 0) ? 1 : -1);

            }
        }

        /// <summary>
        /// Centers the selected element to either the nearest centering, or
        /// that depends on the scrolling direction
        /// 
        /// This method uses the physics object to figure out the required
        /// skip value and triggers the spinning of the Cylinder object.
        /// </summary>
        /// <param name="bCenterClosest">A value that defines what kind of
        /// autocentering occurs. If this value is set to <c>true</c> Cylinder
        /// will center to the item closest to the selected item. If this value
        /// is set to <c>false</c>, cylinder will center to the item that is
        /// between the last scroll direction and the current selection.
        /// </param>
        public void CenterSelectedItem(bool bCenterClosest)
        {
            // If we just simply have to center to the closest item, calculate
            // that offset and that's the one that we'll go to. It doesn't
            // matter much where we are right now...
            if (bCenterClosest)
            {
                // Animating by the negative offset brings the current item back to center.
                fPhysics.AnimateToOffset(0, -(fY));
            }
            else
            {
                // Otherwise, we have to check for the current situation
                // which can have one of four options:
                // - Scrolling forward (and we've gone past the current
                //   selected item.)
                // - Scrolling forward - BUT - we have gone before the
                //   current selected item.
                // - Scrolling backward (and we've gone before
                //   the current selected item.)
                // - Scrolling backward - BUT - we have gone past
                //   the current selected item.
                if (ScrollDirection > 0)
                {
                    if (fY >= 0)
                    {
                        // Forward and past center: move on by the rest of an item. With
                        // FullTickSize 40 and fY 10, that is 30 px to the next item.
                        fPhysics.AnimateToOffset(0, FullTickSize - fY);
                    }
                    else
                    {
                        // Forward but still before center: settle back on the current item.
                        fPhysics.AnimateToOffset(0, -(fY));
                    }
                }
                else
                {
                    if (fY > 0)
                    {
                        fPhysics.AnimateToOffset(0, -(fY));
                    }
                    else
                    {
                        // Backward and at or before center: move on to the previous item. With fY
                        // -10, that is -40 + 10 = -30.
                        fPhysics.AnimateToOffset(0, -(FullTickSize) - (fY));
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the underlying index in the current underlying data
        /// collection.
        /// </summary>
        /// <remarks>
        /// Just set this property to an exisiting index and iWheel will jump
        /// straight to put that one into the center of the Cylinder.
        /// </remarks>
        public virtual int SelectedIndex 
        {
            get { return fIndex; }
            set 
            {
                // Throw an exception if disposed...
                if (m_bDisposed == true)
                {
                    // Only the setter checks for disposal. The getter still returns the last
                    // index.
                    throw new ObjectDisposedException(this.Name);
                }
                // The real work happens in SelectedIndexInternal
                SelectedIndexInternal(value, true);
            }
        }

        /// <summary>
        /// Applies a new selection. Empty data forces -1 without any event, and an out-of-range
        /// value is ignored silently. resetY false keeps the spin offset, which Scroll relies on
        /// while the wheel is moving.
        /// </summary>
        private void SelectedIndexInternal(int value, bool resetY)
        {
            if (m_Data.Length == 0)
            {
                fIndex = -1;
                return;
            }
            // Reselecting the current index with resetY only re-centers it and raises
            // ContentChanged. SelectedIndexChanged is not raised because the index did not change.
            if (value == SelectedIndex)
            {
                if (resetY)
                {
                    fY = 0;
                    OnChanged(
                              CylinderChangeType.ContentChanged);
                    return;
                }
            }
            if (((value >= 0) && (value < m_Data.Length)) && (value != SelectedIndex))
            {
                int nOriginalValue = fIndex;
                // fIndex is set before the events, so handlers reading SelectedIndex see the new
                // value. The args still carry the previous index, which can be -1.
                fIndex = value;
                if (resetY)
                {
                    fY = 0;
                }
                IndexChangedEventArgs e = new IndexChangedEventArgs(nOriginalValue, fIndex);
                OnSelectedIndexChanged(e);
                OnChanged(CylinderChangeType.ContentChanged);
            }
        }



        /// <summary>
        /// Provides an absolute scroll of the cylinder by including the current
        /// selected index.
        /// </summary>
        /// <param name="nOffset">The offset for the scrolling. positive or 
        /// negative value to indicate direction.</param>
        public void Scroll(int nOffset)
        {
            // Returning early matters, because a zero offset would otherwise set ScrollDirection
            // to backward.
            if (nOffset == 0)
            {
                return;
            }
            int nItems = m_Data.Length;
            if (!ContinuousList)
            {
                // At a bounded end the physics animation is stopped too, so a flick does not keep
                // pushing against the end.
                if (((SelectedIndex == 0) && (fY == 0) && (nOffset < 0)) ||
                    ((SelectedIndex == nItems - 1) && (Y == 0) && (nOffset > 0)))
                {
                    //Stop the cylinder dead in its tracks...
                    fPhysics.StopOffScreen();
                    return;
                }
            }
            if (fParent != null)
            {
                // Works on local copies, then commits the offset and the index separately. The
                // arithmetic matches SkipItems; see the worked numbers there.
                int nOriginalSelectedIndex = this.SelectedIndex;
                //Spin the dang thing:
                int nFull = FullTickSize;
                int newY = Y;
                int newSelectedIndex = nOriginalSelectedIndex;
                bool bPastZero = false;
                newY = newY + nOffset;
                if ((newY >= nFull / 2) || (newY < -1 * (nFull / 2)))
                {
                    newSelectedIndex = nOriginalSelectedIndex + ((newY - (nFull / 2)) / nFull);
                    if (newY > 0)
                    {
                        newSelectedIndex += 1;
                        newY = (newY - (nFull / 2)) % nFull - (nFull / 2);
                    }
                    else if (newY < 0)
                    {
                        newY += nFull;
                        newY %= nFull;
                        bPastZero = true;
                    }

                    if (ContinuousList && (nItems > 0))
                    {
                        newSelectedIndex = newSelectedIndex % nItems;
                        if (newSelectedIndex < 0)
                        {
                            newSelectedIndex = nItems + newSelectedIndex;
                        }
                    }
                    else if (newSelectedIndex < 0)
                    {
                        newSelectedIndex = 0;
                        newY = (bPastZero) ? 0 : newY;
                    }
                    else if (newSelectedIndex >= nItems)
                    {
                        newSelectedIndex = nItems - 1;
                        newY = (bPastZero) ? newY : 0;
                    }
                }
                // When both the index and the offset change, fY is written silently because
                // SelectedIndexInternal raises ContentChanged for the index change. Otherwise the
                // Y setter raises it only if the offset moved.
                if (SelectedIndex != newSelectedIndex && Y != newY)
                {
                    fY = newY;
                }
                else
                {
                    Y = newY;
                }
                // resetY is false so that the offset computed above survives the index change.
                SelectedIndexInternal(newSelectedIndex, false);
                ScrollDirection = ((nOffset > 0) ? 1 : -1);
            }
        }

        /// <summary>
        /// Returns the name of the cylinder.
        /// </summary>
        /// <returns>The name of the cylinder.</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Replaces the underlying data of the cylinder and keeps the
        /// selected index within the new bounds.
        /// </summary>
        /// <param name="data">The new data.</param>
        protected void SetData(object[] data)
        {
            // A selection still in range is kept; otherwise it moves to the last item. A negative
            // selection also moves to the last item. With empty data both calls leave -1.
            m_Data = data;
            if (SelectedIndex >= m_Data.Length)
            {
                SelectedIndexInternal(m_Data.Length - 1, true);
            }
            if (SelectedIndex < 0)
            {
                SelectedIndexInternal(m_Data.Length - 1, true);
            }
            if (fParent != null)
            {
                OnChanged(CylinderChangeType.ContentChanged);
            }
        }

        /// <summary>
        /// Controls the speed at which the cylinder stops spinning.
        /// </summary>
        /// <remarks>
        /// This multiplicand is used when calculating the time for a cylinder
        /// to stop in response to the length of the throw.
        /// </remarks>
        public float BreakingFunctionAdditiveTerm
        {
            // Before SetCollection creates fPhysics, the getter returns the default 1.0 and the
            // setter discards the value.
            get{ return (fPhysics != null) ? fPhysics.breakingAdditiveTerm : 1.0f; }
            set { if(fPhysics != null) fPhysics.breakingAdditiveTerm = value; }
        }
        /// <summary>
        /// The Windows Forms designer persists a property only when its ShouldSerialize method
        /// returns true, and its Reset method restores the default. The ShouldSerialize methods
        /// below follow the same pattern.
        /// </summary>
        protected virtual bool ShouldSerializeBreakingFunctionAdditiveTerm()
        {
            return ((BreakingFunctionAdditiveTerm != 1.0f));
        }
        public void ResetBreakingFunctionAdditiveTerm()
        {
            BreakingFunctionAdditiveTerm = 1.0f;
        }

        /// <summary>
        /// Controls the speed at which the cylinder stops spinning.
        /// </summary>
        /// <remarks>
        /// This adder is used when calculating the time for a cylinder	to stop in response to the length of the throw.
        /// </remarks>
        public float BreakingFunctionLinearTerm
        {
            // Same rule as the additive term, with a default of 0.5.
            get{ return (fPhysics != null) ? fPhysics.breakingLinearTerm : 0.5f; }
            set { if(fPhysics != null) fPhysics.breakingLinearTerm = value; }
        }
        protected virtual bool ShouldSerializeBreakingFunctionLinearTerm()
        {
            return (BreakingFunctionLinearTerm != 0.5f);
        }
        public void ResetBreakingFunctionLinearTerm()
        {
            BreakingFunctionLinearTerm = 0.5f;
        }

        /// <summary>
        /// True when the Cylinder is not spinning (neither spun on nor being centred)
        /// </summary>
        public bool IsSpun { get { return fPhysics.Finished(); } }

        /// <summary>
        /// Gets or sets the width of a cylinder.
        /// </summary>
        public int Width
        {
            // Reads are scaled by the shared fScaleFactor, and writes are unscaled by it before
            // they are stored. With factor 1.5 and 50 stored, Width reads 75, and writing 75
            // stores 50.
            get { return (int)(fCylinderWidth * fScaleFactor.Width); }
            set
            {
                int nWidth = (int)Math.Round(value / fScaleFactor.Width);
                if (fCylinderWidth != nWidth)
                {
                    fCylinderWidth = nWidth;
                    // DimensionsChanged also discards the cached background; see OnChanged.
                    OnChanged(CylinderChangeType.DimensionsChanged);
                }
            }
        }

        /// <summary>
        /// Gets the scale factor.
        /// </summary>
        /// <remarks>
        /// This is a read-only field that is controlled by the Parent
        /// <see cref="CylinderCollection"/>.
        /// </remarks>
        public SizeF ScaleFactor
        {
            get
            {
                // The factor is static, so it is shared by all cylinders.
                return fScaleFactor;
            }
        }

        /// <summary>
        /// Gets or sets a Boolean that treats the cylinder list as circular.
        /// </summary>
        public bool ContinuousList
        {
            get { return fContinuousList; }
            set
            {
                if (fContinuousList != value)
                {
                    fContinuousList = value;
                    OnChanged(CylinderChangeType.ContentChanged);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Cylinder collection name.
        /// </summary>
        /// <remarks>This name is only used in the designer defining of the cylinders</remarks>
        public string Name
        {
            get { return fName; }
            set
            {
                if (fName != value)
                {
                    fName = value;
                }
            }
        }

        /// <summary>
        /// Resets the background image
        /// </summary>
        private void ResetBackgroundImage()
        {
            // The cached background is dropped, and with it the pre-rendered bitmap, so that the
            // Windows CE path blends the shadow into the rebuilt background. BuildBackground
            // recreates it at the next draw.
            if (fBackgroundImage != null)
            {
                fBackgroundImage.Dispose();
                fBackgroundImage = null;
            }
            if (fPreRenderedBitmap != null)
            {
                fPreRenderedBitmap.Dispose();
                fPreRenderedBitmap = null;
            }
        }

        /// <summary>
        /// Gets or sets the back color of the cylinder.
        /// </summary>
        public Color BackColor
        {
            get { return fBackColor; }
            set
            {
                if (value != fBackColor)
                {
                    fBackColor = value;
                    // The cached background was filled with the old color, so it must be rebuilt.
                    ResetBackgroundImage();
                    OnChanged(CylinderChangeType.ContentChanged);
                }
            }
        }

        /// <summary>
        /// Gets or sets the offset of the cylinder from the centered position
        /// of the selected item.
        /// </summary>
        private int Y
        {
            get { return fY; }
            set
            {
                // Raises ContentChanged only on a real change. Code that must avoid the event
                // writes fY directly.
                if (fY != value)
                {
                    fY = value;
                    OnChanged(CylinderChangeType.ContentChanged);
                }
            }
        }

        /// <summary>
        /// Gets or sets the scroll position of the cylinder.
        /// </summary>
        private int ScrollPosition
        {
            get { return fScrollPosition; }
            set
            {
                if (fScrollPosition != value)
                {
                    if ((value < 0) || (value > FullTickSize * m_Data.Length))
                    {
                        return;
                    }
                    fScrollPosition = value;
                    OnChanged(CylinderChangeType.ContentChanged);
                }
            }
        }

        /// <summary>
        /// Gets the height of a single item of the cylinder, i.e. the height
        /// of the hot zone divided by the number of visible items.
        /// </summary>
        private int FullTickSize
        {
            get
            {
                if (fParent != null)
                {
                    int nHotZoneHeight;
                    // The hot zone height comes from the control, so off the UI thread it is read
                    // through a synchronous Invoke.
                    if (fParent.Parent.InvokeRequired)
                    {
                        nHotZoneHeight = (int)fParent.Parent.Invoke(new GetHotZoneHeightShim(fParent.Parent.GetHotZoneHeight));
                    }
                    else
                    {
                        nHotZoneHeight = fParent.Parent.GetHotZoneHeight();
                    }
                    // Integer division: a 200 px hot zone with 5 visible items gives 40 px per
                    // item, and any remainder is dropped. Without a parent the size is 0.
                    return nHotZoneHeight / fParent.Parent.VisibleItems;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// The utility function to get the scaled image width...
        /// </summary>
        private float ScaledShadowWeight
        {
            get { return fShadowWeight * fScaleFactor.Width; }
        }

        /// <summary>
        /// Looks up a localized string in the resources of this assembly.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private string GetResourceString(string s)
        {
            if (fResources == null)
            {
                // Created on first use and reused afterwards.
                fResources = new ResourceManager("EvreRex.iWheel.Strings", Assembly.GetExecutingAssembly());
            }

            return (fResources.GetString(s));
        }

        /// <summary>
        /// Sends information to display this cylinder.
        /// </summary>
        /// <param name="g"><see cref="Graphics"/> object to use for drawing.</param>
        /// <param name="r">Rectangle to draw in.</param>
        /// <example>
        /// Such operations are only normally used inside your implementation of a
        /// <see cref="Cylinder"/> class since it would otherwise leave the
        /// iWheel control in an inconsistent state because the
        /// Paint event is handled by <see cref="CylinderCollection"/> and
        /// thus the Cylinders are not redrawn there. But you may want to use
        /// this method in your own Paint events.
        /// </example>
        /// <remarks>
        /// <note type="inheritinfo">
        /// <para>When overriding this method in your class you have to
        /// render the details of the <see cref="Cylinder"/> in the upper
        /// left corner of r and make sure that the details do not exceed the
        /// boundaries of <c>r.Size</c></para>
        /// </note>
        /// </remarks>
        protected internal virtual void DrawData(System.Drawing.Graphics g, System.Drawing.Rectangle r)
        {
            if (m_Data.Length == 0)
            {
                return;
            }

            List<int> drawIndices;

            RectangleF ItemRectF = new RectangleF();

            // Holds one more index than there are visible rows, so a partly scrolled-in item is
            // drawn as well.
            drawIndices = GetDrawIndices();

            // Items are inset 5 px on each side.
            ItemRectF.X = r.X + 5;
            ItemRectF.Width = r.Width - 10;
            ItemRectF.Height = FullTickSize;
            // Rows start above the rectangle by the spin offset, so a positive offset shifts every
            // item up.
            ItemRectF.Y = r.Y - Y;

            // Draw our indice(s)
            for (int i = 0; i < drawIndices.Count; i++)
            {
                // -1 marks a row beyond the ends of a bounded list. The row is left empty but
                // still takes its height, so the rows below stay aligned.
                if (drawIndices[i] != -1)
                {
                    DrawItem(g, ItemRectF, drawIndices[i]);
                }
                ItemRectF.Y += ItemRectF.Height;
            }
        }


        /// <summary>
        /// Draws the background of the Cylinder object with the proper
        /// high contrast look.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="aRect"></param>
        protected internal virtual void DrawBackground(System.Drawing.Graphics g, Rectangle aRect)
        {
            Size aSize = new Size(aRect.Width,aRect.Height);

            // Off Windows CE the shadow bitmap is rebuilt and blended on every paint.
            if (UseOptimizedBackground())
            {
                BuildBackground(aSize);

                BuildPreRenderedBitmap(aSize);

                g.DrawImage(fBackgroundImage, aRect.X, aRect.Y);
                GdiHelper.DrawAlphaBitmap(g, fPreRenderedBitmap, 150, aRect.X, aRect.Y);
            }
            else
            {
                BuildBackground(aSize);
                //If there is no pre-rendering done, we need to sort out
                //the pre-rendered bitmap now...
                if (fPreRenderedBitmap == null)
                {
                    // The shadow is drawn into fBackgroundImage itself. The cached image keeps it
                    // until both bitmaps are dropped on a size, width or back color change.
                    using (Graphics preRender = Graphics.FromImage(fBackgroundImage))
                    {
                        BuildPreRenderedBitmap(aSize);
                        GdiHelper.DrawAlphaBitmap(preRender, fPreRenderedBitmap, 150, 0, 0);
                    }
                }

                g.DrawImage(fBackgroundImage, aRect.X, aRect.Y);
            }
        }

        /// <summary>
        /// Event that is raised whenever a particular cylinder has changed in
        /// such a way that the data displayed is to be re-calculated.
        /// </summary>
        /// <param name="cct">The change type</param>
        protected void OnChanged(CylinderChangeType cct)
        {
            if (cct == CylinderChangeType.DimensionsChanged)
            {
                // We're specifically telling the cylinders that the dimensions
                // has changed when the actual width property on the cylinder
                // was changed.
                ResetBackgroundImage();
            }
            // Without a parent there is no control to notify, so only the cache reset above
            // happens.
            if (fParent != null)
            {
                // Call the owning control and see if the event gets to the
                // client code...
                CylindersChangedEventArgs e =
                    new CylindersChangedEventArgs(cct, fParent.IndexOf(this));

                // If the event gets sent to a server/calling thread separate
                // from the Main Thread, we should use the appropriate delegate
                // to trigger windows internal delegate passing code to pass
                // the event to the client code...
                if (fParent.Parent.InvokeRequired)
                {
                    // Invoke is synchronous, so the caller waits until the control has handled the
                    // change.
                    fParent.Parent.Invoke(
                        new OnCylindersChangedShim(fParent.Parent.OnCylindersChanged), 
                        new object[] { this, e });
                }
                else
                {
                    fParent.Parent.OnCylindersChanged(this, e);
                }
            }
        }
        protected virtual bool ShouldSerializeWidth()
        {
            return (Width != fDefaultWidth);
        }
        protected virtual bool ShouldSerializeName()
        {
            return (!string.IsNullOrEmpty(Name));
        }
        protected virtual bool ShouldSerializeContinuousList()
        {
            return (ContinuousList);
        }
        protected virtual bool ShouldSerializeBackColor()
        {
            return (BackColor != fDefaultBackColor);
        }
        protected virtual bool ShouldSerializeSelectedIndex()
        {
            return (SelectedIndex != -1);
        }



        /// <summary>
        /// If such an event is received we forward the events received to the
        /// physics object of this cylinder.
        /// </summary>
        /// <param name="anX">the x coordinate of the event</param>
        /// <param name="aY">the y coordinate of the event</param>
        internal void ReceiveEvents(int anX, int aY)
        {
            // fPhysics exists only between SetCollection and StopCylinder. These three forwarders
            // need that state.
            fPhysics.AnimateMouseDown(anX, aY);
        }

        internal void ReceiveDragEvent(int anX, int aY)
        {
            fPhysics.AnimateDrag(anX, aY);
        }

        internal void ReceiveMouseUpEvent(int anX, int aY)
        {
            fPhysics.AnimateMouseUp(anX, aY);
        }


        /// <summary>
        /// Cause the cylinder to be scrolled horizontally. 
        /// </summary>
        /// <param name="nAmount"></param>
        public void ScrollX(int nAmount)
        {
            // Currently not supported. No horizontal layout either...
        }

        /// <summary>
        /// Cause the cylinder to be scrolled vertically.
        /// </summary>
        /// <param name="nAmount"></param>
        public void ScrollY(int nAmount)
        {
            this.Scroll(nAmount);
        }

        /// <summary>
        /// Stops the cylinder animation "off screen"
        /// </summary>
        private void StopAnimationOffScreen()
        {
            fPhysics.StopOffScreen();
        }

        /// <summary>
        /// gets a list of integers that represent the indices of the
        /// elements that have to be shown, one more than a cylinder's
        /// <c>Parent.Parent.VisibleItems</c>.
        /// </summary>
        /// <returns>a list of integers, -1 where no item is shown</returns>
        private List<int> GetDrawIndices()
        {
            List<int> drawIndices = new List<int>();

            // Example with 5 visible items and SelectedIndex 7: indices 5 through 10, six entries,
            // with the selected item third.
            int nLoopStart = SelectedIndex - (fParent.Parent.VisibleItems / 2);
            int nLoopEnd = nLoopStart + fParent.Parent.VisibleItems + 1;

            for (int i = nLoopStart; i < nLoopEnd; i++)
            {
                int value = i;
                if (ContinuousList)
                {
                    // % keeps the sign of the left operand, so negatives are folded back. With 10
                    // items, -2 becomes 8.
                    if (value < 0)
                    {
                        value %= m_Data.Length;
                        if (value < 0)
                        {
                            value += m_Data.Length;
                        }
                    }
                    else if (value >= m_Data.Length)
                    {
                        value %= m_Data.Length;
                    }
                }
                else
                {
                    if ((value < 0) || (value >= m_Data.Length))
                    {
                        drawIndices.Add(-1);
                        continue;
                    }
                }
                drawIndices.Add(value);
            }

            return drawIndices;
        }

        /// <summary>
        /// Builds or retrieves a background image. The background image is the
        /// representation of the cylinder in non-selected mode: a sinking
        /// shadow is drawn on the image...
        /// </summary>
        /// <param name="aSize">the size of the cylinder foreground/background
        /// image</param>
        private void BuildBackground(Size aSize)
        {
            // A size change drops both cached bitmaps. That also makes the Windows CE path blend
            // the shadow in again.
            if ((fBackgroundImage != null) && (fBackgroundImage.Size != aSize))
            {
                fBackgroundImage.Dispose();
                fBackgroundImage = null;
                if (fPreRenderedBitmap != null)
                {
                    fPreRenderedBitmap.Dispose();
                    fPreRenderedBitmap = null;
                }
            }

            if (fBackgroundImage == null)
            {
                fBackgroundImage = new Bitmap(aSize.Width, aSize.Height);
                using (Graphics preRender = Graphics.FromImage(fBackgroundImage))
                {
                    preRender.Clear(BackColor);
                    // Each line is offset by half the pen width so the whole stroke stays inside
                    // the bitmap. With weight 2, the left line is at x = 1 and the right line at x
                    // = width - 1.
                    preRender.DrawLine(
                        PenCache.GetPen(Color.Gray, ScaledShadowWeight),
                        (int)((ScaledShadowWeight - 1) / 2) + 1, 0,
                        (int)((ScaledShadowWeight - 1) / 2) + 1, aSize.Height - 1);
                    preRender.DrawLine(
                        PenCache.GetPen(Color.Black, ScaledShadowWeight),
                        aSize.Width - (int)((ScaledShadowWeight + 1) / 2), 0,
                        aSize.Width - (int)((ScaledShadowWeight + 1) / 2), aSize.Height - 1);
                }
            }
        }

        /// <summary>
        /// Builds a pre-rendered bitmap after the items have been rendered
        /// so that the shadows are drawn <em>on top</em> of the detail items.
        /// </summary>
        /// <param name="aSize"></param>
        private void BuildPreRenderedBitmap(Size aSize)
        {
            // Recreated on every call, so it reflects the current BackColor and the control's
            // ShadowColor.
            if (fPreRenderedBitmap != null)
            {
                fPreRenderedBitmap.Dispose();
            }
            fPreRenderedBitmap = new Bitmap(aSize.Width, aSize.Height);
            using (Graphics preRender = Graphics.FromImage(fPreRenderedBitmap))
            {
                preRender.Clear(BackColor);

                // Attach the shadow to the top and the bottom of the cylinder
                // (each of them takes two sevenths of the height)...
                Rectangle r1 = new Rectangle(0, 0, aSize.Width, 2 * aSize.Height / 7);
                // Example with height 140: the top band covers rows 0 to 39, and the bottom band
                // starts at 100 and is also 40 high. The middle 3/7 keeps the plain back color.
                Rectangle r2 = new Rectangle(0,
                    (int)Math.Round(5d * aSize.Height / 7d), aSize.Width, 
                    2 * aSize.Height / 7);
                // The top band fades from the shadow color to the back color. The bottom band is
                // the reverse.
                GradientFiller.DrawGradient(preRender, r1,
                                  fParent.Parent.ShadowColor, BackColor,
                                  Direction.Vertical);
                GradientFiller.DrawGradient(preRender, r2, BackColor, fParent.Parent.ShadowColor,
                                  Direction.Vertical);
            }
        }
            
        /// <summary>
        /// This method is simply addded in to put rational cleanup in place
        /// when the parent changes...
        /// </summary>
        /// <param name="c">The Cylinder Collection As defined by the Base Class</param>
        internal void SetCollection(CylinderCollection c)
        {
            // A new Physics is created on every attach, replacing any previous one.
            Parent = c;
            fPhysics = new Physics(this);
        }

        /// <summary>
        /// This method stops the cylinder...
        /// </summary>
        internal void StopCylinder()
        {
            // The animation is stopped before fPhysics is dropped. Calls that use fPhysics must
            // not be made until SetCollection runs again.
            fPhysics.StopOffScreen();
            fPhysics = null;
            Parent = null;
        }

        /// <summary>
        /// Event that's raised to indicate the SelectedIndex has changed.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnSelectedIndexChanged(IndexChangedEventArgs e)
        {
            if (SelectedIndexChanged != null)
            {
                if ((fParent != null) && 
                     fParent.Parent.InvokeRequired)
                {
                    // Invoke runs the handlers synchronously on the UI thread.
                    fParent.Parent.Invoke(new IndexChangedEventHandler(SelectedIndexChanged), new object[] { this, e });
                }
                else
                {
                    SelectedIndexChanged(this, e);
                }
            }
        }

        #region IAnimationTarget Members

        /// <summary>
        /// Tells the owning control that this cylinder has finished spinning.
        /// </summary>
        void IAnimationTarget.SpinningComplete()
        {
            // Requires a parent. BeginInvoke does not wait, unlike the Invoke calls used for
            // change notifications.
            if (Parent.Parent.InvokeRequired)
            {
                Parent.Parent.BeginInvoke(
                    new CylinderSpinningShim(Parent.Parent.OnCylinderSpinningComplete),
                    new object[] { this });
            }
            else
            {
                Parent.Parent.OnCylinderSpinningComplete(this);
            }
        }

        /// <summary>
        /// Centers the selected item after the animation has stopped.
        /// </summary>
        /// <param name="aMode">the kind of centering</param>
        void IAnimationTarget.CenterAfterSpin(CenterMode aMode)
        {
            // Any other mode leaves the cylinder where it stopped.
            switch (aMode)
            {
                case CenterMode.Closest:
                    CenterSelectedItem(true);
                    break;
                case CenterMode.Directional:
                    CenterSelectedItem(false);
                    break;
            }
        }

        #endregion

        // Delegate type for crossthread capability...
        private delegate int GetHotZoneHeightShim();
        private delegate void OnCylindersChangedShim(object sender, CylindersChangedEventArgs e);

        #region IDisposable Members

        /// <summary>
        /// Releasees the cylinder back to the system.
        /// </summary>
        /// <remarks>
        /// Note - this calls into the full Dispose implementation...
        /// </remarks>
        ~Cylinder()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose all of the internal structures that might have been
        /// allocated with this cylinder.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged components and disposes the managed components
        /// of the cylinder.
        /// </summary>
        /// <param name="bDisposing">if true, dispose of the components, 
        /// otherwise don't...</param>
        protected virtual void Dispose(bool bDisposing)
        {
            // Guards against repeated disposal. The finalizer path only sets the flag, because the
            // bitmaps and the physics object are managed objects.
            if (m_bDisposed == false)
            {
                if (bDisposing == true)
                {
                    // Dispose managed resources here~

                    // Kill our lists and our misc items...
                    if (fBackgroundImage != null)
                    {
                        fBackgroundImage.Dispose();
                        fBackgroundImage = null;
                    }
                    if (fPreRenderedBitmap != null)
                    {
                        fPreRenderedBitmap.Dispose();
                        fPreRenderedBitmap = null;
                    }
                    // Kill off the physics
                    if (fPhysics != null)
                    {
                        fPhysics.StopOffScreen();
                    }
                    // With the parent cleared, later OnChanged calls no longer notify a control.
                    fParent = null;
                }

                m_bDisposed = true;
            }
        }
        #endregion

    }
}
