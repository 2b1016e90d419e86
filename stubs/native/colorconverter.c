/* Stand-in for the native colour converter "Siemens.Welrator.Hmi.Common.Services.ColorConverter.dll"
 * that PaletteUnmanaged P/Invokes: device palettes (nearest palette colour of a COLORREF), a smoothing
 * filter, and the conversion of a bitmap to the colours of a palette (dithered) written as BMP file
 * bytes. Under Mono a bitmap handle (Bitmap.GetHbitmap, Image.FromHbitmap) is a GDI+ image of
 * libgdiplus, so the bitmaps are read and created through libgdiplus. Mapped with the dllmap entry of
 * Siemens.Welrator.Hmi.Common.dll.config. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef void *GpBitmap;
extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, uint8_t *scan0, GpBitmap *bitmap);
extern int GdipBitmapGetPixel(GpBitmap bitmap, int x, int y, uint32_t *argb);
extern int GdipBitmapSetPixel(GpBitmap bitmap, int x, int y, uint32_t argb);
extern int GdipGetImageWidth(GpBitmap image, uint32_t *width);
extern int GdipGetImageHeight(GpBitmap image, uint32_t *height);
extern int GdipDisposeImage(GpBitmap image);

#define PIXEL_FORMAT_32BPP_ARGB 0x26200A
#define MAX_PALETTES 256

enum { DITHER_NONE, DITHER_ORDERED, DITHER_VERTICAL, DITHER_FLOYD };

typedef struct { int count; int32_t *colors; } palette_t;   /* colours as COLORREF 0x00BBGGRR */

static palette_t s_palettes[MAX_PALETTES];
static int s_paletteCount;

#define CR_R(c) ((int)((c) & 0xff))
#define CR_G(c) ((int)(((c) >> 8) & 0xff))
#define CR_B(c) ((int)(((c) >> 16) & 0xff))

/* Index of the palette colour nearest (squared RGB distance) to r, g, b. */
static int nearest_index(const palette_t *pal, int r, int g, int b)
{
    int best = 0;
    long bestDist = -1;
    for (int i = 0; i < pal->count; i++) {
        long dr = CR_R(pal->colors[i]) - r, dg = CR_G(pal->colors[i]) - g, db = CR_B(pal->colors[i]) - b;
        long dist = dr * dr + dg * dg + db * db;
        if (bestDist < 0 || dist < bestDist) { bestDist = dist; best = i; }
    }
    return best;
}

/* Keeps a copy of the palette; returns its id, or -1 if there are no colours or no free slot. */
int CreateDevicePalette(const int32_t *colors, int count)
{
    if (colors == NULL || count <= 0 || s_paletteCount >= MAX_PALETTES)
        return -1;
    int32_t *copy = malloc(sizeof(int32_t) * (size_t)count);
    if (copy == NULL)
        return -1;
    memcpy(copy, colors, sizeof(int32_t) * (size_t)count);
    s_palettes[s_paletteCount].count = count;
    s_palettes[s_paletteCount].colors = copy;
    return s_paletteCount++;
}

/* The palette colour (COLORREF) nearest to the COLORREF color; -1 for an unknown palette. */
int GetNearestDeviceColor(int palNr, int color)
{
    if (palNr < 0 || palNr >= s_paletteCount)
        return -1;
    const palette_t *pal = &s_palettes[palNr];
    return pal->colors[nearest_index(pal, CR_R(color), CR_G(color), CR_B(color))];
}

/* The x*y ARGB pixels of the bitmap, or NULL if it is smaller than that or unreadable. */
static uint32_t *read_pixels(GpBitmap bitmap, int x, int y)
{
    uint32_t width = 0, height = 0;
    if (bitmap == NULL || x <= 0 || y <= 0 || GdipGetImageWidth(bitmap, &width) != 0 ||
        GdipGetImageHeight(bitmap, &height) != 0 || width < (uint32_t)x || height < (uint32_t)y)
        return NULL;
    uint32_t *pixels = malloc(sizeof(uint32_t) * (size_t)x * (size_t)y);
    if (pixels == NULL)
        return NULL;
    for (int j = 0; j < y; j++)
        for (int i = 0; i < x; i++)
            if (GdipBitmapGetPixel(bitmap, i, j, &pixels[(size_t)j * x + i]) != 0) {
                free(pixels);
                return NULL;
            }
    return pixels;
}

/* A new 32 bpp ARGB bitmap of the pixels, or NULL. */
static GpBitmap create_bitmap(const uint32_t *pixels, int x, int y)
{
    GpBitmap bitmap = NULL;
    if (GdipCreateBitmapFromScan0(x, y, 0, PIXEL_FORMAT_32BPP_ARGB, NULL, &bitmap) != 0)
        return NULL;
    for (int j = 0; j < y; j++)
        for (int i = 0; i < x; i++)
            GdipBitmapSetPixel(bitmap, i, j, pixels[(size_t)j * x + i]);
    return bitmap;
}

/* Each channel of each pixel becomes the mean of its 3x3 neighbourhood (within the image). */
static void smooth(uint32_t *pixels, int x, int y)
{
    uint32_t *src = malloc(sizeof(uint32_t) * (size_t)x * (size_t)y);
    if (src == NULL)
        return;
    memcpy(src, pixels, sizeof(uint32_t) * (size_t)x * (size_t)y);
    for (int j = 0; j < y; j++)
        for (int i = 0; i < x; i++) {
            unsigned sum[4] = { 0, 0, 0, 0 }, n = 0;
            for (int dj = -1; dj <= 1; dj++)
                for (int di = -1; di <= 1; di++) {
                    int ii = i + di, jj = j + dj;
                    if (ii < 0 || jj < 0 || ii >= x || jj >= y)
                        continue;
                    uint32_t p = src[(size_t)jj * x + ii];
                    for (int c = 0; c < 4; c++)
                        sum[c] += (p >> (8 * c)) & 0xff;
                    n++;
                }
            uint32_t out = 0;
            for (int c = 0; c < 4; c++)
                out |= ((sum[c] + n / 2) / n) << (8 * c);
            pixels[(size_t)j * x + i] = out;
        }
    free(src);
}

/* A new bitmap: the input smoothed by a 3x3 mean filter; NULL on failure. */
GpBitmap SetSmoothingFilter(GpBitmap hBitmapInput, int x, int y)
{
    uint32_t *pixels = read_pixels(hBitmapInput, x, y);
    if (pixels == NULL)
        return NULL;
    smooth(pixels, x, y);
    GpBitmap result = create_bitmap(pixels, x, y);
    free(pixels);
    return result;
}

static int clamp255(int v) { return v < 0 ? 0 : v > 255 ? 255 : v; }

static const int s_bayer4[4][4] = { { 0, 8, 2, 10 }, { 12, 4, 14, 6 }, { 3, 11, 1, 9 }, { 15, 7, 13, 5 } };

/* Size in bytes of the 24 bpp BMP file of an x*y image. */
static uint64_t bmp_size(int x, int y)
{
    return 54 + (uint64_t)((3 * x + 3) & ~3) * (uint64_t)y;
}

/* A new bitmap: the input (smoothed first if antiAliasFilter) reduced to the colours of the palette,
 * dithered ordered (4x4 Bayer), vertically linked (each pixel's error goes to the pixel below it),
 * Floyd-Steinberg, or not at all; alpha is kept. size gets the byte size WriteBitmap needs. NULL on
 * failure (unknown palette, unreadable bitmap). */
GpBitmap ConvertBitmap(int palNr, GpBitmap hBitmap, int x, int y, int ditherType, int antiAliasFilter, uint64_t *size)
{
    if (palNr < 0 || palNr >= s_paletteCount)
        return NULL;
    const palette_t *pal = &s_palettes[palNr];
    uint32_t *pixels = read_pixels(hBitmap, x, y);
    if (pixels == NULL)
        return NULL;
    if (antiAliasFilter)
        smooth(pixels, x, y);
    /* error of the current and the next row, 3 channels, one spare column on each side */
    int *err = calloc((size_t)(x + 2) * 2 * 3, sizeof(int));
    if (err == NULL) {
        free(pixels);
        return NULL;
    }
    for (int j = 0; j < y; j++) {
        int *cur = err + (size_t)(j & 1) * (x + 2) * 3, *next = err + (size_t)((j + 1) & 1) * (x + 2) * 3;
        memset(next, 0, sizeof(int) * (size_t)(x + 2) * 3);
        for (int i = 0; i < x; i++) {
            uint32_t p = pixels[(size_t)j * x + i];
            int want[3] = { (int)((p >> 16) & 0xff), (int)((p >> 8) & 0xff), (int)(p & 0xff) };
            int *e = cur + (size_t)(i + 1) * 3;
            for (int c = 0; c < 3; c++) {
                if (ditherType == DITHER_ORDERED)
                    want[c] = clamp255(want[c] + (s_bayer4[j & 3][i & 3] - 8) * 4);
                else if (ditherType == DITHER_VERTICAL || ditherType == DITHER_FLOYD)
                    want[c] = clamp255(want[c] + e[c] / 16);
            }
            int32_t got = pal->colors[nearest_index(pal, want[0], want[1], want[2])];
            int have[3] = { CR_R(got), CR_G(got), CR_B(got) };
            for (int c = 0; c < 3; c++) {
                int d = want[c] - have[c];
                if (ditherType == DITHER_VERTICAL) {
                    next[(size_t)(i + 1) * 3 + c] += d * 16;
                } else if (ditherType == DITHER_FLOYD) {
                    cur[(size_t)(i + 2) * 3 + c] += d * 7;
                    next[(size_t)i * 3 + c] += d * 3;
                    next[(size_t)(i + 1) * 3 + c] += d * 5;
                    next[(size_t)(i + 2) * 3 + c] += d * 1;
                }
            }
            pixels[(size_t)j * x + i] = (p & 0xff000000u) | ((uint32_t)have[0] << 16) | ((uint32_t)have[1] << 8) | (uint32_t)have[2];
        }
    }
    free(err);
    GpBitmap result = create_bitmap(pixels, x, y);
    free(pixels);
    if (result != NULL && size != NULL)
        *size = bmp_size(x, y);
    return result;
}

static void put16(uint8_t *p, uint32_t v) { p[0] = v & 0xff; p[1] = (v >> 8) & 0xff; }
static void put32(uint8_t *p, uint32_t v) { put16(p, v & 0xffff); put16(p + 2, v >> 16); }

/* Writes the bitmap as a 24 bpp BMP file into the buffer; false if the buffer's size is not the one
 * ConvertBitmap gave or the bitmap is unreadable. */
int WriteBitmap(GpBitmap hBitmap, uint8_t *buffer, uint64_t size, int antiAliasFilter)
{
    (void)antiAliasFilter;  /* the filter is applied by ConvertBitmap */
    uint32_t width = 0, height = 0;
    if (hBitmap == NULL || buffer == NULL || GdipGetImageWidth(hBitmap, &width) != 0 ||
        GdipGetImageHeight(hBitmap, &height) != 0 || width == 0 || height == 0 ||
        size != bmp_size((int)width, (int)height))
        return 0;
    uint32_t stride = (3 * width + 3) & ~3u;
    memset(buffer, 0, (size_t)size);
    buffer[0] = 'B';
    buffer[1] = 'M';
    put32(buffer + 2, (uint32_t)size);
    put32(buffer + 10, 54);
    put32(buffer + 14, 40);
    put32(buffer + 18, width);
    put32(buffer + 22, height);   /* positive: bottom-up rows */
    put16(buffer + 26, 1);
    put16(buffer + 28, 24);
    put32(buffer + 34, stride * height);
    for (uint32_t j = 0; j < height; j++) {
        uint8_t *row = buffer + 54 + (size_t)(height - 1 - j) * stride;
        for (uint32_t i = 0; i < width; i++) {
            uint32_t p = 0;
            if (GdipBitmapGetPixel(hBitmap, (int)i, (int)j, &p) != 0)
                return 0;
            row[3 * i] = p & 0xff;
            row[3 * i + 1] = (p >> 8) & 0xff;
            row[3 * i + 2] = (p >> 16) & 0xff;
        }
    }
    return 1;
}
