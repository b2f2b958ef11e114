using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Resources;

namespace EvreRex.MessageBox
{
	/********************************************************************/
	/******  C L A S S  ************  M E S S A G E   B O X  *************/
	/********************************************************************/
	/// <summary>
	/// Provides properties and methods to use a graphical dialog.
	/// </summary>
	public class MessageBox : System.ComponentModel.Component
	{
		/********   C L A S S   V A R I A B L E S   ****************/
		private static        byte						s_Transparency = 0x5A;	// 0x5A = 90% opacity
		internal static		  Assembly					ResourceAssembly = null;	

		/********   I N S T A N C E   V A R I A B L E S   **********/
		internal	Stream								SoundStream = null;
		internal	byte[]								SoundBytes = null;
		internal    Bitmap								DesignerBitmap = null;
		internal	ImageWrapper    					IconImage = null;
		private     Size								m_IconSize;				
		private     Size								m_Size;				
		private		int									m_ClickedButton;	
		private		StringAlignment						m_eTextAllignment;		
		private		int									m_nAutoCloseDelay;		
		private		Font								m_fontButtons = null;	
		private		string								m_sTitle;
		private		byte								m_Transparency;
		internal	string								SoundResourceName = String.Empty;
		internal	string								ImageFileName = String.Empty;
		internal	string								ImageResourceName = String.Empty;
		private		bool								m_bAutoSize = true;		
		private		System.ComponentModel.IContainer	components = null;
		
		// Private vars:
		private	string[]								m_aButtons;				
		private	int										m_nDefaultButton;		
		private	float									m_fFilletSize;			
		private	Font									m_fontMessageBox;		
		private	Font									m_fontTitle;			
		private	Theme									m_Theme;				
		private	ThemeColors								m_ThemeColors;			

		// Default value Font 
		private System.Drawing.Size ms_MessageBoxSize		= new System.Drawing.Size( 200,  150);	//  Default size
		private System.Drawing.Font ms_FontMessageBox		= new System.Drawing.Font(StringResources2.ResolveString(-1873027112), 10, FontStyle.Regular);
		private	System.Drawing.Font ms_FontTitle			= new System.Drawing.Font(StringResources2.ResolveString(-1873027112), 10, FontStyle.Bold);
		private	System.Drawing.Font ms_FontButtons			= new System.Drawing.Font(StringResources2.ResolveString(-1873027112), 8, FontStyle.Regular);
		// Fixed Variables
		private	string		       ms_DefaultMessageBoxText	= StringResources2.ResolveString(-1873027170);
		private	string		       ms_DefaultTitle		    = StringResources2.ResolveString(-1873027151);
		private	string		       m_sText				    = StringResources2.ResolveString(-1873027115);
		
		public MessageBox()
		{
			InitializeComponent();
			EndInit();
			MessageBoxModal.Init();
		}

		public MessageBox(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
			EndInit();
			MessageBoxModal.Init();
		}

		private void EndInit()
		{
			Radius = 10;
			// The static default goes through the Opacity setter, so it is treated as a percentage
			// and m_Transparency ends up as round(0x5A/100.0*255) = 230.
			Opacity = s_Transparency;
			m_Size = ms_MessageBoxSize;
			Buttons = new string[] { StringResources2.ResolveString(-1873027078), 
									 StringResources2.ResolveString(-1873027085) };
			Text  = ms_DefaultMessageBoxText;
			Title = ms_DefaultTitle;
			if (Font == null)		    Font        = ms_FontMessageBox;
			if (TitleFont == null)      TitleFont   = ms_FontTitle;
			if (FontButtons == null)    FontButtons = ms_FontButtons;
			AutoSize = true;
			// Theme is set while m_ThemeColors is still null, and the setter calls CopyFrom on it
			// whenever the theme value changes.
			Theme = EvreRex.MessageBox.Theme._Default;
			// The new ThemeColors instance is not filled from the theme here, so it keeps whatever
			// defaults its constructor gives.
			m_ThemeColors = new ThemeColors();
			TextAlignment = StringAlignment.Center;
			SoundResx = String.Empty;
			AutoCloseDelay = 0;
		}

		// Auxiliary methods
		protected bool IsDesignMode
		{
			get
			{
				// Treats every platform other than Windows CE as the designer, so running on the
				// desktop also skips image loading.
				return !(System.Environment.OSVersion.Platform == System.PlatformID.WinCE);
			}
		}

		// Main methods
		/// <summary>
		/// Shows a dialog box as a modal window, the parent control cannot be accessed while the dialog box is active.
		/// </summary>
		/// <param name="Parent">The control who will be the parent control of the modal box.</param>
		public void ShowDialog(Control Parent)
		{
			// All settings are copied into the shared static modal before it is shown, so the
			// modal reflects only the last caller's values.
			MessageBoxModal.EnsureInstance();
			MessageBoxModal.SetViewSize(m_Size);
			MessageBoxModal.DefaultButton			 = m_nDefaultButton;
			MessageBoxModal.Radius					 = m_fFilletSize;
			MessageBoxModal.Opacity					 = Opacity;
			MessageBoxModal.TitleFont				 = TitleFont;
			MessageBoxModal.FontButtons				 = FontButtons;
			MessageBoxModal.SetViewAutoSize(AutoSize);
			MessageBoxModal.Font					 = Font;
			MessageBoxModal.SetSoundStream(SoundStream);
			MessageBoxModal.SetSoundData(SoundBytes);
			MessageBoxModal.AutoCloseDelay			 = AutoCloseDelay;
			MessageBoxModal.SetViewIcon(GetIconImage());
			MessageBoxModal.TextAlignment			 = TextAlignment;
			MessageBoxModal.Theme				     = Theme;
			MessageBoxModal.ThemeColors			     = ThemeColors;
			// ShowInternal blocks until the dialog closes; its result is what ClickedButtonIndex
			// reports afterwards.
			m_ClickedButton = MessageBoxModal.ShowInternal(Parent, Text, Title, Buttons);
		}

		// Properties

		/// <summary>
		/// Size of the modal box.
		/// </summary>
		public System.Drawing.Size Size		
		{
			get
			{
				return m_Size;
			}

			set
			{
				m_Size = value;
			}
		}

		/// <summary>
		/// Names of the buttons to add to the modal box.
		/// </summary>
		public string[] Buttons					
		{
			get
			{
				return m_aButtons;
			}

			set
			{
				if (m_aButtons == value)
					return;

				m_aButtons = value;
			}
		}

		/// <summary>
		/// Index of the default button of the modal box.
		/// </summary>
		public int DefaultButton				
		{
			get
			{
				return m_nDefaultButton;
			}
			
			set
			{
				if (m_nDefaultButton == value)
					return;

				m_nDefaultButton = value;
			}
		}

		/// <summary>
		/// The size of the corners of the box
		/// </summary>
		[Obsolete("This property is obsolete. Please use Radius property instead.")]
		public float FilletSize						
		{
			get
			{
				return m_fFilletSize;
			}
			
			set
			{
				if (m_fFilletSize == value)
					return;

				m_fFilletSize = value;
			}
		}

		
		/// <summary>
		/// The description font.
		/// </summary>
		public System.Drawing.Font Font				
		{
			get
			{
				return m_fontMessageBox;
			}
			
			set
			{
				// Unlike TitleFont and FontButtons, the replaced message font is not disposed
				// here, but it is disposed in Dispose.
				if (m_fontMessageBox == value)
					return;

				m_fontMessageBox = value;
			}
		}

		/// <summary>
		/// The size of the corners of the box
		/// </summary>
		public float Radius							
		{
			get
			{
				return m_fFilletSize;
			}
			
			set
			{
				if (m_fFilletSize == value)
					return;

				m_fFilletSize = value;
			}
		}
			
		
		/// <summary>
		/// The alignment of the message text.
		/// </summary>
		public StringAlignment TextAlignment		
		{
			get
			{
				return m_eTextAllignment;
			}
			
			set
			{
				if (m_eTextAllignment == value)
					return;

				m_eTextAllignment = value;
			}
		}

		/// <summary>
		/// The title of the popup.
		/// </summary>
		public string Title						
		{
			get
			{
				return m_sTitle;
			}
			
			set
			{
				if (m_sTitle == value)
					return;

				m_sTitle = value;
			}
		}

		/// <summary>
		/// Project the modal window transparency [0 (completely transparent) to 100 (solid)].
		/// </summary>
		[Obsolete("This property is obsolete. Please use Opacity property instead.")]
		public byte Transparency					
		{
			get
			{
				// Converts the stored 0-255 byte back to a 0-100 percentage, e.g. a stored 230
				// gives round(230/255*100) = 90.
				return (byte) System.Math.Round(m_Transparency/(double) 0xFF * 100);
			}
			
			set
			{
				if ((value < 0) || (value > 100))
					return;

				// Scales the 0-100 percentage to the stored 0-255 range, e.g. 90 gives
				// round(0.9*255) = 230. Values above 100 are ignored and leave the previous value
				// unchanged.
				m_Transparency = (byte) System.Math.Round(value / 100.0 * 0xFF);
			}
		}

		/// <summary>
		/// The opacity of the modal window. (0 (completely transparent) - 100 (solid))
		/// </summary>
		public byte Opacity						
		{
			get
			{
				// Same conversion as Transparency: both properties read and write the one
				// m_Transparency field, so setting either changes the other.
				return (byte) System.Math.Round(m_Transparency/(double) 0xFF * 100);
			}
			
			set
			{
				// A byte is never below zero, so only the upper bound of 100 can reject a value; a
				// rejected value is dropped without an exception.
				if ((value < 0) || (value > 100))
					return;

				m_Transparency = (byte) System.Math.Round(value / 100.0 * 0xFF);
			}
		}

		/// <summary>
		/// The message title font.
		/// </summary>
		public System.Drawing.Font TitleFont		
		{
			get
			{
				return m_fontTitle;
			}
			
			set
			{
				if (m_fontTitle == value)
					return;

				// The old title font is disposed when it is replaced, so a font passed in is owned
				// by this component afterwards. Passing a shared font and then replacing it
				// disposes the shared one.
				if(m_fontTitle != null)
				{
					m_fontTitle.Dispose();
					m_fontTitle = null;
				}

				m_fontTitle = value;
			}
		}

		/// <summary>
		/// Background color of the modal window.
		/// </summary>
		[Obsolete("Please use the ThemeColors property to adjust colors.")]
		public System.Drawing.Color BackColor
		{
			get
			{
				if(this.ThemeColors != null)
					return ThemeColors.BackColor;
				else
					return Color.Empty;
			}

			set
			{
				if(this.ThemeColors != null)
				{
					if(this.ThemeColors.BackColor != value)
						this.ThemeColors.BackColor = value;
				}
			}
		}

		/// <summary>
		/// The text of the window.
		/// </summary>
		public string Text
		{
			get
			{
				return m_sText;
			}
			
			set
			{
				if (m_sText == value)
					return;

				m_sText = value;
			}
		}

		/// <summary>
		/// The theme of the window.
		/// </summary>
		public Theme Theme
		{
			get
			{
				return m_Theme;
			}

			set
			{
				if(m_Theme != value)
				{
					m_Theme = value;
					// Replaces the current colors with the theme's defaults, so custom colors set
					// before a theme change are lost. m_ThemeColors must already exist here, but
					// EndInit assigns Theme before it creates m_ThemeColors.
					m_ThemeColors.CopyFromWithDefaults(MessageBoxPanel.CreateThemeColors(m_Theme), true);
				}
			}
		}

		/// <summary>
		/// The theme colors currently use by the window.
		/// </summary>
		public ThemeColors ThemeColors
		{
			get
			{
				return m_ThemeColors;
			}

			set
			{
				if(m_ThemeColors != value)
					m_ThemeColors = value;
			}
		}

		/// <summary>
		/// Name of the resource to load the sound from.
		/// </summary>
		public string SoundResx						
		{
			get
			{
				return SoundResourceName;
			}
			
			set
			{
				if(value != SoundResourceName)
				{
					SoundResourceName = value;
					// The sound stream is only opened on the device. At design time only the name
					// is stored.
					if(System.Environment.OSVersion.Platform == System.PlatformID.WinCE)
					{
						// Releases the stream from the previous resource before it is replaced, so
						// only one stream is held at a time.
						if(this.SoundStream != null)
						{
							SoundStream.Dispose();
							SoundStream = null;
						}

						// A static Assembly set through the Assembly property takes priority;
						// otherwise the resource is looked up in the assembly that called this
						// setter.
						if(ResourceAssembly != null)
							SoundStream = ResourceAssembly.GetManifestResourceStream(MessageBoxPanel.FindResourceName(ResourceAssembly, SoundResourceName));
						else
	    					SoundStream = Assembly.GetCallingAssembly().GetManifestResourceStream(MessageBoxPanel.FindResourceName(Assembly.GetCallingAssembly(), SoundResourceName));
					}
				}
			}
		}

		/// <summary>
		/// Loads the sound. (Setting to empty string)
		/// </summary>
		/// <param name="anArray">Array with the sound data to be played by the modal box.</param>
		public void LoadSoundFromByteArray(byte[] anArray)
		{
			// Loading bytes clears the resource name and disposes the resource stream. Passing
			// null clears the bytes but keeps the resource sound.
			if(anArray != null)
				SoundResx = String.Empty;

			SoundBytes = anArray;
		}

		/// <summary>
		/// The font of the buttons in the modal box. (Using PictureButtons leaves this property ignored.)
		/// </summary>
		public System.Drawing.Font FontButtons
		{
			get
			{
				return m_fontButtons;
			}

			set
			{
				if(m_fontButtons == value)
					return;

				// Like TitleFont, the replaced button font is disposed here.
				if(m_fontButtons != null)
					m_fontButtons.Dispose();
	
				m_fontButtons = value;
			}
		}

		/// <summary>
		/// The exemple of assembly to load the embedded files from.
		/// </summary>
		public static Assembly Assembly
		{
			get
			{
				return ResourceAssembly;
			}

			set
			{
				if(ResourceAssembly != value)
				{
					ResourceAssembly = value;
				}
			}
		}

		/// <summary>
		/// Time to close the modal box automatically.
		/// </summary>
		public int AutoCloseDelay
		{
			get
			{
				return m_nAutoCloseDelay;
			}

			set
			{
				if(value != m_nAutoCloseDelay)
				{
					m_nAutoCloseDelay = value;
				}
			}
		}

		/// <summary>
		/// Sets the automatic resize according to the contents of the modal box.
		/// </summary>
		public bool AutoSize
		{
			get
			{
				return m_bAutoSize;
			}

			set
			{
				if(value != m_bAutoSize)
				{
					m_bAutoSize = value;
				}
			}
		}

		/// <summary>
		/// Path to the icon of the modal box (it can be a gif or png image).
		/// </summary>
		public string ImageFileIcon
		{
			get
			{
				return ImageFileName;
			}

			set
			{
				// A file path and a resource name are mutually exclusive: setting one clears the
				// other.
				ImageFileName = value;
				ImageResourceName = String.Empty;

				
				// The icon is released only when both the file and the resource name are empty.
				if((value == null || value.Length == 0) &&
					(ImageResxIcon == null || ImageResxIcon.Length == 0) )
				{
					if(GetIconImage() != null)
					{
						GetIconImage().Dispose();
						SetIconImage(null);
					}
				}
				else if(!IsDesignMode && ImageFileName != null && ImageFileName != String.Empty)
				{
					string  sCodeBase = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
					// The path is made relative to the folder of this library's code base.
					string  sImageFileIcon = sCodeBase + StringResources2.ResolveString(-1873027092) + value;
					if(!File.Exists(sImageFileIcon))
						System.Windows.Forms.MessageBox.Show(StringResources2.ResolveString(-1873027100), StringResources2.ResolveString(-1873027271), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					else
					{
						if(!WinCESettings.UsePngLibrary)
						{
							try 
							{
								if(Path.GetExtension(sImageFileIcon).ToLower() != StringResources2.ResolveString(-1873027275))
									System.Windows.Forms.MessageBox.Show(StringResources2.ResolveString(-1873027296), StringResources2.ResolveString(-1873027271), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
								else
									SetIconImage(ImageWrapper.FromFile(sImageFileIcon));
							}
							catch(Exception)
							{
								System.Windows.Forms.MessageBox.Show(StringResources2.ResolveString(-1873027429), StringResources2.ResolveString(-1873027271), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							}
						}
						// The size is read even when the image failed to load or the extension was
						// rejected above, so m_IconSize can change while the icon does not.
						using (Bitmap bmp = new Bitmap(sImageFileIcon))
						{
							m_IconSize = new Size(bmp.Width, bmp.Height);
						}
					}
				}
			}
		}

		internal ImageWrapper GetIconImage()
		{
			return IconImage;
		}

		internal void SetIconImage(ImageWrapper value)
		{
			// Any previous icon is disposed before the new one is stored; passing null only
			// releases the old icon.
			if(IconImage != null)
			{
				IconImage.Dispose();
				IconImage = null;
			}
			IconImage = value;
		}

		protected bool ShouldSerializeImageFileIcon()
		{
			return (ImageFileName != null && !String.Empty.Equals(ImageFileName));
		}

		/// <summary>
		/// Name of the embedded file in the application to load the icon from.
		/// </summary>
		public string ImageResxIcon
		{
			get
			{
				return ImageResourceName;
			}

			set
			{
				ImageResourceName = value;
				ImageFileName = String.Empty;

				if((value == null || value.Length == 0) &&
					(ImageFileIcon == null || ImageFileIcon.Length == 0) )
				{
					if(GetIconImage() != null)
					{
						GetIconImage().Dispose();
						SetIconImage(null);
					}
				}
				else if(!IsDesignMode && value != null && value != String.Empty)
				{
					if(!WinCESettings.UsePngLibrary)
					{
						try 
						{
							if(Path.GetExtension(ImageResourceName).ToLower() != StringResources2.ResolveString(-1873027275))
								System.Windows.Forms.MessageBox.Show(StringResources2.ResolveString(-1873027338), StringResources2.ResolveString(-1873027271), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
							else
							{
								// The resource is read from the calling assembly and never from
								// the static Assembly property.
								Assembly assembly = Assembly.GetCallingAssembly();
								SetIconImage(ImageWrapper.FromResource(assembly, ImageResourceName));
								// This runs only after FromResource succeeds; a failure falls into
								// the catch below and leaves m_IconSize unchanged.
								m_IconSize = new Size(GetIconImage().GetSize().Width, GetIconImage().GetSize().Height);
							}
						}
						catch(Exception)
						{
							System.Windows.Forms.MessageBox.Show(StringResources2.ResolveString(-1873027543), StringResources2.ResolveString(-1873027271), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
						}
					}
				}
			}
		}

		protected bool ShouldSerializeImageResxIcon()
		{
			return (ImageResourceName != null && !String.Empty.Equals(ImageResourceName));
		}

		/// <summary>
		/// Loads the embedded file icon of the modal box from the selected assembly.
		/// </summary>
		/// <param name="anAssembly">The assembly to load the icon from.</param>
		/// <param name="aResourceName">The name of the embedded icon file.</param>
		public void LoadImageResxIconFromAssembly(Assembly anAssembly, string aResourceName)
		{
			string msg = StringResources2.ResolveString(-1873027694) + aResourceName + StringResources2.ResolveString(-1873027626);

			// The old icon is released before the new one is tried, so a failed load leaves no
			// icon.
			if(IconImage != null)
			{
				IconImage.Dispose();
				IconImage = null;
			}

			MessageBoxPanel.TryLoadPngImage(ref IconImage, anAssembly, aResourceName, msg);
		}

		private void LoadImageIconFromStream(MemoryStream aStream)
		{
			if (aStream == null)
				return;
			
			if(!IsDesignMode)
			{
				try
				{
					SetIconImage(ImageWrapper.FromStream(aStream));
				}
				catch(Exception exception)
				{
					string msg = StringResources2.ResolveString(-1873027816) + exception.Message;
					// A load failure is rethrown as ArgumentException carrying the original
					// message. At design time nothing is loaded.
					throw new ArgumentException(msg);
				}
			}
		}

		/// <summary>
		/// Loads the icon image from an byte array.
		/// </summary>
		/// <param name="aData">Array with the icon image data.</param>
		public void LoadImageIconFromArray(byte[] aData)
		{
			if (aData == null)
				return;

			if(!IsDesignMode)
			{
				try
				{
					SetIconImage(ImageWrapper.FromBytes(aData));
				}
				catch(Exception exception)
				{
					string msg = StringResources2.ResolveString(-1873027789) + exception.Message;
					throw new ArgumentException(msg);
				}
			}
		}

		/// <summary>
		/// This property is ignored. Sets the design time background to the 
		/// control when it is placed on a form.
		/// </summary>
		[Obsolete("This property is ignored.")]
		public System.Drawing.Bitmap ImageDesignerIcon
		{
			get
			{
				return DesignerBitmap;
			}
			
			set
			{

				if(DesignerBitmap != null)
				{
					DesignerBitmap.Dispose();
					DesignerBitmap = null;
				}

				DesignerBitmap = value;
			}
		}

		protected bool ShouldSerializeImageDesignerIcon()
		{
			return false;
		}
		
		protected virtual bool ShouldSerializeSize()
		{
			return m_Size != ms_MessageBoxSize;
		}

		protected virtual bool ShouldSerializeText()
		{
			return ! ms_DefaultMessageBoxText.Equals(m_sText);
		}

		protected virtual bool ShouldSerializeTitle()
		{
			return ! ms_DefaultTitle.Equals(Title);
		}

		protected virtual bool ShouldSerializeTitleFont()
		{
			// Reference comparison: any font other than the default instance counts as changed,
			// even one with the same face and size.
			return (TitleFont != ms_FontTitle);
		}

		protected virtual bool ShouldSerializeButtons()
		{
			// Compares against the panel's labels, while ResetButtons and EndInit build their
			// defaults from string resources. Extra entries alone are enough to serialize.
			if (Buttons.Length != MessageBoxPanel.defaultButtonLabels.Length)
				return true;

			for(int i=0; i<MessageBoxPanel.defaultButtonLabels.Length; i++)
			{
				// Throws if an entry in Buttons is null.
				if(! Buttons[i].Equals(MessageBoxPanel.defaultButtonLabels[i]) )
					return true;
			}
			return false;
		}

		protected virtual bool ShouldSerializeTheme()
		{
			return this.Theme != Theme._Default;
		}

		protected virtual bool ShouldSerializeThemeColors()
		{
			if (this.ThemeColors == null)
				return false;
			ThemeColors defaultTheme = MessageBoxPanel.CreateThemeColors(this.Theme);
			// Reference inequality against a newly created instance, unless ThemeColors overloads
			// !=.
			return this.ThemeColors != defaultTheme;
		}

		protected virtual bool ShouldSerializeTextAlignment()
		{
			return TextAlignment != StringAlignment.Center;
		}

		protected virtual bool ShouldSerializeRadius()
		{
			return Radius != 10;
		}

		protected virtual bool ShouldSerializeFont()
		{
			return (Font != ms_FontMessageBox);
		}

		protected virtual bool ShouldSerializeFontButtons()
		{
			return (FontButtons != ms_FontButtons);
		}

		protected virtual void ResetAutoSize()
		{
			AutoSize = true;
		}

		protected virtual void ResetBackColor()
		{
			// This default color may differ from the current theme's own back color.
			BackColor = System.Drawing.Color.FromArgb(24, 45, 88);
		}

		protected virtual void ResetButtons()
		{
			Buttons = new string[]{StringResources2.ResolveString(-1873027078), 
											StringResources2.ResolveString(-1873027085)};
		}

		protected virtual void ResetFont()
		{
			Font = ms_FontMessageBox;
		}

		protected virtual void ResetFontButtons()
		{
			FontButtons = ms_FontButtons;
		}

		protected virtual void ResetOpacity()
		{
			Opacity = s_Transparency;
		}

		protected virtual void ResetRadius()
		{
			Radius = 10;
		}

		protected virtual void ResetText()
		{
			Text = ms_DefaultMessageBoxText;
		}

		protected virtual void ResetTitle()
		{
			Title = ms_DefaultTitle;
		}

		protected virtual void ResetTitleFont()
		{
			TitleFont = ms_FontTitle;
		}

		protected virtual void ResetTextAlignment()
		{
			// Writes the field directly, bypassing the TextAlignment setter.
			m_eTextAllignment = StringAlignment.Center;
		}

		protected virtual void ResetTheme()
		{
			this.Theme = Theme._Default;
		}

		/// <summary>
		/// Index of the button clicked. When the modal box is closed (By closing the
		/// modal box or clicking on any button) it is set to the corresponding
		/// index, else it is set to -1.
		/// </summary>
		public int ClickedButtonIndex
		{
			get
			{
				return m_ClickedButton;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Also disposes the shared default fonts when they are the ones in use, since the font
			// fields may hold the same instances.
			if(disposing && components != null)
			{
				components.Dispose();
			}

			if(disposing)
			{
				if(m_fontMessageBox != null)
				{
					m_fontMessageBox.Dispose();
					m_fontMessageBox = null;
				}
				if(m_fontTitle != null)
				{
					m_fontTitle.Dispose();
					m_fontTitle = null;
				}
				if(m_fontButtons != null)
				{
					m_fontButtons.Dispose();
					m_fontButtons = null;
				}
				if(IconImage != null)
				{
					IconImage.Dispose();
					IconImage = null;
				}
				if(DesignerBitmap != null)
				{
					DesignerBitmap.Dispose();
					DesignerBitmap = null;
				}
				if(SoundStream != null)
				{
					SoundStream.Dispose();
					SoundStream = null;
				}
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}//  END Class : MessageBox
}//  END Namespace : EvreRex.MessageBox
