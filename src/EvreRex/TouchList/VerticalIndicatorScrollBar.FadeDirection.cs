namespace EvreRex.TouchList
{
    public partial class VerticalIndicatorScrollBar
    {
        /// <summary>
        /// Direction of the running fade animation.
        /// </summary>
        private enum FadeDirection
        {
            FadeIn,
            FadeOut
        }
    }
}
