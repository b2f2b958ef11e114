using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using EvreRex.Common;

namespace EvreRex.TransparentControls
{
    /// <summary>
    /// TFormLite is a mobile form supporting background Bitmap and transparent
    /// controls.
    /// </summary>
    public class TFormLite : Form, IControlBitmap, IControlBackground, INotifyPropertyChanged
    {
        #region Local Class Variables
        private PropertyChangedEventHandler myOnPropertyChanged;
        private Bitmap _backgroundImage;
        private Rectangle _backgroundSourceRectangle;
        private GraphicsChangedEventHandler myOnGraphicsChanged;
        #endregion

        #region Constructors, Class Construction and INotifyPropertyChanged implementation

        /// <summary>
        /// Creates a new instance of the TFormLite.
        /// </summary>
        public TFormLite()
        {
        }

        /// <summary>
        /// Handles the event PropertyChanged of IPropertyNotifyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { myOnPropertyChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { myOnPropertyChanged -= value; }
        }

        /// <summary>
        /// Raise the PropertyChanged event.
        /// </summary>
        /// <param name="e">An instance of the PropertyChangedEventArgs.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Here both an image change and a colour change tell controls to fetch their
            // background again.
            if (myOnPropertyChanged != null)
                myOnPropertyChanged(this, e);

            switch (e.PropertyName)
            {
                case "BackgroundImage":
                case "BackColor":
                    OnGraphicsChanged(EventArgs.Empty);
                    break;
            }
        }
        #endregion
        #region Overridden Properties
        /// <summary>
        /// Sets the background color of the form.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                if (value != base.BackColor)
                {
                    base.BackColor = value;
                    this.Invalidate();
                    OnPropertyChanged(new PropertyChangedEventArgs("BackColor"));
                }
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Sets the BackgroundImage of the form.
        /// </summary>
        public Bitmap BackgroundImage
        {
            get
            {
                return _backgroundImage;
            }
            set
            {
                _backgroundImage = value;
                InitBackground();
                OnPropertyChanged(new PropertyChangedEventArgs("BackgroundImage"));
            }
        }

        /* Designer Serialization methods */
        protected virtual bool ShouldSerializeBackgroundImage()
        {
            // Written by the designer only when an image is set.
            return (BackgroundImage != null);
        }
        protected virtual void ResetBackgroundImage()
        {
            this.BackgroundImage = null;
        }

        /// <summary>
        /// Initializes the background of the form.
        /// </summary>
        private void InitBackground()
        {
            // A cleared image keeps the old source rectangle; it is only used while an image is
            // present.
            if (_backgroundImage != null)
                _backgroundSourceRectangle = new Rectangle(0, 0, _backgroundImage.Width, _backgroundImage.Height);
            this.Invalidate();
        }

        /// <summary>
        /// Gets the Offscreen graphic bitmap area, this is used to display the form with a smooth graphic effect.
        /// </summary>
        public Bitmap OffscreenImage
        {
            get
            {               
                // There is no separate buffer: controls read straight from the background image,
                // so the back colour shows only where the image is absent.
                return _backgroundImage;
            }
        }
        #endregion        
        #region Overriden Methods
        /// <summary>
        /// <see cref="Control.OnPaintBackground(PaintEventArgs)"/>
        /// </summary>        
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            DrawBackground(e.Graphics);
        }

        private void DrawBackground(Graphics aGraphics)
        {
            aGraphics.Clear(this.BackColor);
            // The image is always drawn at its own size from the top left; any uncovered part
            // keeps the back colour.
            if (_backgroundImage != null && aGraphics != null)
            {
                aGraphics.DrawImage(_backgroundImage, _backgroundSourceRectangle,
                    _backgroundSourceRectangle, GraphicsUnit.Pixel);
            }
        }
        #endregion

        #region Implementation of IControlBitmap
        /// <summary>
        /// Implements IControlBitmap.GetMyBackground().
        /// <see cref="IControlBitmap.GetMyBackground(Graphics, Rectangle)"/>
        /// </summary>
        public void GetMyBackground(Graphics gfx, Rectangle area)
        {
            // Area is taken in the image's pixel coordinates; a control beyond the image gets only
            // what lies inside it.
            if (this.OffscreenImage != null)
                gfx.DrawImage(this.OffscreenImage, 0, 0, area, GraphicsUnit.Pixel);
            else
                gfx.Clear(this.BackColor);
        }

        /// <summary>
        /// Handles the event GraphicsChanged of IControlBitmap.
        /// </summary>
        public event GraphicsChangedEventHandler GraphicsChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { myOnGraphicsChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { myOnGraphicsChanged -= value; }
        }

        /// <summary>
        /// Raise the GraphicsChanged event.
        /// </summary>
        /// <param name="e">An instance of the EventArgs.</param>
        protected virtual void OnGraphicsChanged(EventArgs e)
        {
            if (myOnGraphicsChanged != null)
                myOnGraphicsChanged(this, e);
        }
        #endregion
    }
}
