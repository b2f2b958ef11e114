using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using EvreRex.Common.Drawing;
namespace EvreRex.iWheel
{
    /// <summary>
    /// A Cylinder that displays images.
    /// </summary>
    public class ImageCylinder
        : Cylinder, IDisposable
    {
        #region private fields

        // The image list to use...
        private ImageList fImages;

        // The alignment of the image
        private ContentAlignment fAlignment = ContentAlignment.MiddleCenter;

        // Have we been disposed?
        private bool _isDisposed;

        #endregion

        #region constructor

        /// <summary>
        /// Creates a new instance of ImageCylinder.
        /// </summary>
        public ImageCylinder()
            : base()
        {
            this.m_Data = new object[] { };
            fAlignment = ContentAlignment.MiddleCenter;
            _isDisposed = false;
        }

        #endregion

        #region public access properties

        /// <summary>
        /// Specifies how the cylinder positions the image.
        /// </summary>
        public ContentAlignment Alignment
        {
            get { return fAlignment; }
            set
            {
                if (fAlignment != value)
                {
                    fAlignment = value;
                    OnChanged(CylinderChangeType.ContentChanged);
                }
            }
        }
        /// <summary>
        /// Provides access to the ImageList associated with this
        /// control.
        /// </summary>
        public ImageList ImageList
        {
            get { return fImages; }
            set
            {
                // The cylinder owns the assigned ImageList. The previous list is disposed when
                // replaced, including when set to null, and the current one is disposed on
                // Dispose. A list shared with other controls is disposed along with it.
                if (fImages != value)
                {
                    // Clear out any previous image list...
                    ResetImageList();
                    fImages = value;
                    OnChanged(CylinderChangeType.ContentChanged);
                }
            }
        }

        /// <summary>
        /// Returns the current collection of images
        /// associated with this image cylinder.
        /// </summary>
        public int[] ImageIndices
        {
            // Array.CopyTo unboxes each element into the int array, so m_Data must hold only boxed
            // ints.
            get { int[] result = new int[m_Data.Length];
                  m_Data.CopyTo(result, 0);
                  return result;
            }
            set
            {
                // Each int is boxed into the object array, and DrawItem later casts the elements
                // back with (int).
                object[] obs = new object[value.Length];
                Array.Copy(value, obs, value.Length);
                SetData(obs);
            }
        }

        #endregion

        /// <summary>
        /// Handles the painting of each item when required.
        /// </summary>
        /// <param name="aGraphics">The graphics object to use.
        /// This graphics object is <em>always</em> a buffer.</param>
        /// <param name="aRectF">The rectangle representing the limits to paint
        /// within.</param>
        /// <param name="anIndex">The index of the current item being painted
        /// </param>
        protected override void DrawItem(Graphics aGraphics,
                                         RectangleF aRectF, int anIndex)
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("ImageCylinder");
            }
            // Only paint in bounds...
            if ((fImages == null) ||
                anIndex >= m_Data.Length ||
                (int)m_Data[anIndex] < 0 ||
                (int)m_Data[anIndex] >= fImages.Images.Count)
            {
                return;
            }

            // Images that are not a Bitmap are skipped. Each read of Images[] gives a new copy,
            // so the image is read once and disposed after drawing.
            Bitmap bmp = fImages.Images[(int)m_Data[anIndex]] as Bitmap;
            if (bmp != null)
            {
                Rectangle srcRect = new Rectangle(0, 0, bmp.Width, bmp.Height);
                Rectangle destRect = Rectangle.Round(aRectF);


                CalculateRectangles(ref srcRect, ref destRect);

                ImageAttributes att = new ImageAttributes();
                // The color of the top-left pixel is treated as transparent throughout the image.
                Color transparentcolor = bmp.GetPixel(0, 0);
                att.SetColorKey(transparentcolor, transparentcolor);
                
                aGraphics.DrawImage(bmp, 
                                    destRect, 
                                    srcRect.X, 
                                    srcRect.Y, 
                                    srcRect.Width, 
                                    srcRect.Height, 
                                    GraphicsUnit.Pixel,
                                     att);
                if (att != null)
                {
                    att.Dispose();
                    att = null;
                }
                bmp.Dispose();
            }
        }

        /// <summary>
        /// Indicates if the Alignment setting should be persisted
        /// or not.
        /// </summary>
        /// <returns></returns>
        protected virtual bool ShouldSerializeAlignment()
        {
            return (Alignment != ContentAlignment.MiddleCenter);
        }


        /// <summary>
        /// Calculates the source and destination rectangles based on the image
        /// and the alignment...
        /// </summary>
        /// <param name="srcRect"></param>
        /// <param name="destRect"></param>
        private void CalculateRectangles(ref Rectangle srcRect,
                                         ref Rectangle destRect)
        {
            // Alignment is matched by its enum name. Middle or Bottom set the vertical placement,
            // otherwise the image is top-aligned. Center or Right set the horizontal placement,
            // otherwise it is left-aligned.
            string strAlignment = Alignment.ToString();
            // Ok...
            if (strAlignment.Contains("Middle"))
            {
                if (srcRect.Height > destRect.Height)
                {
                    srcRect.Y = (int)Math.Round((float)(srcRect.Height - destRect.Height) / 2);
                }
                else
                {
                    // Example: a 40 px row and a 30 px image move destRect down by 5.
                    destRect.Y += (int)Math.Round((float)(destRect.Height - srcRect.Height) / 2);
                }
            }
            else if (strAlignment.Contains("Bottom"))
            {
                if (srcRect.Height > destRect.Height)
                {
                    srcRect.Y = srcRect.Height - destRect.Height;
                }
                else
                {
                    destRect.Y += destRect.Height - srcRect.Height;
                }
            }

            if (strAlignment.Contains("Center"))
            {
                if (srcRect.Width > destRect.Width)
                {
                    srcRect.X = (int)Math.Round((float)(srcRect.Width - destRect.Width) / 2);
                }
                else
                {
                    destRect.X += (int)Math.Round((float)(destRect.Width - srcRect.Width) / 2);
                }
            }
            else if (strAlignment.Contains("Right"))
            {
                if (srcRect.Width > destRect.Width)
                {
                    srcRect.X = srcRect.Width - destRect.Width;
                }
                else
                {
                    destRect.X += destRect.Width - srcRect.Width;
                }
            }
            // The destination always takes the source size, so images are never scaled. A source
            // larger than the destination is cropped to it, from the offset set above.
            srcRect.Width = Math.Min(srcRect.Width, destRect.Width);
            srcRect.Height = Math.Min(srcRect.Height, destRect.Height);
            destRect.Size = srcRect.Size;
        }

        private void ResetImageList()
        {
            if (fImages != null)
            {
                fImages.Dispose();
                fImages = null;
            }
        }
        #region IDisposable Members

        /// <summary>
        /// Cleans up the unmangaed resources of this
        /// control.
        /// </summary>
        public new void Dispose()
        {
            // Hides the base Dispose, but both reach the overridden Dispose(bool), so the image
            // list is released either way.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Cleans up this control. If the disposing
        /// value is false then only the unmanaged
        /// data will be cleaned up, otherwise
        /// every resource will be cleaned up.
        /// </summary>
        /// <param name="bDisposing">true if all resources should be
        /// cleaned up. If false then only the unmanaged resources should
        /// be cleaned up.</param>
        protected override void Dispose(bool bDisposing)
        {
            // Uses its own flag, separate from the one the base class keeps.
            if (!_isDisposed)
            {
                base.Dispose(bDisposing);
                if (bDisposing)
                {
                    ResetImageList();
                }
                _isDisposed = true;
            }
        }

        /// <summary>
        /// Releases this instance from memory.
        /// </summary>
        ~ImageCylinder()
        {
            Dispose(false);
        }

        #endregion
    }
}
