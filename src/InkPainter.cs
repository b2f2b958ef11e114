/*
 * Draws outlines, fills and gradient ink shapes (circles, ellipses, lines, polylines, polygons and
 * rectangles with chosen rounded corners) onto a System.Drawing Graphics, choosing one of two
 * routes per call. When ManagedMode is set or GdiplusInterop reports GDI+ unavailable, the public
 * method draws with Pen, SolidBrush or RoundedRectRenderer. Otherwise it takes the graphics' HDC,
 * wraps it in a Canvas, draws with NativePen, NativeSolidBrush or a gradient from CreateGradient,
 * and then releases the HDC. All instances share a static startup token and a painter count, so
 * construction and Dispose together decide when GDI+ starts and shuts down.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using EvreRex.MessageBox;

internal sealed class InkPainter: IDisposable
{
	#region Fields
	/// <summary>
	/// Static, so it applies to every instance at once: when true, constructors skip GDI+ startup,
	/// Dispose and ReleaseNative skip shutdown, and every drawing method takes its managed branch.
	/// </summary>
	internal static bool ManagedMode = false;

	/// <summary>
	/// Filled by the startup call in the constructor and shared across instances like the token.
	/// </summary>
	static private GdiplusStartupOutput startupOutput;

	/// <summary>
	/// Per-instance mode that most native drawing methods apply to their canvas; it holds the
	/// enum's default value until SetSmoothingMode stores one.
	/// </summary>
	private GdiPlusSmoothingMode smoothingMode;

	/// <summary>
	/// The startup token is shared by all instances; only the first constructor starts GDI+ and the
	/// last painter disposed shuts it down.
	/// </summary>
	static private IntPtr token = IntPtr.Zero;

	/// <summary>
	/// Counts constructed painters, including those made while ManagedMode is set; Dispose
	/// decrements it once per instance and shuts GDI+ down when it reaches zero.
	/// </summary>
	static private int painterCount = 0;


	/// <summary>
	/// Keeps a second Dispose on the same instance from decrementing painterCount again.
	/// </summary>
	private bool disposed = false;
	#endregion

	#region Constructor

	/// <summary>
	/// The count is raised before the ManagedMode check, so managed painters still count toward the
	/// zero Dispose waits for. GDI+ starts only while no token is held, so a constructor after
	/// ReleaseNative or a final Dispose starts it again.
	/// </summary>
	public InkPainter()
	{
		painterCount++;
		if(ManagedMode)
			return;

		if(token == IntPtr.Zero)
		{
			GdiplusInterop.StartupSafe(out token, new StartupInput(), out startupOutput);
		}
	}
	#endregion

	#region Public Methods

	/// <summary>
	/// Shuts GDI+ down at once and zeroes the shared token without changing painterCount, so it
	/// affects every live painter; the next constructor then sees a zero token and restarts GDI+.
	/// </summary>
	public void ReleaseNative()
	{
		if(ManagedMode)
			return;

		if(token != IntPtr.Zero)
		{
			GdiplusInterop.ShutdownSafe(token);
			token = IntPtr.Zero;
		}
	}

	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Both routes draw a circle whose diameter is the shorter side of rect, anchored at its
	/// top-left corner; the native route uses its own smoothing mode rather than the stored one.
	/// </summary>
	public void DrawCircle(Graphics graphics,
		Color colour,
		Rectangle rect,
		float penSize)
	{
		if(ManagedMode || GdiplusInterop.gdiplusUnavailable)
		{
			DrawCircleManaged(graphics, colour, rect, penSize);
			return;
		}

		DrawCircleNative(graphics, colour, rect, penSize);
		return;
	}

	public void DrawEllipse(Graphics graphics,
		Color colour,
		Rectangle rect,
		float penSize)
	{
		if(ManagedMode || GdiplusInterop.gdiplusUnavailable)
		{
			using(Pen pen = new Pen(colour, penSize))
			{
				graphics.DrawEllipse(pen, rect);
			}

			return;

		}

		DrawEllipseNative(graphics, colour, rect, penSize);
		return;
	}

	public void DrawLineOutline(Graphics graphics,
		Color colour,
		float x1,
		float y1,
		float x2,
		float y2,
		float penSize)
	{
		// The managed branch truncates each float coordinate to int, so 10.9 becomes 10; the
		// native route truncates the same way when it builds its Offset points.
		if(ManagedMode || GdiplusInterop.gdiplusUnavailable)
		{
			using(Pen pen = new Pen(colour, penSize))
			{
				graphics.DrawLine( pen,
					(int)x1,
					(int)y1,
					(int)x2,
					(int)y2);
			}

			return;
		}

		DrawLineNative(graphics, colour, x1, y1, x2, y2, penSize);
		return;
	}

	/// <summary>
	/// The managed route draws open connected segments through the points in order; the native
	/// route does not apply the stored smoothing mode.
	/// </summary>
	public void DrawPolyline(Graphics graphics, Point[] points, Color colour, float penSize)
	{
		if(ManagedMode || GdiplusInterop.gdiplusUnavailable)
		{
			DrawPolylineManaged(graphics, points, colour, penSize);
			return;
		}

		DrawPolylineNative(graphics, points, colour, penSize);
		return;
	}

	/// <summary>
	/// Outlines rect with rounded corners and no fill; the managed route truncates radius to int.
	/// </summary>
	public void DrawRectangleBorder(Graphics graphics,
		Rectangle rect,
		float radius,
		Color colour,
		float penSize)
	{
		if(ManagedMode || GdiplusInterop.gdiplusUnavailable)
		{
			DrawBorderManaged(graphics, rect, radius, colour, penSize);
			return;
		}

		DrawBorderNative(graphics, rect, radius, colour, penSize);
	}

	/// <summary>
	/// The routes size the shape differently: the native route squares rect to its shorter side
	/// with half that side as radius, while the managed route hands the whole rect to
	/// RoundedRectRenderer.FillQuadrantTexture.
	/// </summary>
	public void DrawInkedRectangle(Graphics graphics,
		Rectangle rect,
		InkColor inkColor,
		Color borderColor,
		float penSize,
		Direction direction)
	{
		if(ManagedMode || GdiplusInterop.gdiplusUnavailable)
		{
			RoundedRectRenderer.FillQuadrantTexture(graphics, rect, inkColor, borderColor, penSize, direction);
			return;
		}

		DrawInkedRectangleNative(graphics, rect, inkColor, borderColor, penSize, direction);
		return;
	}

	public void FillEllipse(Graphics graphics, Color colour, Rectangle rect)
	{
		if(ManagedMode || GdiplusInterop.gdiplusUnavailable)
		{
			using(SolidBrush brush = new SolidBrush(colour))
			{
				graphics.FillEllipse(brush, rect);
			}
			return;
		}

		FillEllipseNative(graphics, colour, rect);
		return;
	}

	public void FillPolygon(Graphics graphics, Color colour, Point[] points)
	{
		if(ManagedMode || GdiplusInterop.gdiplusUnavailable)
		{
			using(SolidBrush brush = new SolidBrush(colour))
			{
				graphics.FillPolygon(brush, points);
			}
			return;
		}

		// GetHdc locks the Graphics until ReleaseHdc, so the canvas is disposed at the end of the
		// using block before the HDC is given back.
		IntPtr hdc = graphics.GetHdc();

		using (Canvas canvas = Canvas.CreateCanvas(hdc))
		{
			// Integer points are copied into FloatPoint values because the canvas fill takes
			// floats.
			FloatPoint[] coords = new FloatPoint[points.Length];

			for( int i= 0; i<points.Length; i++ )
			{
				coords[i] = new FloatPoint(
					points[i].X,
					points[i].Y);
			}

			// Applies the smoothing mode set by SetSmoothingMode; it stays at its default until that is called.
			canvas.SetSmoothingMode(smoothingMode);

			using(NativeSolidBrush brush = new NativeSolidBrush(colour))
			{
				canvas.FillPolygonF(brush, coords);
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	/// <summary>
	/// Rounds only the CRV_WEST corners; the native route caps the radius at half the height, while
	/// the managed route passes the truncated radius and a fixed pen size of 1.0.
	/// </summary>
	public void DrawInkRoundedRect(Graphics graphics,
		Rectangle rect,
		float radius,
		InkColor inkColor,
		Color borderColor,
		float penSize,
		Direction direction)
	{
		if(ManagedMode || GdiplusInterop.gdiplusUnavailable)
		{
			DrawRoundedRectManaged(graphics, rect, radius, inkColor, borderColor, penSize, direction);
			return;
		}

		DrawRoundedRectNative(graphics, rect, radius, inkColor, borderColor, penSize, direction);
	}

	/// <summary>
	/// Rounds every corner (CRV_ALL) with the radius unclamped on both routes; the managed route
	/// draws its border with pen size 1.0 whatever penSize is.
	/// </summary>
	public void DrawInkRoundCorners(Graphics graphics,
		Rectangle rect,
		float radius,
		InkColor inkColor,
		Color borderColor,
		float penSize,
		Direction direction)
	{
		if(ManagedMode || GdiplusInterop.gdiplusUnavailable)
		{
			DrawRoundCornersManaged(graphics, rect, radius, inkColor, borderColor, penSize, direction);
			return;
		}

		DrawRoundCornersNative(graphics, rect, radius, inkColor, borderColor, penSize, direction);
		return;

	}

	/// <summary>
	/// Uses the CRV_NW corner set; the native route caps the radius at half the width, e.g. width
	/// 21 and radius 15 give 21 / 2 = 10 by integer division.
	/// </summary>
	public void DrawInkCapsule(Graphics graphics,
		Rectangle rect,
		float radius,
		InkColor inkColor,
		Color borderColor,
		float penSize,
		Direction direction)
	{
		if(ManagedMode || GdiplusInterop.gdiplusUnavailable)
		{
			DrawCapsuleManaged(graphics, rect, radius, inkColor, borderColor, penSize, direction);
			return;
		}

		DrawCapsuleNative(graphics, rect, radius, inkColor, borderColor, penSize, direction);
		return;

	}

	/// <summary>
	/// Shorthand for DrawInkCapsule with pen size 1.0 and Direction.CAP_ROUND.
	/// </summary>
	public void DrawInkCapsuleDefault(Graphics graphics, 
		Rectangle rect,
		float radius,
		InkColor inkColor,
		Color borderColor)
	{
		DrawInkCapsule(graphics, rect, radius, inkColor, borderColor, 1.0f, Direction.CAP_ROUND);
	}

	/// <summary>
	/// Uses the CRV_SW corner set; the native route always builds its gradient with
	/// Direction.CAP_FLAT, so direction only reaches the managed route.
	/// </summary>
	public void DrawInkBevel(Graphics graphics,
		Rectangle rect,
		float radius,
		InkColor inkColor,
		Color borderColor,
		float penSize,
		Direction direction)
	{
		if(ManagedMode || GdiplusInterop.gdiplusUnavailable)
		{
			DrawBevelManaged(graphics, rect, radius, inkColor, borderColor, penSize, direction);
			return;
		}

		DrawBevelNative(graphics, rect, radius, inkColor, borderColor, penSize, direction);

	}

	/// <summary>
	/// Shorthand for DrawInkBevel with pen size 1.0 and Direction.CAP_ROUND.
	/// </summary>
	public void DrawInkBevelDefault(Graphics graphics,
		Rectangle rect,
		float radius,
		InkColor inkColor,
		Color borderColor)
	{
		DrawInkBevel(graphics, rect, radius, inkColor, borderColor, 1.0f, Direction.CAP_ROUND);
	}

	/// <summary>
	/// Fills a rounded shape over the whole rect with no corner set and no radius cap, then
	/// outlines it unless the border colour equals Color.Transparent.
	/// </summary>
	public void DrawInkShape(Graphics graphics,
		Rectangle rect,
		float radius,
		InkColor inkColor,
		Color borderColor,
		float penSize,
		Direction direction)
	{
		if(ManagedMode || GdiplusInterop.gdiplusUnavailable)
		{
			DrawShapeManaged(graphics, rect, radius, inkColor, borderColor, penSize, direction);
			return;
		}

		DrawShapeNative(graphics, rect, radius, inkColor, borderColor, penSize, direction);
		return;
	}

	/// <summary>
	/// Ignored when GDI+ is unavailable, so the smoothing mode stays as it was.
	/// </summary>
	public void SetSmoothingMode(GdiPlusSmoothingMode mode)
	{
		if(GdiplusInterop.gdiplusUnavailable)
		{
			return;
		}

		smoothingMode = mode;
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Builds stops at positions 0, 49, 50 and 100: Color1 and Color4 are always added at the ends,
	/// Color2 and Color3 only when set. With just Color1 and Color4 the result has two stops; with
	/// all four, the middle pair sits one unit apart.
	/// </summary>
	private GradientStopCollection CreateGradient(InkColor inkColor, Direction direction)
	{
		GradientStopCollection stops = new GradientStopCollection();

		stops.Direction = direction;

		// Add primary colour to list of colours
		stops.Add(new GradientStop(0, inkColor.Color1));

		// Color.Empty marks a middle colour as unused, so it adds no stop.
		if(!inkColor.Color2.Equals(Color.Empty))
		{
			// Add the second colour in the middle
			stops.Add(new GradientStop(49, inkColor.Color2));
		}

		if(!inkColor.Color3.Equals(Color.Empty))
		{
			// Add the third colour close to 50% mark
			stops.Add(new GradientStop(50, inkColor.Color3));
		}

		// Add the 4th colour to the end
		stops.Add(new GradientStop(100, inkColor.Color4));

		return stops;
	}

	private void DrawLineNative(Graphics graphics,
		Color colour,
		float x1,
		float y1,
		float x2,
		float y2,
		float penSize)
	{
		// Every native method follows this pattern: the Graphics cannot be used for managed
		// drawing between GetHdc and ReleaseHdc, and the canvas is disposed before the release.
		IntPtr hdc = graphics.GetHdc();

		using (Canvas canvas = Canvas.CreateCanvas(hdc))
		{
			canvas.SetSmoothingMode(smoothingMode);

			using (NativePen pen = new NativePen(colour, penSize))
			{
				canvas.DrawLinePoints(
					pen,
					new Offset((int)x1, (int)y1),
					new Offset((int)x2, (int)y2)
					);
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	private void DrawPolylineNative(Graphics graphics,
		Point[] points,
		Color colour,
		float penSize)
	{
		// The conversion happens before GetHdc so the Graphics is locked only for the native call.
		FloatPoint[] coords = new FloatPoint[points.Length];

		int i;
		for (i = 0; i < points.Length; i++)
		{
			coords[i].X = points[i].X;
			coords[i].Y = points[i].Y;
		}

		IntPtr hdc = graphics.GetHdc();

		using (Canvas canvas = Canvas.CreateCanvas(hdc))
		{
			// No SetSmoothingMode call here, so the canvas keeps the mode it starts with.
			using (NativePen pen = new NativePen(colour, penSize))
			{
				canvas.DrawLinesPointsF(pen, coords);
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	private void DrawPolylineManaged(Graphics graphics,
		Point[] points,
		Color colour,
		float penSize)
	{
		using (Pen pen = new Pen(colour, penSize))
		{
			graphics.DrawLines(pen, points);
		}
	}

	private void DrawCapsuleNative(Graphics graphics,
		Rectangle rect,
		float radius,
		InkColor inkColor,
		Color borderColor,
		float penSize,
		Direction direction)
	{
		// Implicit Rectangle-to-RectangleF conversion; the fill below takes rect's int fields and
		// the border takes frect's float fields.
		RectangleF frect = rect;

		IntPtr hdc = graphics.GetHdc();
		using (Canvas canvas = new Canvas(hdc))
		{
			canvas.SetSmoothingMode(smoothingMode);

			GradientStopCollection gradient = CreateGradient(inkColor, direction);

			float clampedRadius = radius;

			// rect.Width / 2 is integer division before the comparison, so an odd width rounds
			// down.
			if (radius > (rect.Width / 2))
			{
				clampedRadius = (rect.Width / 2);
			}

			canvas.FillSegmentedGradientSides(gradient, rect.X, rect.Y, rect.Width, rect.Height, BorderSides.CRV_NW, clampedRadius);

			// Color equality also compares how a colour was made, so a zero-alpha colour built
			// with Color.FromArgb is not equal to Color.Transparent and still gets a border.
			if (!Color.Transparent.Equals(borderColor))
			{
				using (NativePen pen = new NativePen(borderColor, penSize))
				{
					canvas.DrawBorderSides(pen, frect.X, frect.Y, frect.Width, frect.Height, BorderSides.CRV_NW, clampedRadius);
				}
			}
		}

		graphics.ReleaseHdc(hdc);
	}

	private void DrawCapsuleManaged(Graphics graphics,
		Rectangle rect,
		float radius,
		InkColor inkColor,
		Color borderColor,
		float penSize,
		Direction direction)
	{
		RoundedRectRenderer.CornerFlags corners = RoundedRectRenderer.CornerFlags.CRV_NW;

		// Radius is truncated to int and, unlike the native route, not capped at half the width.
		RoundedRectRenderer.FillTexturedCorners(graphics, rect, (int)radius, corners, inkColor, borderColor, penSize, direction);
	}

	private void DrawBevelNative(Graphics graphics,
		Rectangle rect,
		float radius,
		InkColor inkColor,
		Color borderColor,
		float penSize,
		Direction direction)
	{
		RectangleF frect = rect;

		IntPtr hdc = graphics.GetHdc();
		using (Canvas canvas = new Canvas(hdc))
		{
			canvas.SetSmoothingMode(smoothingMode);

			GradientStopCollection gradient = CreateGradient(inkColor, Direction.CAP_FLAT);

			float clampedRadius = radius;

			if (radius > (rect.Width / 2))
			{
				clampedRadius = (rect.Width / 2);
			}

			canvas.FillSegmentedGradientSides(gradient, rect.X, rect.Y, rect.Width, rect.Height, BorderSides.CRV_SW, clampedRadius);

			if (!Color.Transparent.Equals(borderColor))
			{
				using (NativePen pen = new NativePen(borderColor, penSize))
				{
					canvas.DrawBorderSides(pen, frect.X, frect.Y, frect.Width, frect.Height, BorderSides.CRV_SW, clampedRadius);
				}
			}
		}

		graphics.ReleaseHdc(hdc);
	}

	private void DrawBevelManaged(Graphics graphics,
		Rectangle rect,
		float radius,
		InkColor inkColor,
		Color borderColor,
		float penSize,
		Direction direction)
	{
		RoundedRectRenderer.CornerFlags corners = RoundedRectRenderer.CornerFlags.CRV_SW;

		// Passes direction through, so the managed bevel gradient follows the caller's direction
		// while the native one stays CAP_FLAT.
		RoundedRectRenderer.FillTexturedCorners(graphics, rect, (int)radius, corners, inkColor, borderColor, penSize, direction);
	}

	private void DrawRoundCornersNative(Graphics graphics,
		Rectangle rect,
		float radius,
		InkColor inkColor,
		Color borderColor,
		float penSize,
		Direction direction)
	{
		RectangleF frect = rect;

		IntPtr hdc = graphics.GetHdc();
		using (Canvas canvas = new Canvas(hdc))
		{
			canvas.SetSmoothingMode(smoothingMode);

			GradientStopCollection gradient = CreateGradient(inkColor, direction);

			// The radius goes to the canvas as given, so a value above half the width or height is
			// left to Canvas.
			canvas.FillSegmentedGradientSides(gradient, rect.X, rect.Y, rect.Width, rect.Height, BorderSides.CRV_ALL, radius);

			if (!Color.Transparent.Equals(borderColor))
			{
				using (NativePen pen = new NativePen(borderColor, penSize))
				{
					canvas.DrawBorderSides(pen, frect.X, frect.Y, frect.Width, frect.Height, BorderSides.CRV_ALL, radius);
				}
			}
		}

		graphics.ReleaseHdc(hdc);
	}

	private void DrawRoundCornersManaged(Graphics graphics,
		Rectangle rect,
		float radius,
		InkColor inkColor,
		Color borderColor,
		float penSize,
		Direction direction)
	{
		RoundedRectRenderer.CornerFlags corners = RoundedRectRenderer.CornerFlags.CRV_ALL;

		RoundedRectRenderer.FillTexturedCorners(graphics, rect, (int)radius, corners, inkColor, borderColor, 1.0F, direction);
	}

	private void DrawRoundedRectNative(Graphics graphics,
		Rectangle rect,
		float radius,
		InkColor inkColor,
		Color borderColor,
		float penSize,
		Direction direction)
	{
		RectangleF frect = rect;

		IntPtr hdc = graphics.GetHdc();
		using (Canvas canvas = new Canvas(hdc))
		{
			canvas.SetSmoothingMode(smoothingMode);

			GradientStopCollection gradient = CreateGradient(inkColor, direction);

			float clampedRadius = radius;

			// Capped against height rather than width as in the capsule and bevel: height 30 and
			// radius 20 give 15.
			if (radius > (rect.Height / 2))
			{
				clampedRadius = (rect.Height / 2);
			}

			canvas.FillSegmentedGradientSides(gradient, rect.X, rect.Y, rect.Width, rect.Height, BorderSides.CRV_WEST, clampedRadius);

			if (!Color.Transparent.Equals(borderColor))
			{
				using (NativePen pen = new NativePen(borderColor, penSize))
				{
					canvas.DrawBorderSides(pen, frect.X, frect.Y, frect.Width, frect.Height, BorderSides.CRV_WEST, clampedRadius);
				}
			}
		}

		graphics.ReleaseHdc(hdc);
	}

	private void DrawRoundedRectManaged(Graphics graphics,
		Rectangle rect,
		float radius,
		InkColor inkColor,
		Color borderColor,
		float penSize,
		Direction direction)
	{
		RoundedRectRenderer.CornerFlags corners = RoundedRectRenderer.CornerFlags.CRV_WEST;

		RoundedRectRenderer.FillTexturedCorners(graphics, rect, (int)radius, corners, inkColor, borderColor, 1.0F, direction);
	}

	private void DrawShapeNative(Graphics graphics,
		Rectangle rect,
		float radius,
		InkColor inkColor,
		Color borderColor,
		float penSize,
		Direction direction)
	{
		RectangleF frect = rect;

		IntPtr hdc = graphics.GetHdc();
		using (Canvas canvas = new Canvas(hdc))
		{
			canvas.SetSmoothingMode(smoothingMode);

			GradientStopCollection gradient = CreateGradient(inkColor, direction);

			// Receives the whole float rect and no BorderSides value, unlike the other shape
			// methods.
			canvas.FillSegmentedGradient(gradient, frect, radius);

			if (!Color.Transparent.Equals(borderColor))
			{
				using (NativePen pen = new NativePen(borderColor, penSize))
				{
					canvas.DrawBorderFloats(pen, frect.X, frect.Y,
						frect.Width, frect.Height, radius);
				}
			}
		}

		graphics.ReleaseHdc(hdc);
	}

	private void DrawShapeManaged(Graphics graphics,
		Rectangle rect,
		float radius,
		InkColor inkColor,
		Color borderColor,
		float penSize,
		Direction direction)
	{
		RoundedRectRenderer.FillRoundedRectWithOrientation(graphics, rect, (int)radius, inkColor, borderColor, penSize, direction);
	}

	/// <summary>
	/// Outline only; no gradient or brush is created.
	/// </summary>
	private void DrawBorderNative(Graphics graphics,
		Rectangle rect,
		float radius,
		Color colour,
		float penSize)
	{
		RectangleF frect = rect;

		IntPtr hdc = graphics.GetHdc();

		using (Canvas canvas = new Canvas(hdc))
		{
			canvas.SetSmoothingMode(smoothingMode);

			using (NativePen pen = new NativePen(colour, penSize))
			{
				canvas.DrawBorderFloats(pen, frect.X, frect.Y, frect.Width, frect.Height, radius);
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	private void DrawBorderManaged(Graphics graphics,
		Rectangle rect,
		float radius,
		Color colour,
		float penSize)
	{
		RoundedRectRenderer.DrawRoundedOutline(graphics, rect, (int)radius, colour, penSize);
	}

	private void DrawEllipseNative(Graphics graphics,
		Color colour,
		Rectangle rect,
		float penSize)
	{
		IntPtr hdc = graphics.GetHdc();

		// No smoothing mode is set, so the canvas default applies.
		using (Canvas canvas = Canvas.CreateCanvas(hdc))
		{
			using (NativePen pen = new NativePen(colour, penSize))
			{
				canvas.DrawEllipseFloats(pen, rect.X, rect.Y, rect.Width, rect.Height);
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	private void FillEllipseNative(Graphics graphics, Color colour, Rectangle rect)
	{
		IntPtr hdc = graphics.GetHdc();
		using (Canvas canvas = Canvas.CreateCanvas(hdc))
		{
			using (NativeSolidBrush brush = new NativeSolidBrush(colour))
			{
				// Uses the integer fill call, so rect needs no float conversion.
				canvas.FillEllipseInts(brush, rect.X, rect.Y, rect.Width, rect.Height);
			}
		}
		graphics.ReleaseHdc(hdc);
	}

	private void DrawCircleNative(Graphics graphics,
		Color colour,
		Rectangle rect,
		float penSize)
	{
		IntPtr hdc = graphics.GetHdc();

		using (Canvas canvas = Canvas.CreateCanvas(hdc))
		{
			// Uses GdiPlusSmoothingMode.Exclude instead of the mode set through SetSmoothingMode.
			canvas.SetSmoothingMode(GdiPlusSmoothingMode.Exclude);

			using (NativePen pen = new NativePen(colour, penSize))
			{
				// Picks the shorter side as diameter: a 40x30 rect gives a circle 30 across
				// starting at (rect.X, rect.Y).
				if (rect.Height <= rect.Width)
				{
					canvas.DrawCircleFloats(pen, rect.X, rect.Y, rect.Height);
				}
				else
				{
					canvas.DrawCircleFloats(pen, rect.X, rect.Y, rect.Width);
				}
			}
		}

		graphics.ReleaseHdc(hdc);
	}

	private void DrawCircleManaged(Graphics graphics,
		Color colour,
		Rectangle rect,
		float penSize)
	{
		Rectangle tmprect = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);

		// w and h MUST be square, or else you don't get a circle outline
		if (rect.Height <= rect.Width)
		{
			tmprect.Width = tmprect.Height;
		}
		else
		{
			tmprect.Height = tmprect.Width;
		}

		using (Pen pen = new Pen(colour, penSize))
		{
			graphics.DrawEllipse(pen, tmprect);
		}

		return;
	}

	private void DrawInkedRectangleNative(Graphics graphics,
		Rectangle rect,
		InkColor inkColor,
		Color borderColor,
		float penSize,
		Direction direction)
	{
		// Squares the rect to its shorter side and uses half that side as radius, so
		// DrawShapeNative draws a fully rounded shape: 60x20 becomes 20x20 with radius 10.
		if (rect.Height <= rect.Width)
		{
			DrawShapeNative(graphics, new Rectangle(rect.X, rect.Y, rect.Height, rect.Height), rect.Height / 2, inkColor, borderColor, penSize, direction);
		}
		else
		{
			DrawShapeNative(graphics, new Rectangle(rect.X, rect.Y, rect.Width, rect.Width), rect.Width / 2, inkColor, borderColor, penSize, direction);
		}
	}

	/// <summary>
	/// Shuts down GDI+ when the last undisposed painter is disposed, and only if the shared token is
	/// still live.
	/// </summary>
	protected void Dispose(bool disposing)
	{
		// Because && short-circuits, the decrement runs only for an undisposed instance, so three
		// painters disposed in any order reach zero on the third.
		if (!disposed && --painterCount == 0 && !ManagedMode && token != IntPtr.Zero)
		{
			GdiplusInterop.ShutdownSafe(token);
			token = IntPtr.Zero;
		}

		// Set whether or not a shutdown happened, so later calls do nothing.
		disposed = true;
	}
	#endregion
}
