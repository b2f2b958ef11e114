internal struct FloatPoint
{
    public float X;
    public float Y;

    public FloatPoint(FloatPoint point)
    {
        this.X = point.X;
        this.Y = point.Y;
    }
    public FloatPoint(FloatSize point)
    {
        this.X = point.X;
        this.Y = point.Y;
    }

    public FloatPoint(float x, float y)
    {
        this.X = x;
        this.Y = y;
    }

    public static FloatPoint operator +(FloatPoint point, FloatPoint value)
    {
        return new FloatPoint(point.X + value.X, point.Y + value.Y);
    }

    public static FloatPoint operator -(FloatPoint point, FloatPoint value)
    {
        return new FloatPoint(point.X - value.X, point.Y - value.Y);
    }

    public override bool Equals(object obj)
    {
        if (obj == null || !(obj is FloatPoint))
            return false;

        return EqualsValue((FloatPoint)obj);
    }

    public bool EqualsValue(FloatPoint obj)
    {
        return this.X == obj.X && this.Y == obj.Y;
    }
}
