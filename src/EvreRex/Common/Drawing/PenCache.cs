using System.Collections.Generic;
using System.Drawing;

namespace EvreRex.Common.Drawing
{
    /// <summary>
    /// Hands out one shared pen per colour and width, so painting code creates no pen per call.
    /// The pens stay alive for the program's lifetime and must not be disposed by the callers.
    /// </summary>
    internal static class PenCache
    {
        private static readonly Dictionary<KeyValuePair<int, float>, Pen> fPens =
            new Dictionary<KeyValuePair<int, float>, Pen>();

        public static Pen GetPen(Color aColor, float aWidth)
        {
            KeyValuePair<int, float> key = new KeyValuePair<int, float>(aColor.ToArgb(), aWidth);
            Pen pen;
            if (!fPens.TryGetValue(key, out pen))
            {
                pen = new Pen(aColor, aWidth);
                fPens.Add(key, pen);
            }
            return pen;
        }
    }
}
