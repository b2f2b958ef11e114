using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace EvreRex.TouchList {
    /// <summary>
    /// Defines the configuration for ScrollBar.
    /// </summary>
    public class ScrollBarConfiguration : INotifyPropertyChanged {

        private bool mTrackLineVisible;
        private Color mTrackLineColor;
        private float mTrackLineWidth;
        private Color mScrollBarColor;
        private int mRadius;
        private int mWidth;

        /// <summary>
        /// These fields feed construction, ShouldSerialize and Reset. The DefaultValue attributes
        /// repeat them and must be kept in step. The colors have no DefaultValue attribute and rely
        /// on the ShouldSerialize and Reset methods alone.
        /// </summary>
        private bool mDefaultTrackLineVisible = true;
        private Color mDefaultTrackLineColor = Color.Silver;
        private float mDefaultTrackLineWidth = 1f;
        private Color mDefaultScrollBarColor = Color.DarkGray;
        private int mDefaultRadius = 3;
        private int mDefaultWidth = 3;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ScrollBarConfiguration() {
            // The fields are set directly, so construction raises no PropertyChanged.
            mTrackLineColor = mDefaultTrackLineColor;
            mTrackLineVisible = mDefaultTrackLineVisible;
            mTrackLineWidth = mDefaultTrackLineWidth;
            mScrollBarColor = mDefaultScrollBarColor;
            mRadius = mDefaultRadius;
            mWidth = mDefaultWidth;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the track line is visible or not.
        /// </summary>
        [DefaultValue(true)]
        [Description("Gets or sets a value indicating whether the track line is visible or not.")]
        public bool TrackLineVisible {
            get { return mTrackLineVisible; }
            set {
                // Raises PropertyChanged even for the same value. ScrollBarColor and Radius check
                // for a change first.
                mTrackLineVisible = value;

                OnPropertyChanged(this, new PropertyChangedEventArgs("TrackLineVisible"));
            }
        }
        /// <summary>
        /// Determines whether <see cref="TrackLineVisible"/> should be serialized.
        /// </summary>
        /// <returns>A value of <see langword="true" /> if <see cref="TrackLineVisible"/> should be serialized; otherwise, <see langword="false" />.</returns>
        protected virtual bool ShouldSerializeTrackLineVisible() {
            return TrackLineVisible != mDefaultTrackLineVisible;
        }

        /// <summary>
        /// Resets <see cref="TrackLineVisible"/> to default value.
        /// </summary>
        protected virtual void ResetTrackLineVisible() {
            TrackLineVisible = mDefaultTrackLineVisible;
        }

        /// <summary>
        /// Gets or sets the color that will be used to show the track line, or color of the area that will be used to draw the track line on.
        /// </summary>
        [Description("Gets or sets the color that will be used to show the track line, or color of the area that will be used to draw the track line on.")]
        public Color TrackLineColor {
            get { return mTrackLineColor; }
            set {

                // No equality check, so every assignment raises PropertyChanged.
                mTrackLineColor = value;

                OnPropertyChanged(this, new PropertyChangedEventArgs("TrackLineColor"));

            }
        }
        /// <summary>
        /// Determines whether <see cref="TrackLineColor"/> should be serialized.
        /// </summary>
        /// <returns>A value of <see langword="true" /> if <see cref="TrackLineColor"/> should be serialized; otherwise, <see langword="false" />.</returns>
        protected virtual bool ShouldSerializeTrackLineColor() {
            return TrackLineColor != mDefaultTrackLineColor;
        }

        /// <summary>
        /// Resets <see cref="TrackLineColor"/> to the default value.
        /// </summary>
        protected virtual void ResetTrackLineColor() {
            TrackLineColor = mDefaultTrackLineColor;
        }

        /// <summary>
        /// Gets or sets the width of the track line.
        /// </summary>
        [Description("Gets or sets the width of the track line.")]
        [DefaultValue(1f)]
        public float TrackLineWidth {
            get { return mTrackLineWidth; }
            set {

                // ShouldSerialize compares floats exactly, so any value other than 1f is
                // serialized.
                mTrackLineWidth = value;

                OnPropertyChanged(this, new PropertyChangedEventArgs("TrackLineWidth"));
            }
        }
        /// <summary>
        /// Determines whether <see cref="TrackLineWidth"/> should be serialized.
        /// </summary>
        /// <returns>A value of <see langword="true" /> if <see cref="TrackLineWidth"/> should be serialized; otherwise, <see langword="false" />.</returns>
        protected virtual bool ShouldSerializeTrackLineWidth() {
            return TrackLineWidth != mDefaultTrackLineWidth;
        }
        /// <summary>
        /// Resets <see cref="TrackLineWidth"/> to the default value.
        /// </summary>
        protected virtual void ResetTrackLineWidth() {
            TrackLineWidth = mDefaultTrackLineWidth;
        }

        /// <summary>
        /// Gets or sets the color of the scroll bar that will be drawn on the track line.
        /// </summary>
        [Description("Gets or sets the color of the scroll bar that will be drawn on the track line.")]
        public Color ScrollBarColor {
            get { return mScrollBarColor; }
            set {

                // Only a real change raises a notice, so resetting an already-default color stays
                // silent.
                if (mScrollBarColor != value) {
                    mScrollBarColor = value;
                    OnPropertyChanged(this, new PropertyChangedEventArgs("ScrollBarColor"));
                }
            }
        }
        /// <summary>
        /// Determines whether <see cref="ScrollBarColor"/> should be serialized.
        /// </summary>
        /// <returns>A value of <see langword="true" /> if <see cref="ScrollBarColor"/> should be serialized; otherwise, <see langword="false" />.</returns>
        protected virtual bool ShouldSerializeScrollBarColor() {
            return ScrollBarColor != mDefaultScrollBarColor;
        }
        /// <summary>
        /// Resets <see cref="ScrollBarColor"/> to the default value.
        /// </summary>
        protected virtual void ResetScrollBarColor() {
            ScrollBarColor = mDefaultScrollBarColor;
        }

        /// <summary>
        /// Gets or sets the radius of scroll bar that will be drawn on the track line.
        /// </summary>
        [DefaultValue(3)]
        [Description("Gets or sets the color of the scroll bar that will be drawn on the track line.")]
        public int Radius {
            get { return mRadius; }
            set {

                // Only a real change raises a notice.
                if (mRadius != value) {
                    mRadius = value;

                    OnPropertyChanged(this, new PropertyChangedEventArgs("Radius"));
                }
            }
        }
        /// <summary>
        /// Determines whether <see cref="Radius"/> should be serialized.
        /// </summary>
        /// <returns>A value of <see langword="true" /> if <see cref="Radius"/> should be serialized; otherwise, <see langword="false" />.</returns>
        protected virtual bool ShouldSerializeRadius() {
            return Radius != mDefaultRadius;
        }
        /// <summary>
        /// Resets <see cref="Radius"/> to the default value.
        /// </summary>
        protected virtual void ResetRadius() {
            Radius = mDefaultRadius;
        }

        /// <summary>
        /// Gets or sets the width of the scroll bar.
        /// </summary>
        [Description("Gets or sets the width of the scroll bar.")]
        [DefaultValue(3)]
        public int Width {
            get { return mWidth; }
            set {
                // No equality check, so every assignment raises PropertyChanged.
                mWidth = value;

                OnPropertyChanged(this, new PropertyChangedEventArgs("Width"));

            }
        }
        /// <summary>
        /// Determines whether <see cref="Width"/> should be serialized.
        /// </summary>
        /// <returns>A value of <see langword="true" /> if <see cref="Width"/> should be serialized; otherwise, <see langword="false" />.</returns>
        protected virtual bool ShouldSerializeWidth() {
            return Width != mDefaultWidth;
        }
        /// <summary>
        /// Resets <see cref="Width"/> to the default value.
        /// </summary>
        protected virtual void ResetWidth() {
            Width = mDefaultWidth;
        }

        #region PropertyChanged event declaration and firing.
        /// <summary>
        /// A property gets changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fires the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="sender"><see cref="Object"/> causing the call.</param>
        /// <param name="e"><see cref="PropertyChangedEventArgs"/> representing the event parameters.</param>
        protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e) {
            // The sender is passed through as given. Without subscribers, setters only update the
            // fields.
            if (PropertyChanged != null)
                PropertyChanged(sender, e);
        }
        #endregion PropertyChanged event declaration and firing.
    }
}
