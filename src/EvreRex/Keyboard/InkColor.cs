using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;

namespace EvreRex.Keyboard
{
	/// <summary>
	/// A simple class to handle a four-color-value mixture, which is used to describe
	/// multiple color values for different start positions of CE-User-GUI elements (i.e. gradients).
	/// </summary>
	[System.Serializable]
	public class InkColor : INotifyPropertyChanged
	{
		#region members

		private Color m_Color1;
		private Color m_Color2;	
		private Color m_Color3;
		private Color m_Color4;

		#endregion

		#region ctors

		/// <summary>
		/// Main ctor.
		/// </summary>
		public InkColor()
		{
		}

		/// <summary>
		/// Extended ctor accepting a color value for each four color positions.
		/// </summary>
		/// <param name="aColor1">	First color.	</param>
		/// <param name="aColor2">	Second color.	</param>
		/// <param name="aColor3">	Third color.	</param>
		/// <param name="aColor4">	Fourth color.	</param>
		public InkColor( Color aColor1, Color aColor2, Color aColor3, Color aColor4 )
		{
			// Assigned through the properties so each one raises PropertyChanged. No handler can
			// be attached yet, so nothing is notified here.
			Color1 = aColor1;
			Color2 = aColor2;
			Color3 = aColor3;
			Color4 = aColor4;
		}

		#endregion		

		#region updating part events

		/// <summary>
		/// INotifyPropertyChanged interface method
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Delegate function for all properties of this class.
		/// </summary>
		/// <param name="e">	PropertyChangedEventArgs	</param>
		protected virtual void OnPropertyChanged( PropertyChangedEventArgs e )
		{
			if (PropertyChanged != null)
			{
				PropertyChanged( this, e );
			}
		}
		#endregion

		#region exposured properties

		/// <summary>
		/// Sets or gets the target color; ignoring visibility for automatic
		/// serialization process.
		/// </summary>
		[XmlIgnore()]
		[DesignerIgnore]
		public Color Color1
		{
			get
			{
				return m_Color1;
			}
			set
			{
				m_Color1 = value;
				// Raised on every assignment, even when the colour is unchanged. Loading from XML
				// goes through this setter too, so loading raises it as well.
				OnPropertyChanged( new PropertyChangedEventArgs( "Color1" ) );
			}
		}

		/// <summary>
		/// Serialization of ARGB presentation of Color1;
		/// </summary>
		[XmlElement()]
		public int SerializeColor1
		{
			get
			{
				// Only the 32-bit ARGB value is written, so a named colour comes back unnamed.
				// Color.Empty is written as 0, and 0 is read back as Color.Empty (transparent
				// black draws the same).
				return Color1.ToArgb();
			}
			set
			{
				Color1 = ( value == 0 ) ? Color.Empty : Color.FromArgb( value );
			}
		}

		[XmlIgnore()]
		[DesignerIgnore]
		public Color Color2
		{
			get
			{
				return m_Color2;
			}
			set
			{
				m_Color2 = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "Color2" ) );
			}
		}

		/// <summary>
		/// Serialization of ARGB presentation of Color2;
		/// </summary>
		[XmlElement()]
		public int SerializeColor2
		{
			get
			{
				return Color2.ToArgb();
			}
			set
			{
				Color2 = ( value == 0 ) ? Color.Empty : Color.FromArgb( value );
			}
		}

		[XmlIgnore()]
		[DesignerIgnore]
		public Color Color3
		{
			get
			{
				return m_Color3;
			}
			set
			{
				m_Color3 = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "Color3" ) );
			}
		}

		/// <summary>
		/// Serialization of ARGB presentation of Color3;
		/// </summary>
		[XmlElement()]
		public int SerializeColor3
		{
			get
			{
				return Color3.ToArgb();
			}
			set
			{
				Color3 = ( value == 0 ) ? Color.Empty : Color.FromArgb( value );
			}
		}

		[XmlIgnore()]
		[DesignerIgnore]
		public Color Color4
		{
			get
			{
				return m_Color4;
			}
			set
			{
				m_Color4 = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "Color4" ) );
			}
		}

		/// <summary>
		/// Serialization of ARGB presentation of Color4;
		/// </summary>
		[XmlElement()]
		public int SerializeColor4
		{
			get
			{
				return Color4.ToArgb();
			}
			set
			{
				Color4 = ( value == 0 ) ? Color.Empty : Color.FromArgb( value );
			}
		}
		#endregion

		#region pulbic methods

		/// <summary>
		/// Gets a string representation of an inkcolor value.
		/// </summary>
		/// <returns>	Description of a single color or a gradient fill.	</returns>
		public override string ToString()
		{
			// Either middle colour left empty makes this a single colour. Color1 and Color4 are
			// not checked.
			if( Color2.Equals( Color.Empty ) || Color3.Equals( Color.Empty ) )
			{
				return "Single Color";
			}
			return "Gradient Fill";
		}

		/// <summary>
		/// Gets a new instance of this class with same values.
		/// </summary>
		/// <returns>	New instance of this class.	</returns>
		public InkColor Clone()
		{
			// Color is a value type, so the four values are copied. The new instance starts with
			// no PropertyChanged subscribers.
			InkColor inkColor = new InkColor( this.Color1, this.Color2, this.Color3, this.Color4 );
			return inkColor;
		}
		#endregion
	}
}
