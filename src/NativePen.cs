/*
 * Wraps a native GDI+ pen handle, creating it from a colour or a brush, cloning it, and deleting
 * it on Dispose. Every getter and setter passes the handle to one native call. The result goes
 * through CheckStatus, which keeps only failures in lastStatus. A failure therefore stays recorded
 * across later successful calls until TakeStatus reads it and resets it to Ok. The creation paths
 * and Clone are the exceptions: they assign lastStatus directly, which can clear an earlier
 * failure.
 */
using System;

internal sealed class NativePen: IDisposable
{
	/// <summary>
	/// Holds the latest non-Ok status, or the status of creation or cloning.
	/// </summary>
	protected GdiPlusStatus lastStatus;
	internal PenHandle handle;

	// Constructors

	public NativePen(NativeBrush brush, float width)
	{
		// The pen is created with the default Unit value.
		Unit unit = default(Unit);
		handle = default(PenHandle);
		lastStatus = GdiPlusNative.GdipCreatePen2(brush.handle, width, unit, out handle);
	}

	/// <summary>
	/// Used by Clone to wrap a handle that already exists, together with the status of the clone
	/// call.
	/// </summary>
	private NativePen(PenHandle hExisting, GdiPlusStatus status)
	{
		lastStatus = status;
		SetHandle(hExisting);
	}

	public NativePen(System.Drawing.Color color, float width)
	{
		Unit unit = default(Unit);
		handle = default(PenHandle);
		lastStatus = GdiPlusNative.GdipCreatePen1(color.ToArgb(), width, unit, out handle);
	}

	// Methods (public)

	public NativePen Clone()
	{
		PenHandle hNew;
		// The new pen starts with the same status as this one after the call, and an Ok result
		// here also clears any earlier failure on this pen.
		lastStatus = GdiPlusNative.GdipClonePen(handle, out hNew);
		return new NativePen(hNew, lastStatus);
	}

	public void Dispose()
	{
		ReleaseHandle(true);
		GC.SuppressFinalize(this);
	}

	private void ReleaseHandle(bool disposing)
	{
		// The native pen is deleted only while the handle is nonzero, and the handle is then
		// zeroed, so a second Dispose makes no native call.
		if ((IntPtr)handle != IntPtr.Zero)
		{
			GdiPlusNative.GdipDeletePen(handle);
			handle = default(PenHandle);
		}
	}

	public GdiPlusPenAlignment GetAlignment()
	{
		GdiPlusPenAlignment mode;
		CheckStatus(GdiPlusNative.GdipGetPenMode(handle, out mode));
		return mode;
	}

	public GdiPlusStatus GetColor(out System.Drawing.Color color)
	{
		// If the native call fails, the colour stays at ARGB 0.
		color = System.Drawing.Color.FromArgb(0);
		int argb;
		CheckStatus(GdiPlusNative.GdipGetPenColor(handle, out argb));
		// This tests lastStatus rather than this call's result, so a failure left over from an
		// earlier call also leaves the colour at 0, and that failure is returned.
		if (lastStatus == GdiPlusStatus.Ok)
		{
			color = System.Drawing.Color.FromArgb(argb);
		}
		return lastStatus;
	}

	public GdiPlusStatus GetCustomEndCap(out NativeCustomLineCap cap)
	{
		// The new cap object receives the native handle through its ResultHandle field.
		cap = new NativeCustomLineCap();
		return CheckStatus(GdiPlusNative.GdipGetPenCustomEndCap(handle, out cap.ResultHandle));
	}

	public GdiPlusStatus GetCustomStartCap(out NativeCustomLineCap cap)
	{
		cap = new NativeCustomLineCap();
		return CheckStatus(GdiPlusNative.GdipGetPenCustomStartCap(handle, out cap.ResultHandle));
	}

	public GdiPlusDashCap GetDashCap()
	{
		GdiPlusDashCap dashCap;
		CheckStatus(GdiPlusNative.GdipGetPenDashCap197819(handle, out dashCap));
		return dashCap;
	}

	public float GetDashOffset()
	{
		float offset;
		CheckStatus(GdiPlusNative.GdipGetPenDashOffset(handle, out offset));
		return offset;
	}

	public GdiPlusStatus GetDashPattern(float[] dashArray)
	{
		// A null or empty array returns InvalidParameter and records it in lastStatus without
		// calling native code.
		if (dashArray == null || dashArray.Length == 0)
		{
			return CheckStatus(GdiPlusStatus.InvalidParameter);
		}
		return CheckStatus(GdiPlusNative.GdipGetPenDashArray(handle, dashArray, dashArray.Length));
	}

	public int GetDashPatternCount()
	{
		int count = 0;
		CheckStatus(GdiPlusNative.GdipGetPenDashCount(handle, out count));
		return count;
	}

	public GdiPlusDashStyle GetDashStyle()
	{
		GdiPlusDashStyle style;
		CheckStatus(GdiPlusNative.GdipGetPenDashStyle(handle, out style));
		return style;
	}

	public GdiPlusLineCap GetEndCap()
	{
		GdiPlusLineCap cap;
		CheckStatus(GdiPlusNative.GdipGetPenEndCap(handle, out cap));
		return cap;
	}

	public GdiPlusStatus TakeStatus()
	{
		// Reads the stored status and resets it to Ok, so each failure is reported only once.
		GdiPlusStatus status = lastStatus;
		lastStatus = GdiPlusStatus.Ok;
		return status;
	}

	public GdiPlusLineJoin GetLineJoin()
	{
		GdiPlusLineJoin lineJoin;
		CheckStatus(GdiPlusNative.GdipGetPenLineJoin(handle, out lineJoin));
		return lineJoin;
	}

	public float GetMiterLimit()
	{
		float miterLimit;
		CheckStatus(GdiPlusNative.GdipGetPenMiterLimit(handle, out miterLimit));
		return miterLimit;
	}

	public GdiPlusLineCap GetStartCap()
	{
		GdiPlusLineCap cap;
		CheckStatus(GdiPlusNative.GdipGetPenStartCap(handle, out cap));
		return cap;
	}

	public float GetWidth()
	{
		float width;
		CheckStatus(GdiPlusNative.GdipGetPenWidth(handle, out width));
		return width;
	}

	public GdiPlusStatus SetAlignment(GdiPlusPenAlignment mode)
	{
		return CheckStatus(GdiPlusNative.GdipSetPenMode(handle, mode));
	}

	public GdiPlusStatus SetBrush(NativeBrush brush)
	{
		return CheckStatus(GdiPlusNative.GdipSetPenBrushFill(handle, brush.handle));
	}

	public GdiPlusStatus SetColor(System.Drawing.Color color)
	{
		return CheckStatus(GdiPlusNative.GdipSetPenColor(handle, color.ToArgb()));
	}

	public GdiPlusStatus SetCustomEndCap(NativeCustomLineCap cap)
	{
		// A null cap passes the default handle value to the native setter.
		CustomLineCapHandle capHandle = default(CustomLineCapHandle);
		if (cap != null)
		{
			capHandle = cap.ResultHandle;
		}
		return CheckStatus(GdiPlusNative.GdipSetPenCustomEndCap(handle, capHandle));
	}

	public GdiPlusStatus SetCustomStartCap(NativeCustomLineCap cap)
	{
		CustomLineCapHandle capHandle = default(CustomLineCapHandle);
		if (cap != null)
		{
			capHandle = cap.ResultHandle;
		}
		return CheckStatus(GdiPlusNative.GdipSetPenCustomStartCap(handle, capHandle));
	}

	public GdiPlusStatus SetDashOffset(float offset)
	{
		return CheckStatus(GdiPlusNative.GdipSetPenDashOffset(handle, offset));
	}

	public GdiPlusStatus SetDashPattern(float[] dashArray)
	{
		return CheckStatus(GdiPlusNative.GdipSetPenDashArray(handle, dashArray, dashArray.Length));
	}

	public GdiPlusStatus SetDashStyle(GdiPlusDashStyle style)
	{
		return CheckStatus(GdiPlusNative.GdipSetPenDashStyle(handle, style));
	}

	public GdiPlusStatus SetEndCap(GdiPlusLineCap cap)
	{
		return CheckStatus(GdiPlusNative.GdipSetPenEndCap(handle, cap));
	}

	public GdiPlusStatus SetLineCaps(GdiPlusLineCap startCap, GdiPlusLineCap endCap, GdiPlusDashCap dashCap)
	{
		return CheckStatus(GdiPlusNative.GdipSetPenLineCap197819(handle, startCap, endCap, dashCap));
	}

	public GdiPlusStatus SetLineJoin(GdiPlusLineJoin lineJoin)
	{
		return CheckStatus(GdiPlusNative.GdipSetPenLineJoin(handle, lineJoin));
	}

	public GdiPlusStatus SetMiterLimit(float miterLimit)
	{
		return CheckStatus(GdiPlusNative.GdipSetPenMiterLimit(handle, miterLimit));
	}

	private void SetHandle(PenHandle hExisting)
	{
		handle = hExisting;
	}

	public GdiPlusStatus SetStartCap(GdiPlusLineCap cap)
	{
		return CheckStatus(GdiPlusNative.GdipSetPenStartCap(handle, cap));
	}

	/// <summary>
	/// Returns the status unchanged in every case, and stores it only when it is not Ok.
	/// </summary>
	private GdiPlusStatus CheckStatus(GdiPlusStatus status)
	{
		if (status != GdiPlusStatus.Ok)
		{
			return lastStatus = status;
		}
		return status;
	}

	public GdiPlusStatus SetWidth(float width)
	{
		return CheckStatus(GdiPlusNative.GdipSetPenWidth(handle, width));
	}
}
