internal struct FloatSize
{
    public float X;

    public float Y;

    /// <summary>
    /// Copies both coordinates from an existing point.
    /// </summary>
    public FloatSize(FloatSize other)
    {
        X = other.X;
        Y = other.Y;
    }

    public FloatSize(float x, float y)
    {
        X = x;
        Y = y;
    }

    public static FloatSize operator +(FloatSize left, FloatSize right)
    {
        return new FloatSize(left.X + right.X, left.Y + right.Y);
    }

    public static FloatSize operator -(FloatSize left, FloatSize right)
    {
        return new FloatSize(left.X - right.X, left.Y - right.Y);
    }

    public override bool Equals(object obj)
    {
        if (obj == null || !(obj is FloatSize))
        {
            return false;
        }
        return IsEqualTo((FloatSize)obj);
    }

    public bool IsEqualTo(FloatSize other)
    {
        // Exact float comparison with no tolerance, so values that differ only by rounding are
        // unequal.
        return X == other.X && Y == other.Y;
    }

    public bool IsZero()
    {
        return X == 0f && Y == 0f;
    }
}
