/*
 * Wraps a native GDI+ path handle and builds, queries and reshapes the path by forwarding each
 * call to GdiPlusNative with that handle. Struct and point overloads unpack into coordinate
 * overloads, which make the native call. Calls routed through RecordStatus return their status and
 * also keep the latest failure in LastResult until TakeResult reads and clears it, so a caller can
 * run a series of additions and check once at the end. The wrapper owns its handle: Dispose
 * deletes it, Reset replaces it, and Clone returns a new wrapper owning a separate copy.
 */
using System;
using EvreRex.MessageBox;

internal sealed class NativePath: IDisposable
{

    /// <summary>
    /// Sticky error slot: RecordStatus writes only non-Ok values, and TakeResult resets it to Ok.
    /// </summary>
    protected GdiPlusStatus LastResult;
    /// <summary>
    /// Native path owned by this wrapper, passed straight to every GdiPlusNative call and cleared
    /// on disposal.
    /// </summary>
    internal PathHandle Handle;

    public NativePath()
        : this(default(GdiPlusFillMode))
    {
    }

    /// <summary>
    /// Stores the creation status directly, so LastResult holds Ok after success or the failure
    /// code otherwise.
    /// </summary>
    public NativePath(GdiPlusFillMode mode)
    {
        this.Handle = null;
        this.LastResult = GdiPlusNative.GdipCreatePath(mode, out this.Handle);
    }

    /// <summary>
    /// Adopts an existing native handle without copying it; Clone uses this so the new wrapper
    /// becomes the one that deletes the handle.
    /// </summary>
    protected NativePath(PathHandle handle)
    {
        this.LastResult = GdiPlusStatus.Ok;
        this.SetHandle(handle);
    }

    /// <summary>
    /// Makes a separate native copy of source's path; a failed clone is recorded in this wrapper's
    /// LastResult.
    /// </summary>
    public NativePath(NativePath source)
    {
        PathHandle clone = null;
        this.RecordStatus(GdiPlusNative.GdipClonePath(source.Handle, out clone));
        this.SetHandle(clone);
    }

    /// <summary>
    /// Struct overloads like this one unpack their argument and delegate, so the coordinate
    /// overload records the status.
    /// </summary>
    public GdiPlusStatus AddArc(IntRect rect, float first, float second)
    {
        return this.AddIntArc(rect.X, rect.Y, rect.Width, rect.Height, first, second);
    }

    public GdiPlusStatus AddArcF(FloatRect rect, float first, float second)
    {
        return this.AddFloatArc(rect.X, rect.Y, rect.Width, rect.Height, first, second);
    }

    public GdiPlusStatus AddIntArc(int x, int y, int width, int height, float first, float second)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathArcI(this.Handle, x, y, width, height, first, second));
    }

    public GdiPlusStatus AddFloatArc(float x, float y, float width, float height, float first, float second)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathArc(this.Handle, x, y, width, height, first, second));
    }

    public GdiPlusStatus AddBezier(Offset p1, Offset p2, Offset p3, Offset p4)
    {
        return this.AddIntBezier(p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y, p4.X, p4.Y);
    }

    public GdiPlusStatus AddBezierF(FloatPoint p1, FloatPoint p2, FloatPoint p3, FloatPoint p4)
    {
        return this.AddFloatBezier(p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y, p4.X, p4.Y);
    }

    public GdiPlusStatus AddIntBezier(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathBezierI(this.Handle, x1, y1, x2, y2, x3, y3, x4, y4));
    }

    public GdiPlusStatus AddFloatBezier(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathBezier(this.Handle, x1, y1, x2, y2, x3, y3, x4, y4));
    }

    /// <summary>
    /// The count sent is the full array length.
    /// </summary>
    public GdiPlusStatus AddIntBeziers(Offset[] points)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathBeziersI(this.Handle, points, points.Length));
    }

    public GdiPlusStatus AddBeziers(FloatPoint[] points)
    {
        int len = points.Length;
        // Fewer than four points cannot form one Bezier, so this returns Ok without calling native
        // code or touching LastResult.
        if (len < 4)
        {
            return GdiPlusStatus.Ok;
        }

        // Drops trailing points so the count is 4 + 3k: 9 points give (9 - 4) % 3 = 2, so 7 are
        // sent; 10 points give 0 and all 10 are sent.
        len -= (len - 4) % 3;
        return this.RecordStatus(GdiPlusNative.GdipAddPathBeziers(this.Handle, points, len));
    }

    public GdiPlusStatus AddClosedCurve(Offset[] points)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathClosedCurveI(this.Handle, points, points.Length));
    }

    public GdiPlusStatus AddClosedCurveF(FloatPoint[] points)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathClosedCurve(this.Handle, points, points.Length));
    }

    /// <summary>
    /// The closed-curve overloads differ only in point type and whether a tension is passed; each
    /// sends the full array length.
    /// </summary>
    public GdiPlusStatus AddClosedCurveTension(Offset[] points, float tension)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathClosedCurve2I(this.Handle, points, points.Length, tension));
    }

    public GdiPlusStatus AddClosedCurveFTension(FloatPoint[] points, float tension)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathClosedCurve2(this.Handle, points, points.Length, tension));
    }

    public GdiPlusStatus AddCurve(Offset[] points)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathCurveI(this.Handle, points, points.Length));
    }

    public GdiPlusStatus AddCurveF(FloatPoint[] points)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathCurve(this.Handle, points, points.Length));
    }

    public GdiPlusStatus AddCurveTension(Offset[] points, float tension)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathCurve2I(this.Handle, points, points.Length, tension));
    }

    public GdiPlusStatus AddCurveFTension(FloatPoint[] points, float tension)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathCurve2(this.Handle, points, points.Length, tension));
    }

    /// <summary>
    /// offset picks the first point used and numberOfSegments how many segments follow it, while
    /// the whole array is still passed.
    /// </summary>
    public GdiPlusStatus AddCurveSegments(Offset[] points, int offset, int numberOfSegments, float tension)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathCurve3I(this.Handle, points, points.Length, offset, numberOfSegments, tension));
    }

    public GdiPlusStatus AddCurveFSegments(FloatPoint[] points, int offset, int numberOfSegments, float tension)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathCurve3(this.Handle, points, points.Length, offset, numberOfSegments, tension));
    }

    public GdiPlusStatus AddEllipse(IntRect rect)
    {
        return this.AddIntEllipse(rect.X, rect.Y, rect.Width, rect.Height);
    }

    public GdiPlusStatus AddEllipseF(FloatRect rect)
    {
        return this.AddFloatEllipse(rect.X, rect.Y, rect.Width, rect.Height);
    }

    public GdiPlusStatus AddIntEllipse(int x, int y, int width, int height)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathEllipseI(this.Handle, x, y, width, height));
    }

    public GdiPlusStatus AddFloatEllipse(float x, float y, float width, float height)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathEllipse(this.Handle, x, y, width, height));
    }

    public GdiPlusStatus AddLine(Offset start, Offset end)
    {
        return this.AddIntLine(start.X, start.Y, end.X, end.Y);
    }

    public GdiPlusStatus AddLineF(FloatPoint start, FloatPoint end)
    {
        return this.AddFloatLine(start.X, start.Y, end.X, end.Y);
    }

    public GdiPlusStatus AddIntLine(int x1, int y1, int x2, int y2)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathLineI(this.Handle, x1, y1, x2, y2));
    }

    public GdiPlusStatus AddFloatLine(float x1, float y1, float x2, float y2)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathLine(this.Handle, x1, y1, x2, y2));
    }

    public GdiPlusStatus AddIntLines(Offset[] points)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathLine2I(this.Handle, points, points.Length));
    }

    public GdiPlusStatus AddLinesF(FloatPoint[] points)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathLine2(this.Handle, points, points.Length));
    }

    /// <summary>
    /// A null other is sent as a null handle rather than rejected here, so the native status
    /// decides the outcome; connect joins the added figure to the current one.
    /// </summary>
    public GdiPlusStatus AddPath(NativePath other, bool connect)
    {
        PathHandle otherHandle = null;
        if (other != null)
        {
            otherHandle = other.Handle;
        }

        return this.RecordStatus(GdiPlusNative.GdipAddPathPath(this.Handle, otherHandle, connect));
    }

    public GdiPlusStatus AddPie(IntRect rect, float first, float second)
    {
        return this.AddIntPie(rect.X, rect.Y, rect.Width, rect.Height, first, second);
    }

    public GdiPlusStatus AddPieF(FloatRect rect, float first, float second)
    {
        return this.AddFloatPie(rect.X, rect.Y, rect.Width, rect.Height, first, second);
    }

    public GdiPlusStatus AddIntPie(int x, int y, int width, int height, float first, float second)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathPieI(this.Handle, x, y, width, height, first, second));
    }

    public GdiPlusStatus AddFloatPie(float x, float y, float width, float height, float first, float second)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathPie(this.Handle, x, y, width, height, first, second));
    }

    public GdiPlusStatus AddIntPolygon(Offset[] points)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathPolygonI(this.Handle, points, points.Length));
    }

    public GdiPlusStatus AddPolygon(FloatPoint[] points)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathPolygon(this.Handle, points, points.Length));
    }

    /// <summary>
    /// Adds the rectangle as a four-point polygon walking top-left, bottom-left, bottom-right,
    /// top-right in y-down coordinates: x 0, y 0, width 10, height 5 give (0,0), (0,5), (10,5),
    /// (10,0).
    /// </summary>
    public GdiPlusStatus AddRectangle(FloatRect rect)
    {
        FloatPoint[] poly = new FloatPoint[4];
        poly[0] = new FloatPoint(rect.X, rect.Y);
        poly[1] = new FloatPoint(rect.X, rect.Y + rect.Height);
        poly[2] = new FloatPoint(rect.X + rect.Width, rect.Y + rect.Height);
        poly[3] = new FloatPoint(rect.X + rect.Width, rect.Y);
        FloatPoint[] pts = poly;
        return this.RecordStatus(GdiPlusNative.GdipAddPathPolygon(this.Handle, pts, 4));
    }

    public GdiPlusStatus AddRectangles(IntRect[] rects)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathRectanglesI(this.Handle, rects, rects.Length));
    }

    public GdiPlusStatus AddRectanglesF(FloatRect[] rects)
    {
        return this.RecordStatus(GdiPlusNative.GdipAddPathRectangles(this.Handle, rects, rects.Length));
    }

    /// <summary>
    /// Replaces the handle with a fresh empty path in the default fill mode rather than clearing in
    /// place, so a fill mode set earlier is lost; neither native status is recorded. ResetPath
    /// keeps the handle instead.
    /// </summary>
    public void Reset()
    {
        GdiPlusNative.GdipDeletePath(this.Handle);
        GdiPlusNative.GdipCreatePath(default(GdiPlusFillMode), out this.Handle);
    }

    public GdiPlusStatus ClearMarkers()
    {
        return this.RecordStatus(GdiPlusNative.GdipClearPathMarkers(this.Handle));
    }

    /// <summary>
    /// The returned wrapper owns the cloned handle, so both wrappers must be disposed; a failed
    /// clone is recorded on this instance, not on the returned one.
    /// </summary>
    public NativePath Clone()
    {
        PathHandle clone = null;
        this.RecordStatus(GdiPlusNative.GdipClonePath(this.Handle, out clone));
        return new NativePath(clone);
    }

    public GdiPlusStatus CloseAllFigures()
    {
        return this.RecordStatus(GdiPlusNative.GdipClosePathFigures(this.Handle));
    }

    public GdiPlusStatus CloseFigure()
    {
        return this.RecordStatus(GdiPlusNative.GdipClosePathFigure(this.Handle));
    }

    public void Dispose()
    {
        this.ReleaseHandle(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Handle is reset after deletion, so a second Dispose skips the native delete.
    /// </summary>
    protected void ReleaseHandle(bool disposing)
    {
        if (this.Handle != IntPtr.Zero)
        {
            GdiPlusNative.GdipDeletePath(this.Handle);
            this.Handle = default(PathHandle);
        }
    }

    public GdiPlusStatus Flatten(NativeMatrix wrapper, float width)
    {
        // A null wrapper sends a default matrix handle to the native call.
        MatrixHandle matrix = default(MatrixHandle);
        if (wrapper != null)
        {
            matrix = wrapper.nativeHandle;
        }

        return this.RecordStatus(GdiPlusNative.GdipFlattenPath(this.Handle, matrix, width));
    }

    public GdiPlusFillMode GetFillMode()
    {
        // On a failed call mode stays 0 and the failure shows only through TakeResult;
        // GetPointCount behaves the same way.
        GdiPlusFillMode mode = 0;
        this.RecordStatus(GdiPlusNative.GdipGetPathFillMode(this.Handle, out mode));
        return mode;
    }

    public GdiPlusStatus GetLastPoint(out FloatPoint position)
    {
        return this.RecordStatus(GdiPlusNative.GdipGetPathLastPoint(this.Handle, out position));
    }

    /// <summary>
    /// Reads and clears in one step: after AddLine fails and AddEllipse succeeds, TakeResult
    /// returns the AddLine status and a second TakeResult returns Ok.
    /// </summary>
    public GdiPlusStatus TakeResult()
    {
        GdiPlusStatus result = this.LastResult;
        this.LastResult = GdiPlusStatus.Ok;
        return result;
    }

    /// <summary>
    /// The caller sizes the array, for example from GetPointCount, and its length is the count the
    /// native call is told to fill.
    /// </summary>
    public GdiPlusStatus GetPoints(Offset[] points)
    {
        return this.RecordStatus(GdiPlusNative.GdipGetPathPointsI(this.Handle, points, points.Length));
    }

    public GdiPlusStatus GetPointsF(FloatPoint[] points)
    {
        return this.RecordStatus(GdiPlusNative.GdipGetPathPoints(this.Handle, points, points.Length));
    }

    /// <summary>
    /// Receives one type byte per path point, so data's length is the count sent.
    /// </summary>
    public GdiPlusStatus GetPathTypes(byte[] data)
    {
        return this.RecordStatus(GdiPlusNative.GdipGetPathTypes(this.Handle, data, data.Length));
    }

    public int GetPointCount()
    {
        int count = 0;
        this.RecordStatus(GdiPlusNative.GdipGetPointCount(this.Handle, out count));
        return count;
    }

    public bool HitTestPoint(Offset point, NativePen pen, Canvas canvas)
    {
        return this.HitTest(point.X, point.Y, pen, canvas);
    }

    public bool HitTestPointF(FloatPoint point, NativePen pen, Canvas canvas)
    {
        return this.HitTest(point.X, point.Y, pen, canvas);
    }

    /// <summary>
    /// Tests against the stroke the pen would draw along the path, not the filled interior that
    /// ContainsFloatPoint tests; the canvas supplies the native graphics handle for the test.
    /// </summary>
    public bool HitTest(float x, float y, NativePen pen, Canvas canvas)
    {
        bool hit;
        this.RecordStatus(GdiPlusNative.GdipIsOutlineVisiblePathPoint(this.Handle, x, y, pen.handle, canvas.handle, out hit));
        return hit;
    }

    public bool ContainsPoint(Offset point, Canvas canvas)
    {
        return this.ContainsIntPoint(point.X, point.Y, canvas);
    }

    public bool ContainsPointF(FloatPoint point, Canvas canvas)
    {
        return this.ContainsFloatPoint(point.X, point.Y, canvas);
    }

    /// <summary>
    /// Integer coordinates reach the same native entry as ContainsFloatPoint.
    /// </summary>
    public bool ContainsIntPoint(int x, int y, Canvas canvas)
    {
        bool inside;
        this.RecordStatus(GdiPlusNative.GdipIsVisiblePathPoint(this.Handle, x, y, canvas.handle, out inside));
        return inside;
    }

    public bool ContainsFloatPoint(float x, float y, Canvas canvas)
    {
        bool inside;
        this.RecordStatus(GdiPlusNative.GdipIsVisiblePathPoint(this.Handle, x, y, canvas.handle, out inside));
        return inside;
    }

    /// <summary>
    /// Same null-matrix handling as Flatten; the native call turns the path into a winding-mode
    /// outline.
    /// </summary>
    public GdiPlusStatus Outline(NativeMatrix wrapper, float width)
    {
        MatrixHandle matrix = default(MatrixHandle);
        if (wrapper != null)
        {
            matrix = wrapper.nativeHandle;
        }

        return this.RecordStatus(GdiPlusNative.GdipWindingModeOutline(this.Handle, matrix, width));
    }

    /// <summary>
    /// Empties the path in place, keeping the same handle and wrapper.
    /// </summary>
    public GdiPlusStatus ResetPath()
    {
        return this.RecordStatus(GdiPlusNative.GdipResetPath(this.Handle));
    }

    public GdiPlusStatus Reverse()
    {
        return this.RecordStatus(GdiPlusNative.GdipReversePath(this.Handle));
    }

    public GdiPlusStatus SetFillMode(GdiPlusFillMode mode)
    {
        return this.RecordStatus(GdiPlusNative.GdipSetPathFillMode(this.Handle, mode));
    }

    public GdiPlusStatus SetMarker()
    {
        return this.RecordStatus(GdiPlusNative.GdipSetPathMarker(this.Handle));
    }

    private void SetHandle(PathHandle handle)
    {
        this.Handle = handle;
    }

    /// <summary>
    /// Ok results never overwrite LastResult, so it keeps the latest failure across later
    /// successes; the status still goes back to the caller unchanged.
    /// </summary>
    private GdiPlusStatus RecordStatus(GdiPlusStatus status)
    {
        if (status != GdiPlusStatus.Ok)
        {
            this.LastResult = status;
        }

        return status;
    }

    public GdiPlusStatus StartFigure()
    {
        return this.RecordStatus(GdiPlusNative.GdipStartPathFigure(this.Handle));
    }

    /// <summary>
    /// points give the destination shape and rect the source area being mapped; the null-matrix
    /// rule matches Flatten.
    /// </summary>
    public GdiPlusStatus Warp(FloatPoint[] points, FloatRect rect, NativeMatrix wrapper, GdiPlusWarpMode style, float value)
    {
        MatrixHandle matrix = default(MatrixHandle);
        if (wrapper != null)
        {
            matrix = wrapper.nativeHandle;
        }

        return this.RecordStatus(GdiPlusNative.GdipWarpPath(this.Handle, matrix, points, points.Length, rect.X, rect.Y, rect.Width, rect.Height, style, value));
    }

    /// <summary>
    /// Replaces the path with the area the pen's stroke would cover; pen.handle is read directly,
    /// so a null pen throws before any native call.
    /// </summary>
    public GdiPlusStatus Widen(NativePen pen, NativeMatrix wrapper, float width)
    {
        MatrixHandle matrix = default(MatrixHandle);
        if (wrapper != null)
        {
            matrix = wrapper.nativeHandle;
        }

        return this.RecordStatus(GdiPlusNative.GdipWidenPath(this.Handle, pen.handle, matrix, width));
    }
}
