using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace EvreRex.MessageBox {
    /// <summary>
    /// Defines a set of colors used to customize a theme
    /// </summary>
    public class ThemeColors : INotifyPropertyChanged {
        /// <summary>
        /// Backing delegate for PropertyChanged. Only the synchronized add and remove accessors
        /// below change it.
        /// </summary>
        private PropertyChangedEventHandler eventHandler;
        /// <summary>
        /// The default fields hold what the Reset methods restore and what the ShouldSerialize
        /// methods compare against. The base fields further down hold the current values the
        /// properties expose.
        /// </summary>
        private Color defaultGradientFillFromColor;
        private Color defaultGradientFillToColor;
        private Color defaultBorderColor;
        /// <summary>
        /// These start as empty InkColor instances until SetColors or CopyFrom replace them.
        /// </summary>
        private InkColor defaultButtonColorSelected = new InkColor();
        private Color defaultBackColor;
        private InkColor defaultButtonColorNormal = new InkColor();

        /// <summary>
        /// Current values, returned and replaced by the public properties.
        /// </summary>
        private Color baseGradientFillFromColor;
        private Color baseGradientFillToColor;
        private Color baseBackColor;
        private Color baseBorderColor;
        private InkColor baseButtonColorSelected = new InkColor();
        private InkColor baseButtonColorNormal = new InkColor();

        /// <summary>
        /// Initializes a new instance of the ThemeColors class using the default theme colors.
        /// </summary>
        public ThemeColors() {
            // Setting the properties raises PropertyChanged, but no handler can be attached yet,
            // so nobody is notified.
            GradientFillFromColor = MessageBoxPanel.defaultPrimaryColor;
            GradientFillToColor = MessageBoxPanel.defaultSecondaryColor;
            BackColor = MessageBoxPanel.defaultBackColor;
            BorderColor = MessageBoxPanel.defaultBorderColor;
            // ButtonColorNormal returns the current InkColor itself, so SetColors fills that
            // instance in place.
            ButtonColorNormal.SetColors(MessageBoxPanel.defaultInkColor1,
                MessageBoxPanel.defaultInkColor2, MessageBoxPanel.defaultInkColor3,
                MessageBoxPanel.defaultInkColor4);
            ButtonColorSelected.SetColors(MessageBoxPanel.defaultInkBorderColor1,
            MessageBoxPanel.defaultInkBorderColor2, MessageBoxPanel.defaultInkBorderColor3,
            MessageBoxPanel.defaultInkBorderColor4);
            // This must run last. It copies the colors just set into the defaults, so a new
            // instance reports nothing to serialize and Reset restores these colors.
            SetColors(GradientFillFromColor, GradientFillToColor, BackColor, BorderColor, ButtonColorSelected,
                ButtonColorNormal);
        }

        /// <summary>
        /// Initializes a new instance of the ThemeColors class using the supplied set of colors.
        /// </summary>
        /// <param name="aGradientFillFromColor">The first color in the gradient fill used in the Message Box background</param>
        /// <param name="aGradientFillToColor">The second color in the gradient fill used in the Message Box background</param>
        /// <param name="aBackColor">The color used for the background of the Message Box.</param>
        /// <param name="aBorderColor">The color used for the border of the Message Box.</param>
        /// <param name="aButtonColorSelected">The color of the location where text is drawn on the selected button.</param>
        /// <param name="aButtonColorNormal">The color of the location where text is drawn on the normal buttons.</param>
        public ThemeColors(Color aGradientFillFromColor, Color aGradientFillToColor, Color aBackColor, Color aBorderColor, InkColor aButtonColorSelected, InkColor aButtonColorNormal) {
            baseGradientFillFromColor = aGradientFillFromColor;
            baseGradientFillToColor = aGradientFillToColor;
            baseBackColor = aBackColor;
            baseBorderColor = aBorderColor;
            // The InkColor arguments are stored as given, so the caller's instances become the
            // current values. SetColors below gives the defaults their own new instances.
            baseButtonColorSelected = aButtonColorSelected;
            baseButtonColorNormal = aButtonColorNormal;
            SetColors(aGradientFillFromColor, aGradientFillToColor, aBackColor, aBorderColor, aButtonColorSelected, aButtonColorNormal);
        }

        /// <summary>
        /// Gets or sets the color of the location where text is drawn on the selected button.
        /// </summary>
        public InkColor ButtonColorSelected
        {
            get { return baseButtonColorSelected; }
            set {
                // PropertyChanged is raised only when the new value differs from the current one.
                if (baseButtonColorSelected != value) {
                    baseButtonColorSelected = value;
                    OnPropertyChanged("ButtonColorSelected");
                }
            }
        }

        /// <summary>
        /// Indicates whether the color for the selected button should be serialized.
        /// </summary>
        /// <returns>true if the value is different to the default color.</returns>
        protected virtual bool ShouldSerializeButtonColorSelected() {
            // Compares the four colors one by one, so a different instance holding the same colors
            // counts as unchanged.
            return !(baseButtonColorSelected.Color1 == defaultButtonColorSelected.Color1 && baseButtonColorSelected.Color2 == defaultButtonColorSelected.Color2 && baseButtonColorSelected.Color3 == defaultButtonColorSelected.Color3 && baseButtonColorSelected.Color4 == defaultButtonColorSelected.Color4);
        }

        /// <summary>
        /// Resets value back to the default color.
        /// </summary>
        protected virtual void ResetButtonColorSelected() {
            // A new instance keeps later edits to the current value from reaching the default. No
            // PropertyChanged is raised.
            baseButtonColorSelected = new InkColor(defaultButtonColorSelected);
        }

        /// <summary>
        /// Gets or sets the color of the location where text is drawn on the normal buttons.
        /// </summary>
        public InkColor ButtonColorNormal
        {
            get { return baseButtonColorNormal; }
            set
            {
                if (baseButtonColorNormal != value)
                {
                    baseButtonColorNormal = value;
                    OnPropertyChanged("ButtonColorNormal");
                }
            }
        }

        /// <summary>
        /// Indicates whether the color for the non-selected buttons should be serialized.
        /// </summary>
        /// <returns>true if the value is different to the default color.</returns>
        protected virtual bool ShouldSerializeButtonColorNormal() {
            // Same channel-by-channel comparison as for the selected button colors.
            return !(baseButtonColorNormal.Color1 == defaultButtonColorNormal.Color1 && baseButtonColorNormal.Color2 == defaultButtonColorNormal.Color2 && baseButtonColorNormal.Color3 == defaultButtonColorNormal.Color3 && baseButtonColorNormal.Color4 == defaultButtonColorNormal.Color4);
        }

        /// <summary>
        /// Resets value back to the default color.
        /// </summary>
        protected virtual void ResetButtonColorNormal() {
            // A new instance keeps the default apart from the current value. No PropertyChanged is
            // raised.
            baseButtonColorNormal = new InkColor(defaultButtonColorNormal);
        }

        /// <summary>
        /// Gets or sets the first color in the gradient fill used in the Message Box background
        /// </summary>
        public Color GradientFillFromColor
        {
            get { return baseGradientFillFromColor; }
            set {
                if (baseGradientFillFromColor != value) {
                    baseGradientFillFromColor = value;
                    OnPropertyChanged("GradientFillFromColor");
                }
            }
        }

        /// <summary>
        /// Indicates whether the first color in the gradient fill should be serialized.
        /// </summary>
        /// <returns>true if the value is different to the default color.</returns>
        protected virtual bool ShouldSerializeGradientFillFromColor() {
            // The designer's serializer finds this method and the matching Reset method by name,
            // so both names must follow the property name.
            return baseGradientFillFromColor != defaultGradientFillFromColor;
        }

        /// <summary>
        /// Resets value back to the default color.
        /// </summary>
        protected virtual void ResetGradientFillFromColor() {
            // Restores silently; PropertyChanged is not raised.
            baseGradientFillFromColor = defaultGradientFillFromColor;
        }

        /// <summary>
        /// Gets or sets the second color in the gradient fill used in the Message Box background
        /// </summary>
        public Color GradientFillToColor
        {
            get { return baseGradientFillToColor; }
            set {
                if (baseGradientFillToColor != value) {
                    baseGradientFillToColor = value;
                    OnPropertyChanged("GradientFillToColor");
                }
            }
        }

        /// <summary>
        /// Indicates whether the second color in the gradient fill should be serialized.
        /// </summary>
        /// <returns>true if the value is different to the default color.</returns>
        protected virtual bool ShouldSerializeGradientFillToColor() {
            return baseGradientFillToColor != defaultGradientFillToColor;
        }

        /// <summary>
        /// Resets value back to the default color.
        /// </summary>
        protected virtual void ResetGradientFillToColor() {
            baseGradientFillToColor = defaultGradientFillToColor;
        }

        /// <summary>
        /// Gets or sets the color used for the border of the Message Box.
        /// </summary>
        public Color BorderColor
        {
            get { return baseBorderColor; }
            set
            {
                if (baseBorderColor != value) {
                    baseBorderColor = value;
                    OnPropertyChanged("BorderColor");
                }
            }
        }

        /// <summary>
        /// Indicates whether the border color should be serialized.
        /// </summary>
        /// <returns>true if the value is different to the default color.</returns>
        protected virtual bool ShouldSerializeBorderColor() {
            return baseBorderColor != defaultBorderColor;
        }

        /// <summary>
        /// Resets value back to the default color.
        /// </summary>
        protected virtual void ResetBorderColor() {
            baseBorderColor = defaultBorderColor;
        }

        /// <summary>
        /// Gets or sets the color used for the background of the Message Box.
        /// </summary>
        public Color BackColor
        {
            get { return baseBackColor; }
            set
            {
                if (baseBackColor != value) {
                    baseBackColor = value;
                    OnPropertyChanged("BackColor");
                }
            }
        }

        /// <summary>
        /// Indicates whether the background color should be serialized.
        /// </summary>
        /// <returns>true if the value is different to the default color.</returns>
        protected virtual bool ShouldSerializeBackColor() {
            return baseBackColor != defaultBackColor;
        }

        /// <summary>
        /// Resets value back to the default color.
        /// </summary>
        protected virtual void ResetBackColor() {
            baseBackColor = defaultBackColor;
        }

        /// <summary>
        /// Replaces only the defaults. Current values are untouched and no listener is notified.
        /// </summary>
        internal void SetColors(Color aGradientFillFromColor, Color aGradientFillToColor, Color aBackColor, Color aBorderColor, InkColor aButtonColorSelected, InkColor aButtonColorNormal) {
            defaultGradientFillFromColor = aGradientFillFromColor;
            defaultGradientFillToColor = aGradientFillToColor;
            defaultBackColor = aBackColor;
            defaultBorderColor = aBorderColor;
            // New InkColor instances so that later changes to the caller's objects do not move the
            // defaults.
            defaultButtonColorSelected = new InkColor(aButtonColorSelected);
            defaultButtonColorNormal = new InkColor(aButtonColorNormal);
        }

        /// <summary>
        /// Takes the other theme's current values as this theme's defaults. This theme's current
        /// colors stay as they are.
        /// </summary>
        internal void CopyFrom(ThemeColors aColors)
        {
            defaultGradientFillFromColor = aColors.GradientFillFromColor;
            defaultGradientFillToColor = aColors.GradientFillToColor;
            defaultBackColor = aColors.BackColor;
            defaultBorderColor = aColors.BorderColor;
            defaultButtonColorSelected = new InkColor(aColors.ButtonColorSelected);
            defaultButtonColorNormal = new InkColor(aColors.ButtonColorNormal);
        }
        /// <summary>
        /// Always replaces the current values without raising PropertyChanged. With updateBaseToo
        /// the defaults take the same values, so afterwards nothing reports as changed.
        /// </summary>
        internal void CopyFromWithDefaults(ThemeColors aColors, bool updateBaseToo) {
            baseGradientFillFromColor = aColors.GradientFillFromColor;
            baseGradientFillToColor = aColors.GradientFillToColor;
            baseBackColor = aColors.BackColor;
            baseBorderColor = aColors.BorderColor;
            baseButtonColorSelected = new InkColor(aColors.ButtonColorSelected);
            baseButtonColorNormal = new InkColor(aColors.ButtonColorNormal);
            if (updateBaseToo) {
                defaultGradientFillFromColor = aColors.GradientFillFromColor;
                defaultGradientFillToColor = aColors.GradientFillToColor;
                defaultBackColor = aColors.BackColor;
                defaultBorderColor = aColors.BorderColor;
                defaultButtonColorSelected = new InkColor(aColors.ButtonColorSelected);
                defaultButtonColorNormal = new InkColor(aColors.ButtonColorNormal);
            }
        }

        #region INotifyEventsPropertyChanged Members
        /// <summary>
        /// Occurs when a property value is changed to notify any application (such as a Visual Studio design host) that a property value has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged {
            // Synchronized accessors keep a concurrent subscribe and unsubscribe from losing a
            // handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { eventHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { eventHandler -= value; }
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="PropertyChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) {
            // Does nothing when no handler is attached.
            if (eventHandler != null)
                eventHandler(this, e);
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="aName">Name of the property that changed.</param>
        protected virtual void OnPropertyChanged(string aName) {
            // The event args are only built when someone listens.
            if (eventHandler != null) {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(aName);
                eventHandler(this, e);
            }
        }
        #endregion
        /// <summary>
        /// Returns the String representation of the ThemeColors class.
        /// </summary>
        /// <returns>string ThemeColors.</returns>
        public override string ToString() {
            // Fixed text that does not depend on the colors held.
            return "EvreRex.MessageBox.ThemeColors";
        }
    }
}
