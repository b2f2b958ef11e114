using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing.Drawing2D;

namespace EvreRex.Keyboard
{
	// EvreRex.MessageBox (the namespace) would hide WinForms' MessageBox here.
	using MessageBox = System.Windows.Forms.MessageBox;

	/// <summary>
	/// This class represents a clickable key. It is exposured in the visual form of a label.
	/// </summary>
	public class Key : IDisposable
	{
		#region members

		private InkColor m_Background;
		private InkColor m_BackgroundFocussed;
		private InkColor m_BackgroundPressed;
		private Color m_BorderColor;
		private Color m_BorderColorFocussed;
		private Color m_BorderColorPressed;
		private string m_CustomText;
		private string m_FontFamily;
		private string m_Name;
		private FontStyle m_FontStyle;
		private double m_FontSize;
		private Color m_ForeColor;
		private Color m_ForeColorFocussed;
		private Color m_ForeColorPressed;
		private Point m_Location;
		private Keys m_MappedKey;
		private int m_Radius;
		private Size m_Size;
		private Type m_Type;
		private SpecialKey m_SpecialKey;

		private Bitmap m_NormalImage;
		private Bitmap m_FocussedImage;
		private Bitmap m_PressedImage;
		private bool m_IsChecked;
		private string m_imageArr;
		private string m_imageFocussedArr;
		private string m_imagePressedArr;
		private MemoryStream m_NormalMemory;
		private MemoryStream m_FocusedMemory;
		private MemoryStream m_PressedMemory;

		private int m_TopRow;
		private int m_BottomRow;
		private int m_Index;
		private bool m_Focussed;

		#endregion

		#region ctors

		/// <summary>
		/// Main ctor.
		/// </summary>
		public Key()
		{
		}

		#endregion

		#region exposured properties

		/// <summary>
		/// Sets or gets the value for visual representation of the key as
		/// text appearance in ARGB.
		/// </summary>
		[XmlIgnore()]
		[DesignerIgnore]
		public Color ForeColor
		{
			get
			{
				return this.m_ForeColor;
			}
			set
			{
				if( value != m_ForeColor )
				{
					m_ForeColor = value;
				}
			}
		}

		/// <summary>
		/// Serialization of ARGB presentation of ForeColor;
		/// </summary>
		public int SerializeForeColor
		{
			get
			{
				return this.ForeColor.ToArgb();
			}
			set
			{
				// Alpha is part of the stored int, so a serialized 0 loads as a fully transparent
				// colour.
				this.ForeColor = Color.FromArgb( value );
			}
		}

		/// <summary>
		/// Sets or gets the font style of the key lable in the
		/// visual representation.
		/// </summary>
		public FontStyle FontStyle
		{
			get
			{
				return this.m_FontStyle;
			}
			set
			{
				m_FontStyle = value;
			}
		}

		/// <summary>
		/// Sets or gets the font size of the key lable in the
		/// visual representation.
		/// </summary>
		public double FontSize
		{
			get
			{
				return this.m_FontSize;
			}
			set
			{
				m_FontSize = value;
			}
		}

		/// <summary>
		/// Sets or gets the custom text which will appear in
		/// key's visual representation.
		/// </summary>
		public string CustomText
		{
			get
			{
				return this.m_CustomText;
			}
			set
			{
				if( value != m_CustomText )
				{
					m_CustomText = value;
				}
			}
		}

		/// <summary>
		/// Sets or gets the main background; In case that no key state was
		/// choosen, this one will be used.
		/// </summary>
		public InkColor Background
		{
			get
			{
				return m_Background;
			}
			set
			{
				// InkColor does not override the operator, so this compares references. The key
				// keeps the caller's instance, and later edits to it show on this key. Clone gives
				// a separate copy.
				if( value != m_Background )
				{
					m_Background = value;
				}
			}
		}

		/// <summary>
		/// Sets or gets the background used when this key is in focussed state.
		/// </summary>
		public InkColor BackgroundFocussed
		{
			get
			{
				return this.m_BackgroundFocussed;
			}
			set
			{
				if( value != m_BackgroundFocussed )
				{
					m_BackgroundFocussed = value;
				}
			}
		}

		/// <summary>
		/// Sets or gets the background which is used when this key is
		/// pressed.
		/// </summary>
		public InkColor BackgroundPressed
		{
			get
			{
				return this.m_BackgroundPressed;
			}
			set
			{
				if( value != m_BackgroundPressed )
				{
					m_BackgroundPressed = value;
				}
			}
		}

		/// <summary>
		/// Get or sets the key type which defines the conversion
		/// (image to interactive key and so on).
		/// </summary>
		public Type Type
		{
			get
			{
				return this.m_Type;
			}
			set
			{
				if( value != m_Type )
				{
					this.m_Type = value;
				}
			}
		}

		/// <summary>
		/// Sets or gets the special key, if the
		/// key is no button (regular key for text).
		/// </summary>
		public SpecialKey SpecialKey
		{
			get
			{
				return this.m_SpecialKey;
			}
			set
			{
				if( value != m_SpecialKey )
				{
					m_SpecialKey = value;
				}
			}
		}

		/// <summary>
		/// Sets or gets the visual location on the
		/// virtual keyboard.
		/// </summary>
		public Point Location
		{
			get
			{
				return this.m_Location;
			}
			set
			{
				if( value != m_Location )
				{
					m_Location = value;
				}
			}
		}

		/// <summary>
		/// Sets or gets the visual Size presentation of this key.
		/// </summary>
		public Size Size
		{
			get
			{
				return this.m_Size;
			}
			set
			{
				if( value != m_Size )
				{
					m_Size = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of the visual border of this key.
		/// </summary>
		[XmlIgnore()]
		[DesignerIgnore]
		public Color BorderColor
		{
			get
			{
				return this.m_BorderColor;
			}
			set
			{
				if( value != m_BorderColor )
				{
					m_BorderColor = value;
				}
			}
		}

		/// <summary>
		/// Serialization of ARGB presentation of BorderColor;
		/// </summary>
		public int SerializeBorderColor
		{
			get
			{
				return this.BorderColor.ToArgb();
			}
			set
			{
				this.BorderColor = Color.FromArgb( value );
			}
		}

		/// <summary>
		/// Sets or gets the amount of radius which will effect
		/// the visual representation of this key.
		/// </summary>
		public int Radius
		{
			get
			{
				return this.m_Radius;
			}
			set
			{
				if( value != m_Radius )
				{
					m_Radius = value;
				}
			}
		}

		/// <summary>
		/// Sets or gets the value of the ARGB which will be used to paint the
		/// text foreground color.
		/// </summary>
		[XmlIgnore()]
		[DesignerIgnore]
		public Color ForeColorFocussed
		{
			get
			{
				return this.m_ForeColorFocussed;
			}
			set
			{
				if( value != m_ForeColorFocussed)
				{
					m_ForeColorFocussed = value;
				}
			}
		}


		/// <summary>
		/// Serialization of ARGB presentation of ForeColorFocussed;
		/// </summary>
		public int SerializeForeColorFocussed
		{
			get
			{
				return this.ForeColorFocussed.ToArgb();
			}
			set
			{
				this.ForeColorFocussed = Color.FromArgb( value );
			}
		}

		/// <summary>
		/// Sets or gets the value of the ARGB which will be used to paint the
		/// text foreground color.
		/// </summary>
		[XmlIgnore()]
		[DesignerIgnore]
		public Color ForeColorPressed
		{
			get
			{
				return this.m_ForeColorPressed;
			}
			set
			{
				if( value != m_ForeColorPressed )
				{
					m_ForeColorPressed = value;
				}
			}
		}

		/// <summary>
		/// Serialization of ARGB presentation of ForeColorPressed;
		/// </summary>
		public int SerializeForeColorPressed
		{
			get
			{
				return this.ForeColorPressed.ToArgb();
			}
			set
			{
				this.ForeColorPressed = Color.FromArgb( value );
			}
		}

		/// <summary>
		/// Gets or sets the image in normal idle state as byte array.
		/// </summary>
		public string ImageArr
		{
			get
			{
				return this.m_imageArr;
			}
			set
			{
				// Null is stored as string.Empty, so after any assignment the getter returns a
				// non-null string. Before the first assignment it is still null. Unlike
				// NormalImageArr, this string is stored as given and not decoded into a bitmap.
				if( value != null )
				{
					this.m_imageArr = value;
				}
				else
				{
					this.m_imageArr = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the image in focussed state as byte array.
		/// </summary>
		public string ImageFocussedArr
		{
			get
			{
				return this.m_imageFocussedArr;
			}
			set
			{
				if( value != null )
				{
					this.m_imageFocussedArr = value;
				}
				else
				{
					this.m_imageFocussedArr = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the image in pressed state as byte array.
		/// </summary>
		public string ImagePressedArr
		{
			get
			{
				return this.m_imagePressedArr;
			}
			set
			{
				if( value != null )
				{
					this.m_imagePressedArr = value;
				}
				else
				{
					this.m_imagePressedArr = string.Empty;
				}
			}
		}

		/// <summary>
		/// Sets or gets a value if this key is shown as pressed.
		/// </summary>
		[XmlIgnore()]
		[DesignerIgnore]
		public bool IsChecked
		{
			get
			{
				return this.m_IsChecked;
			}
			set
			{
				this.m_IsChecked = value;
			}
		}

		/// <summary>
		/// Sets or gets the border color of this object, when focussed.
		/// </summary>
		[XmlIgnore()]
		[DesignerIgnore]
		public Color BorderColorFocussed
		{
			get
			{
				return this.m_BorderColorFocussed;
			}
			set
			{
				if( value != m_BorderColorFocussed )
				{
					m_BorderColorFocussed = value;
				}
			}
		}

		/// <summary>
		/// Serialization of ARGB presentation of BorderColorFocussed;
		/// </summary>
		public int SerializeBorderColorFocussed
		{
			get
			{
				return this.BorderColorFocussed.ToArgb();
			}
			set
			{
				this.BorderColorFocussed = Color.FromArgb( value );
			}
		}

		/// <summary>
		/// Sets or gets the border color of this object, when
		/// pressed.
		/// </summary>
		[XmlIgnore()]
		[DesignerIgnore]
		public Color BorderColorPressed
		{
			get
			{
				return this.m_BorderColorPressed;
			}
			set
			{
				if( value != m_BorderColorPressed )
				{
					m_BorderColorPressed = value;
				}
			}
		}

		/// <summary>
		/// Serialization of ARGB presentation of BorderColorPressed;
		/// </summary>
		public int SerializeBorderColorPressed
		{
			get
			{
				return this.BorderColorPressed.ToArgb();
			}
			set
			{
				this.BorderColorPressed = Color.FromArgb( value );
			}
		}

		/// <summary>
		/// Sets or gets the font family used in text visual representation
		/// of this key.
		/// </summary>
		public string SerializeFontFamily
		{
			get
			{
				return this.m_FontFamily;
			}
			set
			{
				// Same null-to-empty rule. This is the only public access to the font family.
				if( value != null )
				{
					this.m_FontFamily = value;
				}
				else
				{
					this.m_FontFamily = string.Empty;
				}
			}
		}

		/// <summary>
		/// Sets or gets the name of this key.
		/// </summary>
		public string Name
		{
			get
			{
				return this.m_Name;
			}
			set
			{
				if( value != m_Name )
				{
					m_Name = value;
				}
			}
		}

		/// <summary>
		/// Custom serialization of key. This method is needed, because XmlSerializer
		/// is not able to serialize Key enumeration types at once. Another solution
		/// would be the index access over an array loop at serialization.
		/// </summary>
		[XmlIgnore()]
		[DesignerIgnore]
		public Keys MappedKey
		{
			get
			{
				return this.m_MappedKey;
			}
			set
			{
				if( value != m_MappedKey )
				{
					m_MappedKey = value;
				}
			}
		}

		/// <summary>
		/// Serializes the key with its number.
		/// </summary>		
		public int SerializedMappedKey
		{
			get
			{
				// Keys is a flags enum, so modifier bits are stored together with the key code.
				// For example, Shift plus A is 65536 + 65 = 65601.
				return (int)this.MappedKey;
			}
			set
			{
				try
				{
					// A failed conversion shows a message box and leaves the key as Keys.None
					// instead of stopping the load.
					this.MappedKey = (System.Windows.Forms.Keys)value;
				}
				catch( Exception )
				{
					MessageBox.Show( "Error while accessing serialized Name: " + this.Name );
					this.MappedKey = System.Windows.Forms.Keys.None;
				}
			}
		}

		/// <summary>
		/// Gets or sets the normal looking as bitmap object.
		/// </summary>
		[XmlIgnore()]
		[DesignerIgnore]
		public Bitmap NormalImage
		{
			get
			{
				return m_NormalImage;
			}
			set
			{
				m_NormalImage = value;
			}
		}

		/// <summary>
		/// Gets or sets the normal looking as bytearray.
		/// </summary>
		public string NormalImageArr
		{
			get
			{
				// The bitmap is re-encoded as PNG on every read, so this is costly and any loaded
				// image format is written back as PNG. It returns null when there is no image,
				// which makes XmlSerializer leave the element out.
				if( this.NormalImage != null )
				{
					byte[] arr = this.ConvertBitmap( this.NormalImage );
					return Convert.ToBase64String( arr );
				}
				return null;
			}
			set
			{
				if( value != null )
				{
					// Decoding and the new bitmap come before the old image is disposed. A bad
					// Base64 string or data that is no image throws and leaves the current image
					// and stream in place.
					byte[] arr = Convert.FromBase64String( value );
					MemoryStream memory = new MemoryStream( arr );
					Bitmap image = new Bitmap( memory );
					if( this.NormalImage != null )
					{
						this.DisposeBitmap( this.NormalImage, this.m_NormalMemory );
					}

					// A Bitmap built from a stream needs that stream for its whole lifetime. The
					// stream is therefore kept here and closed only together with the bitmap in
					// DisposeBitmap.
					m_NormalMemory = memory;
					this.NormalImage = image;
				}
				else
				{
					this.DisposeBitmap( this.NormalImage, this.m_NormalMemory );
					this.NormalImage = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the focussed looking as bitmap object.
		/// </summary>
		[XmlIgnore()]
		[DesignerIgnore]
		public Bitmap FocussedImage
		{
			get
			{
				return m_FocussedImage;
			}
			set
			{
				m_FocussedImage = value;
			}
		}

		/// <summary>
		/// Gets or sets the focussed looking as bytearray.
		/// </summary>
		public string FocussedImageArr
		{
			get
			{
				if( this.FocussedImage != null )
				{
					byte[] arr = this.ConvertBitmap( this.FocussedImage );
					return Convert.ToBase64String( arr );
				}
				return null;
			}
			set
			{
				if( value != null )
				{
					// Same decode-then-dispose order and stream ownership as NormalImageArr.
					byte[] arr = Convert.FromBase64String( value );
					MemoryStream memory = new MemoryStream( arr );
					Bitmap image = new Bitmap( memory );
					if( this.FocussedImage != null )
					{
						this.DisposeBitmap( this.FocussedImage, this.m_FocusedMemory );
					}
					this.m_FocusedMemory = memory;
					this.FocussedImage = image;
				}
				else
				{
					this.DisposeBitmap( this.FocussedImage, this.m_FocusedMemory );
					this.FocussedImage = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the pressed looking as bitmap object.
		/// </summary>
		[XmlIgnore()]
		[DesignerIgnore]
		public Bitmap PressedImage
		{
			get
			{
				return m_PressedImage;
			}
			set
			{
				m_PressedImage = value;
			}
		}

		/// <summary>
		/// Gets or sets the pressed looking as bytearray.
		/// </summary>
		public string PressedImageArr
		{
			get
			{
				if( this.PressedImage != null )
				{
					byte[] arr = this.ConvertBitmap( this.PressedImage );
					return Convert.ToBase64String( arr );
				}
				return null;
			}
			set
			{
				if( value != null )
				{
					// Same decode-then-dispose order and stream ownership as NormalImageArr.
					byte[] arr = Convert.FromBase64String( value );
					MemoryStream memory = new MemoryStream( arr );
					Bitmap image = new Bitmap( memory );
					if( this.PressedImage != null )
					{
						this.DisposeBitmap( this.PressedImage, this.m_PressedMemory );
					}
					this.m_PressedMemory = memory;
					this.PressedImage = image;
				}
				else
				{
					this.DisposeBitmap( this.PressedImage, this.m_PressedMemory );
					this.PressedImage = null;
				}
			}
		}

		#endregion

		#region public methods

		/// <summary>
		/// Gets a clone of this object.
		/// </summary>
		/// <returns>	Clone of this object.	</returns>
		public Key Clone()
		{
			// Backgrounds are cloned and bitmaps copied rather than shared, so disposing the clone
			// does not dispose this key's images. The clone holds no memory streams, and its
			// bitmaps do not read from this key's streams (a GDI+ clone still would). Index, top and
			// bottom row, focus, IsChecked and the three plain image strings are not copied.
			Key key = new Key();

			if( this.Background != null )
			{
				key.Background = this.Background.Clone();
			}
			if( this.BackgroundFocussed != null )
			{
				key.BackgroundFocussed = this.BackgroundFocussed.Clone();
			}
			if( this.BackgroundPressed != null )
			{
				key.BackgroundPressed = this.BackgroundPressed.Clone();
			}

			key.BorderColor = this.BorderColor;
			key.BorderColorFocussed = this.BorderColorFocussed;
			key.BorderColorPressed = this.BorderColorPressed;

			if( this.CustomText != null )
			{
				key.CustomText = (string)this.CustomText.Clone();
			}

			key.ForeColor = this.ForeColor;
			key.ForeColorFocussed = this.ForeColorFocussed;
			key.ForeColorPressed = this.ForeColorPressed;

			key.Location = new Point( this.Location.X, this.Location.Y );
			key.MappedKey = this.MappedKey;

			if( this.Name != null )
			{
				key.Name = (string)this.Name.Clone();
			}
			if( this.NormalImage != null )
			{
				key.NormalImage = new Bitmap( this.NormalImage );
			}
			if( this.FocussedImage != null )
			{
				key.FocussedImage = new Bitmap( this.FocussedImage );
			}
			if( this.PressedImage != null )
			{
				key.PressedImage = new Bitmap( this.PressedImage );
			}
			key.Radius = this.Radius;
			key.Size = new Size( this.Size.Width, this.Size.Height );
			key.SpecialKey = this.SpecialKey;
			key.Type = this.Type;
			// Copied through the field, so a null font family stays null. Going through
			// SerializeFontFamily would turn it into an empty string.
			key.m_FontFamily = this.m_FontFamily;
			key.FontSize = this.FontSize;
			key.FontStyle = this.FontStyle;

			return key;
		}

		/// <summary>
		/// Dispose bitmap in the way, that the GC object pool will
		/// have a place for new image data.
		/// </summary>
		/// <param name="aBmp">		Target bitmap.	</param>
		/// <param name="aMemory">	Stream the bitmap was loaded from.	</param>
		private void DisposeBitmap( Bitmap aBmp, MemoryStream aMemory )
		{
			// The bitmap is disposed before the stream it was decoded from, because the bitmap may
			// still read from that stream.
			if( aBmp != null )
			{
				aBmp.Dispose();
				aBmp = null;
			}
			if( aMemory != null )
			{
				aMemory.Close();
				aMemory.Dispose();
				aMemory = null;
			}
		}

		/// <summary>
		/// Sets the visual location of this object.
		/// </summary>
		/// <param name="aLocation">	Point	</param>
		/// <param name="aChangeSizeAsWell">	Not used.	</param>
		internal void SetLocation( Point aLocation, bool aChangeSizeAsWell )
		{
			this.m_Location = aLocation;
		}

		/// <summary>
		/// Gets a byte array as mapping of the bitmap pixel values which
		/// is second best if the GC can't handle streams or objects.
		/// </summary>
		/// <param name="aBmp">	Normal, focussed or pressed looking of this key as MS bitmap class.	</param>
		/// <returns>	PNG encoded bitmap data.	</returns>
		private byte[] ConvertBitmap( Bitmap aBmp )
		{
			MemoryStream stream = new MemoryStream();
			// PNG encoding is lossless and keeps the alpha channel.
			aBmp.Save( stream, System.Drawing.Imaging.ImageFormat.Png );
			byte[] arrBmp = stream.ToArray();

			stream.Close();
			stream.Dispose();
			stream = null;
			return arrBmp;
		}

		#endregion

		#region dispose

		/// <summary>
		/// Clean Bitmap ressources.
		/// </summary>
		public void Dispose()
		{
			this.DisposeBitmap( this.m_PressedImage, this.m_PressedMemory );
			this.DisposeBitmap( this.m_FocussedImage, this.m_FocusedMemory );
			this.DisposeBitmap( this.m_NormalImage, this.m_NormalMemory );
		}

		#endregion

		#region internal methods

		/// <summary>
		/// Gets the index of this key in the navigator's key list.
		/// </summary>
		/// <returns>	Key list index.		</returns>
		internal int GetIndex()
		{
			// Index, top row and bottom row live only in fields with internal accessors. They are
			// never written to XML and never copied by Clone.
			return this.m_Index;
		}

		/// <summary>
		/// Sets the index of this key in the navigator's key list.
		/// </summary>
		/// <param name="anIndex">	Key list index.	</param>
		internal void SetIndex( int anIndex )
		{
			if( m_Index != anIndex )
			{
				m_Index = anIndex;				
			}
		}

		/// <summary>
		/// Gets the first navigation row (band) this key covers.
		/// </summary>
		/// <returns>	Top row.		</returns>
		internal int GetTopRow()
		{
			return this.m_TopRow;
		}

		/// <summary>
		/// Sets the first navigation row (band) this key covers.
		/// </summary>
		/// <param name="aTopRow">	Top row.	</param>
		internal void SetTopRow( int aTopRow )
		{
			if( m_TopRow != aTopRow )
			{
				m_TopRow = aTopRow;				
			}
		}

		/// <summary>
		/// Gets the last navigation row (band) this key covers.
		/// </summary>
		/// <returns>	Bottom row.		</returns>
		internal int GetBottomRow()
		{
			return this.m_BottomRow;
		}

		/// <summary>
		/// Sets the last navigation row (band) this key covers.
		/// </summary>
		/// <param name="aBottomRow">	Bottom row.	</param>
		internal void SetBottomRow( int aBottomRow )
		{
			if( m_BottomRow != aBottomRow )
			{
				m_BottomRow = aBottomRow;				
			}
		}

		/// <summary>
		/// Gets the center point of this key on
		/// the virtual keyboard.
		/// </summary>
		/// <returns>	Center point of this key.	</returns>
		internal Point GetCenter()
		{
			// Integer division rounds down. Location (10,20) with Size (45,31) gives the centre
			// (32,35).
			return new Point( this.Location.X + this.Size.Width / 2, this.Location.Y + this.Size.Height / 2 );
		}

		/// <summary>
		/// Gets the center position of the top side of this key.
		/// </summary>
		/// <returns>	Point which describes the top center of this key.	</returns>
		internal Point GetTopCenter()
		{
			Point pos = this.Location;
			return new Point( pos.X + this.Size.Width / 2, this.Location.Y );
		}

		/// <summary>
		/// Gets the center position of the bottom side of this key.
		/// </summary>
		/// <returns>	Point which describes the bottom center of this key.	</returns>
		internal Point GetBottomCenter()
		{
			Point pos = this.Location;
			return new Point( pos.X + this.Size.Width / 2, this.Location.Y + this.Size.Height );
		}

		/// <summary>
		/// Gets the center position of the left side of this key.
		/// </summary>
		/// <returns>	Point which describes the left center of this key.	</returns>
		internal Point GetLeftCenter()
		{
			Point pos = this.Location;
			return new Point( pos.X, this.Location.Y + this.Size.Height / 2 );
		}

		/// <summary>
		/// Gets the center position of the right side of this key.
		/// </summary>
		/// <returns>	Point which describes the right center of this key.	</returns>
		internal Point GetRightCenter()
		{
			Point pos = this.Location;
			return new Point( pos.X + this.Size.Width, this.Location.Y + this.Size.Height / 2 );
		}


		/// <summary>
		/// Gets the top y position of this key.
		/// </summary>
		/// <returns>	Top y value.	</returns>
		internal int GetTop()
		{
			return this.Location.Y;
		}

		/// <summary>
		/// Gets the bottom y position of this key.
		/// </summary>
		/// <returns>	Bottom y value.	</returns>
		internal int GetBottom()
		{
			// This is one past the last pixel row, matching Rectangle.Bottom. Y 20 with Height 31
			// gives 51.
			return this.Location.Y + this.Size.Height;
		}

		/// <summary>
		/// Gets the left x position.
		/// </summary>
		/// <returns>	Left x value.	</returns>
		internal int GetLeft()
		{
			return this.Location.X;
		}
		
		/// <summary>
		/// Gets the right x position.
		/// </summary>
		/// <returns>	Right x value.	</returns>
		internal int GetRight()
		{
			// This is one past the last pixel column, matching Rectangle.Right. X 10 with Width 45
			// gives 55.
			return this.Location.X + this.Size.Width;
		}

		/// <summary>
		/// Gets a drawable rect.
		/// </summary>
		/// <returns>	Bounds of this key.	</returns>
		internal Rectangle GetBounds()
		{
			return new Rectangle( this.m_Location.X, this.m_Location.Y, this.m_Size.Width, this.m_Size.Height );
		}

		/// <summary>
		/// Gets whether this key is focussed.
		/// </summary>
		public bool Focussed
		{			
			// Focussed has a getter only, so XmlSerializer skips it and focus is never saved. Only
			// SetFocussed changes it.
			get
			{
				return this.m_Focussed;
			}
		}

		/// <summary>
		/// Sets the focus state of this key.
		/// </summary>
		/// <param name="value">	New focus state.	</param>
		internal void SetFocussed( bool value )
		{
			if( this.m_Focussed != value )
			{
				this.m_Focussed = value;
			}
		}

		#endregion
	}
}
