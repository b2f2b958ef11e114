/*
 * Names the horizontal animation directions, plus none for no animation.
 */
namespace EvreRex.TouchList
{
    public enum AnimationDirection
    {
        None,
        LeftToRight,
        RightToLeft,
    }
}
