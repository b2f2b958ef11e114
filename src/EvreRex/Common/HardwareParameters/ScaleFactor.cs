using System;
using System.Drawing;

namespace EvreRex.Common.HardwareParameters
{
    /// <summary>
    /// The screen's scale against the 96 dpi that sizes are designed for.
    /// </summary>
    public static class ScaleFactor
    {
        private static SizeF? scaleDimensions;

        public static SizeF ScaleDimensions
        {
            get
            {
                if (scaleDimensions == null)
                {
                    using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                    {
                        scaleDimensions = new SizeF(g.DpiX / 96f, g.DpiY / 96f);
                    }
                }
                return scaleDimensions.Value;
            }
        }
    }
}
