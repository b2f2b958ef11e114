/*
 * Holds an integer rectangle with the same operations and edge rules as FloatRect. Offset values
 * serve as positions and IntVector values as sizes. Right and bottom are X + Width and Y + Height,
 * and Inflate, Offset and Intersect change the struct in place.
 */
using System;

internal struct IntRect {
    public int X;
    public int Y;
    public int Width;
    public int Height;
    public IntRect(int x, int y, int width, int height) {
        X = x;
        Y = y;
        Width = width;
        Height = height;
    }
    public IntRect(Offset position, IntVector size) {
        X = position.X;
        Y = position.Y;
        Width = size.X;
        Height = size.Y;
    }
    public IntRect Clone() {
        return new IntRect(X, Y, Width, Height);
    }
    public void CopyPosition(out Offset position) {
        position.X = X;
        position.Y = Y;
    }
    public void CopySize(out IntVector size) {
        size.X = Width;
        size.Y = Height;
    }
    public void CopyTo(out IntRect target) {
        target.X = X;
        target.Y = Y;
        target.Width = Width;
        target.Height = Height;
    }
    public int Left() {
        return X;
    }
    public int Top() {
        return Y;
    }
    /// <summary>
    /// Evaluated in the default unchecked context, so X + Width beyond int.MaxValue wraps to a
    /// negative value instead of throwing.
    /// </summary>
    public int Right() {
        return X + Width;
    }
    public int Bottom() {
        return Y + Height;
    }
    /// <summary>
    /// There is no tolerance here: a side of 0 or less is empty, and a side of 1 is not.
    /// </summary>
    public bool IsEmpty() {
        return Width <= 0 || Height <= 0;
    }
    public override bool Equals(object obj) {
        if (obj == null || !(obj is IntRect)) {
            return false;
        }
        return EqualsRect((IntRect)obj);
    }
    public bool EqualsRect(IntRect other) {
        return X == other.X && Y == other.Y && Width == other.Width && Height == other.Height;
    }
    /// <summary>
    /// Half-open: for X 5 and Width 3, x values 5, 6 and 7 are inside and 8 is not.
    /// </summary>
    public bool ContainsPoint(int x, int y) {
        return x >= X && x < X + Width && y >= Y && y < Y + Height;
    }
    public bool ContainsPoint(Offset point) {
        return ContainsPoint(point.X, point.Y);
    }
    public bool ContainsRect(IntRect rect) {
        return X <= rect.X && rect.Right() <= Right() && Y <= rect.Y && rect.Bottom() <= Bottom();
    }
    /// <summary>
    /// For 10,10,4,4, Inflate(1, 1) gives 9,9,6,6; negative amounts shrink the rectangle.
    /// </summary>
    public void Inflate(int dx, int dy) {
        X -= dx;
        Y -= dy;
        Width += 2 * dx;
        Height += 2 * dy;
    }
    public void Inflate(Offset amount) {
        Inflate(amount.X, amount.Y);
    }
    /// <summary>
    /// The overlap replaces this rectangle even when it is empty.
    /// </summary>
    public bool Intersect(IntRect rect) {
        return IntersectRects(out this, this, rect);
    }
    /// <summary>
    /// For 0,0,5,5 and 8,0,5,5, left is 8 and right is 5, so Width is -3 and false is returned.
    /// </summary>
    public static bool IntersectRects(out IntRect result, IntRect first, IntRect second) {
        int right = System.Math.Min(first.Right(), second.Right());
        int bottom = System.Math.Min(first.Bottom(), second.Bottom());
        int left = System.Math.Max(first.Left(), second.Left());
        int top = System.Math.Max(first.Top(), second.Top());
        result.X = left;
        result.Y = top;
        result.Width = right - left;
        result.Height = bottom - top;
        return !result.IsEmpty();
    }
    /// <summary>
    /// Touching edges do not count: 0,0,5,5 and 5,0,5,5 do not intersect.
    /// </summary>
    public bool IntersectsWith(IntRect rect) {
        return Left() < rect.Right() && Top() < rect.Bottom() && Right() > rect.Left() && Bottom() > rect.Top();
    }
    public static bool UnionRects(out IntRect result, IntRect first, IntRect second) {
        int right = System.Math.Max(first.Right(), second.Right());
        int bottom = System.Math.Max(first.Bottom(), second.Bottom());
        int left = System.Math.Min(first.Left(), second.Left());
        int top = System.Math.Min(first.Top(), second.Top());
        result.X = left;
        result.Y = top;
        result.Width = right - left;
        result.Height = bottom - top;
        return !result.IsEmpty();
    }
    public void Offset(Offset amount) {
        Offset(amount.X, amount.Y);
    }
    public void Offset(int dx, int dy) {
        X += dx;
        Y += dy;
    }
}
