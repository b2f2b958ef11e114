/// <summary>
/// Holds a pair of ints; IntRect uses it for a size, with X as width and Y as height. It offers
/// component-wise addition and subtraction that return new values, field-by-field equality and a
/// test for both components being zero.
/// </summary>
internal struct IntVector {
    public int X;
    public int Y;
    public IntVector(IntVector other) {
        X = other.X;
        Y = other.Y;
    }
    public IntVector(int x, int y) {
        X = x;
        Y = y;
    }
    public static IntVector operator +(IntVector left, IntVector right) {
        return new IntVector(left.X + right.X, left.Y + right.Y);
    }
    public static IntVector operator -(IntVector left, IntVector right) {
        return new IntVector(left.X - right.X, left.Y - right.Y);
    }
    public override bool Equals(object obj) {
        if (obj == null || !(obj is IntVector)) {
            return false;
        }
        return EqualsVector((IntVector)obj);
    }
    public bool EqualsVector(IntVector other) {
        return X == other.X && Y == other.Y;
    }
    public bool IsZero() {
        return X == 0 && Y == 0;
    }
}
