/* Stand-in for the host's native loader Siemens.Automation.ObjectFrame.Loader.dll: SetBinaryPathList
 * receives the binary folders of the installation (from AssemblyFinder) and keeps them as the loader's
 * search list, converted from UTF-16 to UTF-8. Built by Starter.csproj as
 * out/bin/libSiemens.Automation.ObjectFrame.Loader.so, the name under which Mono finds the DllImport. */
#include <stdint.h>
#include <stdlib.h>

static char **s_paths;
static int32_t s_count;

static char *utf16_to_utf8(const uint16_t *s)
{
    size_t n = 0, o = 0;
    while (s[n]) n++;
    char *r = malloc(n * 3 + 1);
    if (!r) return NULL;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) r[o++] = (char)c;
        else if (c < 0x800) { r[o++] = (char)(0xC0 | (c >> 6)); r[o++] = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { r[o++] = (char)(0xE0 | (c >> 12)); r[o++] = (char)(0x80 | ((c >> 6) & 0x3F)); r[o++] = (char)(0x80 | (c & 0x3F)); }
        else { r[o++] = (char)(0xF0 | (c >> 18)); r[o++] = (char)(0x80 | ((c >> 12) & 0x3F)); r[o++] = (char)(0x80 | ((c >> 6) & 0x3F)); r[o++] = (char)(0x80 | (c & 0x3F)); }
    }
    r[o] = 0;
    return r;
}

void SetBinaryPathList(int32_t count, const uint16_t **pathList)
{
    for (int32_t i = 0; i < s_count; i++) free(s_paths[i]);
    free(s_paths);
    s_paths = NULL;
    s_count = 0;
    if (count <= 0 || !pathList) return;
    s_paths = calloc((size_t)count, sizeof(char *));
    if (!s_paths) return;
    for (int32_t i = 0; i < count; i++)
        if (pathList[i]) s_paths[s_count++] = utf16_to_utf8(pathList[i]);
}
