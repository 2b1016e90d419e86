/* Stand-in for the native "Siemens.Welrator.Hmi.Common.Utils.TextsAndFonts.dll" functions that
 * XorPasswordProvider P/Invokes: EncryptData picks two seeds and XORs the data (len 32-bit words) in
 * place with a key stream drawn from them; DecryptData XORs again with the same seeds, which restores
 * the data. Mapped with the dllmap entry of Siemens.Welrator.Hmi.Common.dll.config. */
#include <stdint.h>
#include <stdlib.h>
#include <time.h>

static void xor_words(uint32_t *data, int len, uint32_t s1, uint32_t s2)
{
    uint32_t a = s1 | 1u, b = s2;
    int i;
    for (i = 0; i < len; i++)
    {
        a = a * 1664525u + 1013904223u;
        b ^= b << 13; b ^= b >> 17; b ^= b << 5;
        if (b == 0) b = 0x9E3779B9u;
        data[i] ^= a ^ b;
    }
}

int EncryptData(void *data, int len, int *s1, int *s2)
{
    static uint32_t counter;
    uint32_t seed = (uint32_t)time(NULL) ^ (uint32_t)(uintptr_t)data ^ (++counter * 2654435761u);
    if (data == NULL || len < 0 || s1 == NULL || s2 == NULL) return 0;
    *s1 = (int)(seed * 2246822519u + 374761393u);
    *s2 = (int)((seed ^ 0x5bd1e995u) * 3266489917u | 1u);
    xor_words((uint32_t *)data, len, (uint32_t)*s1, (uint32_t)*s2);
    return 1;
}

int DecryptData(void *data, int len, int s1, int s2)
{
    if (data == NULL || len < 0) return 0;
    xor_words((uint32_t *)data, len, (uint32_t)s1, (uint32_t)s2);
    return 1;
}
