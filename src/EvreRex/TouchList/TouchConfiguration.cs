namespace EvreRex.TouchList
{
    /// <summary>
    /// Touch settings of a <see cref="TouchList"/>: how far a drag may pull the list past either
    /// end, and the frame interval of the flick and spring-back animation.
    /// </summary>
    public class TouchConfiguration
    {
        private int mMaxOverdragDistance = 20;
        private int mAnimationFrameInterval = 34;

        /// <summary>
        /// Pixels the list may be dragged past its first or last row; 0 turns over-scrolling off.
        /// </summary>
        public int MaxOverdragDistance
        {
            get { return mMaxOverdragDistance; }
            set { mMaxOverdragDistance = value; }
        }

        /// <summary>
        /// Milliseconds between two animation frames.
        /// </summary>
        public int AnimationFrameInterval
        {
            get { return mAnimationFrameInterval; }
            set { mAnimationFrameInterval = value; }
        }
    }
}
