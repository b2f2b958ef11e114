/* Stand-in for Win32's gdi32 (Linux has none): the calls the library makes to blend a bitmap
 * (GdiHelper.DrawBitmapWithGdi) and to fill a gradient (GradientPainter.GdiGradientFill), done
 * through libgdiplus. Under Mono an HDC from Graphics.GetHdc() is the libgdiplus graphics and an
 * HBITMAP from Bitmap.GetHbitmap() a libgdiplus bitmap; a memory DC here only holds the object
 * selected into it. */
#include <stdlib.h>

typedef int GpStatus;
typedef struct { int X, Y, Width, Height; } GpRect;
typedef struct { unsigned char BlendOp, BlendFlags, SourceConstantAlpha, AlphaFormat; } BLENDFUNCTION;
typedef struct { int x, y; unsigned short Red, Green, Blue, Alpha; } TRIVERTEX;
typedef struct { unsigned int UpperLeft, LowerRight; } GRADIENT_RECT;
typedef struct { void *selected; } MemDC;

GpStatus GdipCreateFromHDC(void *hdc, void **graphics);
GpStatus GdipDeleteGraphics(void *graphics);
GpStatus GdipDisposeImage(void *image);
GpStatus GdipCreateImageAttributes(void **attr);
GpStatus GdipDisposeImageAttributes(void *attr);
GpStatus GdipSetImageAttributesColorMatrix(void *attr, int type, int enable, const float *matrix,
                                           const float *gray, int flags);
GpStatus GdipDrawImageRectRectI(void *graphics, void *image, int dx, int dy, int dw, int dh,
                                int sx, int sy, int sw, int sh, int unit, void *attr,
                                void *callback, void *data);
GpStatus GdipCreateLineBrushFromRectI(const GpRect *rect, unsigned int c1, unsigned int c2,
                                      int mode, int wrap, void **brush);
GpStatus GdipFillRectangleI(void *graphics, void *brush, int x, int y, int w, int h);
GpStatus GdipDeleteBrush(void *brush);

void *CreateCompatibleDC(void *hdc)
{
    return calloc(1, sizeof(MemDC));
}

/* Selects a bitmap into a memory DC; returns the one selected before (NULL at first). */
void *SelectObject(void *hdc, void *obj)
{
    MemDC *dc = hdc;
    void *old = dc->selected;
    dc->selected = obj;
    return old;
}

int DeleteObject(void *obj)
{
    return obj != NULL && GdipDisposeImage(obj) == 0;
}

int DeleteDC(void *hdc)
{
    free(hdc);
    return 1;
}

/* Draws the bitmap selected into hdcSrc onto hdcDest, scaled to the destination, with the
 * constant alpha of the blend function (0 clear .. 255 opaque) times the bitmap's own alpha. */
int GdiAlphaBlend(void *hdcDest, int xDest, int yDest, int wDest, int hDest, void *hdcSrc,
                  int xSrc, int ySrc, int wSrc, int hSrc, BLENDFUNCTION ftn)
{
    void *g, *attr;
    float m[25] = { 0 };
    int ok;

    if (hdcSrc == NULL || ((MemDC *)hdcSrc)->selected == NULL || GdipCreateFromHDC(hdcDest, &g) != 0)
        return 0;
    m[0] = m[6] = m[12] = m[24] = 1.0f;
    m[18] = ftn.SourceConstantAlpha / 255.0f;
    GdipCreateImageAttributes(&attr);
    GdipSetImageAttributesColorMatrix(attr, 0, 1, m, NULL, 0);
    ok = GdipDrawImageRectRectI(g, ((MemDC *)hdcSrc)->selected, xDest, yDest, wDest, hDest,
                                xSrc, ySrc, wSrc, hSrc, 2 /* UnitPixel */, attr, NULL, NULL) == 0;
    GdipDisposeImageAttributes(attr);
    GdipDeleteGraphics(g);
    return ok;
}

static unsigned int argb(const TRIVERTEX *v)
{
    return 0xFF000000u | (unsigned int)(v->Red >> 8) << 16 | (unsigned int)(v->Green >> 8) << 8 | (v->Blue >> 8);
}

/* Fills each rectangle from its upper-left vertex's colour to its lower-right one's, left to
 * right (mode 0, GRADIENT_FILL_RECT_H) or top to bottom (mode 1, GRADIENT_FILL_RECT_V).
 * Triangle mode (2) is not supported. */
int GdiGradientFill(void *hdc, TRIVERTEX *v, unsigned int nv, GRADIENT_RECT *r, unsigned int nr,
                    unsigned int mode)
{
    void *g, *brush;
    unsigned int i;
    int ok = 1;

    if (mode > 1 || GdipCreateFromHDC(hdc, &g) != 0)
        return 0;
    for (i = 0; i < nr && ok; i++)
    {
        TRIVERTEX *a = &v[r[i].UpperLeft], *b = &v[r[i].LowerRight];
        GpRect rc = { a->x, a->y, b->x - a->x, b->y - a->y };
        if (rc.Width <= 0 || rc.Height <= 0)
            continue;
        /* LinearGradientMode Horizontal 0 / Vertical 1; WrapModeTileFlipXY 3 keeps the edges. */
        ok = GdipCreateLineBrushFromRectI(&rc, argb(a), argb(b), (int)mode, 3, &brush) == 0;
        if (ok)
        {
            ok = GdipFillRectangleI(g, brush, rc.X, rc.Y, rc.Width, rc.Height) == 0;
            GdipDeleteBrush(brush);
        }
    }
    GdipDeleteGraphics(g);
    return ok;
}
