using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using EvreRex.Common.Drawing;
using EnvDTE;
using DrawingHelper = InkPainter;

namespace EvreRex.Keyboard
{
   // EvreRex.MessageBox (the namespace) would hide WinForms' MessageBox here.
   using MessageBox = System.Windows.Forms.MessageBox;

   public class KeyboardControl : UserControl
   {
      #region Delegate 
      /// <summary>
      /// The delegate definition for the DrawKeyExtension call.
      /// </summary>   
      public delegate void DrawKeyExtensionDelegate(Graphics aGraphics, Key aKey);

      /// <summary>
      /// The delegate definition for the MovingSelectionFailed event.
      /// </summary>
      public delegate void MovingSelectionFailedEventHandler(object sender, MovingSelectionFailedEventArgs e);
      #endregion

      #region Private fields

      private static int _timerTickCount = 5;
      private Point _downPoint = Point.Empty;
      /// <summary>
      /// Passed as the extra-info value of every keybd_event call. 4 is the resting value. The caps
      /// lock handlers set it to 0 for exactly one call and then restore 4 right after sending.
      /// </summary>
      private int _currentModifierState = 4;
      private Timer _designTimeLoadTimer = new Timer();
      private IContainer _components;
      private Color _selectionColor = Color.Red;
      private int _selectionWidth = 3;
      private int _clickTimeout = 100;
      /// <summary>
      /// DrawKeyExtension is the Delegate that will be called 
      /// when: - a key is drawn,
      /// after the image of the key has been drawn.
      /// </summary>      
      
         /// <remarks>
         ///  Use this event to change or modify the images of a custom keyboard.
         ///  </remarks>
         ///  <example>
         /// Here is a what you have to connect when you want to use the event:
         /// <code>
         /// CF.DrawKeyExtension = new KeyboardControl.DrawKeyExtensionDelegate(DrawKeyExtension);
         /// </code>
         /// This is an example that illustrates the use of the event in connection with the CF_Without_Cpp demo.
         /// <code>
         /// public void DrawKeyExtension(Graphics g , Key aKey)
         /// {
         ///  if( aKey.MappedKey == Keys.F4 )
         ///  {
         ///   g.DrawImage( global::EvreRex.Keyboard.Properties.Resources.SHIFT , new Point( 0, 0 ) );
         ///  }
         ///}
         /// </code>
      ///  </example>
      
      
         public KeyboardControl.DrawKeyExtensionDelegate DrawKeyExtension;

      private Bitmap _bitmap;
      private Graphics _graphics;
      private string _bkdFile;      
      private string _lastPressedKey;
      private Keyboard _keyboard;      
      private bool _shifted;
      private bool _controlled;
      private bool _alted;
      private bool _capsLocked;
      private KeyNavigator _navigationHandler;
      private bool _selectionVisible;
      private NavigationType _navigationTypeVertical;
      private NavigationType _navigationTypeHorizontal;
      private Color _defaultSelectionColor = Color.Red;
      private Control _destinationControl;      
      private Control _formerFocussed;
      private bool _disposed;
      private DrawingHelper _drawingHelper;

      private const uint WM_KEYDOWN = 0x0100;
      private const uint WM_KEYUP = 0x0101;
      private const uint WM_CHAR = 0x0102;
      #endregion

      public KeyboardControl()
      {
         InitializeComponent();
         _InitializeTimer();
         _InstantiateKeyboard();
      }

      #region InitializeComponent
      private void InitializeComponent()
      {
         _components = new System.ComponentModel.Container();
         this.AutoScaleMode = AutoScaleMode.Dpi;
      }
      #endregion InitializeComponent

      #region Public Members

      #region LastPressedKey
      /// <summary>
      /// Gets or sets the last pressed key from the keyboard.
      /// </summary>      
      
         /// <remarks>
         /// The property sets the name of key on mouse down.
         /// </remarks>
      
      
         public string LastPressedKey      
         {
            get { return _lastPressedKey; }
            set
            {
               if( _lastPressedKey != value)
               {
                  _lastPressedKey = value;
               }
            }
         }

         protected virtual Boolean ShouldSerializeLastPressedKey()
         {
            return (LastPressedKey != null);
         }
      #endregion LastPressedKey

      #region BKDFile
      /// <summary>
      /// Gets or sets the bkd file name. The referenced file defines the layout of the 
      /// keyboard with all available keys.
      /// </summary>      
      public string BKDFile
      {
         get
         {
            return _bkdFile;
         }
         // A null value becomes an empty file name without loading anything. A non-null value
         // loads at design time through the project, and at run time relative to the working path
         // or the assembly folder. The navigation handler and the caps lock state are then rebuilt
         // for the new layout.
         set
         {
            if( value != _bkdFile )
            {
               if (value != null)
               {
                  string oldBKDFile = _bkdFile;
                     _bkdFile = value;

                        if( (this.Site != null) && (this.Site.DesignMode) )
                        {
                           _HandleBKDFileDesignTime(value, oldBKDFile);
                        }
                        else
                        {
                           string bkdFile = _FindBKDFile(value);
                           // A file that cannot be found leaves the current keyboard in place, but
                           // the new name is still stored.
                           if( bkdFile != String.Empty )
                           {
                           // Held modifiers are released before the layout is replaced, because
                           // the new layout may not have the keys needed to release them.
                           _HandleLeavingState();
                           _LoadKeyboardFromFile( bkdFile );
                           this.Invalidate();
                           }
                        }
                  
                  // Rebuilt after every change, so a selection never points into a layout that has
                  // been replaced. An empty layout leaves it null, which disables navigation and
                  // selection.
                  _navigationHandler = null;
                  if( (this._Keyboard != null) && (_Keyboard.Keys != null) && (_Keyboard.Keys.Count > 0) )
                  {
                   _navigationHandler = new KeyNavigator( _Keyboard.Keys , _navigationTypeHorizontal, _navigationTypeVertical );
                  }

                  _HandleCapsLockState();

                  return;
               }
               else                  
               {
                  _bkdFile = String.Empty;
               }
            }
         }
      }

      protected bool ShouldSerializeBKDFile()
      {
         return this.BKDFile != String.Empty;
      }
      protected virtual void ResetBKDFile()
      {
         this.BKDFile = String.Empty;
      }

      /// <summary>
      /// When this control is used in a DevStudio ( in design mode ) , the bkd file is resolved
      /// relative to the project of the active document.
      /// If the new file cannot be found, the former file is taken again.
      /// </summary>
      /// <param name="value"></param>
      /// <param name="oldBKDFile"></param>
      private void _HandleBKDFileDesignTime(String value, String oldBKDFile)
      {
         // select nothing = "" , delete the _Keyboard
         if (value == String.Empty)
         {
            _Keyboard = null;
            Invalidate();
         }
         else
         {
            // resolve the path the active project
            string bkdFile = _FormatPathForProject(value);

            if (bkdFile != String.Empty)
            {
               _LoadKeyboardFromFile( bkdFile);
               Invalidate();
            }
            else
            {
               // set backup filename
               _bkdFile = oldBKDFile;

               // get the active project
               bkdFile = _FormatPathForProject(_bkdFile);
               if (bkdFile != String.Empty)
               {
                  _LoadKeyboardFromFile( bkdFile);
                  Invalidate();
               }
            }
         }
      }
      #endregion BKDFile

      #region SelectionVisible
      /// <summary>
      /// Indicates whether the selection as border around the key is
      /// visible or not.
      /// </summary>
      public bool SelectionVisible      
      {
         get { return _selectionVisible; }
         set
         {
            if (_selectionVisible != value)
            {
               _selectionVisible = value;
               this.Invalidate();
            }
         }
      }
      #endregion SelectionVisible

      #region SelectionColor
      /// <summary>
      /// Gets or sets the color of the selection.
      /// </summary>
      public Color SelectionColor      
      {
         get { return _selectionColor; }
         set
         {
            if(_selectionColor != value)
            {
               _selectionColor = value;
            }
         }
      }

      protected virtual void ResetSelectionColor()
      {
         _selectionColor = _defaultSelectionColor;
      }
      
      /// <summary>
      /// The reset value for SelectionColor is _defaultSelectionColor, which is red, so only a
      /// non-red color is serialized.
      /// </summary>
      protected virtual Boolean ShouldSerializeSelectionColor()
      {
         return (_selectionColor != _defaultSelectionColor);
      }
      #endregion SelectionColor

      #region SelectionWidth
      /// <summary>
      /// Gets or sets the width of the selection border.
      /// </summary>
      public int SelectionWidth      
      {
         get { return _selectionWidth; }
         set
         {
            if (_selectionWidth != value)
            {
               _selectionWidth = value;
            }
         }
      }
      #endregion SelectionWidth

      #region SelectedKey
      /// <summary>
      /// Gets or sets the selected key. The selection can be shown by
      /// usage of SelectionVisible, SelectionColor, SelectionWidth.
      /// </summary>
      public Key SelectedKey      
      {
         get 
         {
            if (_navigationHandler == null)
            {
               return null;
            }
            return _navigationHandler.GetCurrent(); 
         }
         set
         {
            if( (_navigationHandler != null) && (_navigationHandler.GetCurrent() != value) )
            {
               _navigationHandler.SetCurrent(value);
            }
         }
      }

      protected virtual bool ShouldSerializeSelectedKey()
      {
         return false;
      }
      #endregion SelectedKey

      #region NavigationTypeVertical

      /// <summary>
      /// Gets or sets the navigation type vertical.
      /// </summary>
      public NavigationType NavigationTypeVertical
      {
          get { return _navigationTypeVertical; }
          set
          {
              if (_navigationTypeVertical != value)
              {
                  _navigationTypeVertical = value;
                  if (_navigationHandler != null)
                  {
                      _navigationHandler.SetVerticalNavigation(value);
                  }
              }
          }
      }

      protected virtual void ResetNavigationTypeVertical()
      {
         _navigationTypeVertical = NavigationType.Circular;
      }
      protected virtual Boolean ShouldSerializeNavigationTypeVertical()
      {
         return NavigationTypeVertical != NavigationType.Circular;
      }
      #endregion NavigationTypeVertical

      #region NavigationTypeHorizontal

      /// <summary>
      /// Gets or sets the navigation type horizontal.
      /// </summary>
      public NavigationType NavigationTypeHorizontal
      {
          get { return _navigationTypeHorizontal; }
          set
          {
              if (_navigationTypeHorizontal != value)
              {
                  _navigationTypeHorizontal = value;
                  if (_navigationHandler != null)
                  {
                      _navigationHandler.SetHorizontalNavigation(value);
                  }
              }
          }
      }

      protected virtual void ResetNavigationTypeHorizontal()
      {
          _navigationTypeHorizontal = NavigationType.Circular;
      }
      protected virtual Boolean ShouldSerializeNavigationTypeHorizontal()
      {
          return NavigationTypeHorizontal != NavigationType.Circular;
      }
      #endregion NavigationTypeHorizontal

      #region ClickTimeout
      /// <summary>
      /// Gets or sets the timeout in milliseconds between pressing and
      /// releasing a key when a click is performed.
      /// </summary>
      public int ClickTimeout
      {
         get{ return this._clickTimeout; }
         set
         {
            if (_clickTimeout != value)
            {
               _clickTimeout = value;
            }
         }
      }      
      #endregion ClickTimeout

      #region DestinationControl
      /// <summary>
      /// Gets or sets the control that reveives the keystrokes.
      /// </summary>
      public Control DestinationControl
      {
         get { return _destinationControl; }
         set
         {
            if (_destinationControl != value)
            {
               _destinationControl = value;
            }
         }
      }

      protected virtual Boolean ShouldSerializeDestinationControl()
      {
         return (DestinationControl != null);
      }
      protected virtual void ResetDestinationControl()
      {
         DestinationControl = null;
      }

      #endregion DestinationControl

      #region _Keyboard
      /// <summary>
      /// Gets or sets the keyboard.
      /// </summary>
      internal Keyboard _Keyboard
      {
         get { return _keyboard; }
         set
         {  _keyboard = value; }
      }

      #endregion _Keyboard

      #region _BasePath

      /// <summary>
      /// Gets the base path of the application.
      /// </summary>
      internal string _BasePath
      {
         get { return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath); }
      }
      #endregion _BasePath


      #region _InitializeTimer
      /// <summary>
      /// Initializes the internal timer.
      /// </summary>
      private void _InitializeTimer()
      {
         // Design-time support: the timer retries loading the BKD file through the project every
         // 500 ms, because the project may not be available when the control is first created.
         if (_designTimeLoadTimer != null)
         {
            _timerTickCount = 5;
            _designTimeLoadTimer.Interval = 500;
            _designTimeLoadTimer.Tick += new EventHandler(this.OnTimerTick);
            _designTimeLoadTimer.Enabled = true;
         }
     } //_InitializeTimer


     /// <summary>
     /// Eventhandler that recieves the the ticks of the timer.
     /// </summary>
     /// <param name="sender">The sender that has fired the event.</param>
     /// <param name="e">The eventdata.</param>
     private void OnTimerTick(Object sender, EventArgs e)
     {
       // Counts down from 5 and stops once the count reaches 0, so there are about six ticks,
       // roughly three seconds. The counter is static, so every instance shares it.
       if (_timerTickCount <= 0)
       {
        _designTimeLoadTimer.Enabled = false;
       }

       _timerTickCount--;

       if ((this.Site != null) && (this.Site.DesignMode))
       {
         string bkdFile = _FormatPathForProject(BKDFile);
         if (bkdFile != String.Empty)
         {
            _LoadKeyboardFromFile( bkdFile);
            Invalidate();
         }
       }
     }     
      #endregion _InitializeTimer
     


      #region MyDispose
      /// <summary>
      /// Frees the container and _Keyboard / destructor of the keyboard.
      /// </summary>
      ~KeyboardControl()
      {
         Dispose(false);
      }


      public new void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);         
      } //MyDispose


      /// <summary>
      /// Safe to call more than once. Managed parts such as bitmaps, the drawing helper, the
      /// keyboard and the container are freed only when disposing is true.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (!_disposed)
         {
            if (disposing)
            {
               _DerivedDispose();
            }

            if (disposing && (_components != null))
            {
               _components.Dispose();
            }

            base.Dispose(disposing);
         }
         _disposed = true;
      }


      internal virtual void _DerivedDispose()
      {
         _DeleteBitmaps();

         if (_drawingHelper != null)
         {
            _drawingHelper.Dispose();
            _drawingHelper = null;
         }

         if (_keyboard != null)
         {
            _keyboard.Dispose();
            _keyboard = null;
         }
      } //MyDispose      

      #endregion MyDispose

      #region GetBitmap
      /// <summary>
      /// Gets the internal bitmap, it is created on first use.
      /// </summary>
      private Bitmap _GetBitmap()
      {
         if (_bitmap == null)
         {
            // Created at the control's current size. OnResize discards it so the next paint
            // recreates it at the new size.
            _bitmap = new Bitmap(this.Width, this.Height);
         }
         return _bitmap;
      }
      #endregion GetBitmap

      #region GetContext
      /// <summary>
      /// Gets the graphics context of the internal bitmap.
      /// </summary>
      private Graphics _GetContext()
      {
         if (_graphics == null)
         {
            _graphics = Graphics.FromImage(_GetBitmap());
         }
         return _graphics;
      }
      #endregion GetContext

      #region _DrawBitmap
      /// <summary>
      /// Draws the internal bitmap.
      /// </summary>
      private void _DrawBitmap()
      {
         using (Graphics graphics = this.CreateGraphics())
         {
            graphics.DrawImage(_GetBitmap(), 0, 0);
         }
      }
      #endregion

      #region OnPaint
      /// <summary>
      /// Occurs when the container is painted.
      /// </summary>
      protected override void OnPaint(PaintEventArgs e)
      {
         Graphics g = _GetContext();
         g.Clear(this.BackColor);

         // Okay , the keyboard is bitmapbased. That means en optional background image is
         // drawn. On that image the keys are placed in addition.
         if ((_Keyboard !=null) && (_Keyboard.KeyboardBackground != null))
         {
            // first draw the background image
            _GetContext().DrawImage(_Keyboard.KeyboardBackground, 0, 0);

            // then draw the keys
            _DrawKeys(_GetContext());
         }
         else
         {
         // no keyboard available , so draw the "keyboardplaceholder
            _DrawErrorMessage(_GetContext());
         }

         // copy all into the actual surface
         e.Graphics.DrawImage(_bitmap, 0, 0);

         // go further with the inherited OnPaint
         base.OnPaint(e);
      }
      #endregion

      #region OnPaintBackground
      /// <summary>
      /// When having bitmap image we dont need to override the onpaintbackground.
      /// </summary>
      protected override void OnPaintBackground(PaintEventArgs e)
      {
         // When having bitmap image we dont need to override the onpaintbackground.
      }
      #endregion

      #region OnResize
      /// <summary>
      /// Occurs when the container is resized.
      /// </summary>
      protected override void OnResize(EventArgs e)
      {
         _DeleteBitmaps();
         base.OnResize(e);
      }
      #endregion

      #region _DeleteBitmaps
      /// <summary>
      /// Deletes the internally cached bitmap.
      /// </summary>
      private void _DeleteBitmaps()
      {
         if (_bitmap != null)
         {
            _bitmap.Dispose();
            _bitmap = null;
         }

         if (_graphics != null)
         {
            _graphics.Dispose();
            _graphics = null;
         }

      } // _DeleteBitmaps
      #endregion

      #region OnMouseDown

      /// <summary>
      /// Occurs when the mouse is pressed while being enabled.
      /// </summary>
      protected override void OnMouseDown(MouseEventArgs e)
      {
         // hide the selection 
         // it will be visible if we moved with the keyboard
         SelectionVisible = false;
         // Capture keeps the mouse-up routed to this control even when the finger leaves it, so
         // the pressed image is always redrawn as released.
         this.Capture = true;

         base.OnMouseDown(e);
         bool change = false;

         // Without a keyboard (a layout file that could not be read) there is no key to hit.
         if ((e.Button != MouseButtons.Left) || (this._Keyboard == null))
         {
            return;
         }

         // The press position is kept so that OnMouseUp can find the key that was pressed, not the
         // key under the release point.
         _downPoint = new Point(e.X, e.Y);

         // iterate all keys
         foreach( Key aKey in this._Keyboard.Keys )
         {
            // calculate the rectangle
            System.Drawing.Point keyPoint = aKey.Location;
            Rectangle keyBounds = new Rectangle( keyPoint.X , aKey.Location.Y , aKey.Size.Width  , aKey.Size.Height  );

            // identify the key that was hit
            if( keyBounds.Contains(new Point( e.X , e.Y )) )
            {
               // if we have an image for that state
               if( aKey.PressedImage != null )
               {
                  // then draw that image
                  _GetContext().DrawImage(aKey.PressedImage, aKey.Location.X, aKey.Location.Y);
                  _DrawKeyExtension(this._GetContext(), aKey);                  
                  change = true;
               }

               // get the keystroke
               Keys aMappedKey = _GetCorrectedKey(aKey.MappedKey);
               // The key is cloned only when its mapping changes, so the corrected mapping never
               // overwrites the loaded layout. When no correction applies, the original Key object
               // is used and may be toggled in place.
               Key correctedKey = aKey;
               if (aMappedKey != aKey.MappedKey)
               {
                  correctedKey = aKey.Clone();
                  correctedKey.MappedKey = aMappedKey;
               }


               // A mapped key of None is replaced by NoName before the modifiers are added, so the
               // KeyEventArgs never carries an empty key code.
               Keys aToTranslateKey = correctedKey.MappedKey == Keys.None ? Keys.NoName : correctedKey.MappedKey;
               _lastPressedKey = _GetAdaptedKeyName( correctedKey );
               aToTranslateKey = _AddCurrentModifierstate(aToTranslateKey);
               KeyEventArgs keyArg = new KeyEventArgs(aToTranslateKey);

               // fire an onkeydown event (the base raises KeyDown; this control's own override
               // navigates on arrows and clicks the selection on Enter, which a tap must not do)
               // dont send control keys
               if( (correctedKey.Type != Type.CheckBox) && (correctedKey.Type != Type.Modifier) )
               {
                 base.OnKeyDown(keyArg);
               }

               // if the usercode has handled the keydown , then dont send the char
               if (keyArg.Handled == true)
               {
                  break;
               }

               // Focus moves to DestinationControl before sending, because keybd_event and
               // SendMessage both act on whichever window has focus. It is restored afterwards.
               _DetachFocussed();

               // send the keystrokes
               _SendKeyDown(correctedKey);

               _ReAttachFocussed();

               // we hit the key, break the loop
               break;
            }
         }

         // refresh the surface
         if( change)
         {
            using (Graphics graphics = this.CreateGraphics())
            {
               graphics.DrawImage(_bitmap, 0, 0);
            }
         }
      }


         #region _DisplayPressedKey
         private void _TurnKeyOn(Key aKey)
         {
            // check for the key
            if( aKey != null )
            {
               // if we have an image for that state
               if( aKey.PressedImage != null )
               {
                  // then draw that image
                  
                     using (Graphics graphics = this.CreateGraphics())
                     {
                        _GetContext().DrawImage(aKey.PressedImage, aKey.Location.X, aKey.Location.Y);
                        _DrawKeyExtension(this._GetContext(), aKey);                  
                        graphics.DrawImage(_bitmap, 0, 0);
                     }
               }

               // get the keystroke
               Keys aMappedKey = _GetCorrectedKey(aKey.MappedKey);

               Key correctedKey = aKey;
               if (aMappedKey != aKey.MappedKey)
               {
                  correctedKey = aKey.Clone();
                  correctedKey.MappedKey = aMappedKey;
               }


               Keys aToTranslateKey = correctedKey.MappedKey == Keys.None ? Keys.NoName : correctedKey.MappedKey;
               _lastPressedKey = _GetAdaptedKeyName(correctedKey);
               aToTranslateKey = _AddCurrentModifierstate(aToTranslateKey);
               KeyEventArgs keyArg = new KeyEventArgs(aToTranslateKey);

               // fire an onkeydown event (the base raises KeyDown; this control's own override
               // navigates on arrows and clicks the selection on Enter, which a tap must not do)
               // dont send control keys
               if( (correctedKey.Type != Type.CheckBox) && (correctedKey.Type != Type.Modifier) )
               {
                 base.OnKeyDown(keyArg);
               }

               // if the usercode has handled the keydown , then dont send the char
               if (keyArg.Handled == false)
               {
                  // send the keystrokes
                  _SendKeyDown(correctedKey);

               }


               ToggleState(correctedKey);
            }

         }
         #endregion _DisplayPressedKey


         #region _TurnKeyOff
         private void _TurnKeyOff(Key aKey)
         {
            // check for the key
            if( aKey != null )
            {               
               // if we have an image for that state
               if( (aKey.NormalImage != null) && (aKey.Type == Type.Char) )
               {
                  // then draw that image
                  using (Graphics graphics = this.CreateGraphics())
                  {
                     // A character key with keyboard focus goes back to its focussed image instead
                     // of the normal one.
                     if( aKey.Focussed == true && aKey.FocussedImage != null )
                     {
                        _GetContext().DrawImage(aKey.FocussedImage, aKey.Location.X, aKey.Location.Y);
                     }
                     else
                     {
                        _GetContext().DrawImage(aKey.NormalImage, aKey.Location.X, aKey.Location.Y);
                     }
                     _DrawKeyExtension(this._GetContext(), aKey);
                     graphics.DrawImage(_bitmap, 0, 0);
                  }
               }

               // get the keystroke
               Keys aMappedKey = _GetCorrectedKey(aKey.MappedKey);

               Key correctedKey = aKey;
               if (aMappedKey != aKey.MappedKey)
               {
                  correctedKey = aKey.Clone();
                  correctedKey.MappedKey = aMappedKey;
               }


               // if not Toggle, more a button , send the keystroke
               if( correctedKey.Type == Type.Char )
               {
                  Keys aToTranslateKey = correctedKey.MappedKey == Keys.None ? Keys.NoName : correctedKey.MappedKey;
                  aToTranslateKey = _AddCurrentModifierstate(aToTranslateKey);

                  KeyPressEventArgs keyPress = new KeyPressEventArgs( (Char)correctedKey.MappedKey );
                  this.OnKeyPress( keyPress );
                  if (keyPress.Handled == false)
                  {
                     // send the keystrokes
                     _SendKeyPressed(correctedKey);
                  }

                  KeyEventArgs keyArg = new KeyEventArgs(aToTranslateKey);
                  this.OnKeyUp( keyArg );

                  // send the keystrokes
                  if (keyArg.Handled == false)
                  {
                     _SendKeyUp(correctedKey);
                  }
                  _ResetModifierState();  
               }
               else
               {
                  // if not pressed with finger , free the modifier states
                  if ((correctedKey.Type == Type.Modifier) && (!correctedKey.IsChecked) 
                     || (correctedKey.Type == Type.CheckBox) )
                  {
                     _SendKeyUp(correctedKey);
                     if (correctedKey.NormalImage != null)
                     {
                        if( (correctedKey.Type != Type.CheckBox) || ( (correctedKey.Type == Type.CheckBox) && (!correctedKey.IsChecked)) )
                        {
                           using (Graphics graphics = this.CreateGraphics())
                           {
                              // This draws straight to the screen and bypasses the cached bitmap.
                              // The next OnPaint rebuilds that bitmap from the key states.
                              graphics.DrawImage(correctedKey.NormalImage , new Point(correctedKey.Location.X , correctedKey.Location.Y) );
                           }
                        }
                     }
                  }
               }
            }            
         }
         #endregion _TurnKeyOff

         #region _GetAdaptedKeyName
         /// <summary>
         /// adapts the keyname to its specification for the winmobil.
         /// </summary>
         private String _GetAdaptedKeyName(Key aKey)
         {
            if (aKey.SpecialKey != SpecialKey.Unknown)
            {
               return aKey.SpecialKey.ToString();
            }
            else
            {
               if (!String.IsNullOrEmpty(aKey.CustomText))
               {
                  return aKey.CustomText;
               }
               else
               {
                  if (aKey.MappedKey != Keys.None)
                  {
                     return aKey.MappedKey.ToString();
                  }
               }
            }

            return String.Empty;
         }
         #endregion _GetAdaptedKeyName

         #region _AddCurrentModifierstate
         /// <summary>
         /// Returns the key together with the current modifier state.
         /// </summary>
         Keys _AddCurrentModifierstate(Keys aKey)
         {
            // Addmodifierstate by using an enhanced _Keyboard
            if (_shifted || _capsLocked)
            {
               aKey = aKey | Keys.Shift;
            }

            if (_alted)
            {
               aKey = aKey | Keys.Alt;
            }

            if (_controlled)
            {
               aKey = aKey | Keys.Control;
            }

            return aKey;            
         }
         #endregion _AddCurrentModifierstate

         #region _GetCorrectedKey
         /// <summary>
         /// Maps a key whose enum name contains a number word to the digit key. For example, a name
         /// containing "seven" becomes Keys.D7. The checks run in order and the first match wins. A
         /// key with no match, and Keys.None (whose name holds "one"), is returned unchanged.
         /// </summary>
         private Keys _GetCorrectedKey(Keys aKey)
         {
            String aComparedSubject = aKey.ToString().ToLower();

            //*
            //*  correct numeric keys ( apastrophe -> number )
            //*
            if( aComparedSubject.Contains("zero") )
            {
               return Keys.D0;
            }

            if( aComparedSubject.Contains("one" ) && (aKey != Keys.None) )
            {
               return Keys.D1;
            }

            if( aComparedSubject.Contains( "two" ) )
            {
               return Keys.D2;
            }

            if( aComparedSubject.Contains("three" ) )
            {
               return Keys.D3;
            }

            if( aComparedSubject.Contains( "four" ) )
            {
               return Keys.D4;
            }

            if( aComparedSubject.Contains("five" ) )
            {
               return Keys.D5;
            }

            if( aComparedSubject.Contains( "six" ) )
            {
               return Keys.D6;
            }

            if( aComparedSubject.Contains("seven" ) )
            {
               return Keys.D7;
            }

            if( aComparedSubject.Contains( "eight" ) )
            {
               return Keys.D8;
            }

            if( aComparedSubject.Contains("nine" ) )
            {
               return Keys.D9;
            }
            
            return aKey;
         }
         #endregion _GetCorrectedKey


         #region _CheckString
         private Boolean _CheckString(String aCompared, String aSubject)
         {
            if(( aCompared == null ) && (aSubject == null))
            {
               return true;
            }

            if(( aCompared == null ) )
            {
               return false;
            }

            if(( aSubject == null ) )
            {
               return false;
            }

            return (aCompared.IndexOf(aSubject , StringComparison.InvariantCultureIgnoreCase) > -1);
         }
         #endregion _CheckString

         #region _ContainsDot
         private Boolean _ContainsDot(String aCompared)
         {
            Byte[] bytes = System.Text.Encoding.ASCII.GetBytes( aCompared );
            string toTestString = System.Text.Encoding.ASCII.GetString( bytes, 0, aCompared.Length);
            return toTestString.Contains( "dot" );
         }
         #endregion _ContainsDot

      #endregion

      #region ToggleState

      void ToggleState( Key aKey )
      {
         if( (aKey.Type == Type.Modifier) || (aKey.Type == Type.CheckBox))
         {
            aKey.IsChecked = !aKey.IsChecked;
         }
      }
      #endregion ToggleState

      #region OnMouseUp

      /// <summary>
      /// Occurs when the mouse is released while being enabled.
      /// </summary>
      protected override void OnMouseUp(MouseEventArgs e)
      {
         //
         // capture a possibly indicated downmove
         //
         Point pressPoint = new Point(e.X , e.Y);
         // The key is looked up at the press point. Point.Empty means no press was recorded, and
         // then the release point is used instead.
         if (_downPoint != Point.Empty)
         {
            pressPoint.X = _downPoint.X;
            pressPoint.Y = _downPoint.Y;
         }

         if ((e.Button != MouseButtons.Left) || (this._Keyboard == null))
         {
            return;
         }

         // iterate all keys
         foreach( Key aKey in this._Keyboard.Keys )
         {
            // calculate the rectangle
            System.Drawing.Point keyPoint = aKey.Location;
            Rectangle keyBounds = new Rectangle(keyPoint.X , aKey.Location.Y , aKey.Size.Width  , aKey.Size.Height  );

            // identify the key that was hit
            if( keyBounds.Contains( pressPoint ))
            {
               //if the normal image bigger thean zero
               if( aKey.NormalImage != null && aKey.Type == Type.Char )
               {
                  // then draw that image
                  using (Graphics graphics = this.CreateGraphics())
                  {
                     _GetContext().DrawImage(aKey.NormalImage, aKey.Location.X, aKey.Location.Y);
                     _DrawKeyExtension(this._GetContext(), aKey);
                     graphics.DrawImage(_bitmap, 0, 0);
                  }
               }

               // if key not contained , do nothing in the check box
               Point releasePoint = new Point(e.X, e.Y);
               // Releasing outside the key that was pressed cancels the stroke. The key is drawn
               // normal again, but nothing is toggled or sent.
               if (keyBounds.Contains(releasePoint) == false)
               {
                  break;
               }


               // get the mapped key
               Keys aMappedKey = _GetCorrectedKey(aKey.MappedKey);

               Key correctedKey = aKey;
               if (aMappedKey != aKey.MappedKey)
               {
                  correctedKey = aKey.Clone();
                  correctedKey.MappedKey = aMappedKey;
               }


               // calculate the key state
               Keys aToTranslateKey = correctedKey.MappedKey == Keys.None ? Keys.NoName : correctedKey.MappedKey;
               _lastPressedKey = _GetAdaptedKeyName(correctedKey);
               aToTranslateKey = _AddCurrentModifierstate(aToTranslateKey);
               KeyEventArgs keyArg = new KeyEventArgs(aToTranslateKey);
               // The toggle happens before the branches below, so the checks on IsChecked see the
               // new state. For example, a modifier pressed once becomes checked and stays held
               // down. A second press unchecks it and sends its release.
               ToggleState( correctedKey );

               bool change = false;
               // if not Toggle, more a button , send the keystroke
               if( correctedKey.Type == Type.Char )
               {        
                  KeyPressEventArgs keyPress = new KeyPressEventArgs( (Char)correctedKey.MappedKey );
                  this.OnKeyPress( keyPress );
                  if (keyPress.Handled == false)
                  {
                     // send the keystrokes
                     _SendKeyPressed(correctedKey);
                  }

                  this.OnKeyUp( keyArg );

                  // send the keystrokes
                  if (keyArg.Handled == false)
                  {
                     _DetachFocussed();
                     _SendKeyUp(correctedKey);                     
                     _ReAttachFocussed();
                  }
                  // Modifiers act for a single character. After each character key, every modifier
                  // key is released, unchecked and redrawn normal.
                  _ResetModifierState();  
                  change = true;
               }
               else // if not pressed with finger , free the modifier states
               if( (correctedKey.Type == Type.Modifier) && (!correctedKey.IsChecked) || (correctedKey.Type == Type.CheckBox) )
               {
                  _SendKeyUp(correctedKey);
                  if (correctedKey.NormalImage != null)
                  {
                     if( (correctedKey.Type != Type.CheckBox) || ( (correctedKey.Type == Type.CheckBox) && (!correctedKey.IsChecked)) )
                     {
                        _GetContext().DrawImage(correctedKey.NormalImage, correctedKey.Location.X, correctedKey.Location.Y);
                        change = true;
                     }
                  }
               }

               // Without a redraw there is nothing to flush, so the method skips the screen copy.
               if (change == false)
               {
                  break;
               }
               
               // refresh the surface
               using (Graphics graphics = this.CreateGraphics())
               {
                  graphics.DrawImage(_bitmap, 0, 0);
               }

            // we hit the key, break the loop
               break;
            }
         }

         base.OnMouseUp(e);
      }
      #endregion

      #region _ResetModifierState
      /// <summary>
      /// sends the current modifier state toggled off.
      /// </summary>
      private void _ResetModifierState()
      {
         _ResetModifierMembers();

         foreach( Key aKey in this._Keyboard.Keys )
         {
            // if we have found a control key
            if( aKey.Type == Type.Modifier )
            {
               _SendKeyUp(aKey);

               aKey.IsChecked = false;

               // draw the normalimage because we are not pressed now
               if (aKey.NormalImage != null)
               {
                  _GetContext().DrawImage(aKey.NormalImage, aKey.Location.X, aKey.Location.Y);
               }
            }
         }
      } //_ResetModifierState
      #endregion _ResetModifierState


      #region _SendKeyDown
      /// <summary>
      /// Sends the keystroke of the key.
      /// </summary>
      private void _SendKeyDown(Key aKey)
      {
         // if its a special key as ctrl, shift ...
         // then send it as special key
         if (aKey.SpecialKey != SpecialKey.Unknown )
         {
            _KeyDownSpecial(aKey.SpecialKey , aKey.IsChecked);
            return;
         }

         // if it has a custom text ,
         // then send it as text
         if (!(String.IsNullOrEmpty(aKey.CustomText)) )
         {
            _KeyDownText(aKey.CustomText );
            return;
         }

         // if it has a mapped key then send it as such
         if (aKey.MappedKey != Keys.None)
         {
            _KeyDownCore(aKey.MappedKey);
            return; 
         }
      }
      #endregion _SendKeyDown


      #region _SendKeyPressed
      /// <summary>
      /// Sends the keystroke of the key.
      /// </summary>
      private void _SendKeyPressed(Key aKey)
      {
         // keys with a custom text are already sent as text
         if( (aKey.CustomText!= null) && (aKey.CustomText != String.Empty) )
            return;

         // if it has a mapped key then send it as such
         if (aKey.MappedKey != Keys.None)
         {
            _KeyUpCore( aKey.MappedKey);
            return; 
         }
      }
      #endregion _SendKeyPressed


      #region _SendKeyUp
      /// <summary>
      /// Sends the release of the key.
      /// </summary>
      private void _SendKeyUp(Key aKey)
      {
         // if its a special key as ctrl, shift ...
         // then send it as special key
         if (aKey.SpecialKey != SpecialKey.Unknown)
         {
            _KeyUpSpecialOn(aKey.SpecialKey , aKey.IsChecked);
            return;
         }

         // keys with a custom text are already sent as text
         if( (aKey.CustomText!= null) && (aKey.CustomText != String.Empty) )
         {
            return;
         }

         // if it has a mapped key then send it as such
         if (aKey.MappedKey != Keys.None)
         {
            _KeyUpCoreOn( aKey.MappedKey);
            return; 
         }
      }
      #endregion _SendKeyUp

      #region _KeyOnCore (Non Upcase)

      /// <summary>
      /// Presses the keys.( Non Upcase keystrokes )
      /// </summary>
      private void _KeyDownCore( Keys key)
      {
         String keyString = Convert.ToString(key).ToLower();

         if (_ContainsDot(keyString))
         {
            if( (_shifted == true) || (_capsLocked == true))
            {
               _KeyDownText(keyString.ToUpper());
            }
            else
            {
               _KeyDownText(keyString);
            }
            return;
         }

         // Every substring check in the helper is tested independently, so one name can trigger
         // several presses.
         _PressNamedKeys(keyString);

         byte byKey = (byte)key;
         // for alfanumeric keys
         if (byKey >= 65 && byKey <= 90 || byKey >= 48 && byKey <= 57 || byKey == 32)
         {
            _SendVirtualKeyEvent(Convert.ToByte(Char.ToUpper((Char)key)), 0 , 0 , _currentModifierState);
         }
      }
      #endregion _KeyOnCore (Non Upcase)

      #region _IsRequiredState
      /// <summary>
      /// Tells , whether the key name contains the lock state marker.
      /// </summary>
      /// <param name="aKey">the key in question</param>
      /// <returns></returns>
      private bool _IsModifierState( String aKey)
      {
         return aKey.Contains("lockstate");
      }
      #endregion _IsRequiredState

      #region _PressNamedKeys
      /// <summary>
      /// Presses the virtual keys named by substrings of the lower-case key name. The checks are
      /// substring matches, so a longer name also matches its shorter parts. For example, "f10"
      /// also contains "f1", and both F1 and F10 are pressed.
      /// </summary>
      private void _PressNamedKeys( String key)
      {
         //***********************************************
         // on , if we have an alt, ctrl or shift key
         //***********************************************
         if( (key.Contains("alt") || (key.Length >= 5) && (key.Substring(key.Length - 5, 5) == "_down")) )
         {
            // then press the alt key down
            this._SendKeyEvent(Keys.Menu , 0 , 0 , _currentModifierState);
         }

        if( (key.Contains("ctrl")) || (key.Length >= 5) && (key.Substring(key.Length - 5, 5) == "_right") )
        {
            _SendKeyEvent(Keys.ControlKey , 0 , 0 , _currentModifierState);
        }

        if( (key.Contains("shift")) || (key.Length >= 5) && (key.Substring(key.Length - 5, 5) == "shift") )
        {
           _SendKeyEvent(Keys.ShiftKey , 0 , 0 , _currentModifierState);
        }

         //***********************************************
         // on , if we have a function keys
         //***********************************************
         if( key.Contains( "f1" ) )
         {
            // then press the f1 key
            this._SendKeyEvent(Keys.F1, 0 , 0 , _currentModifierState);
         }

         //***********************
         if( key.Contains( "f2" ) )
         {
            this._SendKeyEvent(Keys.F2, 0 , 0 , _currentModifierState);
         }

         //***********************
         if( key.Contains( "f3" ) )
         {
            this._SendKeyEvent(Keys.F3, 0 , 0 , _currentModifierState);
         }

         //***********************
         if( key.Contains( "f4" ) )
         {
            this._SendKeyEvent(Keys.F4, 0 , 0 , _currentModifierState);
         }

         //***********************
         if( key.Contains( "f5" ) )
         {
            this._SendKeyEvent(Keys.F5, 0 , 0 , _currentModifierState);
         }

         //***********************
         if( key.Contains( "f6" ) )
         {
            this._SendKeyEvent(Keys.F6, 0 , 0 , _currentModifierState);
         }

         //***********************
         if( key.Contains( "f7" ) )
         {
            this._SendKeyEvent(Keys.F7, 0 , 0 , _currentModifierState);
         }

         //***********************
         if( key.Contains( "f8" ) )
         {
            this._SendKeyEvent(Keys.F8, 0 , 0 , _currentModifierState);
         }

         //***********************
         if( key.Contains( "f9" ) )
         {
            this._SendKeyEvent(Keys.F9, 0 , 0 , _currentModifierState);
         }

         //***********************
         if( key.Contains( "f10" ) )
         {
            this._SendKeyEvent(Keys.F10, 0 , 0 , _currentModifierState);
         }

         //***********************
         if( key.Contains( "f11" ) )
         {
            this._SendKeyEvent(Keys.F11, 0 , 0 , _currentModifierState);
         }

         //***********************
         if( key.Contains( "f12" ) )
         {
            this._SendKeyEvent(Keys.F12, 0 , 0 , _currentModifierState);
         }

         //***********************
         if( key.Contains( "ins" ) )
         {
            this._SendKeyEvent(Keys.Insert, 0 , 0 , _currentModifierState);
         }

         //***********************
         if( key.Contains( "del" ) )
         {
            this._SendKeyEvent(Keys.Delete, 0 , 0 , _currentModifierState);
         }

         //***********************
         if( key.Contains( "home" ) )
         {
            this._SendKeyEvent(Keys.Home, 0 , 0 , _currentModifierState);
         }

         //***********************
         if( key.Contains( "end" ) )
         {
            this._SendKeyEvent(Keys.End, 0 , 0 , _currentModifierState);
         }

         //***********************
         if( key.Contains( "left" ) )
         {
            this._SendKeyEvent(Keys.Left, 0 , 0 , _currentModifierState);
         }

         //***********************
         if( key.Contains( "up" ) )
         {
            this._SendKeyEvent(Keys.Up, 0 , 0 , _currentModifierState);
         }

         //***********************
         if( key.Contains( "right" ) )
         {
            this._SendKeyEvent(Keys.Right, 0 , 0 , _currentModifierState);
         }

         //***********************
         if( key.Contains( "down" ) )
         {
            this._SendKeyEvent(Keys.Down, 0 , 0 , _currentModifierState);
         }

         //***********************
         //American keyboard (ANSI) support

         if( (byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 191)                        // '/'
         {
            // This key is sent with Shift held. The matching release helper lets go of the key
            // first and Shift second.
            this._SendKeyEvent(Keys.ShiftKey , 0 , 0 , _currentModifierState);
            this._SendKeyEvent(Keys.OemQuestion , 0 , 0 , _currentModifierState);
         }

         if( (byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 190)                        // '.'
         {
            this._SendKeyEvent(Keys.OemPeriod , 0 , 0 , _currentModifierState);
         }

         if( (byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 188)                        // ','
         {
            this._SendKeyEvent(Keys.Oemcomma , 0 , 0 , _currentModifierState);
         }

         if( (byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 220)
         {
            this._SendKeyEvent(Keys.OemPipe , 0 , 0 , _currentModifierState);
         }

         if( (byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 186)
         {
            this._SendKeyEvent(Keys.OemSemicolon , 0 , 0 , _currentModifierState);
         }

         if( (byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 222)
         {
            this._SendKeyEvent(Keys.OemQuotes , 0 , 0 , _currentModifierState);
         }

         if( (byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 219)
         {
            this._SendKeyEvent(Keys.OemOpenBrackets , 0 , 0 , _currentModifierState);
         }

         if( (byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 221)
         {
            this._SendKeyEvent(Keys.OemCloseBrackets , 0 , 0 , _currentModifierState);
         }

         if( (byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 187)
         {
            _SendKeyEvent(Keys.Oemplus , 0 , 0 , _currentModifierState);
         }

         if( key == "dead_circumflex" )
         {
            this._SendKeyEvent(Keys.Oemtilde , 0 , 0 , _currentModifierState);
         }

         if( key == "dead_grave_shifted" )
         {
            this._SendKeyEvent(Keys.ShiftKey , 0 , 0 , _currentModifierState);
            this._SendKeyEvent(Keys.Oemtilde , 0 , 0 , _currentModifierState);
         }

         // The numeric-pad Add key is sent as Shift plus Oemplus rather than as itself.
         if( (Keys)Enum.Parse(typeof(Keys), key, true) == Keys.Add)                             // '+'
         {
            this._SendKeyEvent(Keys.ShiftKey , 0 , 0 , _currentModifierState);
            this._SendKeyEvent(Keys.Oemplus , 0 , 0 , _currentModifierState);
         }

         // Both 109 (Subtract) and 189 end up as virtual key 189 (OemMinus).
         if( ((byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 109) || ((byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 189))
         {
            this._SendKeyEvent(Keys.OemMinus , 0 , 0 , _currentModifierState);
         }

         if( (Keys)Enum.Parse(typeof(Keys), key, true) == Keys.Multiply)
         {
            this._SendKeyEvent(Keys.Multiply , 0 , 0 , _currentModifierState);
         }
         if( (Keys)Enum.Parse(typeof(Keys), key, true) == Keys.Divide)
         {
            this._SendKeyEvent(Keys.Divide , 0 , 0 , _currentModifierState);
         }
      }
      #endregion _PressNamedKeys

      #region _KeyOnCore (Upcase)

      /// <summary>
      /// Presses the keys.( Upcase keystrokes)
      /// </summary>
      private void _KeyUpCore( Keys key)
      {
         String keyString = Convert.ToString(key).ToLower();
         if (_ContainsDot(keyString))
         {
            return;
         }

         byte byKey = (byte)key;

         // for alfanumeric keys
         if (byKey >= 65 && byKey <= 90 || byKey >= 48 && byKey <= 57 || byKey == 32)
         {
            _SendVirtualKeyEvent(Convert.ToByte(Char.ToUpper((Char)key)), 0 , 3 , _currentModifierState );
         }
      }
      #endregion _KeyOnCore (Upcase)

      #region _KeyUpCoreOn

      /// <summary>
      /// Releases the keys.
      /// </summary>
      private void _KeyUpCoreOn( Keys key)
      {
         String keyString = Convert.ToString(key).ToLower();
         if (_ContainsDot(keyString))
         {
            return;
         }

         _ReleaseNamedKeys(keyString);

         byte byKey = (byte)key;

         // for alfanumeric keys
         if (byKey >= 65 && byKey <= 90 || byKey >= 48 && byKey <= 57 || byKey == 32)
         {
            _SendVirtualKeyEvent(Convert.ToByte(Char.ToUpper((Char)key)), 0 , 2 , _currentModifierState );
         }
      }
      #endregion _KeyUpCoreOn

      #region _ReleaseNamedKeys
      /// <summary>
      /// Mirrors _PressNamedKeys with flag 2, the key release. For keys that were pressed together
      /// with Shift, the key goes up before Shift.
      /// </summary>
      private void _ReleaseNamedKeys( string key)
      {
        //***********************************************
        // on , if we have a function keys
        //***********************************************
         if( key.Contains( "f1" ) )
         {
            // then release the f1 key
            this._SendKeyEvent(Keys.F1, 0 , 2 , _currentModifierState );
         }

         //***********************
         if( key.Contains( "f2" ) )
         {
            this._SendKeyEvent(Keys.F2, 0 , 2 , _currentModifierState );
         }

         //***********************
         if( key.Contains( "f3" ) )
         {
            this._SendKeyEvent(Keys.F3, 0 , 2 , _currentModifierState );
         }

         //***********************
         if( key.Contains( "f4" ) )
         {
            this._SendKeyEvent(Keys.F4, 0 , 2 , _currentModifierState );
         }

         //***********************
         if( key.Contains( "f5" ) )
         {
            this._SendKeyEvent(Keys.F5, 0 , 2 , _currentModifierState );
         }

         //***********************
         if( key.Contains( "f6" ) )
         {
            this._SendKeyEvent(Keys.F6, 0 , 2 , _currentModifierState );
         }

         //***********************
         if( key.Contains( "f7" ) )
         {
            this._SendKeyEvent(Keys.F7, 0 , 2 , _currentModifierState );
         }

         //***********************
         if( key.Contains( "f8" ) )
         {
            this._SendKeyEvent(Keys.F8, 0 , 2 , _currentModifierState );
         }

         //***********************
         if( key.Contains( "f9" ) )
         {
            this._SendKeyEvent(Keys.F9, 0 , 2 , _currentModifierState );
         }

         //***********************
         if( key.Contains( "f10" ) )
         {
            this._SendKeyEvent(Keys.F10, 0 , 2 , _currentModifierState );
         }

         //***********************
         if( key.Contains( "f11" ) )
         {
            this._SendKeyEvent(Keys.F11, 0 , 2 , _currentModifierState );
         }

         //***********************
         if( key.Contains( "f12" ) )
         {
            this._SendKeyEvent(Keys.F12, 0 , 2 , _currentModifierState );
         }

         //***********************
         if( key.Contains( "ins" ) )
         {
            this._SendKeyEvent(Keys.Insert, 0 , 2 , _currentModifierState );
         }

         //***********************
         if( key.Contains( "del" ) )
         {
            this._SendKeyEvent(Keys.Delete, 0 , 2 , _currentModifierState );
         }

         //***********************
         if( key.Contains( "home" ) )
         {
            this._SendKeyEvent(Keys.Home, 0 , 2 , _currentModifierState );
         }

         //***********************
         if( key.Contains( "end" ) )
         {
            this._SendKeyEvent(Keys.End, 0 , 2 , _currentModifierState );
         }

         //***********************
         if( key.Contains( "left" ) )
         {
            this._SendKeyEvent(Keys.Left, 0 , 2 , _currentModifierState );
         }

         //***********************
         if( key.Contains( "up" ) )
         {
            this._SendKeyEvent(Keys.Up, 0 , 2 , _currentModifierState );
         }

         //***********************
         if( key.Contains( "right" ) )
         {
            this._SendKeyEvent(Keys.Right, 0 , 2 , _currentModifierState );
         }

         //***********************
         if( key.Contains( "down" ) )
         {
            this._SendKeyEvent(Keys.Down, 0 , 2 , _currentModifierState );
         }

         //***********************
         // American keyboard (ANSI) support

         if( (byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 191)                        // '/'
         {
            this._SendKeyEvent(Keys.OemQuestion , 0 , 2 , _currentModifierState );
            this._SendKeyEvent(Keys.ShiftKey , 0 , 2 , _currentModifierState );
         }

         if( (byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 190)                        // '.'
         {
            this._SendKeyEvent(Keys.OemPeriod , 0 , 2 , _currentModifierState );
         }

         if( (byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 188)                        // ','
         {
            this._SendKeyEvent(Keys.Oemcomma , 0 , 2 , _currentModifierState );
         }

         if( (byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 220)
         {
            this._SendKeyEvent(Keys.OemPipe , 0 , 2 , _currentModifierState );
         }

         if( (byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 186)
         {
            this._SendKeyEvent(Keys.OemSemicolon , 0 , 2 , _currentModifierState );
         }

         if( (byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 222)
         {
            this._SendKeyEvent(Keys.OemQuotes , 0 , 2 , _currentModifierState );
         }

         if( (byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 219)
         {
            this._SendKeyEvent(Keys.OemOpenBrackets , 0 , 2 , _currentModifierState );
         }

         if( (byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 221)
         {
            this._SendKeyEvent(Keys.OemCloseBrackets , 0 , 2 , _currentModifierState );
         }

         if( (byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 187)
         {
            this._SendKeyEvent(Keys.Oemplus , 0 , 2 , _currentModifierState );
         }

         if( key == "dead_circumflex" )
         {
            this._SendKeyEvent(Keys.Oemtilde , 0 , 2 , _currentModifierState );
         }

         if( key == "dead_grave_shifted" )
         {
            this._SendKeyEvent(Keys.Oemtilde , 0 , 2 , _currentModifierState );
            this._SendKeyEvent(Keys.ShiftKey , 0 , 2 , _currentModifierState );
         }

         if( (Keys)Enum.Parse(typeof(Keys), key, true) == Keys.Add)                             // '+'
         {
            this._SendKeyEvent(Keys.Oemplus , 0 , 2 , _currentModifierState );
            this._SendKeyEvent(Keys.ShiftKey , 0 , 2 , _currentModifierState );
         }

         if( ((byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 109) || ((byte)(Keys)Enum.Parse(typeof(Keys), key, true) == 189))
         {
            this._SendKeyEvent( Keys.OemMinus , 0 , 2 , _currentModifierState );
         }

         if( (Keys)Enum.Parse(typeof(Keys), key, true) == Keys.Multiply)
         {
            this._SendKeyEvent( Keys.Multiply , 0 , 2 , _currentModifierState );
         }
         if( (Keys)Enum.Parse(typeof(Keys), key, true) == Keys.Divide)
         {
            this._SendKeyEvent( Keys.Divide , 0 , 2 , _currentModifierState );
         }

         //***********************************************
         // on , if we have a key with name altkey
         //***********************************************
         if( key.Contains( "alt" ) )
         {
            // then release the alt key
            this._SendKeyEvent(Keys.Menu , 0 , 2 , _currentModifierState );
         }

         //***********************************************
         // on , if we have a key with name ctrl
         //***********************************************
         if( key.Contains( "ctrl" ) || key.Contains( "_right" ) )
         {
            // then release the ctrl key
            this._SendKeyEvent(Keys.ControlKey , 0 , 2 , _currentModifierState );
         }

         //***********************************************
         // on , if we have a key with name shift
         //***********************************************
         if( ( key.Contains( "shift" ) ) || ((key.Length >= 5) && (key.Substring( key.Length - 5 , 5 ) == "shift") ) )
         {
            // then release the shift key
            this._SendKeyEvent(Keys.ShiftKey , 0 , 2 , _currentModifierState );
         }
      }
      #endregion _ReleaseNamedKeys

      #region _KeyDownText
      /// <summary>
      /// Sends a text character by character to the focussed window.
      /// </summary>
      private void _KeyDownText( String aKeyText)
      {
         for (int i = 0; i < aKeyText.Length; i++)
         {
            char ch = aKeyText[i];
            _SendCharacter(0 , (uint)ch);
         }
      }
      /// <summary>
      /// Sends a character straight to the focused window handle as window messages rather than
      /// through keybd_event. The sequence is: shift down, key down, WM_CHAR with the character,
      /// key up, shift up. An lParam of 1 means a repeat count of one. 0x80000001 also sets bit 31,
      /// the transition bit that marks a key release.
      /// </summary>
      private void _SendCharacter( uint anExtendedCode , uint aBaseCode)
      {
         IntPtr handle = GetFocus();

         // 0x10 is the Shift virtual key. Shift is pressed before the character so the receiver
         // sees shifted input around the WM_CHAR.
         SendMessage( handle , WM_KEYDOWN , 0x10 , 1U);
         SendMessage( handle , WM_KEYDOWN , (0x10 | aBaseCode) , 1U );

         // The character itself travels in WM_CHAR. The surrounding key-down and key-up messages
         // only frame it, so a receiver that reads only WM_CHAR still gets the text.
         SendMessage( handle , WM_CHAR , aBaseCode , 1U);

         // Releases are sent in reverse order of the presses, so Shift is the last key to go up.
         SendMessage( handle , WM_KEYUP , (0x10 | aBaseCode) , 0x80000001U );
         SendMessage( handle , WM_KEYUP , (0x10) , 0x80000001U );
      }
      #endregion _KeyDownText

      #region _KeyDownSpecial
      /// <summary>
      /// Presses a special key. The Alt, Ctrl and Shift cases also set the matching member flag, so
      /// later strokes get that modifier added by _AddCurrentModifierstate until
      /// _ResetModifierMembers clears it. A SpecialKey not listed leaves virtualKey at 0, and 0 is
      /// still passed to keybd_event.
      /// </summary>
      private void _KeyDownSpecial( SpecialKey aKey , bool isChecked )
      {
         byte virtualKey = 0;
         byte eventFlags = 0;
         byte scanCode = 0;

         switch( aKey )
         {
            // ON CapsLock
            case SpecialKey.CapsLock:
            {
               // 0x14 is the Caps Lock virtual key. It is sent with flag 1, the extended-key
               // press.
               virtualKey = 0x14;
               eventFlags = 1;
               scanCode = 0;

               // scanCode goes out as the scan-code byte. It is 1 when the key is not
               // checked and 0 when it is checked. The release path uses the opposite rule.
               if (!isChecked)
               {
                  scanCode = 1;
               }

               // on capslockstate , there are no lockstates
               _currentModifierState = 0;                              
               break;
            }
            // ON ALT
            case SpecialKey.Alt:
            {
               virtualKey = 0x12;
               _alted = true;
               break;
            }
            // ON CTRL
            case SpecialKey.Ctrl:
            {
               virtualKey = 0x11;
               _controlled = true;
               break;
            }
            case SpecialKey.Shift:
            {
               virtualKey = 0x10;
               _shifted = true;
               break;
            }
            case SpecialKey.PageDown:
            {
               virtualKey = 0x22;
               break;
            }
            // ON PageUp
            case SpecialKey.PageUp:
            {
               virtualKey = 0x21;
               break;
            }
            // ON Backspace
            case SpecialKey.Backspace:
            {
               virtualKey = 0x08;
               break;
            }

            // ON Enter
            case SpecialKey.Enter:
            {
               virtualKey = 0x0D;
               break;
            }

            // ON Escape
            case SpecialKey.Escape:
            {
               virtualKey = 0x1B;
               break;
            }
         }


         _SendVirtualKeyEvent(virtualKey , scanCode , eventFlags , _currentModifierState);
         // Restores the resting extra-info value so that only this one call carried the caps lock
         // value 0.
         _currentModifierState = 4;
      }
      #endregion _KeyDownSpecial


      #region _ResetModifierMembers
      void _ResetModifierMembers()
      {
         _shifted = false;
         _alted = false;
         _controlled = false;
      }
      #endregion _ResetModifierMembers



      #region _KeyUpSpecial
      /// <summary>
      /// handles the specia buttons.
      /// </summary>
      /// <param name="aKey"></param>
      private void _KeyUpSpecialOn( SpecialKey aKey  , bool isChecked )
      {
         byte virtualKey = 0;
         byte eventFlags = 2;
         byte scanCode = 0;

         switch( aKey )
         {
            // ON CapsLock
            case SpecialKey.CapsLock:
            {
               virtualKey = 0x14;
               eventFlags = 3;
               scanCode = 0;
               if (isChecked)
               {
                  scanCode = 1;
               }

               // on capslockstate , there are no lockstates
               _currentModifierState = 0;   
               // _capsLocked follows the key's IsChecked value at release time.
               // _AddCurrentModifierstate then adds Shift to later strokes for as long as it stays
               // set.
               _capsLocked = isChecked;

               break;
            }
            // ON ALT
            case SpecialKey.Alt:
            {
               virtualKey = 0x12;
               break;
            }
            // ON CTRL
            case SpecialKey.Ctrl:
            {
               virtualKey = 0x11;
               break;
            }
            case SpecialKey.Shift:
            {
               virtualKey = 0x10;
               break;
            }
            case SpecialKey.PageDown:
            {
               virtualKey = 0x22;
               break;
            }
               // ON PageUp
            case SpecialKey.PageUp:
            {
               virtualKey = 0x21;
               break;
            }
            // ON Backspace
            case SpecialKey.Backspace:
            {
               virtualKey = 0x08;
               break;
            }

               // ON Enter
            case SpecialKey.Enter:
            {
               virtualKey = 0x0D;
               break;
            }

               // ON Escape
            case SpecialKey.Escape:
            {
               virtualKey = 0x1B;
               break;
            }
         }


         _SendVirtualKeyEvent(virtualKey , scanCode , eventFlags , _currentModifierState);
         _currentModifierState = 4;
      }
      #endregion _KeyUpSpecial

      #region OnMouseMove

      /// <summary>
      /// Occurs when the mouse pointer is moved.
      /// </summary>
      protected override void OnMouseMove(MouseEventArgs e)
      {
         if (e.Button != MouseButtons.Left)
            return;

         base.OnMouseMove(e);
      }
      #endregion

      #region OnGotFocus

      /// <summary>
      /// Occures when the container has focus.
      /// </summary>
      protected override void OnGotFocus(EventArgs e)
      {
         base.OnGotFocus(e);
      }
      #endregion OnGotFocus

      #region OnLostFocus

      /// <summary>
      /// Occures when the container loses focus.
      /// </summary>
      protected override void OnLostFocus(EventArgs e)
      {
         base.OnLostFocus(e);
      }
      #endregion OnLostFocus

      #region _HandleLeavingState
      /// <summary>
      /// When actions as entering a page , it can be , that the gotfocus lands in other controls of the form.
      /// We simulate a reseting of all state keys that will be handled by the keyboard on that point.
      /// </summary>
      private void _HandleLeavingState()
      {
         if (_alted)
         {
            _KeyDownSpecial(SpecialKey.Alt, false);
            _KeyUpSpecialOn(SpecialKey.Alt, false);
         }
         if (_shifted)
         {
            _KeyDownSpecial(SpecialKey.Shift, false);
            _KeyUpSpecialOn(SpecialKey.Shift, false);
         }
         if (_controlled)
         {
            _KeyDownSpecial(SpecialKey.Ctrl, false);
            _KeyUpSpecialOn(SpecialKey.Ctrl, false);
         }

         // Caps lock is toggled by a press, not held, so one stroke (press and release) turns it
         // off, and the member flag is cleared by hand.
         if (_capsLocked)
         {
            _KeyDownSpecial(SpecialKey.CapsLock, false);
            _KeyUpSpecialOn(SpecialKey.CapsLock, false);
            _capsLocked = false;
         }
          // Runs last so the flags set by the _KeyDownSpecial calls above are cleared too.
          _ResetModifierMembers();
      } //_HandleLeavingState
      #endregion _HandleLeavingState

      #region _FindBKDFile
      /// <summary>
      /// Returns the bkd file found by probing some path methods.
      /// </summary>
      private string _FindBKDFile( string aBKDFile)
      {
         if( (System.IO.File.Exists( aBKDFile ) == true))
         {
            return aBKDFile;
         }

         if( (System.IO.File.Exists( System.IO.Path.Combine( _BasePath , aBKDFile))) == true)
         {
            return System.IO.Path.Combine( _BasePath , aBKDFile);
         }

         return string.Empty;
      } // _FindBKDFile
      #endregion _FindBKDFile

      #region _FormatPathForProject
      /// <summary>
      /// At design time, resolves the name against the folder of the active document's project. The
      /// file must exist and must also be a Content item of that project, otherwise the result is
      /// empty. Without the design service, an active document or a project path, the name is
      /// returned unchanged.
      /// </summary>
      private string _FormatPathForProject( string aBKDFile)
      {
         EnvDTE.DTE dte = (EnvDTE.DTE)this.Site.GetService( typeof(EnvDTE.DTE ));
         if (dte!= null)
         {
            EnvDTE.Document doc = dte.ActiveDocument;
            if (doc != null)
            {
               EnvDTE.Project project = doc.ProjectItem.ContainingProject;
               if( (project != null) && (project.FullName != null) && ( project.FullName != String.Empty) )
               {
                  // Once a project is known, the design-time reload timer is no longer needed.
                  _designTimeLoadTimer.Enabled = false;

                  // get the projectname
                  string projectDirectory = Path.GetDirectoryName(project.FullName );

                  // assamble the concrete directory info
                  string bkdPath = Path.Combine( projectDirectory, aBKDFile);

                  // faind the appropriate file down from the root
                  ProjectItem aBkdProjectItem = _FindTheAppropriateFileDownFromRoot(project, bkdPath);

                  if (File.Exists(bkdPath) && (aBkdProjectItem != null))
                  {
                     return bkdPath;
                  }
                  else
                  {
                     return  string.Empty;
                  }
               }
               else
               {
                  return aBKDFile;
               }
            }
            else
            {
               return aBKDFile;
            }
         }
         else
         {
            return aBKDFile;
         }
      }
      #endregion _FormatPathForProject

      #region _FindTheAppropriateFileDownFromRoot
      private ProjectItem _FindTheAppropriateFileDownFromRoot(EnvDTE.Project aProject, string bkdPath)
      {
         ProjectItem aReturn = null;
         if( aProject == null )
         {
            return null;
         }
         // EnvDTE collections are indexed from 1.
         for (int i = 1, count = aProject.ProjectItems.Count; i <= count; i++)
         {
            EnvDTE.ProjectItem projectItem = aProject.ProjectItems.Item( i );

            // check whether is the file
            if( (projectItem.Properties.Item("FullPath").Value.ToString() == bkdPath)
               && (projectItem.Properties.Item("ItemType").Value.ToString() == "Content"))
            {
               if ((projectItem.Properties.Item("SubType").Value.ToString() == "Code") ||
                  (projectItem.Properties.Item("SubType").Value.ToString() == "Form"))
               {
                  return projectItem;
               }
            }

            // Items whose path is a folder are searched recursively for the file.
            FileInfo file = new FileInfo(projectItem.Properties.Item("FullPath").Value.ToString());
            if( Directory.Exists( file.FullName ) )
            {
               aReturn = _FindTheAppropriateFileDownFromParentFolder( projectItem , bkdPath );
               if (aReturn != null)
               {
                  return aReturn;
               }
            }
         }
         return aReturn;
      } // _FindTheAppropriateFileDownFromRoot
      #endregion _FindTheAppropriateFileDownFromRoot

      #region _FindTheAppropriateFileDownFromParentFolder
      private ProjectItem _FindTheAppropriateFileDownFromParentFolder(EnvDTE.ProjectItem aProjectItem, string bkdPath)
      {
         ProjectItem aReturn = null;
         if( aProjectItem == null )
         {
            return null;
         }

         for (int i = 1, count = aProjectItem.ProjectItems.Count; i <= count; i++)
         {
            EnvDTE.ProjectItem projectItem = aProjectItem.ProjectItems.Item( i );

            // check whether is the file
            if( (projectItem.Properties.Item("FullPath").Value.ToString() == bkdPath) 
               && (projectItem.Properties.Item("ItemType").Value.ToString() == "Content"))
            {

               if( (projectItem.Properties.Item("SubType").Value.ToString() == "Code") ||
                  (projectItem.Properties.Item("SubType").Value.ToString() == "Form"))
               {
                  return projectItem;
               }
            }

            FileInfo file = new FileInfo(projectItem.Properties.Item("FullPath").Value.ToString());
            if( Directory.Exists( file.FullName ) )
            {
               aReturn = _FindTheAppropriateFileDownFromParentFolder( projectItem , bkdPath );
               if (aReturn != null)
               {
                  return aReturn;
               }
            }
         }

         return aReturn;
      } // _FindTheAppropriateFileDownFromCompleteProject
      #endregion _FindTheAppropriateFileDownFromParentFolder


      #region _HandleDesignTime
      /// <summary>
      /// Handles The resizing of the keybouard in the designtime.
      /// </summary>
      private void _HandleDesignTime()
      {
         // The control docks to the bottom, and its height follows the layout image. The width
         // cannot be set freely.
         Dock = DockStyle.Bottom;
         Height = _Keyboard.Size.Height;

         if (Width != _Keyboard.Size.Width)
         {
            MessageBox.Show("The width of the control is not determind by you, \n" +
                            "because the wideness of the images determine it.\n"+
                            "Generally is this needed. But if you have used another width , than that image\n"+
                            ", you know that the keyboard will keep the width of the image.");
         }
      }
      #endregion _HandleDesignTime

      #region _LoadKeyboardFromFile
      /// <summary>
      /// Reads the first 8 characters to classify the file. The result routes it to either the XML
      /// plus dyn-file load or the package load. An empty name or a missing file leaves the current
      /// keyboard untouched.
      /// </summary>
      private void _LoadKeyboardFromFile(string aFileName)
      {
         // for empty filenames , no _Keyboard is loaded, just returns
         if (string.IsNullOrEmpty(aFileName))
         {
            return;
         }

         // for not existing keyboards , no _Keyboard load is possible, just returns
         if (File.Exists(aFileName) == false)
         {
            return;
         }

         //
         // pregult is , that we have a compressed _Keyboard
         // because there are flags that indicate a compressed _Keyboard.
         //
         bool keyboardIsCompressed = true;
         
         //
         // pregult is , that we have a dynamic loaded _Keyboard.
         // Because there are flags that indicate a dynamically loaded _Keyboard.
         //
         bool keyboardIsDynamicallyLoaded = true;      
         //
         // determine whether the file is xml and compressed or xml compressed
         //
         TextReader reader = File.OpenText(aFileName);

         // transfer character array
         char[] characterArray = new char[]{' ' , ' ' , ' ' , ' ' , ' ' , ' ' , ' ' , ' '};

         // read the 8 first elements 
         // every element will give you an identification
         // of the file format
         reader.ReadBlock(characterArray , 0 , 8);

         // if we have an xml file
         // translate the characterarray into a string ( its 8 characters begin "<Keyboard" )
         if ("<Keyboard".StartsWith( new String( characterArray ) , StringComparison.Ordinal ))
         {
            // set the bool uncompressed
            keyboardIsCompressed = false;
         }
         else
         {
            if( ( characterArray == null ) || ( new String( characterArray , 0 , 7 ) != "<?xml v" ) )
            {
               keyboardIsDynamicallyLoaded = false;
               keyboardIsCompressed        = false;
            }
         }

         // close the reader and free the objects
         reader.Close();
         reader.Dispose();
         reader = null;

         // The XML load builds the keyboard first, and the dyn-file deserialization then fills
         // that same instance.
         if (keyboardIsCompressed)
         {
            _LoadKeyboardFromXml( aFileName );
            _LoadKeyboardFromDynFile(aFileName);
            return;
         }

         _LoadKeyboardFromPackage(aFileName, keyboardIsDynamicallyLoaded);
      } //_LoadKeyboardFromFile
      #endregion _LoadKeyboardFromFile


      #region _LoadKeyboardFromDynFile
      private void _LoadKeyboardFromDynFile(String aFileName)
      {
         BaseOptions options = new BaseOptions( MarkupFlavor.None );

         options.Types = false;
         options.State = false;
         options.Prettyprint = false;

         Serializer serializer = new Serializer( options );
         serializer.Deserialize( _Keyboard , aFileName ); 
      } //_LoadKeyboardFromDynFile(String aFileName)
      #endregion _LoadKeyboardFromDynFile

      #region _LoadKeyboardFromXml
      private void _LoadKeyboardFromXml(String aFileName)
      {
         XmlSerializer xmlSerializer = new XmlSerializer( typeof(Keyboard) );
         StreamReader reader = new StreamReader(aFileName);
         System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create( reader );
         // CanDeserialize reads from the stream, so the stream is rewound and the reader's buffer
         // discarded before the real deserialization.
         if (xmlSerializer.CanDeserialize( xmlReader ))
         {
            reader.BaseStream.Position = 0;
            reader.DiscardBufferedData();
            Keyboard previousKeyboard = _Keyboard;
            _Keyboard = (Keyboard)xmlSerializer.Deserialize( reader );
            if (previousKeyboard != null)
            {
               previousKeyboard.Dispose();
            }
         }

         xmlReader.Close();
      reader.Close();
         reader.Dispose();
         reader = null;
      } //_LoadKeyboardFromXml
      #endregion _LoadKeyboardFromXml

      #region _LoadKeyboardFromPackage
      /// <summary>
      /// Loads the keyboard either from a complete compressed xml file
      /// or from a binary file.
      /// </summary>
      private void _LoadKeyboardFromPackage(String aFileName, bool isCompleteCompressedXml)
      {
         Serializer serializer;
         if (isCompleteCompressedXml)
         {
            CompressedOptions options = new CompressedOptions();
            options.Customizations.Add(new KeyboardTypeNameOptions());
            serializer = new Serializer(options);
         }
         else
         {
            BaseOptions options = new BaseOptions();

            // we have no markupflavor
            options.Flavor = MarkupFlavor.None;
            options.Customizations.Add(new KeyboardTypeNameOptions());
            serializer = new Serializer(options);
         }

         // Replaces the keyboard with whatever the serializer returns, and disposes the previous
         // keyboard with its images.
         Keyboard previousKeyboard = _Keyboard;
         _Keyboard = (Keyboard)serializer.Deserialize(aFileName);
         if (previousKeyboard != null)
         {
            previousKeyboard.Dispose();
         }
      } //_LoadKeyboardFromPackage
      #endregion _LoadKeyboardFromPackage

      #region _InstantiateKeyboard
      /// <summary>
      /// Starts with an empty key list so the mouse handlers can iterate it before any file is
      /// loaded.
      /// </summary>
      private void _InstantiateKeyboard()
      {
         BKDFile   = String.Empty;
         _Keyboard = new Keyboard();
         _Keyboard.Keys = new List<Key>();
      }  //_InstantiateKeyboard
      #endregion _InstantiateKeyboard

      #region _DrawErrorMessage
      /// <summary>
      /// Displays error information.
      /// </summary>
      private void _DrawErrorMessage(Graphics aGraphics)
      {
         aGraphics.Clear(System.Drawing.SystemColors.Control);
         Brush brush = new SolidBrush(System.Drawing.Color.Black);
         try
         {
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            aGraphics.DrawString(@"Bad or missing BKD file", this.Font, brush, this.ClientRectangle , stringFormat);
            stringFormat.Dispose();
            stringFormat = null;
         }
         finally
         {
            brush.Dispose();
         }
      } // _DrawErrorMessage
      #endregion _DrawErrorMessage


      #region _DrawKeys
      /// <summary>
      /// Draws the loaded keys.
      /// </summary>
      private void _DrawKeys(Graphics aGraphics)
      {
         if( _Keyboard == null )
         {
            return;
         }

         if( _Keyboard.Keys == null )
         {
            return;
         }

         if(_Keyboard.Keys.Count > 0)
         {
            // iterate over the key list
            foreach (Key aKey in _Keyboard.Keys)
            {
               // in the case we have a key , the is focussed
               // show the focussed image
               if( (aKey.Focussed == true) && (aKey.FocussedImage != null) && (this.SelectionVisible == true) )
               {
                  aGraphics.DrawImage(
                     aKey.FocussedImage,
                     aKey.Location.X,
                     aKey.Location.Y);
               }
               else
               {
                  // opposit : 
                  // draw the normal key only in the case we have a key
                  // if it is a button ( no checkbox )
                  // or the control is pressed
                  if(aKey.NormalImage != null)
                  {
                     if ( (aKey.Type == Type.Char)
                        || ( ( aKey.Type == Type.CheckBox 
                        || aKey.Type  == Type.Modifier ) && ( aKey.IsChecked == false ) ) )
                     {
                        // check if the key is in the visible range of the control
                        Rectangle clientRectangle = this.ClientRectangle;
                        if ((clientRectangle.Width > aKey.Location.X) && 
                            (clientRectangle.Height > aKey.Location.Y))
                        {
                           aGraphics.DrawImage(
                              aKey.NormalImage,
                              aKey.Location.X,
                              aKey.Location.Y);
                        
                           this._DrawKeyExtension(aGraphics , aKey);                        
                           // Skips the shared extension call below, which already ran just above
                           // for this key.
                           continue;
                        }
                     }
                  }

                  // when the key is checked , draw the pressed image whithout notification
                  // of the control owner , that the image has changed
                  // draw the pressed Image
                  if(aKey.PressedImage != null) 
                  {
                     if(aKey.IsChecked )
                     {
                        // check if the key is in the visible range of the control
                        Rectangle clientRectangle = this.ClientRectangle;
                        if ((clientRectangle.Width > aKey.Location.X) && 
                           (this.ClientRectangle.Height > aKey.Location.Y))
                        {
                           aGraphics.DrawImage(
                              aKey.PressedImage,
                              aKey.Location.X,
                              aKey.Location.Y);
                        }
                     }
                  }                  
               }

               this._DrawKeyExtension(aGraphics , aKey);
            }

            // draw the selection.
            _DrawSelection(aGraphics);            
         }
      }// _DrawKeys
      #endregion _DrawKeys


      #region _DrawKeyExtension
      private void _DrawKeyExtension(Graphics aGraphics , Key aKey)
      {
         if (DrawKeyExtension != null)
         {
            DrawKeyExtension ( aGraphics , aKey );
         }
      } //_DrawKeyExtension
      #endregion _DrawKeyExtension


      #region SendInput (Keybd_event wrapper) (Modifier Down/Up)

      /// <summary>
      /// Simulates a key stroke.
      /// </summary>
      [DllImport("coredll.dll", EntryPoint = "keybd_event", SetLastError = true)]
      internal static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);


      /// <summary>
      /// Simulates a key stroke of the given key.
      /// </summary>
      private void _SendKeyEvent(Keys aKey , byte bScan , byte dwFlags , int modifier)
      {
         _SendVirtualKeyEvent((byte)aKey , bScan , dwFlags , modifier);
      }

      /// <summary>
      /// Simulates a key stroke, the modifier state is passed as extra info.
      /// </summary>
      void _SendVirtualKeyEvent(byte bVk , byte bScan , byte dwFlags , int modifier)
      {
         keybd_event(bVk , bScan , dwFlags , modifier);
      }
      #endregion SendInput (Keybd_event wrapper)


      #region WInputMessagesSender (Focus manipulators)

      /// <summary>
      /// Pinvoke to receive a windows handle.
      /// </summary>
      /// <returns>The handle that currently has the focus.</returns>
      [DllImport("coredll.dll" , EntryPoint="GetFocus")]
      private static extern IntPtr GetFocus();

      /// <summary>
      /// Pinvoke that sends a message to a windowhandle.
      /// </summary>
      /// <param name="handle">The windowhandle that is targeted.</param>
      /// <param name="msg">The message to the windowhandle.</param>
      /// <param name="wParam">The word parameter that follows with the message.</param>
      /// <param name="lParam">The long parameter that follows with the message.</param>
      /// <returns>Not considered in this application.</returns>
      [DllImport("coredll.dll" , EntryPoint="SendMessage")]
      private static extern uint SendMessage(IntPtr handle , uint msg , uint wParam , uint lParam);
      #endregion WInputMessagesSender


      #region GetKeyState
      [DllImport("coredll.dll", EntryPoint = "GetKeyState", CharSet = CharSet.Auto)]
      internal extern static short GetKeyState(int vKey);
      #endregion GetKeyState

      #region MovingSelectionFailed Event
      /// <summary>
      /// Occurs when a selection cannot be moved, for example
      /// because the first or last key ist already selected, and
      /// there is no circular navigation.
      /// </summary>
      
         public event MovingSelectionFailedEventHandler MovingSelectionFailed;
      
         protected virtual void OnMovingSelectionFailed(MovingSelectionFailedEventArgs e)
         {
            if (MovingSelectionFailed != null)
            {
               MovingSelectionFailed(this, e);
            }
         }
      #endregion MovingSelectionFailed Event

      #region SelectKeyByName

      /// <summary>
      /// Selects a key by its name.
      /// </summary>
      /// <param name="aKeyName">The name of the key to select.</param>
      /// <returns>True, if the key with the specified name is
      /// available for selection and could be selected.
      /// False, if no key with such a name is available, or
      /// if no keyboard is loaded or the available key could
      /// not be selected by any reason.</returns>         
      public bool SelectKeyByName(string aKeyName)
      {
         if ((_Keyboard == null) || (_Keyboard.Keys == null) || (_navigationHandler == null))
         {
            return false;
         }

         Key aKey = _Keyboard.Keys.Find(delegate(Key key)
         {
            return (key.Name == aKeyName);
         });
         
         // Let the handler set the selection
         bool result = _navigationHandler.Select(aKey);
         if (result)
         {
            this.Invalidate();
         }
         return result;
      }
      #endregion SelectKeyByName

      #region MoveSelection

      /// <summary>
      /// Moves the selection to the key that is positioned
      /// in the specified direction, starting from the currently
      /// selected key.
      /// </summary>
      /// <param name="anArrowKey">The direction of movement.</param>
      /// <returns>True, if the selection was moved, false, if it was
      /// already positioned at the border of the keyboard in the
      /// specified movement direction and the navigation type for that
      /// direction is "NonCircular".
      /// Returns false also if no keyboard is loaded.</returns>
      public bool MoveSelection(ArrowKey anArrowKey)
      {
         // Let the handler iterate to the key to select
         bool selectionIsMoved = false;
         if (_navigationHandler != null)
         {
            selectionIsMoved = _navigationHandler.Move(anArrowKey);
         }

         // if the selection could not be moved because we are after the last key in the
         // keyboard order, we fire the event.
         if (!selectionIsMoved)
         {
            switch (anArrowKey)
            {
               case ArrowKey.Left:
               case ArrowKey.Right:
                  if (_navigationTypeHorizontal == NavigationType.NonCircular)
                  {
                     this.OnMovingSelectionFailed(new MovingSelectionFailedEventArgs(anArrowKey));
                  }
                  break;
               case ArrowKey.Up:
               case ArrowKey.Down:
                  if (_navigationTypeVertical == NavigationType.NonCircular)
                  {
                     this.OnMovingSelectionFailed(new MovingSelectionFailedEventArgs(anArrowKey));
                  }
            break;
            }
         }
         this.Invalidate();
         return selectionIsMoved;
      }
      #endregion MoveSelection

      #region PerformClick
      /// <summary>
      /// Performs a click on the specified key.
      /// </summary>
      /// <returns>True, if the destination control could be
      /// focused and therefore receive the keystroke. False, if
      /// the click could not be send to the destination control.</returns>
      public bool PerformClick(Key aKey)
      {
         if ( this._destinationControl == null )
         {
            return false;
         }

         bool success = _destinationControl.Focus();
         if ( success )
         {
            _TurnKeyOn( aKey );
            // Pumps pending messages so the pressed image and the sent keystroke are handled
            // before the sleep blocks the UI thread.
            Application.DoEvents();
            System.Threading.Thread.Sleep(_clickTimeout);
            _TurnKeyOff(aKey);
            Application.DoEvents();
            this.Focus();
         }

         return success;
      }
      #endregion PerformClick

      #region DrawSelection
      /// <summary>
      /// Draws selection.
      /// </summary>      
      void _DrawSelection(Graphics aGraphics)
      {
         // A transparent selection color hides the selection. The default and reset value is red.
         if ( _selectionVisible && (_navigationHandler != null) && (_selectionColor != Color.Transparent) )
         {
            Key key = _navigationHandler.GetCurrent();
            if( key != null )
            {
               _InitializeDrawingHelper().DrawRectangleBorder( aGraphics , key.GetBounds() , key.Radius , _selectionColor , _selectionWidth );
            }
         }
      }
      #endregion DrawSelection

      #region _InitializeDrawingHelper
      /// <summary>
      /// Gets the drawing helper.
      /// </summary>
      /// <returns>The drawing helper.</returns>
      private DrawingHelper _InitializeDrawingHelper()
      {
         if (this._drawingHelper == null)
         {
            this._drawingHelper = new DrawingHelper();
         }

         return this._drawingHelper;
      }
      #endregion _InitializeDrawingHelper

      #region _HandleCapsLockState
      
      /// <summary>
      /// Syncs the caps lock key images with the device state. Any nonzero GetKeyState result
      /// counts as set. If the native call fails, the current state is kept.
      /// </summary>
      private void _HandleCapsLockState()
      {
         if (((this._Keyboard == null) || (this._Keyboard.Keys == null)))
         {
            return;
         }

         Boolean stateIsSet;
         try
         {
            stateIsSet = (( GetKeyState( (int)Keys.CapsLock ) == 0 ) ? false : true );
         }
         catch (Exception)
         {
            return;
         }

         this._capsLocked = stateIsSet;
         foreach( Key key in this._Keyboard.Keys )
         {
            if (key.SpecialKey == SpecialKey.CapsLock )
            {
               key.IsChecked = stateIsSet;
            }
         }
      }
      #endregion _HandleCapsLockState

      #region _HandleFocussedState
      /// <summary>
      /// Moves the focus to the destination control and remembers the control that had it.
      /// </summary>
      private void _DetachFocussed()
      {
         if ( this._destinationControl == null )
         {
            return;
         }
         this._formerFocussed = _FindFocussedControl( Parent );
         if (_formerFocussed != null) 
         {
            _destinationControl.Focus();
         }
      }
      

      private void _ReAttachFocussed()
      {
         // Messages are pumped first so the destination receives the queued keystrokes before it
         // loses focus.
         Application.DoEvents();
         if ( _formerFocussed != null) 
         {
            _formerFocussed.Focus();
            _formerFocussed = null;
         }
      }
      #endregion _HandleFocussedState

      #region _FindFocussedControl
      /// <summary>
      /// Checks the direct children first, then searches each subtree depth-first. It returns the
      /// first focused control found, or null.
      /// </summary>
      private static Control _FindFocussedControl(Control aControl)
      {
         Control theControl = null;
         foreach (Control foundControl in aControl.Controls)
         {
            if (foundControl.Focused)
            {
               return foundControl;
            }
         }

         foreach (Control foundControl in aControl.Controls)
         {
            theControl = _FindFocussedControl( foundControl );
            if (theControl != null) 
            {
               return theControl;
            }
         }

         return null;
      }
      #endregion _FindFocussedControl

      #region ProcessCmdKey
      /// <summary>
      /// Lets the navigation keys reach OnKeyDown; Windows Forms takes them as dialog keys.
      /// </summary>
      protected override bool IsInputKey(Keys keyData)
      {
         return (keyData == Keys.Up) || (keyData == Keys.Down) 
            || (keyData == Keys.Left) || (keyData == Keys.Right) || base.IsInputKey(keyData);
      }

      /// <summary>
      /// Handles the navigation keys and the enter key.
      /// </summary>
      protected override void OnKeyDown(KeyEventArgs e)
      {
         if ((e.KeyCode == Keys.Up) || (e.KeyCode == Keys.Down) 
            || (e.KeyCode == Keys.Left) || (e.KeyCode == Keys.Right))
         {
            SelectionVisible = true;
         }

         base.OnKeyDown(e);
         if (e.Handled)
         {
            return;
         }

         switch( e.KeyCode )
         {
         case Keys.Up :
            {
               this.MoveSelection( ArrowKey.Up );
               break;
            }
         case Keys.Down:
            {
               this.MoveSelection( ArrowKey.Down );
               break;
            }
         case Keys.Left:
            {
               this.MoveSelection( ArrowKey.Left );
               break;
            }
         case Keys.Right:
            {
               this.MoveSelection( ArrowKey.Right );
               break;
            }
         case Keys.Enter:
            {
               // With no navigation handler, which happens when the layout has no keys, there
               // is no key to click.
               if (_navigationHandler != null)
               {
                  this.PerformClick( _navigationHandler.GetCurrent() );
               }
               break;
            }
         }
      }
      #endregion ProcessCmdKey

      #endregion Public Members
   }
}
