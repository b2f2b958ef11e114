using System;
using System.IO;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Collections.Generic;

namespace EvreRex.Keyboard
{
	/// <summary>
	/// Defines a virtual keyboard by using a collection of keys. This class
	/// is the main component of the virtual keyboard.
	/// </summary>
	public class Keyboard : IDisposable
	{
		#region members

		private Size m_Size;
		private Bitmap m_KeyboardBackground;
		private List<Key> m_Keys;
		private InkColor m_Background;
		private MemoryStream m_KeyboardMemory;
		private string m_KeyboardBackgroundArr;

		#endregion

		#region ctors

		/// <summary>
		/// Main ctor.
		/// </summary>
		public Keyboard()
		{
			// fill with default gray color values
			this.Background = new InkColor( Color.FromArgb( 103, 103, 103 ), Color.Transparent, Color.Transparent, Color.FromArgb( 54, 54, 52 ) );
		}

		#endregion

		#region exposured properties

		/// <summary>
		/// Gets or sets the visual as well as physical size which is important
		/// for all Keys in this collection.
		/// </summary>
		public Size Size
		{
			get
			{
				return this.m_Size;
			}
			set
			{
				this.m_Size = value;
			}
		}

		/// <summary>
		/// Gets or sets the keyboard (container for all keys) as baymap byte array.
		/// </summary>
		public string KeyboardImageArr
		{
			get
			{
				return this.m_KeyboardBackgroundArr;
			}
			set
			{
				// This plain string is not linked to KeyboardBackground or KeyboardBackgroundArr.
				// Null is stored as string.Empty.
				if( value != null )
				{
					this.m_KeyboardBackgroundArr = value;
				}
				else
				{
					this.m_KeyboardBackgroundArr = string.Empty;
				}
			}
		}

		/// <summary>
		/// Sets or gets the background color values for CE-User-GUI-element visuals.
		/// </summary>
		public InkColor Background
		{
			get
			{
				return m_Background;
			}
			set
			{
				if( value != m_Background )
				{
					m_Background = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the background image of the virtual keyboard.
		/// </summary>
		[DesignerIgnore]
		public Bitmap KeyboardBackground
		{
			get
			{
				return m_KeyboardBackground;
			}
			set
			{
				m_KeyboardBackground = value;
			}
		}

		/// <summary>
		/// Gets or sets the background image of the virtual keyboard as byte array.
		/// </summary>
		public string KeyboardBackgroundArr
		{
			get
			{
				if( this.KeyboardBackground != null )
				{
					byte[] arr = this.ConvertBitmap( this.KeyboardBackground );
					return Convert.ToBase64String( arr );
				}
				// Returns null when there is no image, so XmlSerializer leaves the element out.
				return null;
			}
			set
			{
				if( value != null )
				{
					// Decoding happens first, so a bad Base64 string throws before the current
					// background is disposed.
					byte[] arr = Convert.FromBase64String( value );
					if( this.KeyboardBackground != null )
					{
						this.DisposeBitmap();
					}
					// The stream is kept open for the bitmap's lifetime and closed in
					// DisposeBitmap.
					this.m_KeyboardMemory = new MemoryStream( arr );
					this.KeyboardBackground = new Bitmap( m_KeyboardMemory );
				}
				else
				{
					this.DisposeBitmap();
				}
			}
		}

		/// <summary>
		/// Sets or gets the virtual keyboard, which is represented as a collection of keys.
		/// </summary>
		public List<Key> Keys
		{
			get
			{
				// The list is created on first access, so Keys never returns null. XmlSerializer
				// fills the list through this getter.
				if( this.m_Keys == null )
				{
					this.m_Keys = new List<Key>();
				}
				return this.m_Keys;
			}
			set
			{
				if( value == null )
				{
					// Assigning null empties the existing list in place, so anyone else holding
					// that list sees it emptied. A non-null list is kept by reference, not copied.
					if( this.m_Keys != null )
					{
						this.m_Keys.Clear();
					}
					else
					{
						this.m_Keys = new List<Key>();
					}
				}
				else
				{
					this.m_Keys = value;
				}
			}
		}
		#endregion

		#region private methods

		/// <summary>
		/// Dispose the keyboard background which is of type of a bitmap and
		/// can be a memory stream.
		/// </summary>
		private void DisposeBitmap()
		{
			// The bitmap is disposed before its source stream, because it may still read from it.
			if( this.KeyboardBackground != null )
			{
				this.KeyboardBackground.Dispose();
				this.KeyboardBackground = null;
			}
			if( this.m_KeyboardMemory != null )
			{
				this.m_KeyboardMemory.Close();
				this.m_KeyboardMemory.Dispose();
				this.m_KeyboardMemory = null;
			}
		}

		/// <summary>
		/// Gets a byte array as mapping of the bitmap pixel values which
		/// is second best if the GC can't handle streams or objects.
		/// </summary>
		/// <param name="aBmp">	Background image of the keyboard as MS bitmap class.	</param>
		/// <returns>	PNG encoded bitmap data.	</returns>
		private byte[] ConvertBitmap( Bitmap aBmp )
		{
			MemoryStream stream = new MemoryStream();
			aBmp.Save( stream, System.Drawing.Imaging.ImageFormat.Png );
			return stream.ToArray();
		}

		#endregion

		#region dispose

		/// <summary>
		/// Dispose background bitmap and calls Dispose() on single Key objects.
		/// </summary>
		public void Dispose()
		{
			// The background goes with its stream. Each key disposes its own images. Then the list
			// is emptied, so the disposed keys are no longer reachable through this keyboard.
			this.DisposeBitmap();
			if( this.m_Keys != null )
			{
				foreach( Key entry in this.m_Keys )
				{
					entry.Dispose();
				}
				this.m_Keys.Clear();
			}
		}

		#endregion
	}
}
