/// <summary>
/// Wraps a GDI+ matrix handle. Constructors create the native matrix as identity, from six
/// elements, or from a rectangle and points, and record the creation result in lastStatus. Element
/// reads and writes use the order m11, m12, m21, m22, dx, dy. Non-Ok results stay in lastStatus,
/// through UpdateStatus, until TakeStatus returns and clears them. Delete is the only member that
/// frees the handle.
/// </summary>
internal sealed class NativeMatrix {
    protected GdiPlusStatus lastStatus;
    internal MatrixHandle nativeHandle;
    private NativeMatrix() {
        MatrixHandle handle;
        lastStatus = GdiPlusNative.GdipCreateMatrix(out handle);
        SetNativeHandle(handle);
    }
    protected NativeMatrix(MatrixHandle handle) {
        lastStatus = GdiPlusStatus.Ok;
        SetNativeHandle(handle);
    }
    private NativeMatrix(NativeMatrix other) {
        float[] elements = new float[6];
        other.GetElements(elements);
        SetElements(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
    }
    private NativeMatrix(FloatRect rect, FloatPoint[] points) {
        MatrixHandle handle;
        lastStatus = GdiPlusNative.GdipCreateMatrix3(ref rect, points, out handle);
        SetNativeHandle(handle);
    }
    private NativeMatrix(float m11, float m12, float m21, float m22, float dx, float dy) {
        MatrixHandle handle;
        lastStatus = GdiPlusNative.GdipCreateMatrix2(m11, m12, m21, m22, dx, dy, out handle);
        SetNativeHandle(handle);
    }
    /// <summary>
    /// The elements are compared exactly, so values that differ only by rounding count as unequal.
    /// </summary>
    private bool EqualsMatrix(NativeMatrix other) {
        float[] elements = new float[6];
        float[] otherElements = new float[6];
        GetElements(elements);
        other.GetElements(otherElements);
        for (int i = 0; i < 6; i++) {
            if (elements[i] != otherElements[i]) {
                return false;
            }
        }
        return true;
    }
    private void Delete() {
        GdiPlusNative.GdipDeleteMatrix(nativeHandle);
    }
    private GdiPlusStatus GetElements(float[] elements) {
        return UpdateStatus(GdiPlusNative.GdipGetMatrixElements(nativeHandle, elements));
    }
    private GdiPlusStatus TakeStatus() {
        GdiPlusStatus status = lastStatus;
        lastStatus = GdiPlusStatus.Ok;
        return status;
    }
    /// <summary>
    /// Index 4 is dx in the element order. A failed read returns 0 instead of an error, but
    /// lastStatus still records the failure.
    /// </summary>
    private float GetOffsetX() {
        float[] elements = new float[6];
        if (GetElements(elements) == GdiPlusStatus.Ok) {
            return elements[4];
        }
        return 0f;
    }
    private float GetOffsetY() {
        float[] elements = new float[6];
        if (GetElements(elements) == GdiPlusStatus.Ok) {
            return elements[5];
        }
        return 0f;
    }
    /// <summary>
    /// Identity: ones on the diagonal, no shear and no translation.
    /// </summary>
    private GdiPlusStatus Reset() {
        return UpdateStatus(GdiPlusNative.GdipSetMatrixElements(nativeHandle, 1f, 0f, 0f, 1f, 0f, 0f));
    }
    private GdiPlusStatus SetElements(float m11, float m12, float m21, float m22, float dx, float dy) {
        return UpdateStatus(GdiPlusNative.GdipSetMatrixElements(nativeHandle, m11, m12, m21, m22, dx, dy));
    }
    private void SetNativeHandle(MatrixHandle handle) {
        nativeHandle = handle;
    }
    private GdiPlusStatus UpdateStatus(GdiPlusStatus status) {
        if (status != GdiPlusStatus.Ok) {
            return lastStatus = status;
        }
        return status;
    }
}
