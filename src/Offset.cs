/*
 * Integer 2D offset with component-wise addition, subtraction and value equality.
 */
using System;

internal struct Offset
{
    public int X;
    public int Y;

    public Offset(Offset p_pointF)
    {
        X = p_pointF.X;
        Y = p_pointF.Y;
    }
    public Offset(IntVector p_point)
    {
        X = p_point.X;
        Y = p_point.Y;
    }
    public Offset(int p_X, int p_Y)
    {
        X = p_X;
        Y = p_Y;
    }

    /// <summary>
    /// Adds X to X and Y to Y with no overflow check: (3,4) + (1,1) = (4,5).
    /// </summary>
    public static Offset operator + (Offset pt1, Offset pt2)
    {
        return new Offset(pt1.X + pt2.X, pt1.Y + pt2.Y);
    }

    /// <summary>
    /// (3,4) - (1,1) = (2,3).
    /// </summary>
    public static Offset operator - (Offset pt1, Offset pt2)
    {
        return new Offset(pt1.X - pt2.X, pt1.Y - pt2.Y);
    }

    /// <summary>
    /// Null and any object that is not an Offset compare false; an Offset is unboxed and compared
    /// field by field through IsEqualTo.
    /// </summary>
    public override bool Equals(Object obj)
    {
        if (obj == null || !(obj is Offset))
        {
            return false;

        }
        return IsEqualTo((Offset)obj);
    }

    public bool IsEqualTo(Offset p_pointF)
    {
        return (X == p_pointF.X) && (Y == p_pointF.Y);
    }
}
