using EvreRex.MessageBox;

namespace EvreRex.MessageBox
{
    /// <summary>
    /// Provides settings specific to Windows Mobile or Pocket PC.
    /// </summary>
    public class WinCESettings
    {
        /// <summary>
        /// Gets or sets whether the PNG library is used.
        /// </summary>
        public static bool UsePngLibrary;
        /// <summary>
        /// Gets or sets whether complex graphical controls should rely on a managed gradient (performance is decreased).
        /// </summary>        
        public static bool UseManagedGradient {
            // Forwards to MessageBoxModal, so this switch and that static value are one setting.
            get { return MessageBoxModal.UseManagedGradient; }
            set { MessageBoxModal.UseManagedGradient = value; }
        }


        /// <summary>
        /// Gets or sets whether drawing avoids GDI+.
        /// </summary>
        public static bool DisableGdiPlus {
            // True switches InkPainter into its managed mode; the value is stored there, not here.
            get { return InkPainter.ManagedMode; }
            set { InkPainter.ManagedMode = value; }
        }


    }
}
