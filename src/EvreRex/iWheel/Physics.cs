using System;
using System.Windows.Forms;

namespace EvreRex.iWheel
{
    /// <summary>
    /// How a cylinder settles once a spin has run out: on the item nearest the centre
    /// (Closest), on the next item in the spin's direction (Directional), or not at all (None).
    /// </summary>
    internal enum CenterMode
    {
        None,
        Closest,
        Directional
    }

    /// <summary>
    /// What a <see cref="Physics"/> object moves: scrolled by pixels, told when a spin has run out
    /// and when the whole animation is over.
    /// </summary>
    internal interface IAnimationTarget
    {
        void ScrollX(int nAmount);
        void ScrollY(int nAmount);
        void SpinningComplete();
        void CenterAfterSpin(CenterMode aMode);
    }

    /// <summary>
    /// The kinetic spin of one cylinder. A drag scrolls the target by the finger's movement; a
    /// release while the finger still moves (a flick) keeps it spinning at that speed, braked
    /// every frame, and once the spin runs out the target is asked to centre an item
    /// (<see cref="CenterMode.Directional"/>; a plain release asks for <see cref="CenterMode.Closest"/>).
    /// Centring runs through <see cref="AnimateToOffset"/>, which ends with SpinningComplete.
    /// The frames come from a Windows Forms timer on the thread that created the cylinder.
    /// </summary>
    internal class Physics
    {
        /// <summary>
        /// The most pixels moved per frame while tuning the cylinder onto an item.
        /// </summary>
        public static int TuneStep = 4;

        /// <summary>
        /// The braking: every second of a spin, the speed (pixels per millisecond) drops by the
        /// additive term plus the linear term times the speed, until it reaches 0.
        /// </summary>
        public float breakingAdditiveTerm = 1.0f;
        public float breakingLinearTerm = 0.5f;

        // Frame interval (ms); a release slower than MinFlickSpeed (px/ms), or after the finger
        // rested MaxFlickPause ms, is no flick.
        private const int FrameInterval = 20;
        private const float MinFlickSpeed = 0.1f;
        private const int MaxFlickPause = 100;

        private readonly IAnimationTarget fTarget;
        private readonly Timer fTimer = new Timer();
        private bool fSpinning;
        private float fSpeed;
        private float fCarry;
        private int fTuneRest;
        private int fLastX, fLastY, fLastTime, fLastFrame;

        public Physics(IAnimationTarget aTarget)
        {
            fTarget = aTarget;
            fTimer.Interval = FrameInterval;
            fTimer.Tick += new EventHandler(OnFrame);
        }

        /// <summary>
        /// True when neither a spin nor a centring is running.
        /// </summary>
        public bool Finished()
        {
            return !fTimer.Enabled;
        }

        /// <summary>
        /// Stops any animation at once, with no further call to the target.
        /// </summary>
        public void StopOffScreen()
        {
            fTimer.Enabled = false;
            fSpinning = false;
            fSpeed = 0;
            fTuneRest = 0;
        }

        /// <summary>
        /// Scrolls the target by (x, y) pixels in steps of at most <see cref="TuneStep"/>, then
        /// calls SpinningComplete. Only the vertical part is animated: the cylinders do not
        /// scroll horizontally.
        /// </summary>
        public void AnimateToOffset(int x, int y)
        {
            StopOffScreen();
            fTuneRest = y;
            if (fTuneRest == 0)
            {
                fTarget.SpinningComplete();
                return;
            }
            Start();
        }

        public void AnimateMouseDown(int x, int y)
        {
            StopOffScreen();
            fLastX = x;
            fLastY = y;
            fLastTime = Environment.TickCount;
        }

        public void AnimateDrag(int x, int y)
        {
            // Moving the finger up scrolls forward, to the following items.
            int dx = fLastX - x, dy = fLastY - y;
            if ((dx == 0) && (dy == 0))
            {
                return;
            }
            int now = Environment.TickCount;
            float speed = (float)dy / Math.Max(1, now - fLastTime);
            // The speed is smoothed over the last two moves.
            fSpeed = (now - fLastTime > MaxFlickPause) ? speed : (fSpeed + speed) / 2;
            fLastX = x;
            fLastY = y;
            fLastTime = now;
            fTarget.ScrollX(dx);
            fTarget.ScrollY(dy);
        }

        public void AnimateMouseUp(int x, int y)
        {
            AnimateDrag(x, y);
            if ((Environment.TickCount - fLastTime > MaxFlickPause) || (Math.Abs(fSpeed) < MinFlickSpeed))
            {
                fTarget.CenterAfterSpin(CenterMode.Closest);
                return;
            }
            fSpinning = true;
            fCarry = 0;
            Start();
        }

        private void Start()
        {
            fLastFrame = Environment.TickCount;
            fTimer.Enabled = true;
        }

        private void OnFrame(object sender, EventArgs e)
        {
            int now = Environment.TickCount;
            int dt = Math.Min(Math.Max(now - fLastFrame, 1), 5 * FrameInterval);
            fLastFrame = now;
            int step;
            if (fSpinning)
            {
                float v0 = Math.Abs(fSpeed);
                float brake = (breakingAdditiveTerm + breakingLinearTerm * v0) / 1000f;
                float v1 = Math.Max(0, v0 - brake * dt);
                // The distance of this frame; a speed that runs out stops part-way through it.
                fCarry += Math.Sign(fSpeed) * (v0 + v1) / 2 * ((v1 > 0) ? dt : v0 / brake);
                step = (int)fCarry;
                fCarry -= step;
                fSpeed = Math.Sign(fSpeed) * v1;
            }
            else
            {
                step = Math.Sign(fTuneRest) * Math.Min(TuneStep, Math.Abs(fTuneRest));
                fTuneRest -= step;
            }
            if (step != 0)
            {
                fTarget.ScrollY(step);
            }
            // The target stops the animation at the end of a bounded list.
            if (!fTimer.Enabled)
            {
                return;
            }
            if (fSpinning && (fSpeed == 0))
            {
                fSpinning = false;
                fTimer.Enabled = false;
                fTarget.CenterAfterSpin(CenterMode.Directional);
            }
            else if (!fSpinning && (fTuneRest == 0))
            {
                fTimer.Enabled = false;
                fTarget.SpinningComplete();
            }
        }
    }
}
