/*
 * Wraps one native GDI+ graphics object, held as a handle, and forwards drawing, filling and image
 * calls to GdiPlusNative with that handle. Most calls pass the native status through RecordStatus,
 * which hands it back to the caller and keeps the latest failure in lastStatus. Rounded, capsule
 * and side-rounded shapes are built as temporary NativePath objects by private builders, then
 * drawn or filled and disposed at once. Segmented gradients split a rectangle into bands sized by
 * GetSegmentSizes and paint each band with a solid or linear-gradient brush. Dispose deletes the
 * native object, so it comes after all drawing.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Text;

/// <summary>
/// The class is sealed, so its protected members can only be reached from inside it.
/// </summary>
internal sealed class Canvas : IDisposable
{
    /// <summary>
    /// Holds the last non-Ok status passed through RecordStatus. An Ok result never overwrites it,
    /// so it reports the most recent failure rather than the most recent call. The constructors
    /// assign it directly from the native create call instead.
    /// </summary>
    protected GdiPlusStatus lastStatus;

    /// <summary>
    /// The native graphics object that every drawing call is sent to. ReleaseHandle deletes it and
    /// resets the field to default(GraphicsHandle).
    /// </summary>
    internal GraphicsHandle handle;

    /// <summary>
    /// Read only by GetSegmentSizes to load the message for its ArgumentException. Each constructor
    /// builds it over the executing assembly, with a base name resolved through StringResources2.
    /// </summary>
    private ResourceManager my_ResourceManager;

    /// <summary>
    /// Wraps a handle that was created elsewhere. Dispose deletes whatever handle the field holds,
    /// so the canvas owns this handle from now on.
    /// </summary>
    protected Canvas(GraphicsHandle handle)
    {
        // No native call is made here, so the status starts as Ok.
        lastStatus = GdiPlusStatus.Ok;
        SetHandle(handle);
        my_ResourceManager = new ResourceManager(StringResources2.ResolveString(-1873027934), Assembly.GetExecutingAssembly());
    }

    /// <summary>
    /// A failing create does not throw. nativeHandle keeps what the native call wrote, and the
    /// failure code lands in lastStatus.
    /// </summary>
    public Canvas(DeviceContextHandle deviceContext)
    {
        GraphicsHandle nativeHandle = default(GraphicsHandle);
        lastStatus = GdiPlusNative.GdipCreateFromHDC(deviceContext, out nativeHandle);
        SetHandle(nativeHandle);
        my_ResourceManager = new ResourceManager(StringResources2.ResolveString(-1873027934), Assembly.GetExecutingAssembly());
    }

    /// <summary>
    /// A null image skips the native call. The handle then stays default(GraphicsHandle), and
    /// lastStatus keeps its field default, because it is assigned only inside the if.
    /// </summary>
    public Canvas(NativeImage image)
    {
        GraphicsHandle nativeHandle = default(GraphicsHandle);
        if (image != null)
        {
            lastStatus = GdiPlusNative.GdipGetImageGraphicsContext(image.handle, out nativeHandle);
        }
        SetHandle(nativeHandle);
        my_ResourceManager = new ResourceManager(StringResources2.ResolveString(-1873027934), Assembly.GetExecutingAssembly());
    }

    public Canvas(DeviceContextHandle deviceContext, DeviceHandle device)
    {
        GraphicsHandle nativeHandle = default(GraphicsHandle);
        // The device handle is cast to IntPtr because that is the type the native signature takes.
        lastStatus = GdiPlusNative.GdipCreateFromHDC2(deviceContext, (IntPtr)device, out nativeHandle);
        SetHandle(nativeHandle);
        my_ResourceManager = new ResourceManager(StringResources2.ResolveString(-1873027934), Assembly.GetExecutingAssembly());
    }

    public Canvas(WindowHandle window, bool useIcm)
    {
        GraphicsHandle nativeHandle = default(GraphicsHandle);
        // useIcm selects the ICM create call, which makes GDI+ apply color management to this
        // graphics object. Otherwise the plain window create call is used.
        if (useIcm)
        {
            lastStatus = GdiPlusNative.GdipCreateFromHWNDICM(window, out nativeHandle);
        }
        else
        {
            lastStatus = GdiPlusNative.GdipCreateFromHWND(window, out nativeHandle);
        }
        SetHandle(nativeHandle);
        my_ResourceManager = new ResourceManager(StringResources2.ResolveString(-1873027934), Assembly.GetExecutingAssembly());
    }

    public GdiPlusStatus Clear(Color color)
    {
        // The color goes over as a 32-bit ARGB integer from Color.ToArgb, so its alpha is kept.
        return RecordStatus(GdiPlusNative.GdipGraphicsClear(handle, color.ToArgb()));
    }

    public void Dispose()
    {
        // ReleaseHandle does not read its disposing flag. The true here has no effect on what gets
        // released.
        ReleaseHandle(true);
        GC.SuppressFinalize(this);
    }

    protected void ReleaseHandle(bool disposing)
    {
        // The native delete runs only for a non-zero handle. Afterwards the field is reset so that
        // later calls no longer carry the deleted object.
        if ((IntPtr)handle != IntPtr.Zero)
        {
            GdiPlusNative.GdipDeleteGraphics(handle);
            handle = default(GraphicsHandle);
        }
    }

    /// <summary>
    /// Unpacks the rectangle and forwards to DrawArcInts. The arc lies on the ellipse bounded by
    /// the rectangle. As in GDI+, angles are in degrees, measured clockwise from the positive x
    /// axis.
    /// </summary>
    public GdiPlusStatus DrawArc(NativePen pen, IntRect rect, float startAngle, float sweepAngle)
    {
        return DrawArcInts(pen, rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
    }

    public GdiPlusStatus DrawArcF(NativePen pen, FloatRect rect, float startAngle, float sweepAngle)
    {
        return DrawArcFloats(pen, rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
    }

    public GdiPlusStatus DrawArcInts(NativePen pen, int x, int y, int width, int height, float startAngle, float sweepAngle)
    {
        // pen must not be null, because its handle is read directly. The same holds for every pen
        // or brush overload here except DrawPath.
        return RecordStatus(GdiPlusNative.GdipDrawArcI(handle, pen.handle, x, y, width, height, startAngle, sweepAngle));
    }

    public GdiPlusStatus DrawArcFloats(NativePen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
        return RecordStatus(GdiPlusNative.GdipDrawArc(handle, pen.handle, x, y, width, height, startAngle, sweepAngle));
    }

    /// <summary>
    /// point1 is the start, point2 and point3 are the control points, and point4 is the end of a
    /// single cubic Bezier.
    /// </summary>
    public GdiPlusStatus DrawBezier(NativePen pen, Offset point1, Offset point2, Offset point3, Offset point4)
    {
        return DrawBezierInts(pen, point1.X, point1.Y, point2.X, point2.Y, point3.X, point3.Y, point4.X, point4.Y);
    }

    public GdiPlusStatus DrawBezierF(NativePen pen, FloatPoint point1, FloatPoint point2, FloatPoint point3, FloatPoint point4)
    {
        return DrawBezierFloats(pen, point1.X, point1.Y, point2.X, point2.Y, point3.X, point3.Y, point4.X, point4.Y);
    }

    public GdiPlusStatus DrawBezierInts(NativePen pen, int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
    {
        return RecordStatus(GdiPlusNative.GdipDrawBezierI(handle, pen.handle, x1, y1, x2, y2, x3, y3, x4, y4));
    }

    public GdiPlusStatus DrawBezierFloats(NativePen pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
    {
        return RecordStatus(GdiPlusNative.GdipDrawBezier(handle, pen.handle, x1, y1, x2, y2, x3, y3, x4, y4));
    }

    public GdiPlusStatus DrawBeziers(NativePen pen, Offset[] points)
    {
        // GDI+ reads the array as a start point followed by three points per further curve, so
        // valid lengths are 4, 7, 10 and so on. A null array throws on points.Length before any
        // native call.
        return RecordStatus(GdiPlusNative.GdipDrawBeziersI(handle, pen.handle, points, points.Length));
    }

    public GdiPlusStatus DrawBeziersF(NativePen pen, FloatPoint[] points)
    {
        return RecordStatus(GdiPlusNative.GdipDrawBeziers(handle, pen.handle, points, points.Length));
    }

    public GdiPlusStatus DrawClosedCurve(NativePen pen, Offset[] points)
    {
        // Draws a cardinal spline through every point and joins the last point smoothly back to
        // the first.
        return RecordStatus(GdiPlusNative.GdipDrawClosedCurveI(handle, pen.handle, points, points.Length));
    }

    public GdiPlusStatus DrawClosedCurveF(NativePen pen, FloatPoint[] points)
    {
        return RecordStatus(GdiPlusNative.GdipDrawClosedCurve(handle, pen.handle, points, points.Length));
    }

    public GdiPlusStatus DrawClosedCurveTension(NativePen pen, Offset[] points, float tension)
    {
        // tension sets how far the spline bends between points. At 0 the segments come out as
        // straight lines.
        return RecordStatus(GdiPlusNative.GdipDrawClosedCurve2I(handle, pen.handle, points, points.Length, tension));
    }

    public GdiPlusStatus DrawClosedCurveTensionF(NativePen pen, FloatPoint[] points, float tension)
    {
        return RecordStatus(GdiPlusNative.GdipDrawClosedCurve2(handle, pen.handle, points, points.Length, tension));
    }

    public GdiPlusStatus DrawCurve(NativePen pen, Offset[] points)
    {
        // An open cardinal spline through the points, from the first point to the last.
        return RecordStatus(GdiPlusNative.GdipDrawCurveI(handle, pen.handle, points, points.Length));
    }

    public GdiPlusStatus DrawCurveF(NativePen pen, FloatPoint[] points)
    {
        return RecordStatus(GdiPlusNative.GdipDrawCurve(handle, pen.handle, points, points.Length));
    }

    public GdiPlusStatus DrawCurveTension(NativePen pen, Offset[] points, float tension)
    {
        return RecordStatus(GdiPlusNative.GdipDrawCurve2I(handle, pen.handle, points, points.Length, tension));
    }

    public GdiPlusStatus DrawCurveTensionF(NativePen pen, FloatPoint[] points, float tension)
    {
        return RecordStatus(GdiPlusNative.GdipDrawCurve2(handle, pen.handle, points, points.Length, tension));
    }

    public GdiPlusStatus DrawCurveSegments(NativePen pen, Offset[] points, int offset, int numberOfSegments, float tension)
    {
        // offset is the index of the point where drawing starts, and numberOfSegments counts the
        // curve pieces after it. The whole array is still passed, so neighbouring points shape the
        // ends. For example, 6 points with offset 1 and 3 segments draws from points[1] to
        // points[4].
        return RecordStatus(GdiPlusNative.GdipDrawCurve3I(handle, pen.handle, points, points.Length, offset, numberOfSegments, tension));
    }

    public GdiPlusStatus DrawCurveSegmentsF(NativePen pen, FloatPoint[] points, int offset, int numberOfSegments, float tension)
    {
        return RecordStatus(GdiPlusNative.GdipDrawCurve3(handle, pen.handle, points, points.Length, offset, numberOfSegments, tension));
    }

    /// <summary>
    /// The ellipse is inscribed in the rectangle, so equal width and height give a circle.
    /// </summary>
    public GdiPlusStatus DrawEllipse(NativePen pen, IntRect rect)
    {
        return DrawEllipseInts(pen, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public GdiPlusStatus DrawEllipseF(NativePen pen, FloatRect rect)
    {
        return DrawEllipseFloats(pen, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public GdiPlusStatus DrawEllipseInts(NativePen pen, int x, int y, int width, int height)
    {
        return RecordStatus(GdiPlusNative.GdipDrawEllipseI(handle, pen.handle, x, y, width, height));
    }

    public GdiPlusStatus DrawEllipseFloats(NativePen pen, float x, float y, float width, float height)
    {
        return RecordStatus(GdiPlusNative.GdipDrawEllipse(handle, pen.handle, x, y, width, height));
    }

    /// <summary>
    /// Uses the shorter side as the size of a square, so the capsule path for it ends up as a circle
    /// at rect's origin.
    /// </summary>
    public void DrawCircle(NativePen pen, FloatRect rect)
    {
        // For example, a 30x50 rect gives size 30, and the circle covers (X, Y, 30, 30).
        float size = rect.Width < rect.Height ? rect.Width : rect.Height;
        DrawCircleFloats(pen, rect.X, rect.Y, size);
    }

    /// <summary>
    /// Returns no status, so a failure shows up only in lastStatus. Because width equals height,
    /// BuildCapsulePath takes its ellipse branch.
    /// </summary>
    public void DrawCircleFloats(NativePen pen, float x, float y, float size)
    {
        NativePath path = BuildCapsulePath(new FloatRect(x, y, size, size));
        DrawPath(pen, path);
        path.Dispose();
    }

    public GdiPlusStatus DrawImagePoints(NativeImage image, Offset[] points)
    {
        int count = points.Length;
        // With three points, GDI+ maps them to the image's upper-left, upper-right and lower-left
        // corners, giving a parallelogram. Any other count except 4 is recorded as
        // InvalidParameter without a native call.
        if (count != 3 && count != 4)
        {
            return RecordStatus(GdiPlusStatus.InvalidParameter);
        }
        // A null image is passed as a default image handle rather than failing here.
        return RecordStatus(GdiPlusNative.GdipDrawImagePointsI(handle, image != null ? image.handle : default(ImageHandle), points, count));
    }

    public GdiPlusStatus DrawImagePointsF(NativeImage image, FloatPoint[] points)
    {
        int count = points.Length;
        if (count != 3 && count != 4)
        {
            return RecordStatus(GdiPlusStatus.InvalidParameter);
        }
        return RecordStatus(GdiPlusNative.GdipDrawImagePoints(handle, image != null ? image.handle : default(ImageHandle), points, count));
    }

    public GdiPlusStatus DrawImagePointF(NativeImage image, FloatPoint point)
    {
        // The float point takes the direct native draw. The int overload below takes the longer
        // route through the image bounds and DrawImagePartRectF.
        return DrawImageXY(image, point.X, point.Y);
    }

    public GdiPlusStatus DrawImagePoint(NativeImage image, Offset point)
    {
        return DrawImageAt(image, point.X, point.Y);
    }

    public GdiPlusStatus DrawImageRect(NativeImage image, IntRect rect)
    {
        // Chain: DrawImageRectInts turns the values into a FloatRect and calls DrawImageRectF.
        return DrawImageRectInts(image, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public GdiPlusStatus DrawImageRectF(NativeImage image, FloatRect rect)
    {
        // The whole image is scaled into rect. The source starts at 0,0 and uses the width and
        // height from GetBounds, in the unit it reports. image must not be null, because GetBounds
        // is called on it. For example, a 200x100 image drawn into (10,10,50,25) appears at a
        // quarter of its size.
        FloatRect bounds;
        Unit unit;
        image.GetBounds(out bounds, out unit);
        return DrawImagePartRectF(image, rect, 0f, 0f, bounds.Width, bounds.Height, unit, null);
    }

    public GdiPlusStatus DrawImageAt(NativeImage image, int x, int y)
    {
        // The bounds, shifted by x and y, serve as both the destination and the source size, so
        // the image is drawn unscaled. For example, bounds (0,0,64,32) with x=5 and y=7 give
        // destination (5,7,64,32).
        FloatRect bounds;
        Unit unit;
        image.GetBounds(out bounds, out unit);
        bounds.Offset(x, y);
        return DrawImagePartRectF(image, bounds, 0f, 0f, bounds.Width, bounds.Height, unit, null);
    }

    public GdiPlusStatus DrawImageXY(NativeImage image, float x, float y)
    {
        // A single native call that places the image's upper-left corner at x,y.
        return RecordStatus(GdiPlusNative.GdipDrawImage(handle, image != null ? image.handle : default(ImageHandle), x, y));
    }

    public GdiPlusStatus DrawImageRectInts(NativeImage image, int x, int y, int width, int height)
    {
        return DrawImageRectF(image, new FloatRect(x, y, width, height));
    }

    public GdiPlusStatus DrawImageRectFloats(NativeImage image, float x, float y, float width, float height)
    {
        // Same as DrawImageRectF, except that the destination is built from separate floats.
        FloatRect bounds;
        Unit unit;
        image.GetBounds(out bounds, out unit);
        return DrawImagePartRectF(image, new FloatRect(x, y, width, height), 0f, 0f, bounds.Width, bounds.Height, unit, null);
    }

    public GdiPlusStatus DrawImagePartAt(NativeImage image, int x, int y, int srcX, int srcY, int srcWidth, int srcHeight, Unit srcUnit)
    {
        // Draws the source sub-rectangle, measured in srcUnit, with its upper-left corner at x,y.
        // No destination size is given, so the part keeps its own size.
        return RecordStatus(GdiPlusNative.GdipDrawImagePointRectI(handle, image != null ? image.handle : default(ImageHandle), x, y, srcX, srcY, srcWidth, srcHeight, srcUnit));
    }

    public GdiPlusStatus DrawImagePartPoints(NativeImage image, Offset[] destinationPoints, int srcX, int srcY, int srcWidth, int srcHeight, Unit srcUnit, NativeImageAttributes attributes)
    {
        // attributes may be null, in which case a default handle is passed. The two trailing
        // IntPtr.Zero arguments pass no abort callback and no callback data. Unlike
        // DrawImagePoints, the point count is not checked here.
        return RecordStatus(GdiPlusNative.GdipDrawImagePointsRectI(handle, image != null ? image.handle : default(ImageHandle), destinationPoints, destinationPoints.Length, srcX, srcY, srcWidth, srcHeight, srcUnit, attributes != null ? attributes.NativeHandle : default(ImageAttributesHandle), IntPtr.Zero, IntPtr.Zero));
    }

    public GdiPlusStatus DrawImagePartRect(NativeImage image, IntRect destination, int srcX, int srcY, int srcWidth, int srcHeight, Unit srcUnit, NativeImageAttributes attributes)
    {
        // The source part is scaled to fill the integer destination rectangle.
        return RecordStatus(GdiPlusNative.GdipDrawImageRectRectI(handle, image != null ? image.handle : default(ImageHandle), destination.X, destination.Y, destination.Width, destination.Height, srcX, srcY, srcWidth, srcHeight, srcUnit, attributes != null ? attributes.NativeHandle : default(ImageAttributesHandle), IntPtr.Zero, IntPtr.Zero));
    }

    public GdiPlusStatus DrawImagePartPointsF(NativeImage image, FloatPoint[] destinationPoints, float srcX, float srcY, float srcWidth, float srcHeight, Unit srcUnit, NativeImageAttributes attributes)
    {
        return RecordStatus(GdiPlusNative.GdipDrawImagePointsRect(handle, image != null ? image.handle : default(ImageHandle), destinationPoints, destinationPoints.Length, srcX, srcY, srcWidth, srcHeight, srcUnit, attributes != null ? attributes.NativeHandle : default(ImageAttributesHandle), IntPtr.Zero, IntPtr.Zero));
    }

    public GdiPlusStatus DrawImagePartRectF(NativeImage image, FloatRect destination, float srcX, float srcY, float srcWidth, float srcHeight, Unit srcUnit, NativeImageAttributes attributes)
    {
        return RecordStatus(GdiPlusNative.GdipDrawImageRectRect(handle, image != null ? image.handle : default(ImageHandle), destination.X, destination.Y, destination.Width, destination.Height, srcX, srcY, srcWidth, srcHeight, srcUnit, attributes != null ? attributes.NativeHandle : default(ImageAttributesHandle), IntPtr.Zero, IntPtr.Zero));
    }

    public GdiPlusStatus DrawImagePartAtF(NativeImage image, float x, float y, float srcX, float srcY, float srcWidth, float srcHeight, Unit srcUnit)
    {
        FloatRect bounds;
        Unit imageUnit;
        image.GetBounds(out bounds, out imageUnit);
        // srcWidth and srcHeight are reused as the destination size, so the chosen part is drawn
        // at the same numeric size at x,y.
        return DrawImagePartRectF(image, new FloatRect(x, y, srcWidth, srcHeight), srcX, srcY, srcWidth, srcHeight, srcUnit, null);
    }

    public GdiPlusStatus DrawLinePoints(NativePen pen, Offset point1, Offset point2)
    {
        return DrawLineInts(pen, point1.X, point1.Y, point2.X, point2.Y);
    }

    public GdiPlusStatus DrawLinePointsF(NativePen pen, FloatPoint point1, FloatPoint point2)
    {
        return DrawLineFloats(pen, point1.X, point1.Y, point2.X, point2.Y);
    }

    public GdiPlusStatus DrawLineInts(NativePen pen, int x1, int y1, int x2, int y2)
    {
        // Draws one straight segment from x1,y1 to x2,y2 with the pen's width, dash and caps.
        return RecordStatus(GdiPlusNative.GdipDrawLineI(handle, pen.handle, x1, y1, x2, y2));
    }

    public GdiPlusStatus DrawLineFloats(NativePen pen, float x1, float y1, float x2, float y2)
    {
        return RecordStatus(GdiPlusNative.GdipDrawLine(handle, pen.handle, x1, y1, x2, y2));
    }

    public GdiPlusStatus DrawLinesPoints(NativePen pen, Offset[] points)
    {
        // A connected polyline through the points in order. It is not closed back to the first
        // point; DrawPolygon does that.
        return RecordStatus(GdiPlusNative.GdipDrawLinesI(handle, pen.handle, points, points.Length));
    }

    public GdiPlusStatus DrawLinesPointsF(NativePen pen, FloatPoint[] points)
    {
        return RecordStatus(GdiPlusNative.GdipDrawLines(handle, pen.handle, points, points.Length));
    }

    public GdiPlusStatus DrawPath(NativePen pen, NativePath path)
    {
        // Unlike the other pen overloads, a null pen or path is sent as a default handle instead
        // of failing on a member access.
        return RecordStatus(GdiPlusNative.GdipDrawPath(handle, pen != null ? pen.handle : default(PenHandle), path != null ? path.Handle : default(PathHandle)));
    }

    public GdiPlusStatus DrawPie(NativePen pen, IntRect rect, float startAngle, float sweepAngle)
    {
        return DrawPieInts(pen, rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
    }

    public GdiPlusStatus DrawPieF(NativePen pen, FloatRect rect, float startAngle, float sweepAngle)
    {
        return DrawPieFloats(pen, rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
    }

    public GdiPlusStatus DrawPieInts(NativePen pen, int x, int y, int width, int height, float startAngle, float sweepAngle)
    {
        // The pie is the arc plus two straight radii to the centre of the ellipse.
        return RecordStatus(GdiPlusNative.GdipDrawPieI(handle, pen.handle, x, y, width, height, startAngle, sweepAngle));
    }

    public GdiPlusStatus DrawPieFloats(NativePen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
        return RecordStatus(GdiPlusNative.GdipDrawPie(handle, pen.handle, x, y, width, height, startAngle, sweepAngle));
    }

    public GdiPlusStatus DrawPolygon(NativePen pen, Offset[] points)
    {
        // Like DrawLinesPoints, except that the outline is closed from the last point back to the
        // first.
        return RecordStatus(GdiPlusNative.GdipDrawPolygonI(handle, pen.handle, points, points.Length));
    }

    public GdiPlusStatus DrawPolygonF(NativePen pen, FloatPoint[] points)
    {
        return RecordStatus(GdiPlusNative.GdipDrawPolygon(handle, pen.handle, points, points.Length));
    }

    public GdiPlusStatus DrawRectangle(NativePen pen, IntRect rect)
    {
        return DrawRectangleInts(pen, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public GdiPlusStatus DrawRectangleF(NativePen pen, FloatRect rect)
    {
        return DrawRectangleFloats(pen, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public GdiPlusStatus DrawRectangleInts(NativePen pen, int x, int y, int width, int height)
    {
        return RecordStatus(GdiPlusNative.GdipDrawRectangleI(handle, pen.handle, x, y, width, height));
    }

    public GdiPlusStatus DrawRectangleFloats(NativePen pen, float x, float y, float width, float height)
    {
        return RecordStatus(GdiPlusNative.GdipDrawRectangle(handle, pen.handle, x, y, width, height));
    }

    public GdiPlusStatus DrawRectangles(NativePen pen, IntRect[] rects)
    {
        // The count comes from rects.Length, so each rectangle in the array is outlined.
        return RecordStatus(GdiPlusNative.GdipDrawRectanglesI(handle, pen.handle, rects, rects.Length));
    }

    public GdiPlusStatus DrawRectanglesF(NativePen pen, FloatRect[] rects)
    {
        return RecordStatus(GdiPlusNative.GdipDrawRectangles(handle, pen.handle, rects, rects.Length));
    }

    public void DrawTopRoundedRect(NativePen pen, float x, float y, float width, float height, float radius)
    {
        // Goes through the public builder, draws, then disposes the temporary path. Like the other
        // void shape helpers, it returns no status.
        NativePath path = BuildTopRoundedPathFloats(x, y, width, height, radius);
        DrawPath(pen, path);
        path.Dispose();
    }

    public void DrawBottomRoundedRect(NativePen pen, float x, float y, float width, float height, float radius)
    {
        NativePath path = BuildBottomRoundedPathFloats(x, y, width, height, radius);
        DrawPath(pen, path);
        path.Dispose();
    }

    public void DrawRectBorder(NativePen pen, RectangleF rect, float radius)
    {
        // The start of an overload chain that ends in DrawBorderInRect with all four corners
        // rounded.
        DrawBorderFloats(pen, rect.X, rect.Y, rect.Width, rect.Height, radius);
    }

    public void DrawBorderFloats(NativePen pen, float x, float y, float width, float height, float radius)
    {
        BorderSides sides = BorderSides.All;
        DrawBorderSides(pen, x, y, width, height, sides, radius);
    }

    public void DrawBorderSides(NativePen pen, float x, float y, float width, float height, BorderSides sides, float radius)
    {
        DrawBorderInRect(pen, new RectangleF(x, y, width, height), sides, radius);
    }

    public void DrawBorderInRect(NativePen pen, RectangleF rect, BorderSides sides, float radius)
    {
        // RectangleF.IsEmpty is true for a zero or negative width or height, so such a rect draws
        // nothing and builds no path.
        if (!rect.IsEmpty)
        {
            NativePath path = BuildRoundedRectPath(new FloatRect(rect.X, rect.Y, rect.Width, rect.Height), sides, radius);
            DrawPath(pen, path);
            path.Dispose();
        }
    }

    public GdiPlusStatus FillClosedCurve(NativeBrush brush, Offset[] points)
    {
        // Fills the closed cardinal spline through the points. brush must not be null.
        return RecordStatus(GdiPlusNative.GdipFillClosedCurveI(handle, brush.handle, points, points.Length));
    }

    public GdiPlusStatus FillClosedCurveF(NativeBrush brush, FloatPoint[] points)
    {
        return RecordStatus(GdiPlusNative.GdipFillClosedCurve(handle, brush.handle, points, points.Length));
    }

    public GdiPlusStatus FillClosedCurveTension(NativeBrush brush, Offset[] points, GdiPlusFillMode fillMode, float tension)
    {
        // The native call takes tension before fillMode, the reverse of this method's parameters.
        // For a self-crossing curve, Alternate fills the regions crossed an odd number of times,
        // while Winding also fills overlaps by direction.
        return RecordStatus(GdiPlusNative.GdipFillClosedCurve2I(handle, brush.handle, points, points.Length, tension, fillMode));
    }

    public GdiPlusStatus FillClosedCurveTensionF(NativeBrush brush, FloatPoint[] points, GdiPlusFillMode fillMode, float tension)
    {
        return RecordStatus(GdiPlusNative.GdipFillClosedCurve2(handle, brush.handle, points, points.Length, tension, fillMode));
    }

    public void FillEllipse(NativeBrush brush, IntRect rect)
    {
        FillEllipseInts(brush, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public void FillEllipseF(NativeBrush brush, FloatRect rect)
    {
        FillEllipseFloats(brush, rect.X, rect.Y, rect.Width, rect.Height);
    }

    /// <summary>
    /// Fills through a temporary path instead of a native fill-ellipse call. The FillPath status is
    /// dropped here and shows only in lastStatus.
    /// </summary>
    public void FillEllipseInts(NativeBrush brush, int x, int y, int width, int height)
    {
        NativePath path = new NativePath();
        path.AddIntEllipse(x, y, width, height);
        FillPath(brush, path);
        path.Dispose();
    }

    public void FillEllipseFloats(NativeBrush brush, float x, float y, float width, float height)
    {
        NativePath path = new NativePath();
        path.AddFloatEllipse(x, y, width, height);
        FillPath(brush, path);
        path.Dispose();
    }

    public GdiPlusStatus FillPath(NativeBrush brush, NativePath path)
    {
        // Both brush and path must not be null, because their handles are read directly.
        return RecordStatus(GdiPlusNative.GdipFillPath(handle, brush.handle, path.Handle));
    }

    public GdiPlusStatus FillPie(NativeBrush brush, IntRect rect, float startAngle, float sweepAngle)
    {
        return FillPieInts(brush, rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
    }

    public GdiPlusStatus FillPieF(NativeBrush brush, FloatRect rect, float startAngle, float sweepAngle)
    {
        return FillPieFloats(brush, rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
    }

    public GdiPlusStatus FillPieInts(NativeBrush brush, int x, int y, int width, int height, float startAngle, float sweepAngle)
    {
        // Fills the wedge between the two radii and the arc, with angles as in DrawArc.
        return RecordStatus(GdiPlusNative.GdipFillPieI(handle, brush.handle, x, y, width, height, startAngle, sweepAngle));
    }

    public GdiPlusStatus FillPieFloats(NativeBrush brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
        return RecordStatus(GdiPlusNative.GdipFillPie(handle, brush.handle, x, y, width, height, startAngle, sweepAngle));
    }

    public GdiPlusStatus FillPolygon(NativeBrush brush, Offset[] points)
    {
        // Alternate is used by default, so areas where the outline crosses itself an even number
        // of times stay unfilled.
        return FillPolygonMode(brush, points, GdiPlusFillMode.Alternate);
    }

    public GdiPlusStatus FillPolygonF(NativeBrush brush, FloatPoint[] points)
    {
        return FillPolygonModeF(brush, points, points.Length, GdiPlusFillMode.Alternate);
    }

    public GdiPlusStatus FillPolygonMode(NativeBrush brush, Offset[] points, GdiPlusFillMode fillMode)
    {
        return RecordStatus(GdiPlusNative.GdipFillPolygonI(handle, brush.handle, points, points.Length, fillMode));
    }

    public GdiPlusStatus FillPolygonModeF(NativeBrush brush, FloatPoint[] points, int count, GdiPlusFillMode fillMode)
    {
        // Fills the polygon closed from the last point back to the first.
        return RecordStatus(GdiPlusNative.GdipFillPolygon(handle, brush.handle, points, points.Length, fillMode));
    }

    public GdiPlusStatus FillRectangle(NativeBrush brush, IntRect rect)
    {
        return FillRectangleInts(brush, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public GdiPlusStatus FillRectangleF(NativeBrush brush, FloatRect rect)
    {
        return FillRectangleFloats(brush, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public GdiPlusStatus FillRectangleInts(NativeBrush brush, int x, int y, int width, int height)
    {
        return RecordStatus(GdiPlusNative.GdipFillRectangleI(handle, brush.handle, x, y, width, height));
    }

    public GdiPlusStatus FillRectangleFloats(NativeBrush brush, float x, float y, float width, float height)
    {
        return RecordStatus(GdiPlusNative.GdipFillRectangle(handle, brush.handle, x, y, width, height));
    }

    public GdiPlusStatus FillRectangles(NativeBrush brush, IntRect[] rects)
    {
        // Each rectangle in the array is filled in a single native call.
        return RecordStatus(GdiPlusNative.GdipFillRectanglesI(handle, brush.handle, rects, rects.Length));
    }

    public GdiPlusStatus FillRectanglesF(NativeBrush brush, FloatRect[] rects)
    {
        return RecordStatus(GdiPlusNative.GdipFillRectangles(handle, brush.handle, rects, rects.Length));
    }

    public GdiPlusStatus FillRegion(NativeBrush brush, NativeRegion region)
    {
        // region must not be null, because its native handle is read directly.
        return RecordStatus(GdiPlusNative.GdipFillRegion(handle, brush.handle, region.nativeHandle));
    }

    public void FillRoundedRectInts(NativeBrush brush, int x, int y, int width, int height, int radius)
    {
        // Convert.ToSingle is exact for ints up to 2^24 in size. Larger values round to the
        // nearest float.
        float xF = System.Convert.ToSingle(x);
        float yF = System.Convert.ToSingle(y);
        float widthF = System.Convert.ToSingle(width);
        float heightF = System.Convert.ToSingle(height);
        float radiusF = System.Convert.ToSingle(radius);
        FillRoundedRect(brush, xF, yF, widthF, heightF, radiusF);
    }

    public void FillRoundedRect(NativeBrush brush, float x, float y, float width, float height, float radius)
    {
        FloatRect rect = new FloatRect(x, y, width, height);
        // A radius of at least half the shorter side makes BuildRoundedRectPath return a capsule
        // instead of four corner arcs.
        NativePath path = BuildRoundedRectPath(rect, radius);
        FillPath(brush, path);
        path.Dispose();
    }

    public void FillRoundedRectSides(NativeBrush brush, float x, float y, float width, float height, BorderSides sides, float radius)
    {
        FloatRect rect = new FloatRect(x, y, width, height);
        // sides chooses which corners are rounded, and GetArcDiameter may shrink the arcs to fit.
        // The gradient band fills use this overload to round only their outer corners.
        NativePath path = BuildRoundedRectPath(rect, sides, radius);
        FillPath(brush, path);
        path.Dispose();
    }

    /// <summary>
    /// stops.Direction chooses whether the bands are stacked vertically or laid out horizontally.
    /// </summary>
    public void FillSegmentedGradient(GradientStopCollection stops, RectangleF rect, float radius)
    {
        FillSegmentedGradientFloats(stops, rect.X, rect.Y, rect.Width, rect.Height, radius);
    }

    public void FillSegmentedGradientFloats(GradientStopCollection stops, float x, float y, float width, float height, float radius)
    {
        BorderSides sides = BorderSides.All;
        FillSegmentedGradientSides(stops, x, y, width, height, sides, radius);
    }

    public void FillSegmentedGradientSides(GradientStopCollection stops, float x, float y, float width, float height, BorderSides sides, float radius)
    {
        RectangleF rect = new RectangleF(x, y, width, height);
        // GetSegmentSizes throws ArgumentException for null stops or fewer than two. A one-element
        // result occurs only with exactly two stops, the first at or below 0 and the last at or
        // above 100, and means a single gradient over the whole rect.
        int[] sizes = GetSegmentSizes(stops, rect);
        if (sizes.Length == 1)
        {
            FillSingleGradient(stops, rect, sizes, sides, radius);
            return;
        }
        // Horizontal lays bands out left to right. Any other direction, including Vertical, stacks
        // them top to bottom.
        if (stops.Direction == Direction.Horizontal)
        {
            FillHorizontalSegments(stops, rect, sizes, sides, radius);
            return;
        }
        FillVerticalSegments(stops, rect, sizes, sides, radius);
    }

    public void FillTopRoundedRectInts(NativeBrush brush, int x, int y, int width, int height, int radius)
    {
        // Same int-to-float conversion as FillRoundedRectInts, before forwarding to the float
        // overload.
        float xF = System.Convert.ToSingle(x);
        float yF = System.Convert.ToSingle(y);
        float widthF = System.Convert.ToSingle(width);
        float heightF = System.Convert.ToSingle(height);
        float radiusF = System.Convert.ToSingle(radius);
        FillTopRoundedRect(brush, xF, yF, widthF, heightF, radiusF);
    }

    public void FillTopRoundedRect(NativeBrush brush, float x, float y, float width, float height, float radius)
    {
        FloatRect rect = new FloatRect(x, y, width, height);
        NativePath path = BuildTopRoundedPath(rect, radius);
        FillPath(brush, path);
        path.Dispose();
    }

    public void FillBottomRoundedRectInts(NativeBrush brush, int x, int y, int width, int height, int radius)
    {
        float xF = System.Convert.ToSingle(x);
        float yF = System.Convert.ToSingle(y);
        float widthF = System.Convert.ToSingle(width);
        float heightF = System.Convert.ToSingle(height);
        float radiusF = System.Convert.ToSingle(radius);
        FillBottomRoundedRect(brush, xF, yF, widthF, heightF, radiusF);
    }

    public void FillBottomRoundedRect(NativeBrush brush, float x, float y, float width, float height, float radius)
    {
        FloatRect rect = new FloatRect(x, y, width, height);
        NativePath path = BuildBottomRoundedPath(rect, radius);
        FillPath(brush, path);
        path.Dispose();
    }

    public void FillLeftRoundedGradient(RectangleF rect, Color color1, Color color2, float radius)
    {
        // Both gradient points share rect.X, so color1 sits at the top edge and color2 at the
        // bottom edge. The using block disposes the brush after the fill.
        FloatPoint start = new FloatPoint(rect.X, rect.Y);
        FloatPoint end = new FloatPoint(rect.X, rect.Bottom);
        using (NativeLineBrush brush = new NativeLineBrush(start, end, color1, color2))
        {
            FillLeftRoundedRect(brush, rect.X, rect.Y, rect.Width, rect.Height, radius);
        }
    }

    public void FillLeftRoundedRect(NativeBrush brush, float x, float y, float width, float height, float radius)
    {
        FloatRect rect = new FloatRect(x, y, width, height);
        NativePath path = BuildLeftRoundedPath(rect, radius);
        FillPath(brush, path);
        path.Dispose();
    }

    public void FillRightRoundedGradient(RectangleF rect, Color color1, Color color2, float radius)
    {
        // As in FillLeftRoundedGradient, the gradient runs from top to bottom, not across the
        // rounded side.
        FloatPoint start = new FloatPoint(rect.X, rect.Y);
        FloatPoint end = new FloatPoint(rect.X, rect.Bottom);
        using (NativeLineBrush brush = new NativeLineBrush(start, end, color1, color2))
        {
            FillRightRoundedRect(brush, rect.X, rect.Y, rect.Width, rect.Height, radius);
        }
    }

    public void FillRightRoundedRect(NativeBrush brush, float x, float y, float width, float height, float radius)
    {
        FloatRect rect = new FloatRect(x, y, width, height);
        NativePath path = BuildRightRoundedPath(rect, radius);
        FillPath(brush, path);
        path.Dispose();
    }

    public void Flush(GdiPlusFlushIntention intention)
    {
        // The status is not recorded. intention chooses between returning at once and waiting for
        // pending drawing to finish.
        GdiPlusNative.GdipFlush(handle, intention);
    }

    public static Canvas CreateCanvas(DeviceContextHandle deviceContext)
    {
        // Each static factory here only calls the matching public constructor, so failures show up
        // in lastStatus, not as exceptions.
        return new Canvas(deviceContext);
    }

    public static Canvas CreateCanvasWithDevice(DeviceContextHandle deviceContext, DeviceHandle device)
    {
        return new Canvas(deviceContext, device);
    }

    public static Canvas CreateCanvasFromWindow(WindowHandle window, bool useIcm)
    {
        return new Canvas(window, useIcm);
    }

    public static Canvas CreateCanvasFromImage(NativeImage image)
    {
        return new Canvas(image);
    }

    /// <summary>
    /// A rectangle wider than it is tall gets half-circle ends on the left and right. One taller
    /// than it is wide gets half-circle ends at the top and bottom. A square becomes a circle. If
    /// building the path fails, it falls back to the ellipse in the rectangle. The figure is always
    /// closed in the finally block.
    /// </summary>
    private NativePath BuildCapsulePath(FloatRect rect)
    {
        NativePath path = new NativePath();
        try
        {
            float diameter;
            FloatRect arcRect;
            FloatSize size;
            // For example, rect (0,0,100,40) gives diameter 40, a left half-circle in (0,0,40,40)
            // from 90 to 270 degrees, and a right one in (60,0,40,40) from 270 round to 90. GDI+
            // joins consecutive arcs in a figure with lines, which form the flat top and bottom.
            if (rect.Width > rect.Height)
            {
                diameter = rect.Height;
                size = new FloatSize(diameter, diameter);
                arcRect = new FloatRect(rect.X, rect.Y, size.X, size.Y);
                path.AddArcF(arcRect, 90f, 180f);
                arcRect.X = rect.Right() - diameter;
                path.AddArcF(arcRect, 270f, 180f);
                return path;
            }
            // For example, rect (0,0,40,100) gives a top half in (0,0,40,40) from 180 over to 0
            // and a bottom half in (0,60,40,40) from 0 under to 180. The joins form the straight
            // sides.
            if (rect.Width < rect.Height)
            {
                diameter = rect.Width;
                size = new FloatSize(diameter, diameter);
                arcRect = new FloatRect(rect.X, rect.Y, size.X, size.Y);
                path.AddArcF(arcRect, 180f, 180f);
                arcRect.Y = rect.Bottom() - diameter;
                path.AddArcF(arcRect, 0f, 180f);
                return path;
            }
            // Equal sides give the inscribed ellipse, which is a circle.
            path.AddEllipseF(rect);
            return path;
        }
        catch (Exception)
        {
            path.AddEllipseF(rect);
        }
        finally
        {
            path.CloseFigure();
        }
        return path;
    }

    /// <summary>
    /// The returned device context is to be given back through ReleaseDC.
    /// </summary>
    public DeviceContextHandle GetDC()
    {
        DeviceContextHandle deviceContext;
        // A failure is recorded, but the out value is returned anyway, so the returned handle
        // alone does not show that the call failed.
        RecordStatus(GdiPlusNative.GdipGetDC(handle, out deviceContext));
        return deviceContext;
    }

    internal GraphicsHandle GetHandle()
    {
        // Gives internal callers the raw native handle, which stays owned by this canvas.
        return handle;
    }

    internal PenHandle GetNativePen(NativePen pen)
    {
        // pen must not be null.
        return pen.handle;
    }

    public GdiPlusStatus GetRenderingOrigin(out int x, out int y)
    {
        // The rendering origin is the point that dithering and hatch-brush patterns are aligned
        // to.
        return RecordStatus(GdiPlusNative.GdipGetRenderingOrigin(handle, out x, out y));
    }

    private NativePath BuildRoundedRectPath(FloatRect rect, BorderSides sides, float radius)
    {
        NativePath path = new NativePath();
        // sides == 0 means no corner is rounded, so a plain rectangle is built, just as for a
        // radius of zero or less.
        if (radius <= 0f || sides == 0)
        {
            path.AddRectangle(rect);
            path.CloseFigure();
            return path;
        }
        // All four corners share this one diameter, which may have been capped by GetArcDiameter
        // so the arcs fit the rect.
        float diameter = GetArcDiameter(rect, sides, radius);
        FloatRect arcRect = new FloatRect(rect.X, rect.Y, diameter, diameter);
        // Corners are visited clockwise from the top-left, and arcRect is moved between them, so
        // these blocks and the X/Y updates must stay in this order. A rounded corner adds a
        // quarter arc. A square corner adds a line from its corner point along the next edge,
        // stopping half a diameter short of the following corner.
        if ((sides & BorderSides.TopLeft) == BorderSides.TopLeft)
        {
            path.AddArcF(arcRect, 180f, 90f);
        }
        else
        {
            // For example, with rect (0,0,100,50), radius 10 and only TopLeft: an arc in
            // (0,0,20,20), then lines (100,0)-(100,40), (100,50)-(10,50) and (0,50)-(0,10). GDI+
            // joins the gaps, and CloseFigure links back to the start of the arc.
            path.AddFloatLine(rect.X, rect.Y, rect.Right() - diameter / 2f, rect.Y);
        }
        arcRect.X = rect.Right() - diameter;
        if ((sides & BorderSides.TopRight) == BorderSides.TopRight)
        {
            path.AddArcF(arcRect, 270f, 90f);
        }
        else
        {
            path.AddFloatLine(rect.Right(), rect.Y, rect.Right(), rect.Bottom() - diameter / 2f);
        }
        arcRect.Y = rect.Bottom() - diameter;
        if ((sides & BorderSides.BottomRight) == BorderSides.BottomRight)
        {
            path.AddArcF(arcRect, 0f, 90f);
        }
        else
        {
            path.AddFloatLine(rect.Right(), rect.Bottom(), rect.X + diameter / 2f, rect.Bottom());
        }
        arcRect.X = rect.X;
        if ((sides & BorderSides.BottomLeft) == BorderSides.BottomLeft)
        {
            path.AddArcF(arcRect, 90f, 90f);
        }
        else
        {
            path.AddFloatLine(rect.X, rect.Bottom(), rect.X, rect.Y + diameter / 2f);
        }
        path.CloseFigure();
        return path;
    }

    private NativePath BuildRoundedRectPath(FloatRect rect, float radius)
    {
        NativePath path;
        if (radius <= 0f)
        {
            path = new NativePath();
            path.AddRectangle(rect);
            path.CloseFigure();
            return path;
        }
        // For example, a 100x40 rect with radius 20 reaches half its shorter side and becomes a
        // capsule, while radius 19 takes the four-arc path below.
        if (radius >= Math.Min(rect.Width, rect.Height) / 2d)
        {
            return BuildCapsulePath(rect);
        }
        // Four quarter arcs go clockwise from the top-left. The straight edges come from the joins
        // between the arcs and from CloseFigure.
        float diameter = radius * 2f;
        FloatRect arcRect = new FloatRect(rect.X, rect.Y, diameter, diameter);
        path = new NativePath();
        path.AddArcF(arcRect, 180f, 90f);
        arcRect.X = rect.Right() - diameter;
        path.AddArcF(arcRect, 270f, 90f);
        arcRect.Y = rect.Bottom() - diameter;
        path.AddArcF(arcRect, 0f, 90f);
        arcRect.X = rect.Left();
        path.AddArcF(arcRect, 90f, 90f);
        path.CloseFigure();
        return path;
    }

    private NativePath BuildTopRoundedPath(FloatRect rect, float radius)
    {
        NativePath path;
        if (radius <= 0f)
        {
            path = new NativePath();
            path.AddRectangle(rect);
            path.CloseFigure();
            return path;
        }
        float diameter = radius * 2f;
        // When the two corner arcs cannot fit side by side, the top becomes the upper half of the
        // ellipse bounded by the whole rect.
        if (diameter >= rect.Width)
        {
            path = new NativePath();
            // A side line is added only when the rect is taller than the radius, so no zero-length
            // or reversed segment enters the path.
            if (rect.Bottom() > rect.Y + radius)
            {
                path.AddFloatLine(rect.X, rect.Bottom(), rect.X, rect.Y + radius);
            }
            path.AddArcF(rect, 180f, 180f);
            if (rect.Bottom() > rect.Y + radius)
            {
                path.AddFloatLine(rect.Right(), rect.Y + radius, rect.Right(), rect.Bottom());
            }
            path.CloseFigure();
            return path;
        }
        // For example, rect (0,0,100,40) with radius 8: line (0,40)-(0,8), an arc in (0,0,16,16)
        // from 180 to 270, an arc in (84,0,16,16) from 270 to 360, then line (100,8)-(100,40).
        // CloseFigure adds the bottom edge.
        FloatRect arcRect = new FloatRect(rect.X, rect.Y, diameter, diameter);
        path = new NativePath();
        if (rect.Bottom() > rect.Y + radius)
        {
            path.AddFloatLine(rect.X, rect.Bottom(), rect.X, rect.Y + radius);
        }
        path.AddArcF(arcRect, 180f, 90f);
        arcRect.X = rect.Right() - diameter;
        path.AddArcF(arcRect, 270f, 90f);
        if (rect.Bottom() > rect.Y + radius)
        {
            path.AddFloatLine(rect.Right(), rect.Y + radius, rect.Right(), rect.Bottom());
        }
        path.CloseFigure();
        return path;
    }

    private NativePath BuildBottomRoundedPath(FloatRect rect, float radius)
    {
        NativePath path;
        if (radius <= 0f)
        {
            path = new NativePath();
            path.AddRectangle(rect);
            path.CloseFigure();
            return path;
        }
        float diameter = radius * 2f;
        // When the arcs cannot fit side by side, the bottom becomes the lower half of the ellipse
        // bounded by the whole rect, drawn from the right side round to the left.
        if (diameter >= rect.Width)
        {
            path = new NativePath();
            if (rect.Height - radius > 0f)
            {
                path.AddFloatLine(rect.Right(), rect.Y, rect.Right(), rect.Bottom() - radius);
            }
            path.AddArcF(rect, 0f, 180f);
            if (rect.Height - radius > 0f)
            {
                path.AddFloatLine(rect.X, rect.Bottom() - radius, rect.X, rect.Y);
            }
            path.CloseFigure();
            return path;
        }
        // For example, rect (0,0,100,40) with radius 8: arcRect (84,24,16,16), line
        // (100,0)-(100,32), the bottom-right arc, then arcRect.X = 0 for the bottom-left arc, then
        // line (0,32)-(0,0). CloseFigure adds the top edge.
        FloatRect arcRect = new FloatRect(rect.Right() - diameter, rect.Bottom() - diameter, diameter, diameter);
        path = new NativePath();
        if (rect.Height > radius)
        {
            path.AddFloatLine(rect.Right(), rect.Y, rect.Right(), rect.Bottom() - radius);
        }
        path.AddArcF(arcRect, 0f, 90f);
        arcRect.X = rect.Left();
        path.AddArcF(arcRect, 90f, 90f);
        if (rect.Height > radius)
        {
            path.AddFloatLine(rect.X, rect.Bottom() - radius, rect.X, rect.Y);
        }
        path.CloseFigure();
        return path;
    }

    private NativePath BuildLeftRoundedPath(FloatRect rect, float radius)
    {
        NativePath path = new NativePath();
        NativePath outline;
        if (radius <= 0f)
        {
            outline = path;
            outline.AddRectangle(rect);
            outline.CloseFigure();
            return outline;
        }
        // Negative sweeps trace the arcs counter-clockwise, so the path runs along the top from
        // right to left, down the rounded left side, and back along the bottom. CloseFigure adds
        // the straight right edge.
        float diameter = radius * 2f;
        // If 2r is at least the height, the left side becomes the left half of the ellipse bounded
        // by the whole rect.
        if (diameter >= rect.Height)
        {
            if (rect.Width - radius > 0f)
            {
                path.AddFloatLine(rect.Right(), rect.Y, rect.X + radius, rect.Y);
            }
            path.AddArcF(rect, 270f, -180f);
            if (rect.Width - radius > 0f)
            {
                path.AddFloatLine(rect.Right() - radius, rect.Bottom(), rect.Right(), rect.Bottom());
            }
            path.CloseFigure();
            return path;
        }
        // For example, rect (0,0,100,40) with radius 8: line (100,0)-(8,0), an arc in (0,0,16,16)
        // from 270 back to 180, arcRect.Y = 24 and an arc from 180 back to 90, then line
        // (8,40)-(100,40).
        FloatRect arcRect = new FloatRect(rect.X, rect.Y, diameter, diameter);
        if (rect.Width > radius)
        {
            path.AddFloatLine(rect.Right(), rect.Y, rect.X + radius, rect.Y);
        }
        path.AddArcF(arcRect, 270f, -90f);
        arcRect.Y = rect.Bottom() - diameter;
        path.AddArcF(arcRect, 180f, -90f);
        if (rect.Width > radius)
        {
            path.AddFloatLine(rect.X + radius, rect.Bottom(), rect.Right(), rect.Bottom());
        }
        path.CloseFigure();
        return path;
    }

    private NativePath BuildRightRoundedPath(FloatRect rect, float radius)
    {
        NativePath path = new NativePath();
        NativePath outline;
        if (radius <= 0f)
        {
            outline = path;
            outline.AddRectangle(rect);
            outline.CloseFigure();
            return outline;
        }
        // Mirror of BuildLeftRoundedPath with positive sweeps: along the top left to right, down
        // the rounded right side, back along the bottom. CloseFigure adds the left edge.
        float diameter = radius * 2f;
        if (diameter >= rect.Height)
        {
            if (rect.Width - radius > 0f)
            {
                path.AddFloatLine(rect.X, rect.Y, rect.Right() - radius, rect.Y);
            }
            path.AddArcF(rect, 270f, 180f);
            if (rect.Width - radius > 0f)
            {
                path.AddFloatLine(rect.Right() - radius, rect.Bottom(), rect.X, rect.Bottom());
            }
            path.CloseFigure();
            return path;
        }
        // For example, rect (0,0,100,40) with radius 8 puts arcRect at (84,0,16,16) for the
        // top-right corner, then at (84,24,16,16) for the bottom-right corner.
        FloatRect arcRect = new FloatRect(rect.Right() - diameter, rect.Y, diameter, diameter);
        if (rect.Width > radius)
        {
            path.AddFloatLine(rect.X, rect.Y, rect.Right() - radius, rect.Y);
        }
        path.AddArcF(arcRect, 270f, 90f);
        arcRect.Y = rect.Bottom() - diameter;
        path.AddArcF(arcRect, 0f, 90f);
        if (rect.Width > radius)
        {
            path.AddFloatLine(rect.Right() - radius, rect.Bottom(), rect.X, rect.Bottom());
        }
        path.CloseFigure();
        return path;
    }

    /// <summary>
    /// The caller owns the returned path and must dispose it, as the draw and fill helpers here do
    /// right after use.
    /// </summary>
    public NativePath BuildRoundedRectPathFloats(float x, float y, float width, float height, float radius)
    {
        FloatRect rect = new FloatRect(x, y, width, height);
        return BuildRoundedRectPath(rect, radius);
    }

    public NativePath BuildTopRoundedPathFloats(float x, float y, float width, float height, float radius)
    {
        FloatRect rect = new FloatRect(x, y, width, height);
        return BuildTopRoundedPath(rect, radius);
    }

    public NativePath BuildBottomRoundedPathFloats(float x, float y, float width, float height, float radius)
    {
        FloatRect rect = new FloatRect(x, y, width, height);
        return BuildBottomRoundedPath(rect, radius);
    }

    public GdiPlusSmoothingMode GetSmoothingMode()
    {
        GdiPlusSmoothingMode mode;
        // A failed query is recorded, but the out value is still returned.
        RecordStatus(GdiPlusNative.GdipGetSmoothingMode(handle, out mode));
        return mode;
    }

    public void ReleaseDC(DeviceContextHandle deviceContext)
    {
        // Pass the value that GetDC returned. A failure is recorded, not thrown.
        RecordStatus(GdiPlusNative.GdipReleaseDC(handle, deviceContext));
    }

    protected void SetHandle(GraphicsHandle handle)
    {
        // Only assigns the field. A handle that is already held is not deleted first.
        this.handle = handle;
    }

    public GdiPlusStatus SetRenderingOrigin(int x, int y)
    {
        return RecordStatus(GdiPlusNative.GdipSetRenderingOrigin(handle, x, y));
    }

    public GdiPlusStatus SetSmoothingMode(GdiPlusSmoothingMode mode)
    {
        // The mode governs antialiasing for later line, curve and path drawing, including the
        // rounded and capsule shapes.
        return RecordStatus(GdiPlusNative.GdipSetSmoothingMode(handle, mode));
    }

    protected GdiPlusStatus RecordStatus(GdiPlusStatus status)
    {
        // For example, if InvalidParameter is followed by Ok, lastStatus stays InvalidParameter,
        // while each caller still gets its own status back.
        if (status != GdiPlusStatus.Ok)
        {
            return lastStatus = status;
        }
        return status;
    }

    /// <summary>
    /// Stacks bands top to bottom from sizes, which must come from GetSegmentSizes for the same
    /// stops and rect. The first band takes the top corners, middle bands are plain rectangles, and
    /// the last band takes the bottom corners. For example, positions 0, 30, 70, 100 over height
    /// 100 give sizes 30, 40, 30 and the gradients c0 to c1, c1 to c2 and c2 to c3.
    /// </summary>
    private void FillVerticalSegments(GradientStopCollection stops, RectangleF rect, int[] sizes, BorderSides sides, float radius)
    {
        int stopIndex = 0;
        int sizeIndex = 0;
        rect.Height = sizes[sizeIndex];
        NativeBrush brush;
        // A first stop above 0 means there is a leading band before it, filled solid in that
        // stop's color. A first stop at 0 makes the first band the gradient to the second stop,
        // and stopIndex then moves on to that stop.
        if (stops.GetItem(stopIndex).Position > 0)
        {
            brush = new NativeSolidBrush(stops.GetItem(stopIndex).Color);
        }
        else
        {
            brush = new NativeLineBrush(new FloatPoint(rect.X, rect.Y), new FloatPoint(rect.X, rect.Bottom), stops.GetItem(stopIndex).Color, stops.GetItem(stopIndex + 1).Color);
            stopIndex++;
        }
        sizeIndex++;
        // Only the top corners are kept, so the band's lower edge stays square against the next
        // band.
        BorderSides segmentSides = sides & (BorderSides.TopLeft | BorderSides.TopRight);
        if (!rect.IsEmpty)
        {
            FillRoundedRectSides(brush, rect.X, rect.Y, rect.Width, rect.Height, segmentSides, radius);
        }
        brush.Dispose();
        // Each pass draws the gap from stopIndex to the next stop. When two stops share a
        // position, the gap between them has zero size and no band is drawn. When the next stop
        // reaches 100, the loop stops so the last band can be drawn with the rounded bottom corners.
        while (stopIndex < stops.Count - 1)
        {
            if (stops.GetItem(stopIndex).Position != stops.GetItem(stopIndex + 1).Position || stops.GetItem(stopIndex + 1).Position >= 100)
            {
                if (stops.GetItem(stopIndex + 1).Position >= 100)
                {
                    stopIndex++;
                    break;
                }
                // Each middle band starts where the previous one ended. rect.Bottom is read before
                // Height is changed.
                rect.Y = rect.Bottom;
                rect.Height = sizes[sizeIndex];
                // The gradient line reaches one unit above and one below the band, so the band's
                // edge rows fall inside the gradient span.
                NativeLineBrush gradient = new NativeLineBrush(new FloatPoint(rect.X, rect.Y - 1f), new FloatPoint(rect.X, rect.Bottom + 1f), stops.GetItem(stopIndex).Color, stops.GetItem(stopIndex + 1).Color);
                brush = gradient;
                using (gradient)
                {
                    if (!rect.IsEmpty)
                    {
                        FillRectangleFloats(brush, rect.X, rect.Y, rect.Width, rect.Height);
                    }
                }
            }
            stopIndex++;
            sizeIndex++;
        }
        // After the loop, stopIndex is the last stop or the stop the break moved to, and sizeIndex
        // points at the final size.
        rect.Y = rect.Bottom;
        rect.Height = sizes[sizeIndex];
        // A last stop below 100 leaves a trailing band, filled solid in that stop's color. For
        // example, positions 0 and 50 over height 100 give a c0 to c1 gradient over the top half,
        // then solid c1 below.
        if (stops.GetItem(stopIndex).Position < 100)
        {
            brush = new NativeSolidBrush(stops.GetItem(stopIndex).Color);
        }
        else
        {
            brush = new NativeLineBrush(new FloatPoint(rect.X, rect.Y - 1f), new FloatPoint(rect.X, rect.Bottom), stops.GetItem(stopIndex - 1).Color, stops.GetItem(stopIndex).Color);
        }
        // Only the bottom corners are kept, so the band's upper edge meets the previous band
        // squarely.
        segmentSides = sides & (BorderSides.BottomLeft | BorderSides.BottomRight);
        if (!rect.IsEmpty)
        {
            FillRoundedRectSides(brush, rect.X, rect.Y, rect.Width, rect.Height, segmentSides, radius);
        }
        brush.Dispose();
    }

    /// <summary>
    /// Horizontal mirror of FillVerticalSegments. Widths replace heights, the first band keeps the
    /// left corners, the last band keeps the right corners, and middle bands are plain rectangles.
    /// </summary>
    private void FillHorizontalSegments(GradientStopCollection stops, RectangleF rect, int[] sizes, BorderSides sides, float radius)
    {
        int stopIndex = 0;
        int sizeIndex = 0;
        rect.Width = sizes[sizeIndex];
        NativeBrush brush;
        if (stops.GetItem(stopIndex).Position > 0)
        {
            brush = new NativeSolidBrush(stops.GetItem(stopIndex).Color);
        }
        else
        {
            brush = new NativeLineBrush(new FloatPoint(rect.X, rect.Y), new FloatPoint(rect.Right, rect.Y), stops.GetItem(stopIndex).Color, stops.GetItem(stopIndex + 1).Color);
            stopIndex++;
        }
        sizeIndex++;
        BorderSides segmentSides = sides & (BorderSides.TopLeft | BorderSides.BottomLeft);
        if (!rect.IsEmpty)
        {
            FillRoundedRectSides(brush, rect.X, rect.Y, rect.Width, rect.Height, segmentSides, radius);
        }
        brush.Dispose();
        while (stopIndex < stops.Count - 1)
        {
            if (stops.GetItem(stopIndex).Position != stops.GetItem(stopIndex + 1).Position || stops.GetItem(stopIndex + 1).Position >= 100)
            {
                if (stops.GetItem(stopIndex + 1).Position >= 100)
                {
                    stopIndex++;
                    break;
                }
                // Each middle band starts at the previous band's right edge, read before Width is
                // changed.
                rect.X = rect.Right;
                rect.Width = sizes[sizeIndex];
                // The line runs one unit past the band on both sides, as in the vertical version.
                NativeLineBrush gradient = new NativeLineBrush(new FloatPoint(rect.X - 1f, rect.Y), new FloatPoint(rect.Right + 1f, rect.Y), stops.GetItem(stopIndex).Color, stops.GetItem(stopIndex + 1).Color);
                brush = gradient;
                using (gradient)
                {
                    if (!rect.IsEmpty)
                    {
                        FillRectangleFloats(brush, rect.X, rect.Y, rect.Width, rect.Height);
                    }
                }
            }
            stopIndex++;
            sizeIndex++;
        }
        rect.X = rect.Right;
        rect.Width = sizes[sizeIndex];
        if (stops.GetItem(stopIndex).Position < 100)
        {
            brush = new NativeSolidBrush(stops.GetItem(stopIndex).Color);
        }
        else
        {
            brush = new NativeLineBrush(new FloatPoint(rect.X - 1f, rect.Y), new FloatPoint(rect.Right, rect.Y), stops.GetItem(stopIndex - 1).Color, stops.GetItem(stopIndex).Color);
        }
        segmentSides = sides & (BorderSides.TopRight | BorderSides.BottomRight);
        if (!rect.IsEmpty)
        {
            FillRoundedRectSides(brush, rect.X, rect.Y, rect.Width, rect.Height, segmentSides, radius);
        }
        brush.Dispose();
    }

    private void FillSingleGradient(GradientStopCollection stops, RectangleF rect, int[] sizes, BorderSides sides, float radius)
    {
        FloatPoint start = new FloatPoint(rect.X, rect.Y);
        FloatPoint end;
        // The whole rect, with every requested corner, gets one gradient from the first stop's
        // color to the second's: along the height for Vertical and along the width for Horizontal.
        if (stops.Direction == Direction.Vertical)
        {
            end = new FloatPoint(rect.X, rect.Bottom);
        }
        else if (stops.Direction == Direction.Horizontal)
        {
            end = new FloatPoint(rect.Right, rect.Y);
        }
        else
        {
            end = new FloatPoint(0f, sizes[0] + radius);
        }
        using (NativeLineBrush brush = new NativeLineBrush(start, end, stops.GetItem(0).Color, stops.GetItem(1).Color))
        {
            if (!rect.IsEmpty)
            {
                FillRoundedRectSides(brush, rect.X, rect.Y, rect.Width, rect.Height, sides, radius);
            }
        }
    }

    private float GetArcDiameter(FloatRect rect, BorderSides sides, float radius)
    {
        float diameter = radius * 2f;
        // When the rect is shorter than two radii and rounded corners sit only along the top or
        // only along the bottom, just one quarter arc has to fit vertically. For example, height
        // 8, radius 10 and top corners only give a diameter of 16, a quarter circle of radius 8.
        if (rect.Height < radius * 2f
            && (((sides & BorderSides.TopLeft) == BorderSides.TopLeft || (sides & BorderSides.TopRight) == BorderSides.TopRight) && (sides & (BorderSides.BottomLeft | BorderSides.BottomRight)) == 0
                || ((sides & BorderSides.BottomLeft) == BorderSides.BottomLeft || (sides & BorderSides.BottomRight) == BorderSides.BottomRight) && (sides & (BorderSides.TopLeft | BorderSides.TopRight)) == 0))
        {
            if (rect.Height < radius)
            {
                diameter = rect.Height * 2f;
            }
            else
            {
                diameter = radius * 2f;
            }
        }
        else if (diameter > rect.Height)
        {
            // With rounded corners at both top and bottom, the arcs share the height, so the
            // diameter is capped at it. Height 8 with radius 10 on all corners gives 8.
            diameter = rect.Height;
        }

        // The same test across the width, for rounded corners only on the left or only on the
        // right. Here the width step can only lower the value the height step produced.
        if (rect.Width < radius * 2f
            && (((sides & BorderSides.TopLeft) == BorderSides.TopLeft || (sides & BorderSides.BottomLeft) == BorderSides.BottomLeft) && (sides & (BorderSides.TopRight | BorderSides.BottomRight)) == 0
                || ((sides & BorderSides.BottomRight) == BorderSides.BottomRight || (sides & BorderSides.TopRight) == BorderSides.TopRight) && (sides & (BorderSides.TopLeft | BorderSides.BottomLeft)) == 0))
        {
            if (rect.Width < radius)
            {
                if (diameter > rect.Width * 2f)
                {
                    diameter = rect.Width * 2f;
                }
            }
            else if (diameter > radius * 2f)
            {
                diameter = radius * 2f;
            }
        }
        else if (diameter > rect.Width)
        {
            // With corners on both left and right, the diameter is capped at the width. The result
            // never exceeds twice the radius.
            diameter = rect.Width;
        }

        return diameter;
    }

    /// <summary>
    /// Turns stop positions, read as percentages of the rect's height (Vertical) or width
    /// (Horizontal), into whole-unit band sizes. There is an optional leading band up to the first
    /// stop, one band per pair of neighbouring stops, and an optional trailing band after the last
    /// stop. For any other direction, every size stays 0.
    /// </summary>
    private int[] GetSegmentSizes(GradientStopCollection stops, RectangleF rect)
    {
        int index = 0;
        int total = 0;
        // A null or single-stop collection throws here, before any band is painted. The message
        // comes from my_ResourceManager.
        if (stops == null || stops.Count < 2)
        {
            throw new ArgumentException(my_ResourceManager.GetString(StringResources2.ResolveString(-1873027890)));
        }

        // For example, positions 20 and 60 give one pair band plus a leading and a trailing band,
        // so the length is 3.
        int length = stops.Count - 1;
        if (stops.GetItem(0).Position > 0)
        {
            length++;
        }
        if (stops.GetItem(stops.Count - 1).Position < 100)
        {
            length++;
        }

        int[] sizes = new int[length];
        if (stops.GetItem(index).Position > 0)
        {
            if (stops.Direction == Direction.Vertical)
            {
                // The leading band covers 0 up to the first stop's position.
                sizes[index] = (int)Math.Round((double)rect.Height * stops.GetItem(index).Position / 100d);
                total += sizes[index];
            }
            else if (stops.Direction == Direction.Horizontal)
            {
                sizes[index] = (int)Math.Round((double)rect.Width * stops.GetItem(index).Position / 100d);
                total += sizes[index];
            }
            index++;
        }

        // Each pair band is the rounded difference between neighbouring positions. For example,
        // height 101 with positions 0, 50, 100 gives Math.Round(50.5) = 50 for each pair, because
        // Math.Round rounds halves to even, so the total is 100.
        int stop = 0;
        while (stop < stops.Count - 1)
        {
            if (stops.Direction == Direction.Vertical)
            {
                sizes[index] = (int)Math.Round((double)rect.Height * (stops.GetItem(stop + 1).Position - stops.GetItem(stop).Position) / 100d);
            }
            else if (stops.Direction == Direction.Horizontal)
            {
                sizes[index] = (int)Math.Round((double)rect.Width * (stops.GetItem(stop + 1).Position - stops.GetItem(stop).Position) / 100d);
            }
            total += sizes[index];
            stop++;
            index++;
        }

        // A trailing band takes whatever the earlier bands left. For example, height 100 with
        // positions 20 and 60 gives 20 and 40, then 100 - 60 = 40.
        if (stops.GetItem(stops.Count - 1).Position < 100)
        {
            int last = sizes.Length - 1;
            if (stops.Direction == Direction.Vertical)
            {
                sizes[last] = (int)(rect.Height - total);
            }
            else if (stops.Direction == Direction.Horizontal)
            {
                sizes[last] = (int)(rect.Width - total);
            }
        }
        else
        {
            // With the last stop at 100, the rounding remainder is added to the final band, so the
            // sizes still sum to the extent cut to an integer. The height-101 example ends as 50
            // and 51.
            int last = sizes.Length - 1;
            if (stops.Direction == Direction.Vertical)
            {
                sizes[last] += (int)(rect.Height - total);
            }
            else if (stops.Direction == Direction.Horizontal)
            {
                sizes[last] += (int)(rect.Width - total);
            }
        }
        return sizes;
    }
}
