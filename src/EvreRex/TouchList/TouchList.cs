using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.Common;
using EvreRex.Common.Drawing;
using InkColor = EvreRex.MessageBox.InkColor;
using DrawingHelper = InkPainter;

namespace EvreRex.TouchList
{
    /// <summary>
    /// The touch list engine. It paints its rows from its RowStyles with the row items its
    /// GatheringManager gives, over a background colour, gradient or image (or the parent's
    /// background through IControlBitmap). A drag scrolls it, up to TouchConfig.MaxOverdragDistance
    /// past either end, after which it springs back; a flick keeps it moving and slowing. A tap
    /// selects a row, a tap on the selected row presses it. The VerticalIndicatorScrollBar shows
    /// the position.
    /// </summary>
    public class TouchList : Control, IVerticallyScrollable
    {
        /// <summary>
        /// Pixels a touch must move before it scrolls instead of tapping.
        /// </summary>
        private const int DragThreshold = 5;
        /// <summary>
        /// Share of a flick's speed kept each frame inside the list, and past either end.
        /// </summary>
        private const double Friction = 0.95;
        private const double OverdragFriction = 0.5;
        /// <summary>
        /// Share of the way to the target offset covered each frame of a spring-back.
        /// </summary>
        private const double SpringFactor = 0.35;
        /// <summary>
        /// Only the last 100 ms of a drag count for the speed of a flick.
        /// </summary>
        private const int FlickSampleTime = 100;

        private readonly VerticalIndicatorScrollBar m_ScrollBar;
        private readonly Timer m_Timer = new Timer();
        private readonly List<Point> m_Samples = new List<Point>();
        private DrawingHelper m_Drawer = new DrawingHelper();
        private Bitmap m_Buffer;
        private Bitmap m_Background;
        private Control m_BitmapParent;

        private RowStyles m_RowStyles;
        private Dictionary<int, Row> m_Rows = new Dictionary<int, Row>();
        private TouchConfiguration m_TouchConfig = new TouchConfiguration();
        private Region m_InvalidRegion = new Region(Rectangle.Empty);

        private int m_AllRowsCount;
        private int m_SelectedIndex = -1;
        private int m_PressedIndex = -1;
        private int m_DocumentHeight;
        private int m_LayoutWidth;
        private double m_Offset;
        private double m_Velocity;
        private double m_Target;
        private double m_DownOffset;
        private int m_DownY;
        private bool m_Pressed;
        private bool m_Dragging;

        private ScrollbarAnimationType m_ScrollbarAnimation = ScrollbarAnimationType.VisibleDuringScrolling;
        private byte m_OpacityPercent = 100;
        private SeparatorVisibilityOption m_SeparatorVisibility = SeparatorVisibilityOption.NotVisibleAroundSelectedRow;
        private float m_SeparatorWidth = 1.0f;
        private bool m_SeparatorEnabled = true;
        private Color m_SeparatorColor = Color.LightGray;
        private string m_NoDataText = "Loading";
        private bool m_UseGradientBackground = true;
        private GradientFill.FillDirection m_BackgroundFillDirection = GradientFill.FillDirection.HorizontalFromLeft;
        private Color m_BackgroundStartColor = Color.White;
        private Color m_BackgroundEndColor = Color.Gainsboro;
        private Bitmap m_BackgroundImage;

        public TouchList()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.Opaque, true);
            m_RowStyles = new RowStyles(this);
            m_RowStyles.Changed += new RowItemChangedEventHandler(RowStyles_Changed);
            m_ScrollBar = new VerticalIndicatorScrollBar(this, this);
            ScrollbarAnimation = m_ScrollbarAnimation;
            m_Timer.Tick += new EventHandler(Timer_Tick);
        }

        #region Properties

        /// <summary>
        /// Whether gradients are drawn by managed code instead of the native gradient fill.
        /// </summary>
        public static bool UseManagedGradient
        {
            get { return EvreRex.MessageBox.WinCESettings.UseManagedGradient; }
            set { EvreRex.MessageBox.WinCESettings.UseManagedGradient = value; }
        }

        public ScrollbarAnimationType ScrollbarAnimation
        {
            get { return m_ScrollbarAnimation; }
            set
            {
                m_ScrollbarAnimation = value;
                m_ScrollBar.Visible = value != ScrollbarAnimationType.Off;
                m_ScrollBar.Opacity = value == ScrollbarAnimationType.AlwaysVisible ? m_ScrollBar.MaxOpacity : 0;
                Invalidate();
            }
        }

        public int ScrollBarMaxOpacity
        {
            get { return m_ScrollBar.MaxOpacity; }
            set { m_ScrollBar.MaxOpacity = value; ScrollbarAnimation = m_ScrollbarAnimation; }
        }

        public Color ScrollBarColor
        {
            get { return m_ScrollBar.ScrollBarColor; }
            set { m_ScrollBar.ScrollBarColor = value; Invalidate(); }
        }

        /// <summary>
        /// Opacity of the list's own background over its parent's background (IControlBitmap):
        /// 100 hides the parent, 0 shows only the parent.
        /// </summary>
        public byte OpacityPercent
        {
            get { return m_OpacityPercent; }
            set { m_OpacityPercent = Math.Min(value, (byte)100); ResetBackground(); }
        }

        public SeparatorVisibilityOption SeparatorVisibility
        {
            get { return m_SeparatorVisibility; }
            set { m_SeparatorVisibility = value; }
        }

        public float SeparatorWidth
        {
            get { return m_SeparatorWidth; }
            set { m_SeparatorWidth = value; }
        }

        public bool SeparatorEnabled
        {
            get { return m_SeparatorEnabled; }
            set { m_SeparatorEnabled = value; }
        }

        public Color SeparatorColor
        {
            get { return m_SeparatorColor; }
            set { m_SeparatorColor = value; }
        }

        /// <summary>
        /// The text shown while the list has no rows.
        /// </summary>
        public string NoDataText
        {
            get { return m_NoDataText; }
            set { m_NoDataText = value; Invalidate(); }
        }

        public bool UseGradientBackground
        {
            get { return m_UseGradientBackground; }
            set { m_UseGradientBackground = value; ResetBackground(); }
        }

        public GradientFill.FillDirection BackgroundFillDirection
        {
            get { return m_BackgroundFillDirection; }
            set { m_BackgroundFillDirection = value; ResetBackground(); }
        }

        public Color BackgroundStartColor
        {
            get { return m_BackgroundStartColor; }
            set { m_BackgroundStartColor = value; ResetBackground(); }
        }

        public Color BackgroundEndColor
        {
            get { return m_BackgroundEndColor; }
            set { m_BackgroundEndColor = value; ResetBackground(); }
        }

        /// <summary>
        /// An image stretched over the list instead of the colour or gradient background.
        /// </summary>
        public new Bitmap BackgroundImage
        {
            get { return m_BackgroundImage; }
            set { m_BackgroundImage = value; ResetBackground(); }
        }

        /// <summary>
        /// The gradient of the selection cursor (the selected row's background).
        /// </summary>
        public InkColor CursorGradientBackground { get; set; }

        /// <summary>
        /// Whether the cursor is drawn with CursorGradientBackground or as a plain highlight.
        /// </summary>
        public bool UseGradientCursor { get; set; }

        public int CursorRadius { get; set; }

        /// <summary>
        /// Whether the touched row shows the cursor as soon as it is touched, before the tap ends.
        /// </summary>
        public bool ShowCursorOnFirstTouch { get; set; }

        /// <summary>
        /// Whether rows are drawn while the list sits in a designer.
        /// </summary>
        public bool ShowDataInDesigner { get; set; }

        public TouchConfiguration TouchConfig
        {
            get { return m_TouchConfig; }
        }

        public RowStyles RowStyles
        {
            get { return m_RowStyles; }
        }

        /// <summary>
        /// The gathered rows by row index; cleared when the items or styles change.
        /// </summary>
        public Dictionary<int, Row> Rows
        {
            get { return m_Rows; }
        }

        public GatheringManager GatheringManager { get; set; }

        public int AllRowsCount
        {
            get { return m_AllRowsCount; }
            set { m_AllRowsCount = Math.Max(0, value); }
        }

        /// <summary>
        /// The selected row, or -1. Setting it selects silently: SelectedIndexChanged is raised
        /// only for the user's selections.
        /// </summary>
        public int SelectedIndex
        {
            get { return m_SelectedIndex; }
            set
            {
                if (m_SelectedIndex != value)
                {
                    m_SelectedIndex = value;
                    RecalculateDocumentHeight();
                    m_InvalidRegion.Union(ClientRectangle);
                }
            }
        }

        /// <summary>
        /// The item string of the selected row, or null.
        /// </summary>
        public object SelectedItem
        {
            get { return GatheringManager == null ? null : GatheringManager.GetItem(m_SelectedIndex); }
        }

        /// <summary>
        /// The area waiting to be repainted by the next RefreshForeground.
        /// </summary>
        public Region InvalidRegion
        {
            get { return m_InvalidRegion; }
        }

        public Rectangle VerticalScrollBarArea
        {
            get { return new Rectangle(Width - 8, 2, 6, Math.Max(0, Height - 4)); }
        }

        public int OffsetY
        {
            get { return (int)Math.Round(m_Offset); }
        }

        public int VerticalViewDimension
        {
            get { return Height; }
        }

        public int VerticalDocumentDimension
        {
            get { return m_DocumentHeight; }
        }

        #endregion Properties

        #region Events

        public event SelectedIndexChangedEventHandler SelectedIndexChanged;
        public event EventHandler SelectedItemPressed;
        public event EventHandler EnterKeyPressed;

        protected virtual void OnSelectedIndexChanged(SelectedIndexChangedEventArgs e)
        {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(this, e);
        }

        protected virtual void OnSelectedItemPressed(EventArgs e)
        {
            if (SelectedItemPressed != null)
                SelectedItemPressed(this, e);
        }

        protected virtual void OnEnterKeyPressed(EventArgs e)
        {
            if (EnterKeyPressed != null)
                EnterKeyPressed(this, e);
        }

        #endregion Events

        #region Layout and refresh

        private int NormalRowHeight
        {
            get { return m_RowStyles[Row.DefaultNormalRowStyle] == null ? 0 : m_RowStyles[Row.DefaultNormalRowStyle].RowHeight; }
        }

        private int SelectedRowHeight
        {
            get { return m_RowStyles[Row.DefaultSelectedRowStyle] == null ? NormalRowHeight : m_RowStyles[Row.DefaultSelectedRowStyle].RowHeight; }
        }

        private bool HasSelectedRow
        {
            get { return m_SelectedIndex >= 0 && m_SelectedIndex < m_AllRowsCount; }
        }

        private int MaxOffset
        {
            get { return Math.Max(0, m_DocumentHeight - Height); }
        }

        /// <summary>
        /// The top of a row in the document: the rows above it at the normal height, the selected
        /// one at the selected height.
        /// </summary>
        private int RowTop(int index)
        {
            int top = index * NormalRowHeight;
            if (HasSelectedRow && m_SelectedIndex < index)
                top += SelectedRowHeight - NormalRowHeight;
            return top;
        }

        private int RowHeightOf(int index)
        {
            return HasSelectedRow && index == m_SelectedIndex ? SelectedRowHeight : NormalRowHeight;
        }

        /// <summary>
        /// The row at a document position, or -1.
        /// </summary>
        private int IndexAt(int documentY)
        {
            int normal = NormalRowHeight;
            if (documentY < 0 || normal <= 0 || documentY >= m_DocumentHeight)
                return -1;
            if (HasSelectedRow && documentY >= RowTop(m_SelectedIndex))
            {
                int below = documentY - RowTop(m_SelectedIndex) - SelectedRowHeight;
                return below < 0 ? m_SelectedIndex : m_SelectedIndex + 1 + below / normal;
            }
            return documentY / normal;
        }

        /// <summary>
        /// Recomputes the height of all rows and keeps the offset inside the new range.
        /// </summary>
        public void RecalculateDocumentHeight()
        {
            m_DocumentHeight = m_AllRowsCount * NormalRowHeight;
            if (HasSelectedRow)
                m_DocumentHeight += SelectedRowHeight - NormalRowHeight;
            if (!m_Dragging && !m_Timer.Enabled)
                m_Offset = Math.Max(0, Math.Min(MaxOffset, m_Offset));
        }

        /// <summary>
        /// Scrolls the least distance that shows the whole row, at once or animated.
        /// </summary>
        public void EnsureVisible(int index, bool animate, SelectionType selection)
        {
            if (index < 0 || index >= m_AllRowsCount)
                return;
            int top = RowTop(index), target = OffsetY;
            if (top < target)
                target = top;
            else if (top + RowHeightOf(index) > target + Height)
                target = top + RowHeightOf(index) - Height;
            target = Math.Max(0, Math.Min(MaxOffset, target));
            if (target == OffsetY)
                return;
            if (animate)
            {
                m_Velocity = 0;
                StartAnimation(target);
            }
            else
            {
                StopAnimation();
                SetOffset(target);
            }
        }

        /// <summary>
        /// Re-reads the row styles and rows after a change of style.
        /// </summary>
        public void UpdateControl()
        {
            m_Rows.Clear();
            RecalculateDocumentHeight();
            RefreshEntireForeground();
        }

        /// <summary>
        /// Repaints what InvalidRegion holds.
        /// </summary>
        public void RefreshForeground()
        {
            Invalidate(m_InvalidRegion);
            m_InvalidRegion.MakeEmpty();
        }

        public void RefreshEntireForeground()
        {
            m_InvalidRegion.Union(ClientRectangle);
            RefreshForeground();
        }

        private void RowStyles_Changed(object sender, ItemChangedEventArgs e)
        {
            UpdateControl();
        }

        /// <summary>
        /// Item styles follow the list's width by their anchors, from the first width the list is
        /// laid out at.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A width of 0 or 1 is not a layout yet: a new window has at least 1x1 pixels.
            if (Width <= 1)
                return;
            if (m_LayoutWidth > 1 && Width != m_LayoutWidth)
            {
                foreach (RowStyle style in m_RowStyles)
                    style.ItemStyles.ResizeItems(Width - m_LayoutWidth, 0);
            }
            m_LayoutWidth = Width;
            ResetBackground();
            UpdateControl();
        }

        #endregion Layout and refresh

        #region Painting

        private void ResetBackground()
        {
            if (m_Background != null)
            {
                m_Background.Dispose();
                m_Background = null;
            }
            Invalidate();
        }

        /// <summary>
        /// The list's background, cached: its own background, blended by OpacityPercent over the
        /// parent's background when the parent serves one. It is kept only once drawn: serving
        /// its background may make the parent raise GraphicsChanged, which drops the cache.
        /// </summary>
        private Bitmap GetBackground()
        {
            if (m_Background == null)
            {
                Bitmap background = new Bitmap(Width, Height);
                using (Graphics g = Graphics.FromImage(background))
                {
                    IControlBitmap parent = Parent as IControlBitmap;
                    if (parent == null || m_OpacityPercent >= 100)
                    {
                        PaintOwnBackground(g);
                    }
                    else
                    {
                        parent.GetMyBackground(g, Bounds);
                        if (m_OpacityPercent > 0)
                        {
                            using (Bitmap own = new Bitmap(Width, Height))
                            {
                                using (Graphics ownGraphics = Graphics.FromImage(own))
                                    PaintOwnBackground(ownGraphics);
                                GdiHelper.DrawAlphaBitmap(g, own, (byte)(m_OpacityPercent * 255 / 100), 0, 0);
                            }
                        }
                    }
                }
                m_Background = background;
            }
            return m_Background;
        }

        private void PaintOwnBackground(Graphics g)
        {
            if (m_BackgroundImage != null)
                g.DrawImage(m_BackgroundImage, ClientRectangle);
            else if (m_UseGradientBackground)
                GradientFill.Fill(g, ClientRectangle, m_BackgroundStartColor, m_BackgroundEndColor, m_BackgroundFillDirection);
            else
                g.Clear(BackColor);
        }

        /// <summary>
        /// Copies what is painted under the scroll bar's area into the scroll bar's bitmap.
        /// </summary>
        public void GetScrollbarBackground(Graphics gr, Rectangle area)
        {
            gr.DrawImage(m_Buffer ?? GetBackground(), 0, 0, area, GraphicsUnit.Pixel);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Width <= 0 || Height <= 0)
                return;
            if (m_Buffer == null || m_Buffer.Size != Size)
            {
                if (m_Buffer != null)
                    m_Buffer.Dispose();
                m_Buffer = new Bitmap(Width, Height);
            }
            using (Graphics g = Graphics.FromImage(m_Buffer))
            {
                g.DrawImage(GetBackground(), 0, 0);
                if (m_AllRowsCount == 0 || GatheringManager == null)
                    DrawNoData(g);
                else if (!DesignMode || ShowDataInDesigner)
                    DrawRows(g);
                if (m_DocumentHeight > Height)
                    m_ScrollBar.Draw(g);
            }
            e.Graphics.DrawImage(m_Buffer, 0, 0);
            base.OnPaint(e);
        }

        private void DrawNoData(Graphics g)
        {
            using (StringFormat format = new StringFormat())
            using (SolidBrush brush = new SolidBrush(ForeColor))
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                g.DrawString(m_NoDataText, Font, brush, ClientRectangle, format);
            }
        }

        private void DrawRows(Graphics g)
        {
            RowStyle normal = m_RowStyles[Row.DefaultNormalRowStyle];
            RowStyle selected = m_RowStyles[Row.DefaultSelectedRowStyle] ?? normal;
            if (normal == null || NormalRowHeight <= 0)
                return;

            for (int i = Math.Max(0, IndexAt(Math.Max(0, OffsetY))); i < m_AllRowsCount; i++)
            {
                Rectangle bounds = new Rectangle(0, RowTop(i) - OffsetY, Width, RowHeightOf(i));
                if (bounds.Y >= Height)
                    break;
                bool isSelected = i == m_SelectedIndex;
                if (isSelected || i == m_PressedIndex)
                    DrawCursor(g, bounds);
                GetRow(i, isSelected ? selected : normal, isSelected).Draw(g, bounds);

                bool nextToSelection = i == m_SelectedIndex || i == m_SelectedIndex - 1;
                if (m_SeparatorEnabled && !(nextToSelection && m_SeparatorVisibility == SeparatorVisibilityOption.NotVisibleAroundSelectedRow))
                    g.DrawLine(PenCache.GetPen(m_SeparatorColor, m_SeparatorWidth), 0, bounds.Bottom - 1, Width, bounds.Bottom - 1);
            }
        }

        private Row GetRow(int index, RowStyle style, bool isSelected)
        {
            Row row;
            if (!m_Rows.TryGetValue(index, out row) || row.Style != style)
            {
                row = new Row(GatheringManager, index, style, isSelected);
                m_Rows[index] = row;
            }
            return row;
        }

        private void DrawCursor(Graphics g, Rectangle bounds)
        {
            if (UseGradientCursor && CursorGradientBackground != null)
            {
                m_Drawer.DrawInkShape(g, new Rectangle(bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1), CursorRadius,
                    CursorGradientBackground, Color.Transparent, 1.0f, Direction.Vertical);
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(SystemColors.Highlight))
                    g.FillRectangle(brush, bounds);
            }
        }

        #endregion Painting

        #region Touch and keys

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            StopAnimation();
            m_Pressed = true;
            m_Dragging = false;
            m_DownY = e.Y;
            m_DownOffset = m_Offset;
            m_Samples.Clear();
            m_Samples.Add(new Point(Environment.TickCount, e.Y));
            if (ShowCursorOnFirstTouch)
            {
                m_PressedIndex = IndexAt(e.Y + OffsetY);
                RefreshEntireForeground();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!m_Pressed)
                return;
            if (!m_Dragging && Math.Abs(e.Y - m_DownY) > DragThreshold)
            {
                m_Dragging = true;
                m_PressedIndex = -1;
                if (m_ScrollbarAnimation == ScrollbarAnimationType.VisibleDuringScrolling)
                    m_ScrollBar.FadeIn();
            }
            if (m_Dragging)
            {
                int now = Environment.TickCount;
                m_Samples.Add(new Point(now, e.Y));
                m_Samples.RemoveAll(p => now - p.X > FlickSampleTime);
                int limit = m_TouchConfig.MaxOverdragDistance;
                SetOffset(Math.Max(-limit, Math.Min(MaxOffset + limit, m_DownOffset - (e.Y - m_DownY))));
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!m_Pressed)
                return;
            m_Pressed = false;
            m_PressedIndex = -1;
            if (m_Dragging)
            {
                m_Dragging = false;
                // The flick speed (pixels per ms) over the drag's last samples; a finger that rested
                // before lifting has no samples left, so the list only springs back.
                int now = Environment.TickCount;
                m_Samples.RemoveAll(p => now - p.X > FlickSampleTime);
                m_Velocity = m_Samples.Count == 0 ? 0 : (m_Samples[0].Y - e.Y) / (double)Math.Max(1, now - m_Samples[0].X);
                if (Math.Abs(m_Velocity * m_TouchConfig.AnimationFrameInterval) < 2)
                    m_Velocity = 0;
                StartAnimation(Math.Max(0, Math.Min(MaxOffset, m_Offset)));
                return;
            }

            int index = IndexAt(e.Y + OffsetY);
            if (index < 0)
                RefreshEntireForeground();
            else if (index == m_SelectedIndex)
                OnSelectedItemPressed(EventArgs.Empty);
            else
                Select(index, SelectionType.ByMouse);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Up || keyData == Keys.Down || keyData == Keys.Enter || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Enter)
                OnEnterKeyPressed(EventArgs.Empty);
            else if (e.KeyCode == Keys.Down && m_SelectedIndex < m_AllRowsCount - 1)
                Select(m_SelectedIndex + 1, SelectionType.ByKeyboard);
            else if (e.KeyCode == Keys.Up && m_SelectedIndex > 0)
                Select(m_SelectedIndex - 1, SelectionType.ByKeyboard);
        }

        /// <summary>
        /// A selection by the user: selects, scrolls the row into view and reports it.
        /// </summary>
        private void Select(int index, SelectionType selection)
        {
            SelectedIndex = index;
            EnsureVisible(index, true, selection);
            RefreshForeground();
            OnSelectedIndexChanged(new SelectedIndexChangedEventArgs(selection));
        }

        #endregion Touch and keys

        #region Animation

        private void SetOffset(double offset)
        {
            m_Offset = offset;
            RefreshEntireForeground();
        }

        /// <summary>
        /// Runs the flick in m_Velocity, if any, then moves to the target offset (or, after a
        /// flick, back inside the list).
        /// </summary>
        private void StartAnimation(double target)
        {
            m_Target = target;
            m_Timer.Interval = Math.Max(1, m_TouchConfig.AnimationFrameInterval);
            m_Timer.Start();
            if (m_ScrollbarAnimation == ScrollbarAnimationType.VisibleDuringScrolling)
                m_ScrollBar.FadeIn();
        }

        private void StopAnimation()
        {
            m_Velocity = 0;
            if (m_Timer.Enabled)
            {
                m_Timer.Stop();
                if (m_ScrollbarAnimation == ScrollbarAnimationType.VisibleDuringScrolling)
                    m_ScrollBar.FadeOut();
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (m_Velocity != 0)
            {
                double offset = m_Offset + m_Velocity * m_Timer.Interval;
                int limit = m_TouchConfig.MaxOverdragDistance;
                bool outside = offset < 0 || offset > MaxOffset;
                m_Velocity *= outside ? OverdragFriction : Friction;
                if (offset < -limit || offset > MaxOffset + limit || Math.Abs(m_Velocity * m_Timer.Interval) < 1)
                    m_Velocity = 0;
                offset = Math.Max(-limit, Math.Min(MaxOffset + limit, offset));
                m_Target = Math.Max(0, Math.Min(MaxOffset, offset));
                SetOffset(offset);
            }
            else if (Math.Abs(m_Target - m_Offset) < 1)
            {
                StopAnimation();
                SetOffset(m_Target);
            }
            else
            {
                SetOffset(m_Offset + (m_Target - m_Offset) * SpringFactor);
            }
        }

        #endregion Animation

        /// <summary>
        /// Repaints when the parent's background (IControlBitmap) changes.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (m_BitmapParent is IControlBitmap)
                (m_BitmapParent as IControlBitmap).GraphicsChanged -= new GraphicsChangedEventHandler(Parent_GraphicsChanged);
            if (Parent is IControlBitmap)
                (Parent as IControlBitmap).GraphicsChanged += new GraphicsChangedEventHandler(Parent_GraphicsChanged);
            m_BitmapParent = Parent;
        }

        private void Parent_GraphicsChanged(object sender, EventArgs e)
        {
            ResetBackground();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            ResetBackground();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_Timer.Dispose();
                m_ScrollBar.Dispose();
                m_Drawer.Dispose();
                if (m_Buffer != null)
                    m_Buffer.Dispose();
                if (m_Background != null)
                    m_Background.Dispose();
                m_InvalidRegion.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
