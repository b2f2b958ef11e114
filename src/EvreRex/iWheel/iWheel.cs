using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvreRex.iWheel
{
    /// <summary>
    /// The wheel: shows its <see cref="Cylinders"/> side by side, from the left, each the height
    /// of the control, and lets each be dragged and flicked to pick an item.
    /// </summary>
    public class iWheel : Control
    {
        private readonly CylinderCollection fCylinders;
        private int fVisibleItems = 5;
        private Color fShadowColor = Color.Black;
        private Bitmap fBuffer;
        // The cylinder under the finger, from mouse down to mouse up.
        private Cylinder fTouched;

        /// <summary>
        /// Occurs when a cylinder is added, inserted or removed, the cylinders are cleared, or a
        /// cylinder's content or width changes.
        /// </summary>
        public event CylinderCollection.CylindersChangedEventHandler CylinderChanged;

        /// <summary>
        /// Occurs when a cylinder has come to rest with an item centred.
        /// </summary>
        public event EventHandler<CylinderSpinningCompleteEventArgs> CylinderSpinningComplete;

        public iWheel()
        {
            fCylinders = new CylinderCollection(this);
            fCylinders.CylindersChanged += new CylinderCollection.CylindersChangedEventHandler(OnCylindersChanged);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// The cylinders of the wheel, from left to right.
        /// </summary>
        public CylinderCollection Cylinders
        {
            get { return fCylinders; }
        }

        /// <summary>
        /// How many items a cylinder shows at once; the selected one is in the middle.
        /// </summary>
        public int VisibleItems
        {
            get { return fVisibleItems; }
            set { fVisibleItems = value; Invalidate(); }
        }

        /// <summary>
        /// The colour the cylinders fade to at their top and bottom.
        /// </summary>
        public Color ShadowColor
        {
            get { return fShadowColor; }
            set { fShadowColor = value; Invalidate(); }
        }

        /// <summary>
        /// The height in which the cylinders show their items.
        /// </summary>
        internal int GetHotZoneHeight()
        {
            return ClientSize.Height;
        }

        protected internal virtual void OnCylindersChanged(object sender, CylindersChangedEventArgs e)
        {
            Invalidate();
            if (CylinderChanged != null)
            {
                CylinderChanged(sender, e);
            }
        }

        protected internal virtual void OnCylinderSpinningComplete(Cylinder c)
        {
            if (CylinderSpinningComplete != null)
            {
                CylinderSpinningCompleteEventArgs e = new CylinderSpinningCompleteEventArgs();
                e.CylinderIndex = fCylinders.IndexOf(c);
                CylinderSpinningComplete(this, e);
            }
        }

        private Cylinder CylinderAt(int x)
        {
            foreach (Cylinder c in fCylinders)
            {
                if (x < c.Width)
                {
                    return c;
                }
                x -= c.Width;
            }
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            fTouched = CylinderAt(e.X);
            if (fTouched != null)
            {
                fTouched.ReceiveEvents(e.X, e.Y);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (fTouched != null)
            {
                fTouched.ReceiveDragEvent(e.X, e.Y);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (fTouched != null)
            {
                fTouched.ReceiveMouseUpEvent(e.X, e.Y);
                fTouched = null;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // OnPaint covers the whole control.
        }

        /// <summary>
        /// Paints every cylinder (its background, then its items) into a buffer, then the buffer
        /// onto the control.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Size size = new Size(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height));
            if ((fBuffer == null) || (fBuffer.Size != size))
            {
                if (fBuffer != null)
                {
                    fBuffer.Dispose();
                }
                fBuffer = new Bitmap(size.Width, size.Height);
            }
            using (Graphics g = Graphics.FromImage(fBuffer))
            {
                g.Clear(BackColor);
                int x = 0;
                foreach (Cylinder c in fCylinders)
                {
                    Rectangle r = new Rectangle(x, 0, c.Width, GetHotZoneHeight());
                    g.SetClip(r);
                    c.DrawBackground(g, r);
                    c.DrawData(g, r);
                    x += c.Width;
                }
            }
            e.Graphics.DrawImage(fBuffer, 0, 0);
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                fCylinders.Dispose();
                if (fBuffer != null)
                {
                    fBuffer.Dispose();
                    fBuffer = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
