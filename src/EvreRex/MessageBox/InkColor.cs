using System.ComponentModel;
using System.Drawing;

namespace EvreRex.MessageBox
{
    /// <summary>
    ///  Définit la couleur d'un Ink.
    /// </summary>
    public class InkColor : INotifyPropertyChanged
    {
        #region declaration des divers parametres des inks : couleurs

        /// <summary>
        ///  Notification de propriété modifiée
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;

        /// <summary>
        ///  Couleur 1 de l'ink
        /// </summary>
        Color color1;

        /// <summary>
        ///  Couleur 2 de l'ink
        /// </summary>
        Color color2;

        /// <summary>
        ///  Couleur 3 de l'ink
        /// </summary>
        Color color3;

        /// <summary>
        ///  Couleur 4 de l'ink
        /// </summary>
        Color color4;

        /// <summary>
        ///  Sauvegarde des valeurs (anti-CF défaut)
        /// </summary>
        internal InkColor DefaultColors;
        #endregion

        #region Code générée par le Concepteur de composants

        /// <summary>
        ///  Constructeur par défaut de la classe InkColor.
        /// </summary>
        public InkColor()
        {
        }

        /// <summary>
        ///  Constructeur de la classe InkColor.
        /// </summary>
        public InkColor(Color aColor1, Color aColor2, Color aColor3, Color aColor4)
        {
            // The defaults are all Color.Empty, so any non-empty colour given here makes the
            // ShouldSerialize methods return true.
            DefaultColors = new InkColor();
            DefaultColors.Color1 = Color.Empty;
            Color1 = aColor1;
            DefaultColors.Color2 = Color.Empty;
            Color2 = aColor2;
            DefaultColors.Color3 = Color.Empty;
            Color3 = aColor3;
            DefaultColors.Color4 = Color.Empty;
            Color4 = aColor4;
        }

        /// <summary>
        ///  Constructeur de la classe InkColor.
        /// </summary>
        public InkColor(InkColor anInkColor)
        {
            // The source must have non-null DefaultColors. The parameterless constructor leaves
            // DefaultColors null, so copying such an instance throws.
            DefaultColors = new InkColor();
            DefaultColors.Color1 = anInkColor.DefaultColors.Color1;
            Color1 = anInkColor.Color1;
            DefaultColors.Color2 = anInkColor.DefaultColors.Color2;
            Color2 = anInkColor.Color2;
            DefaultColors.Color3 = anInkColor.DefaultColors.Color3;
            Color3 = anInkColor.Color3;
            DefaultColors.Color4 = anInkColor.DefaultColors.Color4;
            Color4 = anInkColor.Color4;

        }

        #endregion
        #region OnPropertyChanged
        /// <summary>
        ///  Notification de propriété modifiée.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                propertyChanged += value;
            }
            remove
            {
                propertyChanged -= value;
            }
        }

        /// <summary>
        ///  Notification de propriété modifiée
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (propertyChanged != null)
            {
                propertyChanged(this, e);
            }
        }

        #endregion

        #region Gestion des couleurs
        /// <summary>
        ///  Couleur d'un ink.
        /// </summary>
        public Color Color1
        {
            get
            {
                return this.color1;
            }

            set
            {
                // The change is raised on every assignment, even when the value has not changed.
                this.color1 = value;
                OnPropertyChanged(new PropertyChangedEventArgs(StringResources2.ResolveString(-1873028083)));
            }
        }

        /// <summary>
        ///  Indique si la couleur a été modifiée.
        /// </summary>
        protected virtual bool ShouldSerializeColor1()
        {
            // All four ShouldSerialize methods test all four colours together, so either every
            // colour is serialized or none is. This requires DefaultColors to be non-null.
            if ((Color1.Equals(DefaultColors.Color1)) && (Color2.Equals(DefaultColors.Color2)) && (Color3.Equals(DefaultColors.Color3))
                && (Color4.Equals(DefaultColors.Color4)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///  Réinitialisation de la couleur de l'ink.
        /// </summary>
        protected virtual void ResetColor1()
        {
            // Resetting raises PropertyChanged through the setter.
            Color1 = DefaultColors.Color1;
        }

        /// <summary>
        ///  Couleur d'un ink.
        /// </summary>
        public Color Color2
        {
            get
            {
                return this.color2;
            }

            set
            {
                this.color2 = value;
                OnPropertyChanged(new PropertyChangedEventArgs(StringResources2.ResolveString(-1873028034)));
            }
        }

        /// <summary>
        ///  Indique si la couleur a été modifiée.
        /// </summary>
        protected virtual bool ShouldSerializeColor2()
        {
            if ((Color1.Equals(DefaultColors.Color1)) && (Color2.Equals(DefaultColors.Color2)) && (Color3.Equals(DefaultColors.Color3))
                && (Color4.Equals(DefaultColors.Color4)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///  Réinitialisation de la couleur de l'ink.
        /// </summary>
        protected virtual void ResetColor2()
        {
            Color2 = DefaultColors.Color2;
        }

        /// <summary>
        ///  Couleur d'un ink.
        /// </summary>
        public Color Color3
        {
            get
            {
                return this.color3;
            }

            set
            {
                this.color3 = value;
                OnPropertyChanged(new PropertyChangedEventArgs(StringResources2.ResolveString(-1873028053)));
            }
        }

        /// <summary>
        ///  Indique si la couleur a été modifiée.
        /// </summary>
        protected virtual bool ShouldSerializeColor3()
        {
            if ((Color1.Equals(DefaultColors.Color1)) && (Color2.Equals(DefaultColors.Color2)) && (Color3.Equals(DefaultColors.Color3))
                && (Color4.Equals(DefaultColors.Color4)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///  Réinitialisation de la couleur de l'ink.
        /// </summary>
        protected virtual void ResetColor3()
        {
            Color3 = DefaultColors.Color3;
        }

        /// <summary>
        ///  Couleur d'un ink.
        /// </summary>
        public Color Color4
        {
            get
            {
                return this.color4;
            }

            set
            {
                this.color4 = value;
                OnPropertyChanged(new PropertyChangedEventArgs(StringResources2.ResolveString(-1873028060)));
            }
        }

        /// <summary>
        ///  Indique si la couleur a été modifiée.
        /// </summary>
        protected virtual bool ShouldSerializeColor4()
        {
            if ((Color1.Equals(DefaultColors.Color1)) && (Color2.Equals(DefaultColors.Color2)) && (Color3.Equals(DefaultColors.Color3))
                && (Color4.Equals(DefaultColors.Color4)))
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        ///  Réinitialisation de la couleur de l'ink.
        /// </summary>
        protected virtual void ResetColor4()
        {
            Color4 = DefaultColors.Color4;
        }

        #endregion
        ///<summary>
        ///  Fixe les couleurs par défaut.
        ///</summary>
        internal void SetColors(Color p_aColor1, Color p_aColor2, Color p_aColor3, Color p_aColor4)
        {
            // A default holder is created on demand, so this also works after the parameterless
            // constructor.
            if (DefaultColors == null)
            {
                DefaultColors = new InkColor();
            }
            // Each current colour is set equal to its default, so the ShouldSerialize methods
            // return false right after this call. Each assignment raises PropertyChanged.
            DefaultColors.Color1 = p_aColor1;
            Color1 = p_aColor1;
            DefaultColors.Color2 = p_aColor2;
            Color2 = p_aColor2;
            DefaultColors.Color3 = p_aColor3;
            Color3 = p_aColor3;
            DefaultColors.Color4 = p_aColor4;
            Color4 = p_aColor4;
        }

        ///<summary>
        ///  Convertit les couleurs en chaîne de caractère.
        ///</summary>
        public override string ToString()
        {
            // The text depends only on whether colour 2 or colour 3 is still Color.Empty. Colours
            // 1 and 4 are not considered.
            if (color2.Equals(Color.Empty) || color3.Equals(Color.Empty))
                return StringResources2.ResolveString(-1873028015);
            return StringResources2.ResolveString(-1873027986);
        }
    }
}
