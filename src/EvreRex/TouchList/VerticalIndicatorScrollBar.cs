using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.ComponentModel;
using EvreRex.Common.Drawing;
using EvreRex.Common.HardwareParameters;
using System.Drawing;
using System.Windows.Forms;
using DrawingHelper = InkPainter;
using GradientFillDirection = Direction;
using InkColor = EvreRex.MessageBox.InkColor;

namespace EvreRex.TouchList
{
    public partial class VerticalIndicatorScrollBar : IDisposable
    {
        /// <summary>
        /// Cached off-screen bitmap and its Graphics, sized to VerticalScrollBarArea. Both are
        /// dropped together when the size or Parent changes, and the next Draw rebuilds them.
        /// </summary>
        private Bitmap m_BitmapScrollBar;
        private Graphics m_GraphicsScrollBar;
        private IVerticallyScrollable m_Parent;
        /// <summary>
        /// ShouldSerializeScrollBarColor compares against this value, so changing it changes which
        /// colors the designer persists.
        /// </summary>
        internal static Color KDefaultScrollBarColor = Color.FromArgb(64, 64, 64);
        private static Color c_BorderColor = Color.FromArgb(64, 64, 64);
        private DrawingHelper m_BmDrawer;

        /// <summary>
        /// Init member class
        /// </summary>
        public VerticalIndicatorScrollBar(IVerticallyScrollable parent, Control invokingControl)
        {
            Parent = parent;
            InvokingControl = invokingControl;

            m_BmDrawer = new DrawingHelper();

            // The timer is created stopped (due time Infinite). FadeIn and FadeOut start it, and
            // TimerInvokation stops it with Change(Timeout.Infinite, Timeout.Infinite) once the
            // target opacity is reached. The callback runs on a pool thread, not the UI thread.
            fadeInOutTimer = new System.Threading.Timer(new TimerCallback(TimerCallback), this, Timeout.Infinite, FadeTimerInterval);

            /// Define invokation
            fadeInOutTimerInvokation = new ScrollBarAction(TimerInvokation);
            // For a TouchList, only the scroll bar area is added to its invalid region and just
            // the foreground is repainted. Any other control is invalidated as a whole.
            Invalidate = new ScrollBarAction(() =>
                                                {
                                                    if (InvokingControl is TouchList)
                                                    {
                                                        var touchList = InvokingControl as TouchList;

                                                        touchList.InvalidRegion.Union(touchList.VerticalScrollBarArea);
                                                        touchList.RefreshForeground();


                                                        return;
                                                    }

                                                    InvokingControl.Invalidate();


                                                }
                );

        }

        /// <summary>
        /// The invoking control is the main control in which the indicator scroll bar is painted on.
        /// It is also used for invokation of the control thread for animations and other UI updates.
        /// </summary>
        public Control InvokingControl { get; set; }
        

        #region Animation Methods

        /// <summary>
        /// Time interval between the application of the intermidiate fading step
        /// </summary>
        private int FadeTimerInterval
        {
            get { return m_FadeTimerInterval; }
        }

        /// <summary>
        /// 36 ms per fade step. With the defaults the fade-in step is floor(127 * 36 / 108) = 42
        /// and the fade-out step is -floor(127 * 36 / 219) = -20.
        /// </summary>
        private int m_FadeTimerInterval = 36;

        private void SetFadeTimerIntervall(int newVal)
        {
            if (m_FadeTimerInterval != newVal)
            {
                m_FadeTimerInterval = newVal;
            }
        }


        /// <summary>
        /// Duration of a fade in animation in milliseconds
        /// </summary>
        public int FadeInAnimationDuration
        {
            get { return m_AnimationDurationIn; }
            set
            {
                if (value != m_AnimationDurationIn)
                {
                    m_AnimationDurationIn = value;

                }
            }
        }


        /// <summary>
        /// Duration of a fade out animation in milliseconds
        /// </summary>
        public int FadeOutAnimationDuration
        {
            get { return m_AnimationDurationOut; }
            set
            {
                if (value != m_AnimationDurationOut)
                {
                    m_AnimationDurationOut = value;

                }
            }
        }

        /// <summary>
        /// Maximum opacity level the scrollbar is painted with
        /// </summary>
        public int MaxOpacity
        {
            get { return m_MaxOpacity; }
            set
            {
                if (m_MaxOpacity != value)
                {
                    // Clamped to 0..255 because Draw passes Opacity to DrawAlpha as a byte alpha.
                    if (value < 0)
                        m_MaxOpacity = 0;
                    else if (value > 255)
                        m_MaxOpacity = 255;
                    else
                        m_MaxOpacity = value;
                }
            }
        }

        /// <summary>
        /// Current opacity the scrollbar is painted with, must be in the range of [0,MaxOpacity]
        /// </summary>
        public int Opacity
        {
            // Outside Windows CE (see IsDesignMode) the bar always reports full opacity, so it
            // stays visible in the designer.
            get { return (IsDesignMode) ? 255 : m_Opacity; }
            set
            {
                if (m_Opacity != value)
                {
                    if (value < 0)
                        m_Opacity = 0;
                    else if (value > 255)
                        m_Opacity = 255;
                    else
                        m_Opacity = value;


                }
            }
        }


        /// <summary>
        /// Allows the scrollbar to listen to the changes made to this class members
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Call to apply changes made to this class members
        /// </summary>
        /// <param name="sender">object whose member has been modified</param>
        /// <param name="e">variable referring to the modified member</param>
        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null) PropertyChanged(sender, e);
        }

        private int m_AnimationDurationIn = 108;
        private int m_AnimationDurationOut = 219;
        private int m_MaxOpacity = 127;
        /// <summary>
        /// Starts at 255, above the default MaxOpacity of 127. The first fade-in tick clamps it
        /// straight down to MaxOpacity.
        /// </summary>
        private int m_Opacity = 255;


        /// <summary>
        /// Fade in
        /// </summary>
        public void FadeIn()
        {
            m_AnimationDirType = FadeDirection.FadeIn;

            // Restarts the timer with no delay. Calling this during a fade-out reverses the
            // direction from the current opacity instead of restarting from zero.
            fadeInOutTimer.Change(0, FadeTimerInterval);

            // Opacity gained per tick. Defaults: floor(127 * 36 / 108) = 42, so 0 goes 42, 84, 126
            // and is then clamped to 127 on the fourth tick.
            fadeInStep = (int) Math.Floor(MaxOpacity*(double) FadeTimerInterval/FadeInAnimationDuration);
        }

        /// <summary>
        /// Fade out
        /// </summary>
        public void FadeOut()
        {
            m_AnimationDirType = FadeDirection.FadeOut;

            fadeInOutTimer.Change(0, FadeTimerInterval);

            // Opacity lost per tick, stored negative. Defaults: -floor(127 * 36 / 219) = -20, so
            // 127 goes 107, 87, ..., 7 and is clamped to 0 on the seventh tick.
            fadeOutStep = -(int) Math.Floor(MaxOpacity*(double) FadeTimerInterval/FadeOutAnimationDuration);
        }

        /// <summary>
        /// Runs on a thread-pool thread, so both steps are marshalled to the UI thread with Invoke.
        /// The opacity step runs first so the repaint draws the new value. Exceptions from Invoke
        /// are swallowed so the timer thread never throws.
        /// </summary>
        private void TimerCallback(object target)
        {
            try
            {
                (target as VerticalIndicatorScrollBar).InvokingControl.Invoke(fadeInOutTimerInvokation);
            }
            catch (Exception)
            {
            }

            try
            {
                (target as VerticalIndicatorScrollBar).InvokingControl.Invoke(Invalidate);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Gradually applies a step to the opacity level, until the scrollbar veladibility is no longer changing
        /// </summary>
        private void TimerInvokation()
        {
            if (m_AnimationDirType == FadeDirection.FadeIn)
            {
                // Clamp instead of overshooting, so the stop test below is met exactly at
                // MaxOpacity.
                if (Opacity + fadeInStep > MaxOpacity)
                    Opacity = MaxOpacity;
                else
                    Opacity += fadeInStep;

                if (Opacity >= MaxOpacity)

                    fadeInOutTimer.Change(Timeout.Infinite, Timeout.Infinite);


            }
            else if (m_AnimationDirType == FadeDirection.FadeOut)
            {
                // Clamp at 0 so the byte alpha never goes negative and the stop test below fires.
                if (Opacity + fadeOutStep < 0)
                    Opacity = 0;
                else
                    Opacity += fadeOutStep;


                if (Opacity <= 0)
                {
                    fadeInOutTimer.Change(Timeout.Infinite, Timeout.Infinite);


                }
            }
        }

        #endregion

        /// <summary>
        /// Drawing of the track line.
        /// </summary>
        /// <param name="gr">Output Device</param>
        /// <param name="delta_pt">Offset</param>
        private void TrackLineVerPaintMethod(Graphics gr, Point delta_pt)
        {
            // Disposed in finally so a failing DrawLine does not leak the pen.
            var gd_pen = new Pen(TrackLineColor, TrackLineWidth);

            try
            {
                // Vertical line through the horizontal center of the bar area, spanning its full
                // height and shifted by delta_pt.
                gr.DrawLine(gd_pen, Parent.VerticalScrollBarArea.Width/2 + delta_pt.X, delta_pt.Y,
                            Parent.VerticalScrollBarArea.Width/2 + delta_pt.X, Parent.VerticalScrollBarArea.Height + delta_pt.Y);
            }
            finally
            {
                gd_pen.Dispose();
            }
        }



        /// <summary>
        /// Calls Draw with Point.Empty as an offset.
        /// </summary>
        /// <param name="gr">Output device.</param>
        public void Draw(Graphics gr)
        {
            Draw(gr, Point.Empty);
        }

        /// <summary>
        /// Paint the scrollbar. 
        /// Applying current specified preferences, taking into account the damage region whenever this is applicable.
        /// </summary>
        /// <param name="gr">Output device</param>
        public void Draw(Graphics gr, Point offset)
        {
            // Nothing is drawn when hidden or when the bar area has no width or height, because a
            // Bitmap cannot be created with a zero dimension.
            if (Visible)
                if (Parent.VerticalScrollBarArea.Width > 0)
                    if (Parent.VerticalScrollBarArea.Height > 0)
                    {
                        // The cached bitmap is reused only while its size still matches the bar
                        // area. Otherwise it is dropped and rebuilt below.
                        if (m_BitmapScrollBar != null)
                            if (Parent.VerticalScrollBarArea.Width == m_BitmapScrollBar.Width &&
                                Parent.VerticalScrollBarArea.Height == m_BitmapScrollBar.Height)

                            {
                            }
                            else
                            {
                                DisposeOfGraphicsObjects();
                            }
                        if (m_BitmapScrollBar == null || m_GraphicsScrollBar == null)
                        {
                            m_BitmapScrollBar = new Bitmap(Parent.VerticalScrollBarArea.Width,
                                                           Parent.VerticalScrollBarArea.Height);
                            m_GraphicsScrollBar = Graphics.FromImage(m_BitmapScrollBar);
                        }

                        Rectangle bounds = getScrollBarBounds();
                        // Shrunk by one pixel because an outlined rectangle covers Width + 1 by
                        // Height + 1 pixels. Without this the right and bottom edges would fall
                        // outside the bitmap.
                        bounds.Width--;
                        bounds.Height--;

                        InkColor fillColor = new InkColor(ScrollBarColor, Color.Empty, Color.Empty, ScrollBarColor);

                        // A zero-length thumb (empty document or view) draws nothing, not even the
                        // background.
                        if (bounds.Width > 0 && bounds.Height > 0)
                        {
                            // Whatever lies behind the bar is copied in first, so the alpha blend
                            // below mixes the thumb with the list's own background instead of a
                            // flat color.
                            if (InvokingControl is TouchList)
                            {
                                (InvokingControl as TouchList).GetScrollbarBackground
                                    (m_GraphicsScrollBar, new Rectangle(Parent.VerticalScrollBarArea.X + offset.X, Parent.VerticalScrollBarArea.Y + offset.Y, Parent.VerticalScrollBarArea.Width, Parent.VerticalScrollBarArea.Height));
                            }

                            else if (InvokingControl != null)
                                m_GraphicsScrollBar.Clear(InvokingControl.BackColor);


                            if (TrackLineVisible)
                                TrackLineVerPaintMethod(m_GraphicsScrollBar, Point.Empty);

                              m_BmDrawer.DrawInkShape(m_GraphicsScrollBar, bounds, Radius, fillColor, ScrollBarColor, 1.0F, GradientFillDirection.Vertical);

                            // Blends the whole bitmap, background included, at the current
                            // Opacity. The byte cast relies on Opacity staying within 0..255.
                            GdiHelper.DrawAlphaBitmap(gr, m_BitmapScrollBar, (byte) Opacity, Parent.VerticalScrollBarArea.X + offset.X, Parent.VerticalScrollBarArea.Y + offset.Y);
                        }

                    }
        }

        /// <summary>
        /// Get the scrollbar area.
        /// </summary>
        /// <returns>Area defining the scrollbar</returns>
        private Rectangle getScrollBarBounds()
        {
            // With no document or view there is nothing to indicate, so the thumb has zero height.
            if (Parent.VerticalDocumentDimension <= 0 || Parent.VerticalViewDimension <= 0)
                return new Rectangle(0, 0, Parent.VerticalScrollBarArea.Width, 0);

            // When the list is pulled past either end, the document counts as longer by the
            // overscroll, so the thumb shrinks. Example: document 1000, view 200 and OffsetY -50
            // give 1050.
            int stretchedVerticalDocumentHeight;

            // Normalize the OffsetY relative to the HW margin - need to consider it while calculating the scrollbar area
            if (Parent.OffsetY < 0)
                stretchedVerticalDocumentHeight = Parent.VerticalDocumentDimension - Parent.OffsetY;
            else if (Parent.OffsetY + Parent.VerticalViewDimension > Parent.VerticalDocumentDimension)
                stretchedVerticalDocumentHeight = Parent.OffsetY + Parent.VerticalViewDimension;
            else
                stretchedVerticalDocumentHeight = Parent.VerticalDocumentDimension;

            // The thumb length is the visible fraction of the area. Example: a view of 200 out of
            // 1000 in a 300 pixel area gives 60.
            int scrollbarLength =
               (int)((float)Parent.VerticalViewDimension / stretchedVerticalDocumentHeight * Parent.VerticalScrollBarArea.Height);

            // Capped at the full area and kept at least Width + 2 * Radius long so the rounded
            // ends still fit. Width 6 and radius 2 give a minimum of 10.
            if (scrollbarLength > Parent.VerticalScrollBarArea.Height)
                scrollbarLength = Parent.VerticalScrollBarArea.Height;
            else if (scrollbarLength < Parent.VerticalScrollBarArea.Width + Radius * 2)
                scrollbarLength = Parent.VerticalScrollBarArea.Width + Radius * 2;
            else if (scrollbarLength < 0) scrollbarLength = 0;

            // The position follows OffsetY across the scrollable range. Example: (300 - 60) * (400
            // / 800) = 120. During overscroll the result is clamped back inside the area below.
            int top = (int)((Parent.VerticalScrollBarArea.Height - scrollbarLength) *
                            ((float)Parent.OffsetY / (Parent.VerticalDocumentDimension - Parent.VerticalViewDimension)));

            if (top < 0)
                top = 0;
            else if (top + scrollbarLength > Parent.VerticalScrollBarArea.Height)
                top = Parent.VerticalScrollBarArea.Height - scrollbarLength;

            // Relative to the cached bitmap, so X is 0. Draw adds the area position and the
            // offset.
            return new Rectangle(0, top, Parent.VerticalScrollBarArea.Width, scrollbarLength);
        }

        /// <summary>
        /// Get area in the form of (left, top, width, height)
        /// </summary>
        private Rectangle GetScrollBarArea()
        {
            // Same calculation as getScrollBarBounds, but the result is shifted by the X and Y of
            // VerticalScrollBarArea instead of being bitmap-relative.
            if (Parent.VerticalDocumentDimension <= 0 || Parent.VerticalViewDimension <= 0)
                return new Rectangle(Parent.VerticalScrollBarArea.X, Parent.VerticalScrollBarArea.Y, Parent.VerticalScrollBarArea.Width, 0);



            int stretchedVerticalDocumentHeight;
            int scrollbarLength;
            int top;



            // Normalize the OffsetY relative to the HW margin - need to consider it while calculating the scrollbar area
            if (Parent.OffsetY < 0)
                stretchedVerticalDocumentHeight = Parent.VerticalDocumentDimension - Parent.OffsetY;
            else if (Parent.OffsetY + Parent.VerticalViewDimension > Parent.VerticalDocumentDimension)
                stretchedVerticalDocumentHeight = Parent.OffsetY + Parent.VerticalViewDimension;
            else
                stretchedVerticalDocumentHeight = Parent.VerticalDocumentDimension;

            scrollbarLength = (int)((float)Parent.VerticalViewDimension / stretchedVerticalDocumentHeight * Parent.VerticalScrollBarArea.Height);
            if (scrollbarLength > Parent.VerticalScrollBarArea.Height)
                scrollbarLength = Parent.VerticalScrollBarArea.Height;

            else if (scrollbarLength < Parent.VerticalScrollBarArea.Width + Radius * 2)
                scrollbarLength = Parent.VerticalScrollBarArea.Width + Radius * 2;
            else if (scrollbarLength < 0) scrollbarLength = 0;

            top = (int)((Parent.VerticalScrollBarArea.Height - scrollbarLength) * ((float)Parent.OffsetY / (Parent.VerticalDocumentDimension - Parent.VerticalViewDimension)));
            if (top < 0)
                top = 0;

            else if (top + scrollbarLength > Parent.VerticalScrollBarArea.Height)
                top = Parent.VerticalScrollBarArea.Height - scrollbarLength;


            return new Rectangle(Parent.VerticalScrollBarArea.X, Parent.VerticalScrollBarArea.Y + top, Parent.VerticalScrollBarArea.Width, scrollbarLength);
        }

        #region IScrollBarPainter Members


        /// <summary>
        /// Are scrollbars visible
        /// </summary>
        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                if (m_Visible != value)
                {
                    // Raised only on a real change, and under the name ScrollBarVisibility, not
                    // Visible.
                    m_Visible = value;

                    /// Notify 
                    OnPropertyChanged(this, new PropertyChangedEventArgs("ScrollBarVisibility"));
                }
            }
        }

        public IVerticallyScrollable Parent
        {
            get { return m_Parent; }
            set
            {
                if (m_Parent != value)
                {
                    // Moves the Resize subscription from the old parent to the new one and drops
                    // the cached bitmap, which was sized for the old parent's area.
                    if (m_Parent != null && m_Parent is Control)
                        ((Control) m_Parent).Resize -=
                            new EventHandler(ScrollBarPainter_SizeChange);


                    m_Parent = value;

                    if (m_BitmapScrollBar != null)
                    {
                        m_BitmapScrollBar.Dispose();
                        m_BitmapScrollBar = null;
                    }

                    if (m_GraphicsScrollBar != null)
                    {
                        m_GraphicsScrollBar.Dispose();
                        m_GraphicsScrollBar = null;
                    }


                    if (m_Parent is Control)
                        ((Control) m_Parent).Resize +=
                            new EventHandler(ScrollBarPainter_SizeChange);
                }
            }
        }

        /// <summary>
        /// Size Changed of the parent control, need to dispose of outdated Bitmap and Graphics
        /// </summary>
        private void ScrollBarPainter_SizeChange(object sender, EventArgs args)
        {
            // The bitmap is rebuilt on the next Draw at the new size.
            DisposeOfGraphicsObjects();
        }

        /// <summary>
        /// is the ScrollBar Track line visible
        /// </summary>
        public bool TrackLineVisible
        {
            get { return m_TrackLine; }
            set
            {
                // Unlike Visible and ScrollBarColor, this setter and the two below raise
                // PropertyChanged even when the value is unchanged.
                m_TrackLine = value;
                OnPropertyChanged(this, new PropertyChangedEventArgs("TrackLine"));
            }
        }

        /// <summary>
        /// Track Line color
        /// </summary>
        public Color TrackLineColor
        {
            get { return m_TrackLineColor; }
            set
            {
                m_TrackLineColor = value;
                OnPropertyChanged(this, new PropertyChangedEventArgs("TrackLineColor"));
            }
        }

        /// <summary>
        /// Width of Track line
        /// </summary>
        public float TrackLineWidth
        {
            get { return m_LineWidth; }
            set
            {
                m_LineWidth = value;
                OnPropertyChanged(this, new PropertyChangedEventArgs("TrackLineWidth"));
            }
        }

        /// <summary>
        /// Gets or sets the Border color
        /// </summary>
        public Color BorderColor = c_BorderColor;


        /// <summary>
        /// Gets or Sets the Scrollbar color
        /// </summary>
        public Color ScrollBarColor
        {
            get { return m_ScrollBarColor; }
            set
            {
                if (m_ScrollBarColor != value)
                {
                    m_ScrollBarColor = value;

                    OnPropertyChanged(this, new PropertyChangedEventArgs("ScrollBarColor"));
                }
            }
        }

        /// <summary>
        /// Designer convention: ScrollBarColor is persisted only when it differs from
        /// KDefaultScrollBarColor.
        /// </summary>
        protected virtual bool ShouldSerializeScrollBarColor()
        {
            return !KDefaultScrollBarColor.Equals(ScrollBarColor);
        }

        /// <summary>
        /// Gets or sets the corner radius for the scrollbar
        /// </summary>
        public int Radius
        {
            // The stored radius is unscaled and the getter applies
            // ScaleFactor.ScaleDimensions.Width, so 2 becomes 4 at a factor of 2. The setter
            // compares and stores unscaled values.
            get { return (int)(m_Radius * ScaleFactor.ScaleDimensions.Width); }
            set
            {
                if (m_Radius != value)
                {
                    m_Radius = value;

                    OnPropertyChanged(this, new PropertyChangedEventArgs("Radius"));
                }
            }
        }


        #endregion

        /// <summary>
        ///  Dispose of bitmap and graphics on disable
        /// </summary>
        private void DisposeOfGraphicsObjects()
        {
            // The Graphics is released before the Bitmap it draws into.
            if (m_GraphicsScrollBar != null)
            {
                m_GraphicsScrollBar.Dispose();
                m_GraphicsScrollBar = null;
            }


            if (m_BitmapScrollBar != null)
            {
                m_BitmapScrollBar.Dispose();
                m_BitmapScrollBar = null;
            }
        }

      
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        private bool m_Disposed = false;

        /// <summary>
        /// Repeat calls do nothing. The timer goes first so no further fade steps are scheduled
        /// while the bitmap is released.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            if (!m_Disposed)
            {
                if (fadeInOutTimer != null)
                {
                    fadeInOutTimer.Dispose();
                    fadeInOutTimer = null;
                }

                DisposeOfGraphicsObjects();

                if (m_BmDrawer != null)
                {
                    m_BmDrawer.Dispose();
                    m_BmDrawer = null;
                }

                m_Disposed = true;
            }
        }

        ~VerticalIndicatorScrollBar()
        {
            Dispose(false);
        }


        /// <summary>
        /// Verifies whether it is design mode.
        /// </summary>
        protected bool IsDesignMode
        {
            // Any platform other than Windows CE counts as design mode, which forces Opacity to
            // 255.
            get { return System.Environment.OSVersion.Platform != PlatformID.WinCE; }
        }

        /// <summary>
        /// Radius for scrollbar rounded corners
        /// </summary>
        private int m_Radius = 2;

        /// <summary>
        /// Fill color for the scrollbar
        /// </summary>
        private Color m_ScrollBarColor = VerticalIndicatorScrollBar.KDefaultScrollBarColor;



        private int fadeInStep,
                    fadeOutStep;

        /// <summary>
        /// Should scrollbars be visible
        /// </summary>
        private bool m_Visible = true;

        /// <summary>
        /// is a trackline visible in the center of the scrollbar
        /// </summary>
        private bool m_TrackLine;

        /// <summary>
        /// Direction of the Animation which will run either on Show or Hide.
        /// </summary>
        private FadeDirection m_AnimationDirType;
        private System.Threading.Timer fadeInOutTimer;

        private ScrollBarAction fadeInOutTimerInvokation;


        /// <summary>
        /// Defult width of the track line
        /// </summary>
        private float m_LineWidth = 1.0F;


        /// <summary>
        /// Default Track Line color
        /// </summary>
        private Color m_TrackLineColor = Color.Silver;

        private ScrollBarAction Invalidate;

        #region Nested type: ScrollBarAction

        /// <summary>
        /// Parameterless so the fade step and the repaint can be handed to Control.Invoke.
        /// </summary>
        private delegate void ScrollBarAction();

        #endregion
    }
}
