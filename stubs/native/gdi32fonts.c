/* Stand-in for the gdi32.dll font functions that Utah/Common/Utils/Globalization/NativeMethods.cs
 * P/Invokes (FontAPIHelper asks them which charsets a font family supports): TranslateCharsetInfo
 * (charset to code page and font signature, by the Win32 code page table) and EnumFontFamiliesEx,
 * which answers from the fonts this machine has (fontconfig): a face supports a charset when its
 * fonts hold the characters of that charset's code page. Mapped with the dllmap entry of
 * Siemens.Welrator.Hmi.Common.dll.config. Under Mono on Linux, CharSet.Auto strings are UTF-8, so
 * the face names are char. */
#include <stdint.h>
#include <string.h>
#include <strings.h>
#include <fontconfig/fontconfig.h>

#define TCI_SRCCHARSET 1
#define DEFAULT_CHARSET 1
#define LF_FACESIZE 32
#define LF_FULLFACESIZE 64
#define TRUETYPE_FONTTYPE 4

typedef struct { uint32_t fsUsb[4]; uint32_t fsCsb[2]; } FONTSIGNATURE;
typedef struct { uint32_t ciCharset; uint32_t ciACP; FONTSIGNATURE fs; } CHARSETINFO;

typedef struct
{
    int32_t lfHeight, lfWidth, lfEscapement, lfOrientation, lfWeight;
    uint8_t lfItalic, lfUnderline, lfStrikeOut, lfCharSet, lfOutPrecision, lfClipPrecision, lfQuality, lfPitchAndFamily;
    char lfFaceName[LF_FACESIZE];
} LOGFONT;

typedef struct
{
    LOGFONT elfLogFont;
    char elfFullName[LF_FULLFACESIZE];
    char elfStyle[LF_FACESIZE];
    char elfScript[LF_FACESIZE];
} ENUMLOGFONTEX;

/* The text metrics are not measured; the charset, weight, italic flag and font signature are given. */
typedef struct
{
    int32_t tmHeight, tmAscent, tmDescent, tmInternalLeading, tmExternalLeading, tmAveCharWidth, tmMaxCharWidth, tmWeight, tmOverhang, tmDigitizedAspectX, tmDigitizedAspectY;
    char tmFirstChar, tmLastChar, tmDefaultChar, tmBreakChar;
    uint8_t tmItalic, tmUnderlined, tmStruckOut, tmPitchAndFamily, tmCharSet;
    uint32_t ntmFlags, ntmSizeEM, ntmCellHeight, ntmAvgWidth;
    FONTSIGNATURE ntmFontSig;
} NEWTEXTMETRICEX;

typedef int (*FONTENUMPROC)(const ENUMLOGFONTEX *, const NEWTEXTMETRICEX *, uint32_t, intptr_t);

/* A charset, its code page, its code page bit of the font signature, its script name and characters
 * that a font must hold to support it. */
typedef struct { uint8_t charset; uint16_t codepage; int bit; const char *script; FcChar32 chars[3]; } CHARSETENTRY;

static const CHARSETENTRY s_charsets[] =
{
    { 0, 1252, 0, "Western", { 0x41, 0xE9, 0 } },
    { 238, 1250, 1, "Central European", { 0x10C, 0x150, 0 } },
    { 204, 1251, 2, "Cyrillic", { 0x416, 0x44F, 0 } },
    { 161, 1253, 3, "Greek", { 0x3A9, 0x3B1, 0 } },
    { 162, 1254, 4, "Turkish", { 0x11F, 0x130, 0 } },
    { 177, 1255, 5, "Hebrew", { 0x5D0, 0x5EA, 0 } },
    { 178, 1256, 6, "Arabic", { 0x627, 0x644, 0 } },
    { 186, 1257, 7, "Baltic", { 0x117, 0x173, 0 } },
    { 163, 1258, 8, "Vietnamese", { 0x1A1, 0x20AB, 0 } },
    { 222, 874, 16, "Thai", { 0xE01, 0xE40, 0 } },
    { 128, 932, 17, "Japanese", { 0x3042, 0x30A2, 0 } },
    { 134, 936, 18, "CHINESE_GB2312", { 0x4E2D, 0x56FD, 0 } },
    { 129, 949, 19, "Hangul", { 0xAC00, 0xD55C, 0 } },
    { 136, 950, 20, "CHINESE_BIG5", { 0x4E2D, 0x570B, 0 } },
    { 130, 1361, 21, "Johab", { 0xAC00, 0x3131, 0 } },
    { 2, 42, 31, "Symbol", { 0xF041, 0xF061, 0 } },
};

#define CHARSET_COUNT (sizeof(s_charsets) / sizeof(s_charsets[0]))

static const CHARSETENTRY *find_charset(unsigned value)
{
    unsigned i;
    for (i = 0; i < CHARSET_COUNT; i++)
    {
        if (s_charsets[i].charset == value) return &s_charsets[i];
    }
    return NULL;
}

int TranslateCharsetInfo(uintptr_t lpSrc, CHARSETINFO *lpCs, uint32_t dwFlags)
{
    const CHARSETENTRY *entry;
    if (lpCs == NULL || dwFlags != TCI_SRCCHARSET) return 0;
    entry = find_charset((unsigned)lpSrc);
    if (entry == NULL) return 0;
    memset(lpCs, 0, sizeof(*lpCs));
    lpCs->ciCharset = entry->charset;
    lpCs->ciACP = entry->codepage;
    lpCs->fs.fsCsb[entry->bit / 32] = 1u << (entry->bit % 32);
    return 1;
}

static int supports(FcCharSet *chars, const CHARSETENTRY *entry)
{
    int i;
    for (i = 0; i < 3 && entry->chars[i] != 0; i++)
    {
        if (!FcCharSetHasChar(chars, entry->chars[i])) return 0;
    }
    return 1;
}

/* The code page bits of the charsets that the fonts of one face (one family, all its styles) hold. */
static uint32_t face_charsets(FcFontSet *fonts, const char *family, int *weight, int *italic)
{
    uint32_t mask = 0;
    int i;
    unsigned c;
    for (i = 0; i < fonts->nfont; i++)
    {
        FcChar8 *name;
        FcCharSet *chars;
        int value;
        if (FcPatternGetString(fonts->fonts[i], FC_FAMILY, 0, &name) != FcResultMatch || strcasecmp((const char *)name, family) != 0) continue;
        if (FcPatternGetCharSet(fonts->fonts[i], FC_CHARSET, 0, &chars) != FcResultMatch) continue;
        if (mask == 0)
        {
            *weight = FcPatternGetInteger(fonts->fonts[i], FC_WEIGHT, 0, &value) == FcResultMatch ? FcWeightToOpenType(value) : 400;
            *italic = FcPatternGetInteger(fonts->fonts[i], FC_SLANT, 0, &value) == FcResultMatch && value != FC_SLANT_ROMAN;
        }
        for (c = 0; c < CHARSET_COUNT; c++)
        {
            if (supports(chars, &s_charsets[c])) mask |= 1u << c;
        }
    }
    return mask;
}

/* Calls the callback once for each face and charset that the logical font asks for (an empty face
 * name asks for every face, DEFAULT_CHARSET for every charset), until the callback returns 0. */
int EnumFontFamiliesEx(void *hdc, LOGFONT *lpLogfont, FONTENUMPROC lpProc, intptr_t lParam, uint32_t dwFlags)
{
    FcPattern *pattern;
    FcObjectSet *objects;
    FcFontSet *fonts;
    int result = 1, i;
    (void)hdc; (void)dwFlags;
    if (lpLogfont == NULL || lpProc == NULL || !FcInit()) return 0;
    pattern = FcPatternCreate();
    if (lpLogfont->lfFaceName[0] != '\0') FcPatternAddString(pattern, FC_FAMILY, (const FcChar8 *)lpLogfont->lfFaceName);
    objects = FcObjectSetBuild(FC_FAMILY, FC_CHARSET, FC_WEIGHT, FC_SLANT, (char *)0);
    fonts = FcFontList(NULL, pattern, objects);
    FcObjectSetDestroy(objects);
    FcPatternDestroy(pattern);
    if (fonts == NULL) return 0;
    for (i = 0; i < fonts->nfont && result != 0; i++)
    {
        FcChar8 *family;
        int j, seen = 0, weight = 400, italic = 0;
        uint32_t mask;
        unsigned c;
        if (FcPatternGetString(fonts->fonts[i], FC_FAMILY, 0, &family) != FcResultMatch) continue;
        for (j = 0; j < i && !seen; j++)
        {
            FcChar8 *other;
            seen = FcPatternGetString(fonts->fonts[j], FC_FAMILY, 0, &other) == FcResultMatch && strcasecmp((const char *)other, (const char *)family) == 0;
        }
        if (seen) continue;
        mask = face_charsets(fonts, (const char *)family, &weight, &italic);
        for (c = 0; c < CHARSET_COUNT && result != 0; c++)
        {
            ENUMLOGFONTEX logFont;
            NEWTEXTMETRICEX metric;
            const char *face;
            if (!(mask & (1u << c)) || (lpLogfont->lfCharSet != DEFAULT_CHARSET && lpLogfont->lfCharSet != s_charsets[c].charset)) continue;
            memset(&logFont, 0, sizeof(logFont));
            memset(&metric, 0, sizeof(metric));
            face = lpLogfont->lfFaceName[0] != '\0' ? lpLogfont->lfFaceName : (const char *)family;
            strncpy(logFont.elfLogFont.lfFaceName, face, LF_FACESIZE - 1);
            strncpy(logFont.elfFullName, (const char *)family, LF_FULLFACESIZE - 1);
            strncpy(logFont.elfScript, s_charsets[c].script, LF_FACESIZE - 1);
            logFont.elfLogFont.lfCharSet = s_charsets[c].charset;
            logFont.elfLogFont.lfWeight = weight;
            logFont.elfLogFont.lfItalic = (uint8_t)italic;
            metric.tmCharSet = s_charsets[c].charset;
            metric.tmWeight = weight;
            metric.tmItalic = (uint8_t)italic;
            metric.ntmFontSig.fsCsb[s_charsets[c].bit / 32] = 1u << (s_charsets[c].bit % 32);
            result = lpProc(&logFont, &metric, TRUETYPE_FONTTYPE, lParam);
        }
    }
    FcFontSetDestroy(fonts);
    return result;
}
