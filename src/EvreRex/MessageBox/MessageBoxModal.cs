/*
 * Shows a custom modal message box through one shared full-screen form that hosts a
 * MessageBoxPanel. The static constructor builds that form once, and almost every static property
 * forwards to its panel. The Show overloads load text, title, button labels, default button, style
 * and sound data into the panel, then call ShowDialog, which blocks until the form closes. The
 * form's Closing handler cancels every close until HandleClick, wired to the panel's chosen event,
 * sets canClose; only then does it copy the chosen index that Show returns. The icon, sound
 * stream, sound bytes, resource assembly and image names are static state shared by every call,
 * and the panel keeps whatever the previous call set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace EvreRex.MessageBox
{
	/// <summary>
	/// The constructor is protected, so outside code reaches the form only through the static
	/// members and the single instance that the static constructor or EnsureInstance creates.
	/// </summary>
	public class MessageBoxModal : Form
	{
		/// <summary>
		/// With un/managed gradient calculation
		/// </summary>
        public static bool UseManagedGradient = false;
		/// <summary>
		/// The Messge Box's form
		/// </summary>
        private static MessageBoxModal _MessageBoxModal;
	  
		/// <summary>
		/// Holds the resources file name
		/// None standard resource file should be embeded to the assembly
		/// - extra steps are needed in order to read the embeded resource
		/// </summary>
	    internal static String SoundResxName = String.Empty;
	    /// <summary>
	    /// Stream that the SoundResx setter opens from a manifest resource, on Windows CE only. It
	    /// is disposed when the name changes or in DeInit, and each Show overload that takes sound
	    /// settings copies it into the panel's imageStream field.
	    /// </summary>
	    internal static Stream SoundStream = null;
	    /// <summary>
	    /// Raw bytes set by LoadSoundFromByteArray. Each Show overload copies them into the panel's
	    /// imageBytes field, and DeInit leaves them in place.
	    /// </summary>
	    internal static byte[] SoundData = null;
	    /// <summary>
	    /// Assembly that the SoundResx setter searches for the sound resource, set through the
	    /// Assembly property. When it is null, the setter searches the assembly that called it
	    /// instead.
	    /// </summary>
	    internal static Assembly ResourceAssembly = null;	  
	  
		/// <summary>
		/// Holds the image file name to be loaded
		/// </summary>
        internal static String ImageFilePath = String.Empty;
		/// <summary>
		/// Holds the Resx file name
		/// </summary>
        internal static String ImageResxName = String.Empty;
	  
		/// <summary>
		/// Icon that this class owns and shares with the panel through AssignPngImage. It is
		/// replaced only through SetCurrentIcon or an explicit dispose-then-null step, so the
		/// previous image is released before a new one takes its place.
		/// </summary>
		internal static ImageWrapper CurrentIcon = null;
		/// <summary>
		/// Pixel size of the icon last read by the ImageFileIcon or ImageResxIcon setter.
		/// </summary>
		private static Size m_szImage;
		/// <summary>
		/// Auto-size flag kept apart from the panel's own flag. The short Show overloads copy it to
		/// the panel before showing, while the long overloads use their anAutoSize argument
		/// instead.
		/// </summary>
		private static bool m_AutoSize = true;
        /// <summary>
        /// Gate read by the Closing handler. ShowDialog clears it and HandleClick sets it, so the
        /// form closes only after the panel reports a chosen button.
        /// </summary>
        private bool canClose = false;
        private bool canCloseFirstTime = false;
        /// <summary>
        /// Copied from the panel's chosen index when a close is allowed. It keeps its value after
        /// the form is gone, so Show can return it after ShowDialog returns.
        /// </summary>
        private int m_ClickedButton;

        private System.ComponentModel.IContainer components;
		/// <summary>
		/// The panel draws the box and holds nearly all of its settings. EnsureInstance replaces it
		/// when it has been disposed while the form is still alive.
		/// </summary>
		internal MessageBoxPanel MessageView;


        /// <summary>
        /// An explicit static constructor runs before any static member is first used, so every
        /// static property and every Show call finds a built form and panel. OnLayoutHook is called
        /// once, after InitializeComponent has configured the panel.
        /// </summary>
        static MessageBoxModal()
		{
            _MessageBoxModal = new MessageBoxModal();
            _MessageBoxModal.MessageView.OnLayoutHook();
		}
        private System.Drawing.Size previousSize = new System.Drawing.Size();
        #region Constructor

        /// <summary>
        /// The shared instance is created here, by the static constructor and by EnsureInstance.
        /// </summary>
        protected MessageBoxModal()
		{
			InitializeComponent();			
		}
        #endregion

        #region Size
        internal static System.Drawing.Size GetViewSize()
		{
            return _MessageBoxModal.MessageView.Size;
		}
        /// <summary>
        /// The value is written only when it differs from the current one. Most setters in this
        /// class use the same compare-then-write pattern.
        /// </summary>
        internal static void SetViewSize(System.Drawing.Size aSize)
		{
            if (!_MessageBoxModal.MessageView.Size.Equals(aSize))
			{
                _MessageBoxModal.MessageView.Size = aSize;
			}
		}
        /// <summary>
        /// Reads the panel's own auto-size flag. The static AutoSize property keeps a separate flag
        /// in m_AutoSize.
        /// </summary>
        internal static bool GetViewAutoSize()
		{
            return _MessageBoxModal.MessageView.GetAutoSize();
		}
        internal static void SetViewAutoSize(bool anAutoSize)
		{
            if (!_MessageBoxModal.MessageView.GetAutoSize().Equals(anAutoSize))
			{
                _MessageBoxModal.MessageView.SetAutoSize(anAutoSize);
			}
		}
        /// <summary>
        /// The sound accessors read and write the panel's image stream. The Show overloads fill
        /// that same field from SoundStream.
        /// </summary>
        internal static Stream GetSoundStream()
		{
            return _MessageBoxModal.MessageView.GetImageStream();
		}
        internal static void SetSoundStream(Stream aStream)
		{
            _MessageBoxModal.MessageView.SetImageStream(aStream);
		}
        /// <summary>
        /// Reads the panel's imageBytes field, which the Show overloads fill from SoundData.
        /// </summary>
        internal static byte[] GetSoundData()
		{
            return _MessageBoxModal.MessageView.imageBytes;
		}
        internal static void SetSoundData(byte[] aData)
		{
            _MessageBoxModal.MessageView.SetImageBytes(aData);
		}
        internal static Color GetViewBackColor()
		{
            return _MessageBoxModal.MessageView.BackColor;
		}
        /// <summary>
        /// Only the panel's background colour changes here. The form's own BackColor stays as
        /// InitializeComponent set it.
        /// </summary>
        internal static void SetViewBackColor(Color aColor)
		{
            if (_MessageBoxModal.MessageView.BackColor != aColor)
			{
                _MessageBoxModal.MessageView.BackColor = aColor;
			}
		}
		/// <summary>
		/// Gets or sets the size of the message view.
		/// </summary>
        public static System.Drawing.Size Size
		{
			// This static property hides the inherited Control.Size. It reads and writes the
			// panel's size, not the form's.
			get
			{
                return _MessageBoxModal.MessageView.Size;
			}
			set
			{
                if (!_MessageBoxModal.MessageView.Size.Equals(value))
				{
                    _MessageBoxModal.MessageView.Size = value;
				}
			}
		}
        #endregion
		#region ImageFileIcon
		// ImageFileIcon
        public static String ImageFileIcon
		{
			get
			{
                return ImageFilePath;
			}
			// Setting this property stores the name, tells the panel about it, and, when the PNG
			// library is off, loads a new icon and measures it.
			set
			{
                // The name is stored before any checks run. A missing or rejected file therefore
                // still becomes the current ImageFilePath.
                ImageFilePath = value;		    
                // The panel draws the file by this name when the PNG library is used.
                _MessageBoxModal.MessageView.imageFileName = value;
				// When both the file name and the resource name are empty, the current icon is
				// disposed and cleared, and the panel is told it has none.
				if(((value == null) || (value.Length == 0)) &&
					((ImageResxIcon == null) || (ImageResxIcon.Length == 0)))
				{ // Ignore, backward compatibility
					if(CurrentIcon != null)
					{ // Dispose old image
						CurrentIcon.Dispose();
						SetCurrentIcon(null);
					}								
				}
				  
			  
				// Loading happens only for a non-empty name.
				if(ImageFilePath != null && ImageFilePath != String.Empty)
				{
                    // The name is resolved against the folder of this assembly's file, which is
                    // taken from its CodeBase URI. For example, with the assembly in folder D and
                    // a value of "info.png", fname is D\info.png. A rooted value replaces the
                    // folder, because Path.Combine returns the second path when that path is
                    // rooted.
                    String instDir = System.IO.Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
                    String fname = System.IO.Path.Combine(instDir, value);
					// A missing file shows a warning and returns before any size is read. The
					// previous icon stays unless the empty-name step above already removed it.
					if(!File.Exists(fname))
					{
						System.Windows.Forms.MessageBox.Show("the file was not found.", "Resources Error", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
						return;
					}
					// With the PNG library off, the icon is decoded here. With it on, the panel
					// gets only the file name set above, and no ImageWrapper is created.
					if(!WinCESettings.UsePngLibrary)
					{
						try
						{
							// Only the extension is checked, ignoring case through ToLower. For
							// example, "Info.PNG" passes, while "info.bmp" gets a warning and
							// keeps the old icon.
							if(Path.GetExtension(fname).ToLower() != ".png")
							{
								System.Windows.Forms.MessageBox.Show("the file is not a png image.", "Resources Error", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);								
							}
							else
							{
								// FromFile runs before SetCurrentIcon, so a decode failure goes to
								// the catch block and the old icon is not disposed.
								SetCurrentIcon(ImageWrapper.FromFile(fname));
							}
						}
						catch (System.Exception)
						{
							// After this warning, execution continues to the Bitmap step below.
							System.Windows.Forms.MessageBox.Show("the file could not be load.", "Resources Error", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);							
						}
					}
					// The size is measured with a temporary Bitmap in both library modes, and the
					// using block disposes it once Width and Height are copied. If Bitmap cannot
					// read the file, it throws out of this setter.
					using(Bitmap tempBMP = new Bitmap(fname))
					{
						m_szImage = new Size(tempBMP.Width, tempBMP.Height);
					}						
				}
			}
		}

        internal static ImageWrapper GetCurrentIcon()
		{
            return CurrentIcon;
		}
        /// <summary>
        /// Disposes the previous icon before storing the new one and handing it to the panel, and
        /// passing null clears both. The image passed in then belongs to this class and is disposed
        /// on the next replacement or in DeInit.
        /// </summary>
        internal static void SetCurrentIcon(ImageWrapper anImage)
		{
            if (CurrentIcon != null)
			{
                CurrentIcon.Dispose();
                CurrentIcon = null;
			}
            CurrentIcon = anImage;
            _MessageBoxModal.MessageView.AssignPngImage(CurrentIcon);
		}
		#endregion

		#region ImageResxIcon
		// ImageResxIcon
        public static String ImageResxIcon
		{
			get
			{
                return ImageResxName;
			}
			// This setter mirrors ImageFileIcon for images embedded as resources. It loads the
			// resource only when the PNG library is off.
			set
			{
                // The name is stored first, so the empty-name check that ImageFileIcon makes sees
                // it.
                ImageResxName = value;				
				// This is the same clearing rule as in ImageFileIcon, with the two names swapped.
				if(((value == null) || (value.Length == 0)) &&
					((ImageFileIcon == null) || (ImageFileIcon.Length == 0)))
				{ // Ignore, backward compatibility
					if(CurrentIcon != null)
					{ // Dispose old image
						CurrentIcon.Dispose();
						SetCurrentIcon(null);
					}	
				}

				// Set only resx - Design Mode
				if ((value != null) && 
					(value != String.Empty) && 
                    (!WinCESettings.UsePngLibrary))
				{
					try
					{
						// Verify the PNG image last for '.PNG' extension
						if(Path.GetExtension(ImageResxName).ToLower() != ".png")
						{
							System.Windows.Forms.MessageBox.Show("Invalid Resource File Format. Expecting a *.PNG Resource File Format.",
								"Resources Error", 
								System.Windows.Forms.MessageBoxButtons.OK, 
								MessageBoxIcon.Exclamation,
								MessageBoxDefaultButton.Button1);
						}
						else
						{	// Create the bitmap resource
                            // GetCallingAssembly returns the assembly of the code that invoked
                            // this setter, so the resource is looked up there. When a Show
                            // overload sets this property, that is this class's own assembly.
                            Assembly objExecutingAssembly = Assembly.GetCallingAssembly();           
							
							// FromResource runs before SetCurrentIcon. A failed lookup therefore
							// throws into the catch block below and leaves the old icon untouched.
							SetCurrentIcon(ImageWrapper.FromResource(objExecutingAssembly, ImageResxName));
                            
							Size tmpSz = CurrentIcon.GetSize();

                            // Both dimensions come from the new icon's GetSize, read after
                            // SetCurrentIcon has stored it.
                            m_szImage = new Size(tmpSz.Width, CurrentIcon.GetSize().Height);
						}
					}
					catch (System.Exception)
					{											
						System.Windows.Forms.MessageBox.Show("The *.PNG Image Resource does not exist. The system could not retrieve the resource from the assembly.", 
							"Resources Error", 
							System.Windows.Forms.MessageBoxButtons.OK, 
							MessageBoxIcon.Exclamation,
							MessageBoxDefaultButton.Button1);
					}
				}
			}
		}
    /// <summary>
    /// The name follows the ShouldSerialize pattern that the Windows Forms designer uses to decide
    /// whether to write a property into generated code. It returns true only for a non-null,
    /// non-empty resource name.
    /// </summary>
    protected bool ShouldSerializeImageResxIcon()
		{
          if((ImageResxName != null) && (!ImageResxName.Equals(String.Empty)))
            return true;
          else
            return false;
		}
    /// <summary>
    /// The resource name is built with no separator. For example, aResourceName "Info" gives
    /// "EvreRex.MessageBox.CFInfo.png". The old icon is disposed before the attempt, so a failed
    /// load leaves no icon.
    /// </summary>
    public static void LoadImageResxIconFromAssembly(System.Reflection.Assembly anAssembly, string aResourceName)
		{
          string strPrefix = "EvreRex.MessageBox.CF";
          string stAssemblyName =  strPrefix + aResourceName + ".png";
          
          if(CurrentIcon != null)
					{ // Dispose old image
						CurrentIcon.Dispose();
						CurrentIcon = null;
					}	

          // The field is passed by ref along with both the short name and the built name. Whatever
          // TryLoadPngImage leaves in CurrentIcon is then given to the panel.
          MessageBoxPanel.TryLoadPngImage(ref CurrentIcon, anAssembly, aResourceName, stAssemblyName);
          // The panel is updated even when CurrentIcon is still null after the attempt, so it no
          // longer holds the disposed icon.
          _MessageBoxModal.MessageView.AssignPngImage(CurrentIcon);
		}

		/// <summary>
		/// Loads a PNG image from a System.IO.MemoryStream.
		/// </summary>
		/// <param name="aStream">The stream of the PNG file.</param>
        private static void LoadImageIconFromStream(MemoryStream aStream)
		{
            // A null stream is ignored and the current icon is kept.
            if (aStream == null)
			{
				return;
			}

			try
			{										
                // FromStream runs before SetCurrentIcon, so an unreadable stream throws before the
                // old icon is disposed.
                SetCurrentIcon(ImageWrapper.FromStream(aStream));
			}
			catch(Exception ee)
			{
				string stMessage = "An exception ocurred while loading the PNG file from the stream: " + ee.Message;
				// The failure is rethrown as an ArgumentException that carries only the inner
				// message. The original exception type and stack trace are not passed on.
				throw new ArgumentException(stMessage);
			}			
			
		}
		/// <summary>
		/// Loads an image from an array
		/// </summary>
		/// <param name="aData"></param>
        public static void LoadImageIconFromArray(byte[] aData)
		{
			// A null array is ignored and the current icon is kept. Other failures are rethrown as
			// ArgumentException, the same way as in LoadImageIconFromStream.
			if (aData == null)
			{
				return;
			}

			try
			{										
                // FromBytes runs before SetCurrentIcon, so bytes that cannot be read throw before
                // the old icon is disposed, and that icon stays shown.
                SetCurrentIcon(ImageWrapper.FromBytes(aData));
			}
			catch(Exception e)
			{
				string stMessage = "An exception ocurred while loading the PNG from the stream: " + e.Message;
				throw new ArgumentException(stMessage);
			}			
		}
		#endregion	
		#region Properties

		#region DefaultButton

        /// <summary>
        /// Zero-based index of the preselected button in the panel. SetDefaultButton maps Button1
        /// to 0, Button2 to 1 and Button3 to 2.
        /// </summary>
        public static Int32 DefaultButton
		{
			get
			{
                return _MessageBoxModal.MessageView.GetSelectedIndex();
			}
			set
			{
                if (_MessageBoxModal.MessageView.GetSelectedIndex() != value)
				{
                    _MessageBoxModal.MessageView.SetSelectedIndex(value);
				}
			}
		}
		#endregion

		#region Radius

		/// <summary>
		/// Gets and sets the panel's corner roundness. The Show overloads with a radius argument
		/// overwrite it on every call.
		/// </summary>
		public static Single Radius
		{
			get
			{
                return _MessageBoxModal.MessageView.GetRoundness();
			}
			set
			{
                if (_MessageBoxModal.MessageView.GetRoundness() != value)
				{
                    _MessageBoxModal.MessageView.SetRoundness(value);
				}
			}		
		}
		#endregion

		#region Opacity

		/// <summary>
		/// The value goes to the panel as it is; nothing here limits it beyond the 0..255 range of
		/// Byte.
		/// </summary>
		public static Byte Opacity
		{
			get
			{
                return _MessageBoxModal.MessageView.GetAlphaPercent();
			}
			set
			{
                if ( _MessageBoxModal.MessageView.GetAlphaPercent() != value)
				{
                    _MessageBoxModal.MessageView.SetAlphaPercent(value);
				}
			}				
		}
		#endregion

		#region Title

		/// <summary>
		/// Gets and sets the panel's title text. Every Show overload overwrites it.
		/// </summary>
		public static String Title
		{
			get
			{
                return _MessageBoxModal.MessageView.GetTitleText();
			}
			set
			{
                if (_MessageBoxModal.MessageView.GetTitleText() != value)
				{
                    _MessageBoxModal.MessageView.SetTitleText(value);
				}
			}				
		}
		#endregion

		#region TitleFont

        public static Font TitleFont
		{
			get
			{
                return _MessageBoxModal.MessageView.GetTitleFont();
			}
			// The font is replaced only when its name, size or style differs. The panel's old font
			// is disposed and the panel gets a clone, so the caller keeps its own font. The value
			// must not be null, because its Name is read first.
			set
			{
                if (_MessageBoxModal.MessageView.GetTitleFont().Name != value.Name ||
                    _MessageBoxModal.MessageView.GetTitleFont().Size != value.Size ||
                    _MessageBoxModal.MessageView.GetTitleFont().Style != value.Style)
				{
                    if (_MessageBoxModal.MessageView.GetTitleFont() != null)
					{
                        _MessageBoxModal.MessageView.GetTitleFont().Dispose();
                        _MessageBoxModal.MessageView.SetTitleFont(null);
					}
					
                    _MessageBoxModal.MessageView.SetTitleFont((Font)value.Clone());
				}
			}	
		}
		#endregion	

		#region FontButtons

        public static Font FontButtons
		{
			get
			{
                return _MessageBoxModal.MessageView.GetButtonFont();
			}
			// This setter follows the same compare, dispose and clone steps as TitleFont, applied
			// to the button font.
			set
			{
                if (_MessageBoxModal.MessageView.GetButtonFont().Name != value.Name ||
                    _MessageBoxModal.MessageView.GetButtonFont().Size != value.Size ||
                    _MessageBoxModal.MessageView.GetButtonFont().Style != value.Style)
				{
                    if (_MessageBoxModal.MessageView.GetButtonFont() != null)
					{
                        _MessageBoxModal.MessageView.GetButtonFont().Dispose();
                        _MessageBoxModal.MessageView.SetButtonFont(null);
					}
					
                    _MessageBoxModal.MessageView.SetButtonFont((Font)value.Clone());
				}
			}	
		}
		#endregion	

		#region Autosize

        /// <summary>
        /// This static property hides the inherited Control.AutoSize. The flag lives only in
        /// m_AutoSize and reaches the panel when a short Show overload copies it.
        /// </summary>
        public static Boolean AutoSize
		{
			get
			{
				return m_AutoSize;
			}
			set
			{
				if (m_AutoSize != value)
				{
					m_AutoSize = value;
				}
			}				
		}
    #endregion
		#region Font

        /// <summary>
        /// This static property hides the inherited Control.Font and works on the panel's font.
        /// </summary>
        public static Font Font
		{
			get
			{
                return _MessageBoxModal.MessageView.Font;
			}
			// This setter disposes the panel's font and gives the panel a clone of the value. The
			// long Show overloads instead assign aFont directly, without cloning it.
			set
			{
                if (_MessageBoxModal.MessageView.Font.Name != value.Name ||
                    _MessageBoxModal.MessageView.Font.Size != value.Size ||
                    _MessageBoxModal.MessageView.Font.Style != value.Style)
				{
                    if (_MessageBoxModal.MessageView.Font != null)
					{
                        _MessageBoxModal.MessageView.Font.Dispose();
                        _MessageBoxModal.MessageView.Font = null;
					}
					_MessageBoxModal.MessageView.Font = (Font)value.Clone();
				}
			}
		}
		#endregion

		#region SoundResx

        public static String SoundResx
		{
			get
			{
                return SoundResxName;
			}
			set
			{
				// Setting the same name again does nothing, so a stream already opened for that
				// name is kept.
				if (value != SoundResxName)
				{
		
                    SoundResxName = value;
					// The stream is opened only on Windows CE. On other platforms only the name is
					// stored.
					if(Environment.OSVersion.Platform == PlatformID.WinCE)
					{
						if(MessageBoxModal.SoundStream != null)
						{
							// The old stream is released before any new lookup, so a failed lookup
							// leaves SoundStream null rather than pointing at the previous sound.
							MessageBoxModal.SoundStream.Dispose();
                            MessageBoxModal.SoundStream = null;
						}
						// An empty name stops here, after the old stream has been disposed.
						if(String.Empty.Equals(MessageBoxModal.SoundResxName))
							return;

						if(MessageBoxModal.ResourceAssembly != null)
						{
							// GetManifestResourceStream returns null when no resource has the
							// given name. In that case SoundStream stays null and the panel gets
							// no stream.
							SoundStream = ResourceAssembly.GetManifestResourceStream(MessageBoxPanel.FindResourceName(ResourceAssembly, SoundResxName));
						}
						else
						{
							SoundStream = Assembly.GetCallingAssembly().GetManifestResourceStream(MessageBoxPanel.FindResourceName(Assembly.GetCallingAssembly(), SoundResxName));
						}
					}
				}
			}
		}
		/// <summary>
		/// A non-null array first clears SoundResx, which on Windows CE disposes the resource
		/// stream. A null array only clears SoundData and leaves any resource stream as it is. Both
		/// values reach the panel on the next Show.
		/// </summary>
		public static void LoadSoundFromByteArray(byte[] anArray)
		{
			if(anArray != null)
				MessageBoxModal.SoundResx = String.Empty;
			
			SoundData = anArray;
		}

        /// <summary>
        /// Set this before SoundResx if the sound should come from this assembly. The SoundResx
        /// setter searches at once, and it does nothing when the name is unchanged.
        /// </summary>
        public static Assembly Assembly
		{
			get
			{
				return ResourceAssembly;
			}
			set
			{
				if (ResourceAssembly != value)
				{
					ResourceAssembly = value;
				}
			}
		}
		#endregion
		#region AutoCloseDelay

        /// <summary>
        /// Gets and sets the panel's countdown in seconds. The Show overloads that take
        /// anAutoCloseDelay overwrite it.
        /// </summary>
        public static Int32 AutoCloseDelay
		{
			get
			{
                return _MessageBoxModal.MessageView.GetCountdownSeconds();
			}
			set
			{
                if (_MessageBoxModal.MessageView.GetCountdownSeconds() != value)
				{
                    _MessageBoxModal.MessageView.SetCountdownSeconds(value);
				}
			}
		}
		#endregion
        internal static ImageWrapper GetViewIcon()
		{
            return _MessageBoxModal.MessageView.GetPngImage();
		}
        /// <summary>
        /// Hands an image to the panel without updating CurrentIcon, so this class will not dispose
        /// that image.
        /// </summary>
        internal static void SetViewIcon(ImageWrapper anImage)
		{
            _MessageBoxModal.MessageView.AssignPngImage(anImage);
		}

		#region TextAlignment

        public static StringAlignment TextAlignment
		{
			get
			{
                return _MessageBoxModal.MessageView.GetTextAlignment();
			}
			// Gets and sets the panel's text alignment. Only the Show overloads that take a
			// StringAlignment overwrite it.
			set
			{
                if (_MessageBoxModal.MessageView.GetTextAlignment() != value)
				{
                    _MessageBoxModal.MessageView.SetTextAlignment(value);
				}
			}
		}
		#endregion
        
		#region Theme

        public static Theme Theme
		{
			get
			{
                return _MessageBoxModal.MessageView.GetTheme();
			}
			// The Show overload that takes a Theme also sets this value, after the fonts and
			// colours are applied.
			set
			{
                if (_MessageBoxModal.MessageView.GetTheme() != value)
				{
                    _MessageBoxModal.MessageView.SetTheme(value);
				}
			}			
		}
		#endregion

		#region ThemeColors

        public static ThemeColors ThemeColors
		{
			get
			{
                return _MessageBoxModal.MessageView.GetThemeColors();
			}
			set
			{
                // Custom colours are accepted only while the theme is Theme._Custom. Under any
                // other theme the value is silently ignored, so set Theme first.
                if (MessageBoxModal.Theme == Theme._Custom && _MessageBoxModal.MessageView.GetThemeColors() != value)
				{
                    _MessageBoxModal.MessageView.SetCustomThemeColors(value);
				}
			}						
		}
		#endregion
		#endregion
		#region Init-DeInit	
        /// <summary>
        /// The body is empty. Calling it only makes sure the static constructor has run, as any
        /// access to a static member does.
        /// </summary>
        public static void Init()
		{
		}
		/// <summary>
		/// Releases the shared icon and sound stream; the panel lets go of the icon too. The form
		/// stays alive, and SoundData and the image names are kept.
		/// </summary>
		public static void DeInit()
		{
			if (CurrentIcon != null)
			{
				CurrentIcon.Dispose();
				CurrentIcon = null;
				_MessageBoxModal.MessageView.AssignPngImage(null);
			}  
			if(SoundStream != null)
			{
				SoundStream.Dispose();
				SoundStream = null;
			}
		}
		#endregion
        /// <summary>
        /// Replaces the shared form if it has been disposed. If only the panel was disposed, it
        /// makes a new one, puts it on the form with its own copy of its font and routes its chosen
        /// event to HandleClick. The other settings from InitializeComponent are not applied again,
        /// so a replaced panel starts with MessageBoxPanel's own defaults.
        /// </summary>
        internal static void EnsureInstance()
		{
            // A new form runs InitializeComponent, so its panel starts from those settings. The
            // static icon, sound and style values are not pushed to it here.
            if (_MessageBoxModal.IsDisposed)
			{
                _MessageBoxModal = new MessageBoxModal();
			}
            else if (_MessageBoxModal.MessageView.IsDisposed)
			{
                _MessageBoxModal.MessageView = new MessageBoxPanel();
                _MessageBoxModal.MessageView.Font = (Font)_MessageBoxModal.MessageView.Font.Clone();
                _MessageBoxModal.MessageView.AddChosenHandler(new System.EventHandler(_MessageBoxModal.HandleClick));
                _MessageBoxModal.Controls.Add(_MessageBoxModal.MessageView);
			}
		}

		#region Show Overrides Methods
        /// <summary>
        /// This overload takes this namespace's MessageBoxButtons, which has a Dismiss member; the
        /// next overload takes the Windows Forms enum. Both default to Button1.
        /// </summary>
        public static Int32 Show(Control aParent, String aText, String aTitle, MessageBoxButtons aButtons)
		{
			return Show(aParent, 
				aText, 
				aTitle, 
				aButtons, 
				MessageBoxDefaultButton.Button1);
		}
        public static Int32 Show(Control aParent, String aText, String aTitle, System.Windows.Forms.MessageBoxButtons aButtons)
		{
			return Show(aParent, 
				aText, 
				aTitle, 
				aButtons, 
				MessageBoxDefaultButton.Button1);
		}
        /// <summary>
        /// With no buttons argument, a single Dismiss button is shown.
        /// </summary>
        public static Int32 Show(Control aParent, String aText, String aTitle)
		{
			return Show(aParent, aText, aTitle, MessageBoxButtons.Dismiss);
		}
        /// <summary>
        /// The title is set to an empty string.
        /// </summary>
        public static Int32 Show(Control aParent, String aText)
		{
			return Show(aParent, aText, String.Empty);
		}
        /// <summary>
        /// Sets only the parent, text, title and labels. The default button, auto-size and sound
        /// fields keep whatever the previous call left on the shared panel.
        /// </summary>
        internal static Int32 ShowInternal(Control aParent, String aText, String aTitle, String[] aButtons)
		{
            _MessageBoxModal.Tag = aParent;
            _MessageBoxModal.MessageView.Text = aText;
            _MessageBoxModal.MessageView.SetTitleText(aTitle);
            _MessageBoxModal.MessageView.SetButtonLabels(aButtons);
            _MessageBoxModal.ShowDialog();
		   return _MessageBoxModal.ClickedButtonIndex;
		}

        /// <summary>
        /// Settings stay on the shared panel after each call, so any value this overload does not
        /// set carries over from the previous call. Auto-size comes from the static AutoSize flag,
        /// not from an argument.
        /// </summary>
        public static int Show(Control aParent, String aText, 
			String aTitle, String[] aButtons,
			MessageBoxDefaultButton aDefault)
		{			
            _MessageBoxModal.MessageView.Text = aText;
            _MessageBoxModal.MessageView.SetTitleText(aTitle);
            _MessageBoxModal.MessageView.SetAutoSize(MessageBoxModal.m_AutoSize);
            _MessageBoxModal.MessageView.imageStream = MessageBoxModal.SoundStream;
            _MessageBoxModal.MessageView.imageBytes = MessageBoxModal.SoundData;			
            _MessageBoxModal.Tag = aParent;
            _MessageBoxModal.MessageView.SetButtonLabels(aButtons);
			SetDefaultButton(aDefault);
            _MessageBoxModal.ShowDialog();
            return _MessageBoxModal.ClickedButtonIndex;
		}

		/// <summary>
		/// Radius, opacity and back colour are written on every call, while the title and button
		/// fonts are replaced only when Equals reports a difference. The font and colour settings
		/// from the previous call are otherwise kept.
		/// </summary>
		public static int Show(Control aParent, String aText, 
			String aTitle, String[] aButtons,
			MessageBoxDefaultButton aDefaultButton,
			Single aRadius, Byte anOpacity, 
			Font aTitleFont, Color aBackColor,
			Font aFontButtons, Boolean anAutoSize)
		{
            _MessageBoxModal.MessageView.Text = aText;
            _MessageBoxModal.MessageView.SetTitleText(aTitle);
			
            _MessageBoxModal.Tag = aParent;
            _MessageBoxModal.MessageView.SetButtonLabels(aButtons);

			SetDefaultButton(aDefaultButton);

            _MessageBoxModal.MessageView.imageStream = MessageBoxModal.SoundStream;
            _MessageBoxModal.MessageView.imageBytes = SoundData;			

            _MessageBoxModal.MessageView.SetRoundness(aRadius);
            _MessageBoxModal.MessageView.SetAlphaPercent(anOpacity);		  

            // Fonts are replaced only when they are not equal. The clone is handed to the panel,
            // whose setter disposes the font it replaces. aTitleFont and aFontButtons must not be
            // null.
            if (!_MessageBoxModal.MessageView.GetTitleFont().Equals(aTitleFont))
			{
                _MessageBoxModal.MessageView.SetTitleFont(aTitleFont.Clone() as Font);
			}

            if (!_MessageBoxModal.MessageView.GetButtonFont().Equals(aFontButtons))
			{
                _MessageBoxModal.MessageView.SetButtonFont(aFontButtons.Clone() as Font);
			}
            _MessageBoxModal.MessageView.BackColor = aBackColor;
            _MessageBoxModal.MessageView.SetAutoSize(anAutoSize);
			
            _MessageBoxModal.ShowDialog();
            return _MessageBoxModal.ClickedButtonIndex;
		}

		/// <summary>
		/// This overload is the previous one with a body font added.
		/// </summary>
		public static int Show(
			Control aParent, 
			String aText, 
			String aTitle, 
			String[] aButtons,
			MessageBoxDefaultButton aDefaultButton,
			Single aRadius, Byte anOpacity, 
			Font aTitleFont, 
			Color aBackColor,
			Font aFontButtons, 
			Boolean anAutoSize,
			Font aFont)
		{
            _MessageBoxModal.MessageView.Text = aText;
            _MessageBoxModal.MessageView.SetTitleText(aTitle);
			
            _MessageBoxModal.Tag = aParent;
            _MessageBoxModal.MessageView.SetButtonLabels(aButtons);

			SetDefaultButton(aDefaultButton);

            _MessageBoxModal.MessageView.imageStream = MessageBoxModal.SoundStream;
            _MessageBoxModal.MessageView.imageBytes = SoundData;			

            _MessageBoxModal.MessageView.SetRoundness(aRadius);
            _MessageBoxModal.MessageView.SetAlphaPercent(anOpacity);		  
			
            if (!_MessageBoxModal.MessageView.GetTitleFont().Equals(aTitleFont))
			{
                _MessageBoxModal.MessageView.SetTitleFont(aTitleFont.Clone() as Font);
			}

            if (!_MessageBoxModal.MessageView.GetButtonFont().Equals(aFontButtons))
			{
                _MessageBoxModal.MessageView.SetButtonFont(aFontButtons.Clone() as Font);
			}
			
            _MessageBoxModal.MessageView.BackColor = aBackColor;
            // aFont is assigned as given, without the clone that the static Font setter makes.
            _MessageBoxModal.MessageView.Font = aFont;		
            _MessageBoxModal.MessageView.SetAutoSize(anAutoSize);
			
            _MessageBoxModal.ShowDialog();
            return _MessageBoxModal.ClickedButtonIndex;
		}

        /// <summary>
        /// This overload adds a sound resource and an assembly to the previous one.
        /// </summary>
        public static int Show(
			Control aParent, 
			String aText, 
			String aTitle, 
			String[] aButtons,
			MessageBoxDefaultButton aDefaultButton,
			Single aRadius, Byte anOpacity, 
			Font aTitleFont, 
			Color aBackColor,
			Font aFontButtons, 
			Boolean anAutoSize,
			Font aFont,
			String aSoundResx,
			System.Reflection.Assembly aCallingAssembly)
		{
            _MessageBoxModal.MessageView.Text = aText;
            _MessageBoxModal.MessageView.SetTitleText(aTitle);
			
            _MessageBoxModal.Tag = aParent;
            _MessageBoxModal.MessageView.SetButtonLabels(aButtons);

			SetDefaultButton(aDefaultButton);
		  
            _MessageBoxModal.MessageView.SetRoundness(aRadius);
            _MessageBoxModal.MessageView.SetAlphaPercent(anOpacity);		  

            if (!_MessageBoxModal.MessageView.GetTitleFont().Equals(aTitleFont))
			{
                _MessageBoxModal.MessageView.SetTitleFont(aTitleFont.Clone() as Font);
			}

            if (!_MessageBoxModal.MessageView.GetButtonFont().Equals(aFontButtons))
			{
                _MessageBoxModal.MessageView.SetButtonFont(aFontButtons.Clone() as Font);
			}
			
            _MessageBoxModal.MessageView.BackColor = aBackColor;
            _MessageBoxModal.MessageView.Font = aFont;			

            // The panel's resourceAssembly comes from aCallingAssembly. The SoundResx setter on
            // the next line, however, searches ResourceAssembly or, when that is null, the
            // assembly that called the setter.
            _MessageBoxModal.MessageView.resourceAssembly = aCallingAssembly;
			SoundResx = aSoundResx;
            // SoundStream is copied after SoundResx has had its chance to reopen it, so on Windows
            // CE the panel gets the stream for aSoundResx.
            _MessageBoxModal.MessageView.imageStream = MessageBoxModal.SoundStream;
            _MessageBoxModal.MessageView.imageBytes = MessageBoxModal.SoundData;			
	      				
            _MessageBoxModal.MessageView.SetAutoSize(anAutoSize);
			
            _MessageBoxModal.ShowDialog();
            return _MessageBoxModal.ClickedButtonIndex;
		}

        /// <summary>
        /// This overload adds an auto-close delay to the previous one.
        /// </summary>
        public static int Show(
			Control aParent, 
			String aText, 
			String aTitle, 
			String[] aButtons,
			MessageBoxDefaultButton aDefaultButton,
			Single aRadius, Byte anOpacity, 
			Font aTitleFont, 
			Color aBackColor,
			Font aFontButtons, 
			Boolean anAutoSize,
			Font aFont,
			String aSoundResx,
			System.Reflection.Assembly aCallingAssembly,
			Int32 anAutoCloseDelay)
		{
            _MessageBoxModal.MessageView.Text = aText;
            _MessageBoxModal.MessageView.SetTitleText(aTitle);
			
            _MessageBoxModal.Tag = aParent;
            _MessageBoxModal.MessageView.SetButtonLabels(aButtons);

			SetDefaultButton(aDefaultButton);
		  
            _MessageBoxModal.MessageView.SetRoundness(aRadius);
            _MessageBoxModal.MessageView.SetAlphaPercent(anOpacity);		  

            if (!_MessageBoxModal.MessageView.GetTitleFont().Equals(aTitleFont))
			{
                _MessageBoxModal.MessageView.SetTitleFont(aTitleFont.Clone() as Font);
			}

            if (!_MessageBoxModal.MessageView.GetButtonFont().Equals(aFontButtons))
			{
                _MessageBoxModal.MessageView.SetButtonFont(aFontButtons.Clone() as Font);
			}
			
            _MessageBoxModal.MessageView.BackColor = aBackColor;
            _MessageBoxModal.MessageView.Font = aFont;			

            _MessageBoxModal.MessageView.resourceAssembly = aCallingAssembly;
			SoundResx = aSoundResx;
            _MessageBoxModal.MessageView.imageStream = MessageBoxModal.SoundStream;
            _MessageBoxModal.MessageView.imageBytes = SoundData;			

            // The countdown is set before auto-size, matching the order of the later overloads.
            _MessageBoxModal.MessageView.SetCountdownSeconds(anAutoCloseDelay);
            _MessageBoxModal.MessageView.SetAutoSize(anAutoSize);
			
            _MessageBoxModal.ShowDialog();
            return _MessageBoxModal.ClickedButtonIndex;
		}

        /// <summary>
        /// This overload adds the file and resource icon names to the previous one.
        /// </summary>
        public static int Show(
			Control aParent, 
			String aText, 
			String aTitle, 
			String[] aButtons,
			MessageBoxDefaultButton aDefaultButton,
			Single aRadius, Byte anOpacity, 
			Font aTitleFont, 
			Color aBackColor,
			Font aFontButtons, 
			Boolean anAutoSize,
			Font aFont,
			String aSoundResx,
			System.Reflection.Assembly aCallingAssembly,
			Int32 anAutoCloseDelay,
			System.Drawing.Bitmap anImageDesignerIcon,
			String anImageFileIcon,
			String anImageResxIcon)
		{
            _MessageBoxModal.MessageView.Text = aText;
            _MessageBoxModal.MessageView.SetTitleText(aTitle);
			
            _MessageBoxModal.Tag = aParent;
            _MessageBoxModal.MessageView.SetButtonLabels(aButtons);

			SetDefaultButton(aDefaultButton);
		  
            _MessageBoxModal.MessageView.SetRoundness(aRadius);
            _MessageBoxModal.MessageView.SetAlphaPercent(anOpacity);		  


            if (!_MessageBoxModal.MessageView.GetTitleFont().Equals(aTitleFont))
			{
                _MessageBoxModal.MessageView.SetTitleFont(aTitleFont.Clone() as Font);
			}

            if (!_MessageBoxModal.MessageView.GetButtonFont().Equals(aFontButtons))
			{
                _MessageBoxModal.MessageView.SetButtonFont(aFontButtons.Clone() as Font);
			}
			
            _MessageBoxModal.MessageView.BackColor = aBackColor;
            _MessageBoxModal.MessageView.Font = aFont;			

            _MessageBoxModal.MessageView.resourceAssembly = aCallingAssembly;
			SoundResx = aSoundResx;
            _MessageBoxModal.MessageView.imageStream = MessageBoxModal.SoundStream;
            _MessageBoxModal.MessageView.imageBytes = SoundData;			

            _MessageBoxModal.MessageView.SetCountdownSeconds(anAutoCloseDelay);
			
			// ImageFileIcon runs before ImageResxIcon, and each setter's empty check reads the
			// other name. With both names empty the icon is cleared. With the PNG library off, a
			// resource name loaded second replaces an icon loaded from a file.
			ImageFileIcon = anImageFileIcon;
			ImageResxIcon = anImageResxIcon;
            _MessageBoxModal.MessageView.SetAutoSize(anAutoSize);

			// Show the MesaageBox
            _MessageBoxModal.ShowDialog();

            return _MessageBoxModal.ClickedButtonIndex;
		}
        /// <summary>
        /// This overload adds text alignment to the previous one.
        /// </summary>
        public static int Show(
			Control aParent, 
			String aText, 
			String aTitle, 
			String[] aButtons,
			MessageBoxDefaultButton aDefaultButton,
			Single aRadius, Byte anOpacity, 
			Font aTitleFont, 
			Color aBackColor,
			Font aFontButtons, 
			Boolean anAutoSize,
			Font aFont,
			String aSoundResx,
			System.Reflection.Assembly aCallingAssembly,
			Int32 anAutoCloseDelay,
			System.Drawing.Bitmap anImageDesignerIcon,
			String anImageFileIcon,
			String anImageResxIcon,
			StringAlignment aTextAlignment)
		{
            _MessageBoxModal.MessageView.Text = aText;
            _MessageBoxModal.MessageView.SetTitleText(aTitle);
			
            _MessageBoxModal.Tag = aParent;
            _MessageBoxModal.MessageView.SetButtonLabels(aButtons);

			SetDefaultButton(aDefaultButton);			

            _MessageBoxModal.MessageView.SetRoundness(aRadius);
            _MessageBoxModal.MessageView.SetAlphaPercent(anOpacity);		  

            if (!_MessageBoxModal.MessageView.GetTitleFont().Equals(aTitleFont))
			{
                _MessageBoxModal.MessageView.SetTitleFont(aTitleFont.Clone() as Font);
			}

            if (!_MessageBoxModal.MessageView.GetButtonFont().Equals(aFontButtons))
			{
                _MessageBoxModal.MessageView.SetButtonFont(aFontButtons.Clone() as Font);
			}
			
            _MessageBoxModal.MessageView.BackColor = aBackColor;
            _MessageBoxModal.MessageView.Font = aFont;			

            _MessageBoxModal.MessageView.resourceAssembly = aCallingAssembly;
			SoundResx = aSoundResx;
            _MessageBoxModal.MessageView.imageStream = MessageBoxModal.SoundStream;
            _MessageBoxModal.MessageView.imageBytes = SoundData;			

            _MessageBoxModal.MessageView.SetCountdownSeconds(anAutoCloseDelay);
			
			ImageFileIcon = anImageFileIcon;
			ImageResxIcon = anImageResxIcon;
            _MessageBoxModal.MessageView.SetTextAlignment(aTextAlignment);
            _MessageBoxModal.MessageView.SetAutoSize(anAutoSize);
			
            _MessageBoxModal.ShowDialog();
            return _MessageBoxModal.ClickedButtonIndex;
		}

        /// <summary>
        /// This overload adds a theme to the previous one.
        /// </summary>
        public static int Show(
			Control aParent, 
			String aText, 
			String aTitle, 
			String[] aButtons,
			MessageBoxDefaultButton aDefaultButton,
			Single aRadius, Byte anOpacity, 
			Font aTitleFont, 
			Color aBackColor,
			Font aFontButtons, 
			Boolean anAutoSize,
			Font aFont,
			String aSoundResx,
			System.Reflection.Assembly aCallingAssembly,
			Int32 anAutoCloseDelay,
			System.Drawing.Bitmap anImageDesignerIcon,			
			String anImageFileIcon,
			String anImageResxIcon,
			StringAlignment aTextAlignment,
			Theme aTheme)
		{
            _MessageBoxModal.MessageView.Text = aText;
            _MessageBoxModal.MessageView.SetTitleText(aTitle);
			
            _MessageBoxModal.Tag = aParent;
            _MessageBoxModal.MessageView.SetButtonLabels(aButtons);
		
		  
			SetDefaultButton(aDefaultButton);			

            _MessageBoxModal.MessageView.SetRoundness(aRadius);
            _MessageBoxModal.MessageView.SetAlphaPercent(anOpacity);		  


            if (!_MessageBoxModal.MessageView.GetTitleFont().Equals(aTitleFont))
			{
                _MessageBoxModal.MessageView.SetTitleFont(aTitleFont.Clone() as Font);
			}

            if (!_MessageBoxModal.MessageView.GetButtonFont().Equals(aFontButtons))
			{
                _MessageBoxModal.MessageView.SetButtonFont(aFontButtons.Clone() as Font);
			}
			
            _MessageBoxModal.MessageView.BackColor = aBackColor;
            _MessageBoxModal.MessageView.Font = aFont;			

            _MessageBoxModal.MessageView.resourceAssembly = aCallingAssembly;
			SoundResx = aSoundResx;
            _MessageBoxModal.MessageView.imageStream = MessageBoxModal.SoundStream;
            _MessageBoxModal.MessageView.imageBytes = SoundData;			

            _MessageBoxModal.MessageView.SetCountdownSeconds(anAutoCloseDelay);
			
			ImageFileIcon = anImageFileIcon;
			ImageResxIcon = anImageResxIcon;
            _MessageBoxModal.MessageView.SetTextAlignment(aTextAlignment);
            // The theme is applied after the fonts, back colour and alignment, and just before
            // auto-size.
            _MessageBoxModal.MessageView.SetTheme(aTheme);
            _MessageBoxModal.MessageView.SetAutoSize(anAutoSize);
			
            _MessageBoxModal.ShowDialog();
            return _MessageBoxModal.ClickedButtonIndex;
		}
        /// <summary>
        /// This overload takes the Windows Forms enum and uses the static AutoSize flag and the
        /// stored sound values.
        /// </summary>
        public static int Show(Control aParent, String aText, String aTitle, System.Windows.Forms.MessageBoxButtons aButtons, System.Windows.Forms.MessageBoxDefaultButton aDefaultButton)
		{
            _MessageBoxModal.MessageView.Text = aText;
            _MessageBoxModal.MessageView.SetTitleText(aTitle);
            _MessageBoxModal.MessageView.SetAutoSize(MessageBoxModal.m_AutoSize);
            _MessageBoxModal.MessageView.imageStream = MessageBoxModal.SoundStream;
            _MessageBoxModal.MessageView.imageBytes = MessageBoxModal.SoundData;			
            _MessageBoxModal.Tag = aParent;
            // Overload resolution picks the converter for the Windows Forms enum.
            ConvertMessageBoxButtonsToCustomButtons(aButtons);
			SetDefaultButton(aDefaultButton);
            _MessageBoxModal.ShowDialog();
            return _MessageBoxModal.ClickedButtonIndex;
		}


        /// <summary>
        /// This overload takes this namespace's enum, so a Dismiss value gets its own label set.
        /// </summary>
        public static int Show(Control aParent, String aText, String aTitle, 
            MessageBoxButtons aButtons, 
            MessageBoxDefaultButton aDefaultButton)
		{	
            _MessageBoxModal.MessageView.Text = aText;
            _MessageBoxModal.MessageView.SetTitleText(aTitle);
            _MessageBoxModal.MessageView.SetAutoSize(MessageBoxModal.m_AutoSize);
            _MessageBoxModal.MessageView.imageStream = MessageBoxModal.SoundStream;
            _MessageBoxModal.MessageView.imageBytes = MessageBoxModal.SoundData;
            _MessageBoxModal.Tag = aParent;
            ConvertMessageBoxButtonsToCustomButtons(aButtons);
			SetDefaultButton(aDefaultButton);
            _MessageBoxModal.ShowDialog();
            return _MessageBoxModal.ClickedButtonIndex;
		}

        /// <summary>
        /// Maps each member to English labels in display order. A value with no case leaves the
        /// labels from the previous call.
        /// </summary>
        private static void ConvertMessageBoxButtonsToCustomButtons(MessageBoxButtons aButtons)
		{
            switch (aButtons)
			{
                case MessageBoxButtons.Dismiss: _MessageBoxModal.MessageView.SetButtonLabels(new String[]{"Dismiss"}); break;
                case MessageBoxButtons.AbortRetryIgnore:_MessageBoxModal.MessageView.SetButtonLabels(new String[]{"Abort", "Retry", "Ignore"}); break;
                case MessageBoxButtons.OK: _MessageBoxModal.MessageView.SetButtonLabels(new String[]{"OK"}); break;
                case MessageBoxButtons.OKCancel: _MessageBoxModal.MessageView.SetButtonLabels(new String[]{"OK", "Cancel"}); break;
                case MessageBoxButtons.RetryCancel:_MessageBoxModal.MessageView.SetButtonLabels(new String[]{"Retry", "Cancel"}); break;
                case MessageBoxButtons.YesNo: _MessageBoxModal.MessageView.SetButtonLabels(new String[]{"Yes", "No"}); break;
                case MessageBoxButtons.YesNoCancel:_MessageBoxModal.MessageView.SetButtonLabels(new String[]{"Yes", "No", "Cancel"}); break;
			}
		}

        /// <summary>
        /// Any value other than Button1 to Button3 leaves the selection from the previous call.
        /// </summary>
        private static void SetDefaultButton(MessageBoxDefaultButton aDefaultButton)
		{
            switch (aDefaultButton)
			{
				case System.Windows.Forms.MessageBoxDefaultButton.Button1: _MessageBoxModal.MessageView.SetSelectedIndex(0); break;
				case System.Windows.Forms.MessageBoxDefaultButton.Button2: _MessageBoxModal.MessageView.SetSelectedIndex(1); break;
                case System.Windows.Forms.MessageBoxDefaultButton.Button3: _MessageBoxModal.MessageView.SetSelectedIndex(2); break; 
          }
		}
        /// <summary>
        /// This is the same mapping for the Windows Forms enum, which has no Dismiss member.
        /// </summary>
        private static void ConvertMessageBoxButtonsToCustomButtons(System.Windows.Forms.MessageBoxButtons aButtons)
		{
            switch (aButtons)
			{
                case System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore: _MessageBoxModal.MessageView.SetButtonLabels(new String[]{"Abort", "Retry", "Ignore"}); break;
                case System.Windows.Forms.MessageBoxButtons.OK:_MessageBoxModal.MessageView.SetButtonLabels(new String[]{"OK"}); break;
                case System.Windows.Forms.MessageBoxButtons.OKCancel:_MessageBoxModal.MessageView.SetButtonLabels(new String[]{"OK", "Cancel"}); break;
                case System.Windows.Forms.MessageBoxButtons.RetryCancel:_MessageBoxModal.MessageView.SetButtonLabels(new String[]{"Retry", "Cancel"}); break;
                case System.Windows.Forms.MessageBoxButtons.YesNo:_MessageBoxModal.MessageView.SetButtonLabels(new String[]{"Yes", "No"}); break;
                case System.Windows.Forms.MessageBoxButtons.YesNoCancel:_MessageBoxModal.MessageView.SetButtonLabels(new String[]{"Yes", "No", "Cancel"}); break;
          }
		}
		#endregion

		#region Event Handlers and overrides

        protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
		}

        protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}
        /// <summary>
        /// The empty override skips the base background erase, so only the panel's drawing fills
        /// the form.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
		{
		
		}

		/// <summary>
		/// This method must be called instead of the regular ShowDialog.  This allows the
		/// message to be set up then forces the underlying engine to draw the image.
		/// </summary>
        public virtual void ShowDialog()
		{			
			// Create the image of hosted control
            System.Drawing.Bitmap sshot = ScreenCapture.CaptureWindow(this.Handle, this.ClientRectangle);

            // Set it as image
            MessageView.SetBackgroundBitmap(sshot);

			// Check parent, always topmost else set parent's topmostsetting
			if (_MessageBoxModal.Tag != null && _MessageBoxModal.Tag == _MessageBoxModal.Tag as Form)
			{
				// The parent's TopMost is copied only when Tag holds a Form. A control that is not
				// a Form leaves TopMost as the last call set it.
				Form fm = (Form)_MessageBoxModal.Tag;
                _MessageBoxModal.TopMost = fm.TopMost;
			}			
            // The gate is cleared just before showing, so the Closing handler cancels any close
            // until HandleClick runs.
            this.canClose = false;
            MessageView.CenterInParent();
            // base.ShowDialog blocks until the form closes. The Show overloads read
            // ClickedButtonIndex only after it returns.
            base.ShowDialog();
		}

		/// <summary>
		/// Gets a value identifying the index for the clicked on button.
		/// </summary>
        public int ClickedButtonIndex
		{
			// Holds the index recorded by the last allowed close. It is not reset, so it still
			// holds the earlier value until a new close records one.
			get
			{
                return m_ClickedButton;
			}
		}

		/// <summary>
		/// Called when a button is clicked on the custom message box
		/// </summary>
		/// <param name="sender">.</param>
		/// <param name="e">Contains information about the button that was clicked.</param>
        private void HandleClick(object sender, System.EventArgs e)
		{
            // The gate is set before Close, so the Closing handler lets the close through and
            // records the chosen index.
            this.canClose = true;
            this.Close();
		}

        protected override void OnResize(System.EventArgs e)
		{
			base.OnResize (e);
            // previousSize changes only when the form's size does.
            if (!this.previousSize.Equals(base.Size))
			{
                this.previousSize = base.Size;
			}			
		}

        protected override void Dispose(bool disposing)
		{
            this.canCloseFirstTime = true;
			// Only clean up managed resources environment
			if (disposing && components != null)
			{
				components.Dispose();
			}
			
			// ALWAYS call the base method
			base.Dispose(disposing);
		}
		#endregion
        /// <summary>
        /// Creates the panel with a Dismiss button, Tahoma fonts and a placeholder title and text,
        /// and connects its chosen event to HandleClick. The form is maximized, has no border or
        /// control box, and the panel is the one control added to it. The Closing handler attached
        /// at the end both enforces the canClose gate and records the result.
        /// </summary>
        private void InitializeComponent()
		{
			this.MessageView = new MessageBoxPanel();            
			this.SuspendLayout();

			this.MessageView.SetButtonLabels(new String[]{"Dismiss"});
			this.MessageView.SetButtonFont(new Font("Tahoma", 8F, FontStyle.Regular));
			this.MessageView.ForeColor = System.Drawing.Color.White;
			this.MessageView.Location = new System.Drawing.Point(41, 74);
			this.MessageView.Name = "MessageView";
			this.MessageView.Size = new System.Drawing.Size(161, 150);
			this.MessageView.TabIndex = 0;
			this.MessageView.Text = "messageBox1";
			this.MessageView.SetTitleText("Title");
			this.MessageView.SetTitleFont(new System.Drawing.Font("Tahoma", 10F, FontStyle.Bold));
			// The panel's own copy of its font, since the Font setter disposes the font it replaces.
			this.MessageView.Font = (Font)this.MessageView.Font.Clone();
			this.MessageView.AddChosenHandler(new System.EventHandler(this.HandleClick));

			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = false;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.ControlBox = false;
			this.Controls.Add(this.MessageView);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = true;
			this.Name = "messageBoxModal";
			this.Text = "MessageBox";
			this.WindowState = FormWindowState.Maximized;
			this.Closing += delegate(System.Object o, System.ComponentModel.CancelEventArgs e)
			{
			  if (this.canClose == false)
			  {
				e.Cancel = true;
				return;
			  }				
			  this.m_ClickedButton = this.MessageView.GetChosenIndex();
			};
			this.ResumeLayout(false);
		}
	}

}
