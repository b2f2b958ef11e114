using System.ComponentModel;
using System.Drawing;

namespace EvreRex.TouchList
{
    /// <summary>
    /// The images (PNGs with alpha) that image item styles show by index.
    /// </summary>
    public class PngImageList : INotifyPropertyChanged
    {
        private Image[] mImages = new Image[0];

        public event PropertyChangedEventHandler PropertyChanged;

        public Image[] Images
        {
            get { return mImages; }
            set
            {
                mImages = value ?? new Image[0];
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Images"));
            }
        }
    }
}
