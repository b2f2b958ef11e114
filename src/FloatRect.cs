/*
 * Holds a float rectangle as origin plus size, with the right and bottom edges derived as X +
 * Width and Y + Height. Inflate, Offset and Intersect change the struct in place, so they must be
 * called on a variable; on a copy returned from a property the change is lost. Intersection and
 * union are static, write their result through an out parameter and return whether that result has
 * any area.
 */
using System;

internal struct FloatRect {
    public float X;
    public float Y;
    public float Width;
    public float Height;
    public FloatRect(float x, float y, float width, float height) {
        X = x;
        Y = y;
        Width = width;
        Height = height;
    }
    public FloatRect(FloatPoint position, FloatSize size) {
        X = position.X;
        Y = position.Y;
        Width = size.X;
        Height = size.Y;
    }
    public FloatRect Clone() {
        return new FloatRect(X, Y, Width, Height);
    }
    public void CopyPosition(out FloatPoint position) {
        position.X = X;
        position.Y = Y;
    }
    public void CopySize(out FloatSize size) {
        size.X = Width;
        size.Y = Height;
    }
    public void CopyTo(out FloatRect target) {
        target.X = X;
        target.Y = Y;
        target.Width = Width;
        target.Height = Height;
    }
    public float Left() {
        return X;
    }
    public float Top() {
        return Y;
    }
    public float Right() {
        return X + Width;
    }
    public float Bottom() {
        return Y + Height;
    }
    /// <summary>
    /// A side of at most float.Epsilon counts as zero, so a negative width or height also makes the
    /// rectangle empty.
    /// </summary>
    public bool IsEmpty() {
        return Width <= float.Epsilon || Height <= float.Epsilon;
    }
    public override bool Equals(object obj) {
        if (obj == null || !(obj is FloatRect)) {
            return false;
        }
        return EqualsRect((FloatRect)obj);
    }
    public bool EqualsRect(FloatRect other) {
        return X == other.X && Y == other.Y && Width == other.Width && Height == other.Height;
    }
    /// <summary>
    /// Half-open test: the left and top edges are inside, the right and bottom edges are not; for X
    /// 0 and Width 10, x 10 is outside.
    /// </summary>
    public bool ContainsPoint(float x, float y) {
        return x >= X && x < X + Width && y >= Y && y < Y + Height;
    }
    public bool ContainsPoint(FloatPoint point) {
        return ContainsPoint(point.X, point.Y);
    }
    /// <summary>
    /// Edges may coincide, so a rectangle equal to this one counts as contained.
    /// </summary>
    public bool ContainsRect(FloatRect rect) {
        return X <= rect.X && rect.Right() <= Right() && Y <= rect.Y && rect.Bottom() <= Bottom();
    }
    /// <summary>
    /// Each side moves outward by dx or dy, so the size grows by twice that amount: 0,0,10,10
    /// inflated by 2,2 becomes -2,-2,14,14. Negative amounts shrink it.
    /// </summary>
    public void Inflate(float dx, float dy) {
        X -= dx;
        Y -= dy;
        Width += 2f * dx;
        Height += 2f * dy;
    }
    public void Inflate(FloatPoint amount) {
        Inflate(amount.X, amount.Y);
    }
    /// <summary>
    /// The overlap overwrites this rectangle even when it is empty; the return value tells whether
    /// any area is left.
    /// </summary>
    public bool Intersect(FloatRect rect) {
        return IntersectRects(out this, this, rect);
    }
    /// <summary>
    /// Disjoint inputs give a zero or negative size. For example, spans 0..10 and 20..30 give left
    /// 20 and right 10, so Width is -10; the result keeps those values and false is returned.
    /// </summary>
    public static bool IntersectRects(out FloatRect result, FloatRect first, FloatRect second) {
        float right = System.Math.Min(first.Right(), second.Right());
        float bottom = System.Math.Min(first.Bottom(), second.Bottom());
        float left = System.Math.Max(first.Left(), second.Left());
        float top = System.Math.Max(first.Top(), second.Top());
        result.X = left;
        result.Y = top;
        result.Width = right - left;
        result.Height = bottom - top;
        return !result.IsEmpty();
    }
    /// <summary>
    /// The comparisons are strict, so rectangles that only share an edge do not intersect.
    /// </summary>
    public bool IntersectsWith(FloatRect rect) {
        return Left() < rect.Right() && Top() < rect.Bottom() && Right() > rect.Left() && Bottom() > rect.Top();
    }
    /// <summary>
    /// Gives the bounding box of both inputs, empty ones included: a zero-size rectangle at 50,50
    /// still stretches the box to reach that point.
    /// </summary>
    public static bool UnionRects(out FloatRect result, FloatRect first, FloatRect second) {
        float right = System.Math.Max(first.Right(), second.Right());
        float bottom = System.Math.Max(first.Bottom(), second.Bottom());
        float left = System.Math.Min(first.Left(), second.Left());
        float top = System.Math.Min(first.Top(), second.Top());
        result.X = left;
        result.Y = top;
        result.Width = right - left;
        result.Height = bottom - top;
        return !result.IsEmpty();
    }
    public void Offset(FloatPoint amount) {
        Offset(amount.X, amount.Y);
    }
    public void Offset(float dx, float dy) {
        X += dx;
        Y += dy;
    }
}
