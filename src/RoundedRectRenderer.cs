/*
 * Draws rectangles with rounded corners through GDI+, either as outlines, as gradient-filled
 * shapes, or as a disc made of four quarter-circles. The fill methods first paint a gradient into
 * a strip bitmap and then tile it with a TextureBrush. For a vertical gradient the strip is one
 * pixel wide, and for a horizontal one it is one pixel high. The strip is pre-shifted by the
 * rectangle's position so that, once tiled, the gradient starts at the rectangle's edge. Polygon
 * points run clockwise from the top-left corner. Where a corner's flag is set, arc points replace
 * the sharp corner point. When no complete gradient color pair is given, filling is skipped but
 * borders are still stroked.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using EvreRex.MessageBox;

/// <summary>
/// Static methods to draw rectangles with rounded corners.
/// </summary>
internal static partial class RoundedRectRenderer{

	/// <summary>
	/// Sets every CornerFlags bit and hands off to DrawRoundedOutlineCorners. cornerRadius is used
	/// as given, with no clamping to the rectangle's size.
	/// </summary>
	internal static void DrawRoundedOutline(Graphics graphics, Rectangle rectangle, int cornerRadius, Color borderColor, float borderWidth){
		RoundedRectRenderer.CornerFlags corners2 = RoundedRectRenderer.CornerFlags.Top_Left | RoundedRectRenderer.CornerFlags.Top_Right |
			RoundedRectRenderer.CornerFlags.Bottom_Left | RoundedRectRenderer.CornerFlags.Bottom_Right;
		RoundedRectRenderer.DrawRoundedOutlineCorners(graphics, rectangle, cornerRadius, corners2, borderColor, borderWidth);
	}

	/// <summary>
	/// Strokes one closed polygon. For each corner, in clockwise order, it appends either the
	/// matching quadrant helper's arc points (radius + 1 of them) or the single sharp corner point.
	/// The straight edges are the segments joining one corner's last point to the next corner's
	/// first, and DrawPolygon closes the bottom-left corner back to the top-left. Unlike
	/// FillTexturedCorners, the radius is not clamped here.
	/// </summary>
	internal static void DrawRoundedOutlineCorners(Graphics graphics, Rectangle rectangle, int cornerRadius, RoundedRectRenderer.CornerFlags corners, Color borderColor, float borderWidth){
		List<Point> pointList = new List<Point>();
		List<Point> lst2;
		if((corners & RoundedRectRenderer.CornerFlags.Top_Left) == RoundedRectRenderer.CornerFlags.Top_Left){
			lst2 = GetQuadrantPointsTopLeft(new Point(rectangle.X, rectangle.Y), cornerRadius);
			pointList.AddRange(lst2);
		}
		else{
			pointList.Add(new Point(rectangle.X, rectangle.Y));
		}
		List<Point> list;
		if((corners & RoundedRectRenderer.CornerFlags.Top_Right) == RoundedRectRenderer.CornerFlags.Top_Right){
			// Each quadrant helper takes the top-left of the radius-by-radius box holding its arc.
			// So right-side corners start at X + Width - cornerRadius, and bottom corners at Y +
			// Height - cornerRadius.
			list = GetQuadrantPointsTopRight(new Point(rectangle.X + rectangle.Width - cornerRadius, rectangle.Y), cornerRadius);
			pointList.AddRange(list);
		}
		else{
			pointList.Add(new Point(rectangle.X + rectangle.Width, rectangle.Y));
		}
		List<Point> list3;
		if((corners & RoundedRectRenderer.CornerFlags.Bottom_Right) == RoundedRectRenderer.CornerFlags.Bottom_Right){
			list3 = GetQuadrantPointsBottomRight(new Point(rectangle.X + rectangle.Width - cornerRadius, rectangle.Y + rectangle.Height - cornerRadius), cornerRadius);
			pointList.AddRange(list3);
		}
		else{
			pointList.Add(new Point(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height));
		}
		List<Point> list5;
		if((corners & RoundedRectRenderer.CornerFlags.Bottom_Left) == RoundedRectRenderer.CornerFlags.Bottom_Left){
			list5 = GetQuadrantPointsBottomLeft(new Point(rectangle.X, rectangle.Y + rectangle.Height - cornerRadius), cornerRadius);
			pointList.AddRange(list5);
		}
		else{
			pointList.Add(new Point(rectangle.X, rectangle.Y + rectangle.Height));
		}
		Point[] lines = pointList.ToArray();
		using(Pen pen = new Pen(borderColor, borderWidth)){
			graphics.DrawPolygon(pen, lines);
		}
	}

	/// <summary>
	/// Fills with all four corners rounded and a vertical gradient. It is the same as
	/// FillRoundedRectWithOrientation with Direction.Vertical.
	/// </summary>
	internal static void FillRoundedRect(Graphics graphics, Rectangle rectangle, int cornerRadius, InkColor colors,
			Color borderColor, float borderWidth){
		RoundedRectRenderer.CornerFlags toDraw = RoundedRectRenderer.CornerFlags.Top_Left | RoundedRectRenderer.CornerFlags.Top_Right |
			RoundedRectRenderer.CornerFlags.Bottom_Left | RoundedRectRenderer.CornerFlags.Bottom_Right;
		Direction grOrientation0 = Direction.Vertical;
		RoundedRectRenderer.FillTexturedCorners(graphics, rectangle, cornerRadius, toDraw, colors, borderColor, borderWidth, grOrientation0);
	}

	/// <summary>
	/// Fills with all four corners rounded in the caller's gradient direction. FillTexturedCorners
	/// uses that direction both for the strip bitmap's shape and for how a four-color gradient is
	/// split.
	/// </summary>
	internal static void FillRoundedRectWithOrientation(Graphics graphics, Rectangle rectangle, int cornerRadius, InkColor colors, Color borderColor,
			float borderWidth, Direction grOrientation){
		RoundedRectRenderer.CornerFlags toDraw = RoundedRectRenderer.CornerFlags.Top_Left | RoundedRectRenderer.CornerFlags.Top_Right |
			RoundedRectRenderer.CornerFlags.Bottom_Left | RoundedRectRenderer.CornerFlags.Bottom_Right;
		RoundedRectRenderer.FillTexturedCorners(graphics, rectangle, cornerRadius, toDraw, colors, borderColor, borderWidth,
			grOrientation);
	}

	/// <summary>
	/// Draws three layers onto the caller's graphics. First comes a straight-edged body polygon
	/// with the corner squares cut out, then a quarter-disc wedge for each flagged corner, then the
	/// straight border segments between the arcs. All three use the clamped radius, so the wedges
	/// fill exactly the notches left in the body. The gradient is painted once into the strip
	/// bitmap and shared by the body and the wedges through one TextureBrush.
	/// </summary>
	internal static void FillTexturedCorners(Graphics graphics, Rectangle rectangle, int cornerRadius, RoundedRectRenderer.CornerFlags toDraw,
			InkColor colors, Color borderColor, float borderWidth, Direction grOrientation){

		// The texture only has to vary along the gradient direction. A vertical gradient needs a
		// strip one pixel wide and Height tall; a horizontal one needs a strip Width wide and one
		// pixel high. The brush repeats the strip across the other axis.
		int w = (grOrientation == Direction.Vertical) ? 1: rectangle.Width;
		int h = (grOrientation == Direction.Horizontal) ? 1: rectangle.Height;
        using (Bitmap bitmap = new Bitmap(w, h))
        {
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // The radius is clamped so two arcs fit on each side. The width check runs second,
                // on the radius the height check left, so the shorter side wins when both are too
                // small. For example, radius 30 on an 80x40 rectangle becomes 20.
                int d = (2 * cornerRadius);
                int radius = cornerRadius;
                if (d > rectangle.Height)
                {
                    radius = rectangle.Height / 2;
                }
                if (2 * radius > rectangle.Width)
                {
                    radius = rectangle.Width / 2;
                }
                bool flag = false;
                // If Color2 and Color3 are both set, a four-band gradient is used, whatever Color1
                // and Color4 hold. Otherwise Color1 and Color4 together give a plain two-color
                // gradient. With neither pair complete, flag is set and nothing is filled, though
                // borders are still drawn. Color.Empty counts as unset in every test.
                if (!Color.Empty.Equals(colors.Color2) && !Color.Empty.Equals(colors.Color3))
                {
                    DrawFourColorGradient(g, rectangle, colors, grOrientation);
                }
                else if (!Color.Empty.Equals(colors.Color1) && !Color.Empty.Equals(colors.Color4))
                {
                    DrawTwoColorGradient(g, rectangle, colors, grOrientation);
                }
                else
                {
                    flag = true;
                }
                // The brush tiles the strip from the graphics origin, not from the rectangle. That
                // is why the gradient helpers shift the strip by the rectangle's position modulo
                // its size.
                using (TextureBrush brush2 = new TextureBrush(bitmap))
                {
                    List<Point> pointList = new List<Point>();
                    Point pt = new Point();
                    // The body polygon steps inward at each rounded corner. For the top-left it
                    // goes (X, Y + r), (X + r, Y + r), (X + r, Y), leaving the r-by-r corner
                    // square unfilled so the wedge drawn later fills only the part inside the arc.
                    // With rectangle (10, 20, 100, 40) and r = 8, those points are (10, 28), (18,
                    // 28) and (18, 20).
                    if ((toDraw & RoundedRectRenderer.CornerFlags.Top_Left) == RoundedRectRenderer.CornerFlags.Top_Left)
                    {
                        pt.X = rectangle.X;
                        pt.Y = rectangle.Y + radius;
                        pointList.Add(pt);
                        pt.X = rectangle.X + radius;
                        pt.Y = rectangle.Y + radius;
                        pointList.Add(pt);
                        pt.X = rectangle.X + radius;
                        pt.Y = rectangle.Y;
                        pointList.Add(pt);
                    }
                    else
                    {
                        pointList.Add(new Point(rectangle.X, rectangle.Y));
                    }
                    if ((toDraw & RoundedRectRenderer.CornerFlags.Top_Right) == RoundedRectRenderer.CornerFlags.Top_Right)
                    {
                        pt.X = rectangle.X + rectangle.Width - radius;
                        pt.Y = rectangle.Y;
                        pointList.Add(pt);
                        pt.X = rectangle.X + rectangle.Width - radius;
                        pt.Y = rectangle.Y + radius;
                        pointList.Add(pt);
                        pt.X = rectangle.X + rectangle.Width;
                        pt.Y = rectangle.Y + radius;
                        pointList.Add(pt);
                    }
                    else
                    {
                        pointList.Add(new Point(rectangle.X + rectangle.Width, rectangle.Y));
                    }
                    if ((toDraw & RoundedRectRenderer.CornerFlags.Bottom_Right) ==
                        RoundedRectRenderer.CornerFlags.Bottom_Right)
                    {
                        pt.X = rectangle.X + rectangle.Width;
                        pt.Y = rectangle.Y + rectangle.Height - radius;
                        pointList.Add(pt);
                        pt.X = rectangle.X + rectangle.Width - radius;
                        pt.Y = rectangle.Y + rectangle.Height - radius;
                        pointList.Add(pt);
                        pt.X = rectangle.X + rectangle.Width - radius;
                        pt.Y = rectangle.Y + rectangle.Height;
                        pointList.Add(pt);
                    }
                    else
                    {
                        pointList.Add(new Point(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height));
                    }
                    if ((toDraw & RoundedRectRenderer.CornerFlags.Bottom_Left) ==
                        RoundedRectRenderer.CornerFlags.Bottom_Left)
                    {
                        pt.X = rectangle.X + radius;
                        pt.Y = rectangle.Y + rectangle.Height;
                        pointList.Add(pt);
                        pt.X = rectangle.X + radius;
                        pt.Y = rectangle.Y + rectangle.Height - radius;
                        pointList.Add(pt);
                        pt.X = rectangle.X;
                        pt.Y = rectangle.Y + rectangle.Height - radius;
                        pointList.Add(pt);
                    }
                    else
                    {
                        pointList.Add(new Point(rectangle.X, rectangle.Y + rectangle.Height));
                    }

                    Point[] lines = pointList.ToArray();
                    // The fill is skipped when no gradient pair was complete. The corner helpers
                    // get the same flag and skip their wedge fills too.
                    if (!flag)
                        graphics.FillPolygon(brush2, lines);

                    // Each wedge is drawn in an r-by-r box in its corner. The helper centres the
                    // quarter circle on the box's inner corner, the same point the body polygon
                    // stepped in to, and strokes the arc with borderColor.
                    if ((toDraw & RoundedRectRenderer.CornerFlags.Top_Left) == RoundedRectRenderer.CornerFlags.Top_Left)
                    {
                        DrawTopLeftCorner(graphics,
                                                 new Rectangle(rectangle.X, rectangle.Y, radius, radius), brush2,
                                                 borderColor, borderWidth, flag);
                    }
                    if ((toDraw & RoundedRectRenderer.CornerFlags.Top_Right) == RoundedRectRenderer.CornerFlags.Top_Right)
                    {
                        DrawTopRightCorner(graphics,
                                                 new Rectangle(rectangle.X + rectangle.Width - radius, rectangle.Y, radius,
                                                               radius), brush2, borderColor, borderWidth, flag);
                    }
                    if ((toDraw & RoundedRectRenderer.CornerFlags.Bottom_Right) ==
                        RoundedRectRenderer.CornerFlags.Bottom_Right)
                    {
                        DrawBottomRightCorner(graphics,
                                                 new Rectangle(rectangle.X + rectangle.Width - radius,
                                                               rectangle.Y + rectangle.Height - radius, radius, radius),
                                                 brush2, borderColor, borderWidth, flag);
                    }
                    if ((toDraw & RoundedRectRenderer.CornerFlags.Bottom_Left) ==
                        RoundedRectRenderer.CornerFlags.Bottom_Left)
                    {
                        DrawBottomLeftCorner(graphics,
                                                 new Rectangle(rectangle.X, rectangle.Y + rectangle.Height - radius,
                                                               radius, radius), brush2, borderColor, borderWidth, flag);
                    }

                    // Straight border segments are drawn only when borderColor is neither
                    // Transparent nor Empty. The corner helpers above test only for Transparent.
                    if (!Color.Transparent.Equals(borderColor))
                    {
                        if (!Color.Empty.Equals(borderColor))
                        {
                            using (Pen pen = new Pen(borderColor, borderWidth))
                            {
                                // pointList is reused for eight border endpoints, read as four
                                // start/end pairs: top, right, bottom and left edges. Each corner
                                // supplies the end of one edge and the start of the next, so the
                                // top-left corner's two points sit at the two ends of the list.
                                // With r = 8 on (10, 20, 100, 40), the top edge runs from (18, 20)
                                // to (102, 20).
                                pointList.Clear();
                                if ((toDraw & RoundedRectRenderer.CornerFlags.Top_Left) == RoundedRectRenderer.CornerFlags.Top_Left)
                                {
                                    pointList.Add(new Point(rectangle.X + radius, rectangle.Y));
                                }
                                else
                                {
                                    pointList.Add(new Point(rectangle.X, rectangle.Y));
                                }
                                if ((toDraw & RoundedRectRenderer.CornerFlags.Top_Right) == RoundedRectRenderer.CornerFlags.Top_Right)
                                {
                                    pointList.Add(new Point(rectangle.X + rectangle.Width - radius, rectangle.Y));
                                    pointList.Add(new Point(rectangle.X + rectangle.Width, rectangle.Y + radius));
                                }
                                else
                                {
                                    // A square corner adds the same point twice. This keeps the
                                    // pair indexing aligned and makes both neighbouring edges run
                                    // to the sharp corner.
                                    pointList.Add(new Point(rectangle.X + rectangle.Width, rectangle.Y));
                                    pointList.Add(new Point(rectangle.X + rectangle.Width, rectangle.Y));
                                }
                                if ((toDraw & RoundedRectRenderer.CornerFlags.Bottom_Right) ==
                                    RoundedRectRenderer.CornerFlags.Bottom_Right)
                                {
                                    pointList.Add(new Point(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height - radius));
                                    pointList.Add(new Point(rectangle.X + rectangle.Width - radius, rectangle.Y + rectangle.Height));
                                }
                                else
                                {
                                    pointList.Add(new Point(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height));
                                    pointList.Add(new Point(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height));
                                }
                                if ((toDraw & RoundedRectRenderer.CornerFlags.Bottom_Left) ==
                                    RoundedRectRenderer.CornerFlags.Bottom_Left)
                                {
                                    pointList.Add(new Point(rectangle.X + radius, rectangle.Y + rectangle.Height));
                                    pointList.Add(new Point(rectangle.X, rectangle.Y + rectangle.Height - radius));
                                }
                                else
                                {
                                    pointList.Add(new Point(rectangle.X, rectangle.Y + rectangle.Height));
                                    pointList.Add(new Point(rectangle.X, rectangle.Y + rectangle.Height));
                                }
                                if ((toDraw & RoundedRectRenderer.CornerFlags.Top_Left) == RoundedRectRenderer.CornerFlags.Top_Left)
                                {
                                    pointList.Add(new Point(rectangle.X, rectangle.Y + radius));
                                }
                                else
                                {
                                    pointList.Add(new Point(rectangle.X, rectangle.Y));
                                }
                                // Every branch above adds exactly the points for eight entries, so
                                // this loop always draws four segments.
                                for (int i = 0; i < pointList.Count / 2; i++)
                                {
                                    Point from = pointList[i * 2];
                                    Point to = pointList[i * 2 + 1];
                                    graphics.DrawLine(pen, from.X, from.Y, to.X, to.Y);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

	/// <summary>
	/// Fills and outlines a single polygon built from the quadrant arc points, instead of drawing
	/// separate corner wedges as FillTexturedCorners does. cornerRadius is used unclamped. The
	/// border is stroked over the same points whenever borderColor is not Transparent, including
	/// when the fill was skipped. The strip texture and the color rules match FillTexturedCorners.
	/// </summary>
	internal static void FillTexturedPolygon(Graphics graphics, Rectangle rectangle, int cornerRadius,
			RoundedRectRenderer.CornerFlags toDraw, InkColor colors, Color borderColor, float borderWidth,
			Direction grOrientation){
		int w = grOrientation == Direction.Vertical? 1: rectangle.Width;
		int h = grOrientation == Direction.Horizontal? 1: rectangle.Height;
        using (Bitmap bitmap = new Bitmap(w, h))
        {
            using (Graphics graphics2 = Graphics.FromImage(bitmap))
            {
                bool flag = false;
                if (!Color.Empty.Equals(colors.Color2) && !Color.Empty.Equals(colors.Color3))
                {
                    DrawFourColorGradient(graphics2, rectangle, colors, grOrientation);
                }
                else if (!Color.Empty.Equals(colors.Color1) && !Color.Empty.Equals(colors.Color4))
                {
                    DrawTwoColorGradient(graphics2, rectangle, colors, grOrientation);
                }
                else
                {
                    flag = true;
                }
                using (TextureBrush brush2 = new TextureBrush(bitmap))
                {
                    List<Point> pointList = new List<Point>();
                    if ((toDraw & RoundedRectRenderer.CornerFlags.Top_Left) == RoundedRectRenderer.CornerFlags.Top_Left)
                    {
                        // Arc boxes are placed as in DrawRoundedOutlineCorners. For the same
                        // arguments, the filled shape traces the same points as that method's
                        // outline.
                        List<Point> collection = GetQuadrantPointsTopLeft(new Point(rectangle.X, rectangle.Y), cornerRadius);
                        pointList.AddRange(collection);
                    }
                    else
                    {
                        pointList.Add(new Point(rectangle.X, rectangle.Y));
                    }
                    if ((toDraw & RoundedRectRenderer.CornerFlags.Top_Right) == RoundedRectRenderer.CornerFlags.Top_Right)
                    {
                        List<Point> collection = GetQuadrantPointsTopRight(new Point(rectangle.X + rectangle.Width - cornerRadius, rectangle.Y), cornerRadius);
                        pointList.AddRange(collection);
                    }
                    else
                    {
                        pointList.Add(new Point(rectangle.X + rectangle.Width, rectangle.Y));
                    }
                    if ((toDraw & RoundedRectRenderer.CornerFlags.Bottom_Right) ==
                        RoundedRectRenderer.CornerFlags.Bottom_Right)
                    {
                        List<Point> collection = GetQuadrantPointsBottomRight(
                                new Point(rectangle.X + rectangle.Width - cornerRadius,
                                          rectangle.Y + rectangle.Height - cornerRadius), cornerRadius);
                        pointList.AddRange(collection);
                    }
                    else
                    {
                        pointList.Add(new Point(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height));
                    }
                    if ((toDraw & RoundedRectRenderer.CornerFlags.Bottom_Left) ==
                        RoundedRectRenderer.CornerFlags.Bottom_Left)
                    {
                        List<Point> collection = GetQuadrantPointsBottomLeft(
                                new Point(rectangle.X, rectangle.Y + rectangle.Height - cornerRadius), cornerRadius);
                        pointList.AddRange(collection);
                    }
                    else
                    {
                        pointList.Add(new Point(rectangle.X, rectangle.Y + rectangle.Height));
                    }

                    Point[] lines = pointList.ToArray();
                    if (!flag)
                        graphics.FillPolygon(brush2, lines);

                    if (!Color.Transparent.Equals(borderColor))
                    {
                        using (Pen pen = new Pen(borderColor, borderWidth))
                        {
                            graphics.DrawPolygon(pen, lines);
                        }
                    }
                }
            }
        }
	}

	/// <summary>
	/// Fills the strip with one Color1-to-Color4 gradient, laid out so that after tiling from the
	/// graphics origin it starts at the rectangle's top (vertical) or left (horizontal) edge. The
	/// gradient box is drawn twice, one full size apart, because the wrap point falls inside the
	/// strip. The first copy supplies the gradient's tail before the wrap, and the second its head
	/// after it.
	/// </summary>
	private static void DrawTwoColorGradient(Graphics graphics, Rectangle rectangle, InkColor colors,
			Direction grOrientation){

		Rectangle rectangle2;

		if(grOrientation == Direction.Vertical){
			// For example, Y = 130 and Height = 50 give moduloY = 30. The first box covers rows
			// -20 to 29, and after the offset below the second covers rows 30 to 79. Strip row 30,
			// which the tiling places at y = 130, then holds the gradient's first color.
			int moduloY = (rectangle.Y % rectangle.Height);
			rectangle2 = new Rectangle( 0, (-rectangle.Height + moduloY), rectangle.Width, rectangle.Height);
		}
		else{
			int moduloX = (rectangle.X % rectangle.Width);
			rectangle2 = new Rectangle( (-rectangle.Width + moduloX), 0, rectangle.Width, rectangle.Height);
		}

		GradientFiller.DrawGradient( graphics, rectangle2, colors.Color1, colors.Color4, grOrientation);

		if(grOrientation == Direction.Vertical){
			rectangle2.Offset( 0, rectangle.Height);
		}
		else{
			rectangle2.Offset( rectangle.Width, 0);
		}

		GradientFiller.DrawGradient( graphics, rectangle2, colors.Color1, colors.Color4, grOrientation);
	}

	/// <summary>
	/// A vertical gradient is split into two bands along the height by DrawNormalDirectionH. Any
	/// other direction is split along the width by DrawNormalDirectionV.
	/// </summary>
	private static void DrawFourColorGradient(Graphics graphics, Rectangle rectangle, InkColor colors,
			Direction grOrientation){
		if(grOrientation == Direction.Vertical){
			DrawNormalDirectionH( graphics, rectangle, colors, grOrientation);
		}
		else{
			DrawNormalDirectionV( graphics, rectangle, colors, grOrientation);
		}
	}


	/// <summary>
	/// Lays two bands across the width: Color1 to Color2 over the first part and Color3 to Color4
	/// over the rest. It then repeats the pair one full width further right. The start is shifted
	/// by X modulo Width as in DrawTwoColorGradient, so the repeat covers the part of the strip
	/// past the wrap point.
	/// </summary>
	private static void DrawNormalDirectionV(Graphics graphics, Rectangle rectangle, InkColor colors,
			Direction grOrientation){

		int moduloX = (rectangle.X % rectangle.Width);
		// An odd width gives the extra pixel to the second band: Width = 51 makes offset1 = 25 and
		// offset2 = 26.
		int offset1 = (rectangle.Width / 2);
		int offset2 = (rectangle.Width - offset1);

		Rectangle rectangle1 = new Rectangle( (-rectangle.Width + moduloX), 0, offset1, rectangle.Height);
		GradientFiller.DrawGradient( graphics, rectangle1, colors.Color1, colors.Color2, grOrientation);

		rectangle1.Offset( offset1, 0);
		rectangle1.Width = offset2;
		GradientFiller.DrawGradient( graphics, rectangle1, colors.Color3, colors.Color4, grOrientation);

		// Because offset1 + offset2 equals Width, offsetting by offset2 and then offset1 places
		// the third and fourth boxes exactly one width to the right of the first two.
		rectangle1.Offset( offset2, 0);
		rectangle1.Width = offset1;
		GradientFiller.DrawGradient( graphics, rectangle1, colors.Color1, colors.Color2, grOrientation);

		rectangle1.Offset( offset1, 0);
		rectangle1.Width = offset2;
		GradientFiller.DrawGradient( graphics, rectangle1, colors.Color3, colors.Color4, grOrientation);
	}

	/// <summary>
	/// Uses the same four-box layout along Y. For example, Height = 40 and Y = 130 give moduloY =
	/// 10 and halves of 20. The boxes start at rows -30, -10, 10 and 30, so strip row 10, shown at
	/// y = 130, begins the Color1 band.
	/// </summary>
	private static void DrawNormalDirectionH(Graphics graphics, Rectangle rectangle, InkColor colors,
			Direction grOrientation){

		int moduloY = (rectangle.Y % rectangle.Height);
		int offset1 = (rectangle.Height / 2);
		int offset2 = (rectangle.Height - offset1);

		Rectangle rectangle1 = new Rectangle( 0, (-rectangle.Height + moduloY), rectangle.Width, offset1);
		GradientFiller.DrawGradient(graphics, rectangle1, colors.Color1, colors.Color2, grOrientation);

		rectangle1.Offset( 0, offset1);
		rectangle1.Height = offset2;
		GradientFiller.DrawGradient( graphics, rectangle1, colors.Color3, colors.Color4, grOrientation);

		rectangle1.Offset( 0, offset2);
		rectangle1.Height = offset1;
		GradientFiller.DrawGradient( graphics, rectangle1, colors.Color1, colors.Color2, grOrientation);

		rectangle1.Offset( 0, offset1);
		rectangle1.Height = offset2;
		GradientFiller.DrawGradient( graphics, rectangle1, colors.Color3, colors.Color4, grOrientation);
	}

	/// <summary>
	/// Returns radius + 1 points on a circle centred at (location.X, location.Y + radius), with x
	/// running from 0 to radius. Each y is sqrt(r² - i²) rounded to an int. The points run from
	/// (location.X, location.Y) on the top edge to (location.X + radius, location.Y + radius) on
	/// the right edge. A negative radius gives an empty list.
	/// </summary>
	private static List<Point> GetQuadrantPointsTopRight(Point location, int radius){
		List<Point> lst1 = new List<Point>();
		Point point1;
		point1 = new Point();
		{
			int i;
			int y;
			for(i = 0; i <= radius; i++){
				y = (int)System.Math.Round( System.Math.Sqrt(((radius * radius) - (i * i))), 0);
				point1.X = (i + location.X);
				point1.Y = ((radius - y) + location.Y);
				lst1.Add( point1);
			}
		}
		return lst1;
	}

	/// <summary>
	/// Using dx = radius - i mirrors the arc so the circle is centred at (location.X + radius,
	/// location.Y + radius). The points rise from the left edge to the top. Radius 3 at the origin
	/// gives (0, 3), (1, 1), (2, 0) and (3, 0).
	/// </summary>
	private static List<Point> GetQuadrantPointsTopLeft(Point location, int radius){
		List<Point> lst1 = new List<Point>();
		Point point1;
		point1 = new Point();
		{
			int i;
			int y;
			for(i = 0; i <= radius; i++){
				int dx = radius - i;
				y = (int)System.Math.Round( System.Math.Sqrt(((radius * radius) - (dx * dx))), 0);
				point1.X = (i + location.X);
				point1.Y = ((radius - y) + location.Y);
				lst1.Add( point1);
			}
		}
		return lst1;
	}

	/// <summary>
	/// i counts down so the points continue clockwise, on a circle centred at location. They run
	/// from (location.X + radius, location.Y) on the right edge to (location.X, location.Y +
	/// radius) on the bottom edge.
	/// </summary>
	private static List<Point> GetQuadrantPointsBottomRight(Point location, int radius){
		List<Point> lst1 = new List<Point>();
		Point point1;
		point1 = new Point();
		{
			int y;
			int i = radius;
			for(; i >= 0; i--){
				y = (int)System.Math.Round( System.Math.Sqrt(((radius * radius) - (i * i))), 0);
				point1.X = (i + location.X);
				point1.Y = (y + location.Y);
				lst1.Add( point1);
			}
		}
		return lst1;
	}

	/// <summary>
	/// Using dx = radius - i centres the circle at (location.X + radius, location.Y). The points
	/// run from (location.X + radius, location.Y + radius) on the bottom edge to (location.X,
	/// location.Y) on the left edge.
	/// </summary>
	private static List<Point> GetQuadrantPointsBottomLeft(Point location, int radius){
		List<Point> lst1 = new List<Point>();
		Point point1;
		point1 = new Point();
		{
			int y;
			int i = radius;
			for(; i >= 0; i--){
				int dx = radius - i;
				y = (int)System.Math.Round( System.Math.Sqrt(((radius * radius) - (dx * dx))), 0);
				point1.X = (i + location.X);
				point1.Y = (y + location.Y);
				lst1.Add( point1);
			}
		}
		return lst1;
	}

	/// <summary>
	/// Fills a disc whose radius is half the rectangle's shorter side, placed at the rectangle's
	/// top-left. It draws the four corner wedges around one shared centre. The strip is built as in
	/// FillTexturedCorners. Each arc is stroked with border unless border is Transparent, even when
	/// the fill is skipped.
	/// </summary>
	internal static void FillQuadrantTexture(Graphics graphics, Rectangle rectangle, InkColor color, Color border, float borderWidth,
			Direction gOrientation){
		int w = (gOrientation == Direction.Vertical) ? 1: rectangle.Width;
		int h = (gOrientation == Direction.Horizontal) ? 1: rectangle.Height;
		using(Bitmap bitmap = new Bitmap( w, h)){
			bool skipFill = false;
			using(Graphics graph = Graphics.FromImage( bitmap)){
				if(!Color.Empty.Equals( color.Color2) && !Color.Empty.Equals( color.Color3)){
					DrawFourColorGradient( graph, rectangle, color, gOrientation);
				}
				else if(!Color.Empty.Equals( color.Color1) && !Color.Empty.Equals( color.Color4)){
					DrawTwoColorGradient( graph, rectangle, color, gOrientation);
				}
				else{
					skipFill = true;
				}
			}
			using(TextureBrush brush = new TextureBrush( bitmap)){
				// diameter holds half the shorter side. A 40 by 60 rectangle gives 20, so the disc
				// is 40 across and sits in the top 40 rows.
				int diameter;
				if(rectangle.Height <= rectangle.Width){
					diameter = rectangle.Height / 2;
				}
				else{
					diameter = rectangle.Width / 2;
				}
				// The four boxes tile a square twice diameter on a side. Each helper centres its
				// arc on the box corner at (X + diameter, Y + diameter), so the wedges join into
				// one disc.
				RoundedRectRenderer.DrawTopLeftCorner( graphics, new Rectangle( rectangle.X, rectangle.Y, diameter, diameter), brush,
					border, borderWidth, skipFill);
				RoundedRectRenderer.DrawTopRightCorner( graphics, new Rectangle( rectangle.X + diameter, rectangle.Y, diameter,
					diameter), brush, border, borderWidth, skipFill);
				RoundedRectRenderer.DrawBottomRightCorner( graphics, new Rectangle( rectangle.X + diameter, rectangle.Y + diameter,
					diameter, diameter), brush, border, borderWidth, skipFill);
				RoundedRectRenderer.DrawBottomLeftCorner( graphics, new Rectangle( rectangle.X, rectangle.Y + diameter, diameter, diameter),
					brush, border, borderWidth, skipFill);
			}
		}
		return;
	}

	/// <summary>
	/// Fills and strokes the quarter circle in the top-left of a square whose side is the smaller
	/// of Width and Height, centred on the square's bottom-right corner. The arc runs from (X, Y +
	/// size) to (X + size, Y). Appending the centre closes it into a wedge for FillPolygon, and
	/// removing the centre again leaves only the arc for DrawLines. The stroke does not depend on
	/// skipTextureBrush.
	/// </summary>
	private static void DrawTopLeftCorner(Graphics graphics, Rectangle rectangle, TextureBrush brush, Color pen1, float borderWidth,
			bool skipTextureBrush){
		List<Point> pointList = new List<Point>();
		int size;
		if(rectangle.Height <= rectangle.Width){
			size = rectangle.Height;
		}
		else{
			size = rectangle.Width;
		}
		Point point1;
		point1 = new Point();
		int y, xx;
		// xx is the x offset from the centre, running from -size to 0. With size 4, the arc points
		// relative to the box are (0, 4), (1, 1), (2, 1), (3, 0) and (4, 0).
		for(xx = -size; xx <= 0; xx++){
			point1.X = (rectangle.X + xx) + size;
			y = (int)System.Math.Round( System.Math.Sqrt(((size * size) - (xx * xx))));
			point1.Y = (rectangle.Y + size) - y;
			pointList.Add( point1);
		}
		point1.X = rectangle.X + size;
		point1.Y = rectangle.Y + size;
		pointList.Add( point1);
		Point[] lines = pointList.ToArray();
		if(!skipTextureBrush)
			graphics.FillPolygon( brush, lines);
		pointList.RemoveAt( pointList.Count - 1);
		lines = pointList.ToArray();
		if(!Color.Transparent.Equals( pen1)){
			using(Pen pen2 = new Pen( pen1, borderWidth)){
				graphics.DrawLines( pen2, lines);
			}
		}
	}
	/// <summary>
	/// Draws the top-right wedge, centred on the square's bottom-left corner (X, Y + size). xx
	/// counts down, so the arc runs from (X + size, Y + size) up to (X, Y).
	/// </summary>
	private static void DrawTopRightCorner(Graphics graphics, Rectangle rectangle, TextureBrush brush, Color pen1, float borderWidth,
			bool skipTextureBrush){
		List<Point> pointList = new List<Point>();
		int size;
		if(rectangle.Height <= rectangle.Width){
			size = rectangle.Height;
		}
		else{
			size = rectangle.Width;
		}
		Point point1;
		point1 = new Point();
		int y, xx;
		for(xx = size; xx >= 0; xx--){
			point1.X = (rectangle.X + xx);
			y = (int)System.Math.Round( System.Math.Sqrt(((size * size) - (xx * xx))));
			point1.Y = (rectangle.Y + size) - y;
			pointList.Add( point1);
		}
		point1.X = rectangle.X;
		point1.Y = rectangle.Y + size;
		pointList.Add( point1);
		Point[] lines = pointList.ToArray();
		if(!skipTextureBrush)
			graphics.FillPolygon( brush, lines);
		pointList.RemoveAt( pointList.Count - 1);
		lines = pointList.ToArray();
		// After the fill, the arc's last point, (X, Y) on the top edge, moves one pixel left. Only
		// the stroked arc reaches X - 1.
		lines[lines.Length - 1].X -= 1;
		if(!Color.Transparent.Equals( pen1)){
			using(Pen pen2 = new Pen( pen1, borderWidth)){
				graphics.DrawLines( pen2, lines);
			}
		}
	}

	/// <summary>
	/// Draws the bottom-right wedge, centred on the square's top-left corner (X, Y). X =
	/// rectangle.X - xx turns the rising xx into a walk from (X + size, Y) on the right to (X, Y +
	/// size) at the bottom.
	/// </summary>
	private static void DrawBottomRightCorner(Graphics graphics, Rectangle rectangle, TextureBrush brush, Color pen1, float borderWidth,
			bool skipTextureBrush){
		List<Point> pointList = new List<Point>();
		int size;
		if(rectangle.Height <= rectangle.Width){
			size = rectangle.Height;
		}
		else{
			size = rectangle.Width;
		}
		Point point1;
		point1 = new Point();
		int y, xx;
		for(xx = -size; xx <= 0; xx++){
			point1.X = rectangle.X - xx;
			y = (int)System.Math.Round( System.Math.Sqrt(((size * size) - (xx * xx))));
			point1.Y = (rectangle.Y + y);
			pointList.Add( point1);
		}
		point1.X = rectangle.X;
		point1.Y = rectangle.Y;
		pointList.Add( point1);
		Point[] lines = pointList.ToArray();
		if(!skipTextureBrush)
			graphics.FillPolygon( brush, lines);
		pointList.RemoveAt( pointList.Count - 1);
		lines = pointList.ToArray();
		if(!Color.Transparent.Equals( pen1)){
			using(Pen pen2 = new Pen( pen1, borderWidth)){
				graphics.DrawLines( pen2, lines);
			}
		}
	}

	/// <summary>
	/// Draws the bottom-left wedge, centred on the square's top-right corner (X + size, Y). The arc
	/// runs from (X, Y) down to (X + size, Y + size).
	/// </summary>
	private static void DrawBottomLeftCorner(Graphics graphics, Rectangle rectangle, TextureBrush brush, Color pen1, float borderWidth,
			bool skipTextureBrush){
		List<Point> pointList = new List<Point>();
		int size;
		if(rectangle.Height <= rectangle.Width){
			size = rectangle.Height;
		}
		else{
			size = rectangle.Width;
		}
		Point point1;
		point1 = new Point();
		int y, xx;
		for(xx = -size; xx <= 0; xx++){
			point1.X = rectangle.X + xx + size;
			y = (int)System.Math.Round( System.Math.Sqrt(((size * size) - (xx * xx))));
			point1.Y = (rectangle.Y + y);
			pointList.Add( point1);
		}
		point1.X = rectangle.X + size;
		point1.Y = rectangle.Y;
		pointList.Add( point1);
		Point[] lines = pointList.ToArray();
		if(!skipTextureBrush)
			graphics.FillPolygon( brush, lines);
		pointList.RemoveAt( pointList.Count - 1);
		lines = pointList.ToArray();
		if(!Color.Transparent.Equals( pen1)){
			using(Pen pen2 = new Pen( pen1, borderWidth)){
				graphics.DrawLines( pen2, lines);
			}
		}
	}

}
