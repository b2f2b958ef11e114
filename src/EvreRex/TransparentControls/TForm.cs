/*
 * TForm keeps a form's background as a cached bitmap that OnPaintBackground draws and
 * GetMyBackground copies from, and it can slide a new background in with a blocking animation. The
 * picture comes from the form's own image, or else from a static image shared by every TForm, or
 * else from the back colour. Any change that alters the picture disposes the buffer, and the
 * buffer is rebuilt lazily on the next paint or OffscreenImage read. Such changes are a new image,
 * shared image, colour or stretch mode, or a new size. Each rebuild raises PropertyChanged for
 * "BackColor", which OnPropertyChanged turns into GraphicsChanged so listeners redraw against the
 * new pixels. ChangeBackground draws its frames straight to the screen and only afterwards assigns
 * BackgroundImage.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using EvreRex.Common;

namespace EvreRex.TransparentControls
{
    /// <summary>
    /// Direction from which the new background enters in ChangeBackground; each value selects one
    /// of the four slide methods.
    /// </summary>
    public enum AnimationType
    {
        MoveFromLeftToRight,
        MoveFromRightToLeft,
        MoveFromTopToBottom,
        MoveFromBottomToTop
    }

    /// <summary>
    /// TForm is a base class for mobile forms.
    /// It has all the properties and methods needed for transparent controls.
    /// </summary>
    public partial class TForm : Form, IControlBitmap, IControlBackground, INotifyPropertyChanged, IDisposable
    {
        #region Static member data
        /// <summary>
        /// Fallback image drawn by every TForm whose own image is null; it is set through
        /// StaticBackgroundImage so that InitStaticBackground runs.
        /// </summary>
        private static Bitmap _staticBackgroundImage;
        /// <summary>
        /// Whole-image source rectangle of the shared image; DrawBackground reads it only while the
        /// shared image is non-null.
        /// </summary>
        private static Rectangle _staticBackgroundSourceRectangle;
        /// <summary>
        /// One buffer shared by all forms that paint the shared image; it is sized to the form that
        /// last built it.
        /// </summary>
        private static Bitmap _staticOffscreenImage;
        #endregion

        #region Static member methods

        /// <summary>
        /// Gets/Sets a static background image for all forms with BackgroundImage==null, this property
        /// is useful to define a common background to all the forms of an application, an 
        /// useful replacement of a style handler.
        /// </summary>
        public static Bitmap StaticBackgroundImage
        {
            get
            {
                return _staticBackgroundImage;
            }
            // Every assignment resets the shared buffer, even with the same image, so the next
            // paint redraws it.
            set
            {
                _staticBackgroundImage = value;
                InitStaticBackground();
            }
        }

        // Call always after modifying StaticBackgroundImage
        private static void InitStaticBackground()
        {
            // The rectangle covers the whole image, so a 480x640 bitmap gives (0,0,480,640); when
            // stretching, DrawBackground maps it onto the form.
            if (_staticBackgroundImage != null)
                _staticBackgroundSourceRectangle = new Rectangle(0, 0, _staticBackgroundImage.Width, _staticBackgroundImage.Height);

            // Dropping the shared buffer makes the next paint of any form that uses it rebuild it
            // from the current shared image.
            if (_staticOffscreenImage != null)
            {
                _staticOffscreenImage.Dispose();
                _staticOffscreenImage = null;
            }
        }
        #endregion

        #region Local Class Variables
        private PropertyChangedEventHandler myOnPropertyChanged;
        private Bitmap _backgroundImage;
        /// <summary>
        /// This form's own buffer holds its image drawn at form size; it is null until first needed
        /// and after every change that invalidates it.
        /// </summary>
        private Bitmap _offscreenImage;
        /// <summary>
        /// Graphics for the buffer this form built last, which may be its own buffer or the shared
        /// one.
        /// </summary>
        private Graphics _offscreenGraphics;
        /// <summary>
        /// Full size of the form's own image, used as the source rectangle when drawing it.
        /// </summary>
        private Rectangle _backgroundSourceRectangle;
        /// <summary>
        /// Form-sized target for stretched drawing, kept current by the constructor and OnResize.
        /// </summary>
        private Rectangle _backgroundDestinationRectangle;
        /// <summary>
        /// Lets Dispose(bool) do its work only once.
        /// </summary>
        private bool _wasDisposed;
        private GraphicsChangedEventHandler myOnGraphicsChanged;
        #endregion

        #region Constructors, Class Construction and INotifyPropertyChanged implementation

        /// <summary>
        /// Creates a new instance of a TForm.
        /// </summary>
        public TForm()
        {
            InitializeComponent();
            // Stretched drawing reads this rectangle, so it starts at the initial form size;
            // OnResize updates it afterwards.
            _backgroundDestinationRectangle = new Rectangle(0, 0, this.Width, this.Height);
        }

        /// <summary>
        /// Handles the event PropertyChanged of IPropertyNotifyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Synchronized locks the instance while the handler list changes, so concurrent add
            // and remove calls do not overwrite each other.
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
            // Subscribers are told first. A "BackColor" change, whether from the setter or from a
            // buffer rebuild, is then also raised as GraphicsChanged.
            if (myOnPropertyChanged != null)
                myOnPropertyChanged(this, e);

            switch (e.PropertyName)
            {
                case "BackColor":
                    OnGraphicsChanged(EventArgs.Empty);
                    break;
            }
        }
        #endregion

        #region Property StretchBackground
        /// <summary>
        /// Stretching is on by default, and the serialization methods below treat true as that
        /// default.
        /// </summary>
        private bool _stretchBackground = true;
        private Point _backgroundOffset = new Point(0, 0);

        /// <summary>
        /// Gets/Sets if the background image will be stretched to fill all the control's area.
        /// </summary>
        public bool StretchBackground
        {
            get { return _stretchBackground; }
            set
            {
                // Assigning the same value does nothing, so no rebuild and no event happen.
                if (_stretchBackground != value)
                {
                    _stretchBackground = value;
                    // The cached buffer has the old stretch mode drawn into it, so it is dropped
                    // before the repaint is requested.
                    DisposeOffScreenGraphics();
                    this.Invalidate();
                    OnPropertyChanged(new PropertyChangedEventArgs("StretchBackground"));
                }
            }
        }

        /* Designer Serialization methods */
        protected virtual bool ShouldSerializeStretchBackground()
        {
            // The designer saves the value only when it differs from the default of true.
            return (!StretchBackground);
        }
        protected virtual void ResetStretchBackground()
        {
            StretchBackground = true;
        }
        #endregion

        #region Overridden Properties
        /// <summary>
        /// Gets/Sets the form background color.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // An equal colour is skipped so that the buffer is not rebuilt for nothing.
                if (value != base.BackColor)
                {
                    base.BackColor = value;
                    // DrawBackground clears with BackColor first, so the cached buffer would keep
                    // showing the old colour until rebuilt.
                    DisposeOffScreenGraphics();
                    this.Invalidate();
                    // Through OnPropertyChanged this event also raises GraphicsChanged.
                    OnPropertyChanged(new PropertyChangedEventArgs("BackColor"));
                }
            }
        }
        #endregion

        #region Other Properties
        /// <summary>
        /// Selects the path in OnPaintBackground: when true, the cached buffer is blitted; when
        /// false, DrawBackground runs on every paint.
        /// </summary>
        private bool _enableDoubleBuffering = true;
        /// <summary>
        /// Parameter that says if the form will be drawing in a OffscreenBitmap area and
        /// at the end of calculations drawn on the screen, this will improve the form paint speed,
        /// so this should always be TRUE.
        /// WARNING: This will allow transparent controls to be used and draw the controls and the form
        /// at the same time, without flickering.
        /// </summary>
        public bool EnableDoubleBuffering
        {
            get
            {
                return _enableDoubleBuffering;
            }
            set
            {
                // The setter only raises PropertyChanged and requests no repaint, so the new mode
                // takes effect on the next paint.
                if (_enableDoubleBuffering != value)
                {
                    _enableDoubleBuffering = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("EnableDoubleBuffering"));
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
              // When the form has no image of its own, the getter returns the shared image while
              // the field stays null.
              if (_backgroundImage == null)
						{
	                if (StaticBackgroundImage != null)
		               return StaticBackgroundImage;
						}

                return _backgroundImage;
            }
            set
            {
						/* check if it needs to fire an ondraw event to
						 inform all controls to redraw themselves with 
						 the new background image */
						bool bolGCEvent = false;
						// An explicit GraphicsChanged is needed only when an own image is removed.
						// With buffering on, a newly assigned image makes the next paint rebuild
						// the buffer in InitOffscreenGraphics, which raises the event. A removed
						// image leads to no own buffer being built, so nothing would raise it.
						if (_backgroundImage != null && value == null)
							bolGCEvent = true;

                _backgroundImage = value;
                InitBackground();
                OnPropertyChanged(new PropertyChangedEventArgs("BackgroundImage"));
						
						if (bolGCEvent)
							OnGraphicsChanged(EventArgs.Empty);
            }
        }

        /* Designer Serialization methods */
        protected virtual bool ShouldSerializeBackgroundImage()
        {
            // This reads the field rather than the property, so the shared fallback image is never
            // saved as this form's own.
            return (_backgroundImage != null);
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
            // On null the previous source rectangle stays, but DrawBackground reads it only while
            // an own image is set.
            if (_backgroundImage != null)
                _backgroundSourceRectangle = new Rectangle(0, 0, _backgroundImage.Width, _backgroundImage.Height);
            // Drops the cached buffer and requests a repaint, so the buffer is rebuilt from the
            // new image.
            DisposeOffScreenGraphics();
            this.Invalidate();
        }

        /// <summary>
        /// Gets the Offscreen graphic bitmap area, this is used to display the form with a smooth graphic effect.
        /// </summary>
        public Bitmap OffscreenImage
        {
            get
            {
                // Reading the property builds the buffer on demand, so it works before the first
                // paint; CreateDoubledComposedBitmap relies on this.
                if (_offscreenImage == null)
                    InitOffscreenGraphics();
                // Without an own image the shared buffer is returned. If neither buffer exists the
                // result is null, and GetMyBackground then clears with BackColor.
                if (_backgroundImage == null && _staticOffscreenImage != null)
                    return _staticOffscreenImage;
                return _offscreenImage;
            }
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~TForm()
        {
            // From the finalizer, disposing is false, so the buffers are left alone and only base
            // cleanup runs.
            Dispose(false);
        }

        /// <summary>
        /// Releases the memory used by the form.
        /// </summary>
        public new void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the memory used by the form.
        /// </summary>
        /// <param name="disposing">True to release the managed resources too.</param>
        protected override void Dispose(bool disposing)
        {
            // Repeated calls stop here, so the buffers and the base form are not disposed twice.
            if (_wasDisposed)
                return;

            if (disposing)
            {
                /* Releases resource for some objects (if there are any) */
                DisposeOffScreenGraphics();
            }
            base.Dispose(disposing);
            _wasDisposed = true;
        }
        #endregion

        #region Background Changed Animations
        
        /// <summary>
        /// Slides aBitmap into the form over roughly aDuration milliseconds and then makes it the
        /// background. Frames are drawn in a loop on the calling thread, which is busy until the
        /// slide ends. With aMoveOldBitmap true, the current picture is pushed out ahead of the new
        /// one; otherwise the new one slides over it. A null aBitmap slides in the back colour.
        /// </summary>
        public void ChangeBackground(Bitmap aBitmap, AnimationType anAnimationType, int aDuration, 
            bool aMoveOldBitmap)
        {
            // The graphics is disposed in the finally block even if drawing throws. A value
            // outside the four cases skips the slide and only swaps the image.
            Graphics g = this.CreateGraphics();
            try
            {
                switch (anAnimationType)
                {
                    case AnimationType.MoveFromLeftToRight:
                        LeftToRightAnimation(g, aDuration, aBitmap, aMoveOldBitmap);
                        break;
                    case AnimationType.MoveFromRightToLeft:
                        RightToLeftAnimation(g, aDuration, aBitmap, aMoveOldBitmap);
                        break;
                    case AnimationType.MoveFromTopToBottom:
                        TopToBottomAnimation(g, aDuration, aBitmap, aMoveOldBitmap);
                        break;
                    case AnimationType.MoveFromBottomToTop:
                        BottomToTopAnimation(g, aDuration, aBitmap, aMoveOldBitmap);
                        break;
                }
            }
            finally
            {
                if (g != null)
                {
                    g.Dispose();
                    g = null;
                }
            }
            // The image is assigned only after the slide, so the composed bitmaps were built from
            // the old picture. The setter then drops the buffer and invalidates, which repaints
            // the final state.
            this.BackgroundImage = aBitmap;
        }

        /// <summary>
        /// Moves the new picture's left edge from Width down to 0, with a per-frame step taken from
        /// how long the first frame took to draw.
        /// </summary>
        private void RightToLeftAnimation(Graphics aGraphics, int aDuration, 
            Bitmap aNewBackground, bool aMoveOldBitmap)
        {
            Point aTopLeftCoord = new Point(this.Width, 0);

            int aStartTime = 5;
            int aMoveValue = (int)(25 * GetAutoScaleRatio());

            bool isFirstTime = true;
            Bitmap aDrawingBitmap = null;
            Bitmap tempNewBackground = null;

            // The doubled strip holds the old picture in its left half and the new one in its
            // right half; drawing it at X - Width first shows the old half.
            if (aMoveOldBitmap)
                CreateDoubledComposedBitmap(ref aDrawingBitmap, aNewBackground, true, true);
            else
                CreateComposedBitmap(ref tempNewBackground, aNewBackground);

            while (aTopLeftCoord.X > 0)
            {
                // The start is set 5 ms early, so the measured time is at least 5 and aDuration /
                // aStartTime cannot divide by zero.
                if (isFirstTime)
                    aStartTime = Environment.TickCount - 5;

                if (aDrawingBitmap != null)
                    aGraphics.DrawImage(aDrawingBitmap, aTopLeftCoord.X - this.Width, 0);
                else
                    aGraphics.DrawImage(tempNewBackground, aTopLeftCoord.X, 0);

                // The step is computed from the first frame; after that it is at least 1, so this
                // branch does not run again.
                if (isFirstTime || aMoveValue <= 0)
                {
                    // aStartTime now holds the first frame's time plus 5 ms. For example, Width
                    // 240, aDuration 500 and a 15 ms frame give 500 / 20 = 25 steps and 240 / 25 =
                    // 9 pixels per frame.
                    aStartTime = Environment.TickCount - aStartTime;
                    // If one frame takes longer than the whole duration, the step count is 0; the
                    // picture then jumps the full width and the loop ends after one frame.
                    if (aDuration / aStartTime == 0)
                        aMoveValue = this.Width;
                    else
                    {
                        aMoveValue = this.Width / (aDuration / aStartTime);
                        // A long duration can round the step down to 0; for example, 240 / (5000 /
                        // 5) = 0, which becomes 1 so the loop keeps moving.
                        if (aMoveValue <= 0)
                            aMoveValue = 1;
                    }
                    isFirstTime = false;
                }

                // The loop ends once X reaches or passes 0. The repaint requested when
                // BackgroundImage is set shows the final picture.
                aTopLeftCoord.X -= aMoveValue;
            }
            DisposeTempBitmaps(aDrawingBitmap, tempNewBackground);
        }

        /// <summary>
        /// Mirror of RightToLeftAnimation: X rises from -Width to 0.
        /// </summary>
        private void LeftToRightAnimation(Graphics aGraphics, int aDuration,
            Bitmap aNewBackground, bool aMoveOldBitmap)
        {
            Point aTopLeftCoord = new Point(-this.Width, 0);

            int aStartTime = 5;
            int aMoveValue = (int)(25 * GetAutoScaleRatio());

            bool isFirstTime = true;
            Bitmap aDrawingBitmap = null;
            Bitmap tempNewBackground = null;

            // Here the new picture is in the left half and the old one in the right half; drawing
            // at X = -Width first shows the old half.
            if (aMoveOldBitmap)
                CreateDoubledComposedBitmap(ref aDrawingBitmap, aNewBackground, true, false);
            else
                CreateComposedBitmap(ref tempNewBackground, aNewBackground);

            while (aTopLeftCoord.X < 0)
            {
                if (isFirstTime)
                    aStartTime = Environment.TickCount - 5;

                if (aDrawingBitmap != null)
                    aGraphics.DrawImage(aDrawingBitmap, aTopLeftCoord.X, 0);
                else
                    aGraphics.DrawImage(tempNewBackground, aTopLeftCoord.X, 0);

                if (isFirstTime || aMoveValue <= 0)
                {
                    aStartTime = Environment.TickCount - aStartTime;
                    if (aDuration / aStartTime == 0)
                        aMoveValue = this.Width;
                    else
                    {
                        aMoveValue = this.Width / (aDuration / aStartTime);
                        if (aMoveValue <= 0)
                            aMoveValue = 1;
                    }
                    isFirstTime = false;
                }

                aTopLeftCoord.X += aMoveValue;
            }
            DisposeTempBitmaps(aDrawingBitmap, tempNewBackground);
        }

        /// <summary>
        /// Vertical version of RightToLeftAnimation: Y falls from Height to 0, and the step is
        /// taken from Height.
        /// </summary>
        private void BottomToTopAnimation(Graphics aGraphics, int aDuration,
            Bitmap aNewBackground, bool aMoveOldBitmap)
        {
            Point aTopLeftCoord = new Point(0, this.Height);

            int aStartTime = 5;
            int aMoveValue = (int)(25 * GetAutoScaleRatio());

            bool isFirstTime = true;
            Bitmap aDrawingBitmap = null;
            Bitmap tempNewBackground = null;

            // The old picture is in the top half and the new one in the bottom half, drawn at Y -
            // Height.
            if (aMoveOldBitmap)
                CreateDoubledComposedBitmap(ref aDrawingBitmap, aNewBackground, false, true);
            else
                CreateComposedBitmap(ref tempNewBackground, aNewBackground);

            while (aTopLeftCoord.Y > 0)
            {
                if (isFirstTime)
                    aStartTime = Environment.TickCount - 5;

                if (aDrawingBitmap != null)
                    aGraphics.DrawImage(aDrawingBitmap, 0, aTopLeftCoord.Y - this.Height);
                else
                    aGraphics.DrawImage(tempNewBackground, 0, aTopLeftCoord.Y);

                if (isFirstTime || aMoveValue <= 0)
                {
                    aStartTime = Environment.TickCount - aStartTime;
                    if (aDuration / aStartTime == 0)
                        aMoveValue = this.Height;
                    else
                    {
                        aMoveValue = this.Height / (aDuration / aStartTime);
                        if (aMoveValue <= 0)
                            aMoveValue = 1;
                    }
                    isFirstTime = false;
                }

                aTopLeftCoord.Y -= aMoveValue;
            }
            DisposeTempBitmaps(aDrawingBitmap, tempNewBackground);
        }

        /// <summary>
        /// Y rises from -Height to 0, the vertical mirror of LeftToRightAnimation.
        /// </summary>
        private void TopToBottomAnimation(Graphics aGraphics, int aDuration,
            Bitmap aNewBackground, bool aMoveOldBitmap)
        {
            Point aTopLeftCoord = new Point(0, -this.Height);

            int aStartTime = 5;
            int aMoveValue = (int)(25 * GetAutoScaleRatio());

            bool isFirstTime = true;
            Bitmap aDrawingBitmap = null;
            Bitmap tempNewBackground = null;

            // The new picture is in the top half and the old one in the bottom half, drawn at Y so
            // the old half shows first.
            if (aMoveOldBitmap)
                CreateDoubledComposedBitmap(ref aDrawingBitmap, aNewBackground, false, false);
            else
                CreateComposedBitmap(ref tempNewBackground, aNewBackground);

            while (aTopLeftCoord.Y < 0)
            {
                if (isFirstTime)
                    aStartTime = Environment.TickCount - 5;

                if (aDrawingBitmap != null)
                    aGraphics.DrawImage(aDrawingBitmap, 0, aTopLeftCoord.Y);
                else
                    aGraphics.DrawImage(tempNewBackground, 0, aTopLeftCoord.Y);

                if (isFirstTime || aMoveValue <= 0)
                {
                    aStartTime = Environment.TickCount - aStartTime;
                    if (aDuration / aStartTime == 0)
                        aMoveValue = this.Height;
                    else
                    {
                        aMoveValue = this.Height / (aDuration / aStartTime);
                        if (aMoveValue <= 0)
                            aMoveValue = 1;
                    }
                    isFirstTime = false;
                }

                aTopLeftCoord.Y += aMoveValue;
            }
            DisposeTempBitmaps(aDrawingBitmap, tempNewBackground);
        }

        /// <summary>
        /// Each slide builds either the doubled strip or the single frame, so only one of these two
        /// is non-null.
        /// </summary>
        private void DisposeTempBitmaps(Bitmap aDrawingBitmap, Bitmap aTempBitmap)
        {
            if (aDrawingBitmap != null)
            {
                aDrawingBitmap.Dispose();
                aDrawingBitmap = null;
            }
            if (aTempBitmap != null)
            {
                aTempBitmap.Dispose();
                aTempBitmap = null;
            }
        }

        private void CreateComposedBitmap(ref Bitmap destinationComposedBitmap, Bitmap newBitmap)
        {
            // Any bitmap already held by the reference is disposed before it is replaced; the
            // slide methods pass null.
            if (destinationComposedBitmap != null)
            {
                destinationComposedBitmap.Dispose();
                destinationComposedBitmap = null;
            }


            // Sized to the form, as the buffer is, and stretched to fill it, so the new picture
            // covers the form whatever its own size.
            destinationComposedBitmap = new Bitmap(this.Width, this.Height);

            using (Graphics g = Graphics.FromImage(destinationComposedBitmap))
            {
                // A null bitmap clears the background, so the back colour slides in.
                if (newBitmap == null)
                    g.Clear(this.BackColor);
                else
                    g.DrawImage(newBitmap,
                        new Rectangle(0,
                            0,
                            destinationComposedBitmap.Width,
                            destinationComposedBitmap.Height),
                        new Rectangle(0,
                            0,
                            newBitmap.Width,
                            newBitmap.Height),
                            GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Builds a strip two forms long that holds the old and new pictures next to each other in
        /// slide order.
        /// </summary>
        private void CreateDoubledComposedBitmap(ref Bitmap destinationComposedBitmap,
            Bitmap newBitmap, bool aXMovement, bool aNegativeMovement)
        {
            if (destinationComposedBitmap != null)
            {
                destinationComposedBitmap.Dispose();
                destinationComposedBitmap = null;
            }


            // Two form-sized buffers wide for horizontal slides, two high for vertical ones.
            destinationComposedBitmap = new Bitmap(this.Width * (aXMovement ? 2 : 1),
                this.Height * (aXMovement ? 1 : 2));

            using (Graphics g = Graphics.FromImage(destinationComposedBitmap))
            {
                // A form with no background at all, or a null new bitmap that clears it, leaves
                // its half in the back colour.
                g.Clear(this.BackColor);
                // On a 240x320 form with aXMovement and aNegativeMovement both true, the strip is
                // 480x320, with the old buffer at x 0 and the new picture at x 240. With
                // aNegativeMovement false they swap. Vertical slides place them the same way along
                // y in a 240x640 strip.
                if (this.OffscreenImage != null)
                    g.DrawImage(this.OffscreenImage, 
                        new Rectangle(aNegativeMovement ? 0 : aXMovement ? OffscreenImage.Width : 0,
                            aXMovement ? 0 : aNegativeMovement ? 0 : OffscreenImage.Height,
                            OffscreenImage.Width,
                            OffscreenImage.Height),
                        new Rectangle(0,
                            0,
                            OffscreenImage.Width,
                            OffscreenImage.Height),
                            GraphicsUnit.Pixel);
                // The new picture takes the other half, stretched to form size.
                if (newBitmap != null)
                    g.DrawImage(newBitmap,
                        new Rectangle(aXMovement ? (aNegativeMovement ? this.Width : 0) : 0,
                            aXMovement ? 0 : (aNegativeMovement ? this.Height : 0),
                            this.Width,
                            this.Height),
                        new Rectangle(0,
                            0,
                            newBitmap.Width,
                            newBitmap.Height),
                            GraphicsUnit.Pixel);
            }
        }


        /// <summary>
        /// Scale of the current auto-scale height against 96; for example, 192 gives 2, which the
        /// slides multiply into a 50-pixel initial step.
        /// </summary>
        private float GetAutoScaleRatio()
        {
            return this.CurrentAutoScaleDimensions.Height / 96.0F;
        }
        #endregion

        #region Overriden Methods
        /// <summary>
        /// <see cref="Control.OnPaintBackground(PaintEventArgs)"/>
        /// </summary>        
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // With buffering on, the picture comes from a cached bitmap; with it off,
            // DrawBackground draws straight onto the paint graphics.
            if (_enableDoubleBuffering)
            {
                // Builds the own buffer when the form has an image and no buffer yet; otherwise,
                // if a shared image is set, it prepares the shared buffer.
                this.InitOffscreenGraphics();
                if (_offscreenImage != null)
                {
                    // Drawn at 0,0 without scaling, because the buffer is already form-sized.
                    e.Graphics.DrawImage(this._offscreenImage, 0, 0);
                    return;
                }
                else if (_staticBackgroundImage != null)
                {
                    // The shared buffer is built here if it is still missing, so the shared image
                    // appears whichever path ran above.
                    if (_staticOffscreenImage == null)
                        InitStaticOffscreenGraphics();
                    if (_staticOffscreenImage != null)
                        e.Graphics.DrawImage(_staticOffscreenImage, 0, 0);
                }
                else
                {
                    // With no image of either kind, only the back colour is painted.
                    e.Graphics.Clear(this.BackColor);
                    return;
                }
            }
            else
                DrawBackground(e.Graphics);
        }

        private void InitOffscreenGraphics()
        {
            // Built only for a form with its own image and no buffer yet, so later paints reuse
            // it.
            if (_offscreenImage == null && _backgroundImage != null)
            {
                // The buffer takes the form's size at build time; OnResize drops it so that a new
                // size gets a new buffer.
                _offscreenImage = new Bitmap(this.Width, this.Height);
                // The graphics may still point at an earlier buffer, including the shared one, so
                // it is released before being replaced.
                if (_offscreenGraphics != null)
                {
                    _offscreenGraphics.Dispose();
                    _offscreenGraphics = null;
                }
                _offscreenGraphics = Graphics.FromImage(_offscreenImage);
                DrawBackground(_offscreenGraphics);               
                // Raising "BackColor" makes OnPropertyChanged fire GraphicsChanged, telling
                // listeners that the background pixels changed.
                OnPropertyChanged(new PropertyChangedEventArgs("BackColor"));
            }
            else if (StaticBackgroundImage != null)
                InitStaticOffscreenGraphics();
        }

        /// <summary>
        /// Keeps the shared buffer at this form's size and draws it when it has to be created.
        /// </summary>
        private void InitStaticOffscreenGraphics()
        {
            if (_staticOffscreenImage != null)
            {
                // A buffer of another size cannot be reused. For example, a 240x320 buffer is
                // dropped when a 240x294 form paints and is rebuilt at that size.
                if (_staticOffscreenImage.Width != this.Width || _staticOffscreenImage.Height != this.Height)
                {
                    _staticOffscreenImage.Dispose();
                    _staticOffscreenImage = null;
                }
            }
            if (_staticOffscreenImage == null)
            {
                _staticOffscreenImage = new Bitmap(this.Width, this.Height);
                // The form's graphics object now points at the shared bitmap;
                // DisposeOffScreenGraphics frees it and drops the shared bitmap.
                if (_offscreenGraphics != null)
                {
                    _offscreenGraphics.Dispose();
                    _offscreenGraphics = null;
                }
                _offscreenGraphics = Graphics.FromImage(_staticOffscreenImage);
                DrawBackground(_offscreenGraphics);
                OnPropertyChanged(new PropertyChangedEventArgs("BackColor"));                
            }
        }

        /// <summary>
        /// Draws the resolved background onto the given graphics: the buffer when buffering is on,
        /// or the screen when it is off.
        /// </summary>
        private void DrawBackground(Graphics aGraphics)
        {
            // Clearing first fills with BackColor any area that a non-stretched image does not
            // cover.
            aGraphics.Clear(this.BackColor);
            if (_backgroundImage != null && aGraphics != null)
            {
                // Stretch draws into the form-sized rectangle set at construction and in OnResize.
                if (StretchBackground)
                    aGraphics.DrawImage(_backgroundImage, _backgroundDestinationRectangle, 
                        _backgroundSourceRectangle, GraphicsUnit.Pixel);
                else
                    aGraphics.DrawImage(_backgroundImage, _backgroundSourceRectangle,
                        _backgroundSourceRectangle, GraphicsUnit.Pixel);
            }
            else if (_staticBackgroundImage != null)
            {
                // The shared image uses the same two modes; stretching reuses this form's
                // destination rectangle, so the shared image fills each form at its own size.
                if (StretchBackground)
                    aGraphics.DrawImage(_staticBackgroundImage, _backgroundDestinationRectangle,
                        _staticBackgroundSourceRectangle, GraphicsUnit.Pixel);
                else
                    aGraphics.DrawImage(_staticBackgroundImage, _staticBackgroundSourceRectangle,
                        _staticBackgroundSourceRectangle, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// <see cref="Control.OnResize(EventArgs)"/>
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // The buffer belongs to the old size, so it is dropped before the destination
            // rectangle is updated and the base raises Resize.
            DisposeOffScreenGraphics();
            _backgroundDestinationRectangle = new Rectangle(0, 0, this.Width, this.Height);
            base.OnResize(e);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Frees this form's buffer and graphics; both are rebuilt lazily on the next paint or
        /// OffscreenImage read.
        /// </summary>
        private void DisposeOffScreenGraphics()
        {
            if (_offscreenImage != null)
            {
                _offscreenImage.Dispose();
                _offscreenImage = null;
            }
            if (_offscreenGraphics != null)
            {
                _offscreenGraphics.Dispose();
                _offscreenGraphics = null;
            }
            // A form without its own image paints the shared buffer, so that is dropped too.
            if (_backgroundImage == null)
                InitStaticBackground();
        }
        #endregion

        #region Implementation of IControlBitmap
        /// <summary>
        /// Implements IControlBitmap.GetMyBackground().
        /// <see cref="IControlBitmap.GetMyBackground(Graphics, Rectangle)"/>
        /// </summary>
        public void GetMyBackground(Graphics gfx, Rectangle area)
        {
            // Copies the part of the form's background under area to 0,0 of gfx, so the caller
            // receives it in its own coordinates. For example, area (10,20,50,30) copies form
            // pixels x 10 to 60 and y 20 to 50. Reading OffscreenImage may first build the buffer.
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
            add { myOnGraphicsChanged += value; }
            remove { myOnGraphicsChanged -= value; }
        }

        /// <summary>
        /// Raise the GraphicsChanged event.
        /// </summary>
        /// <param name="e">An instance of the EventArgs.</param>
        protected virtual void OnGraphicsChanged(EventArgs e)
        {
            // Handlers run on the raising thread; this is raised from OnPropertyChanged for
            // "BackColor" and from the BackgroundImage setter when an own image is removed.
            if (myOnGraphicsChanged != null)
                myOnGraphicsChanged(this, e);
        }
        #endregion
    }
}
