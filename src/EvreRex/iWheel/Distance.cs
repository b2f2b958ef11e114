using System.ComponentModel;

namespace EvreRex.iWheel
{
  /// <summary>
  /// A Distance object that notifies about changes of its properties
  /// </summary>
  public class Distance : INotifyPropertyChanged
  {
	 /// <summary>
	 /// Quantity is read in the unit given by Unit. The defaults are 0 pixels.
	 /// </summary>
	 int fQuantity = 0;
	 DistanceUnits fUnit = DistanceUnits.Pixels;

	 /// <summary>
	 /// Creates a new Distance object
	 /// </summary>
    public Distance(){}

	 ///<summary>
	 ///The quantity of the distance
	 ///</summary>
	 public int Quantity
	 {
		get { return fQuantity; }
		set 
		{
			// PropertyChanged fires only on an actual change, not on assigning the same value.
			if (fQuantity != value)
			{
				fQuantity = value;
				PropertyChangedEventArgs e = new PropertyChangedEventArgs("Quantity");
				OnDistanceChanged(e);
			}
		}
	 }

	 /// <summary>
	 /// The units of measurement for the Quantity property
	 /// </summary>
	 public DistanceUnits Unit
	 {
		get { return fUnit; }
		set
		{
			if (fUnit != value)
			{
				fUnit = value;
				PropertyChangedEventArgs e = new PropertyChangedEventArgs("Unit");
				OnDistanceChanged(e);
			}
		}
	 }


	 /// <summary>
	/// The event that is raise to indicate a distance has changed
	 /// </summary>
	 /// <param name="e"></param>
	 protected virtual void OnDistanceChanged(PropertyChangedEventArgs e)
	 {
		if (PropertyChanged != null)
			PropertyChanged(this, e);
	 }

	 /// <summary>
	 /// Provides a string representation of this object...
	 /// </summary>
	 /// <returns></returns>
    public override string ToString()
    {
		  // Gives "12 pix" or "50 %". A unit without a case here prints the number alone.
		  string units = string.Empty;
		  switch (Unit)
		  {
			  case DistanceUnits.Pixels:
				  units = " pix";
				  break;
			  case DistanceUnits.Percentage:
				  units = " %";
				  break;
		  }
	      return Quantity.ToString() + units;
    }

    #region INotifyPropertyChanged Members
	 /// <summary>
	 /// Occurs when a property value changes.
	 /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion
  }
}
