/* Stand-in for the Win32 entry points that the code P/Invokes for memory and GUI-resource
 * figures (kernel32 GlobalMemoryStatusEx/GlobalMemoryStatus/GetCurrentProcess, psapi
 * GetProcessMemoryInfo, user32 GetGuiResources). Mono has none of them on Linux; these compute
 * the figures on this machine from sysinfo, /proc/meminfo and /proc/self/status. Mapped with the
 * dllmap entries of Siemens.Stubs.Lower.dll.config and Siemens.Automation.Basics.dll.config. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/resource.h>

typedef struct {
    uint32_t dwLength, dwMemoryLoad;
    uint64_t ullTotalPhys, ullAvailPhys, ullTotalPageFile, ullAvailPageFile,
             ullTotalVirtual, ullAvailVirtual, ullAvailExtendedVirtual;
} MEMORYSTATUSEX;

typedef struct {
    uint32_t dwLength, dwMemoryLoad, dwTotalPhys, dwAvailPhys, dwTotalPageFile,
             dwAvailPageFile, dwTotalVirtual, dwAvailVirtual;
} MEMORYSTATUS;

typedef struct {
    uint32_t cb, PageFaultCount;
    size_t PeakWorkingSetSize, WorkingSetSize, QuotaPeakPagedPoolUsage, QuotaPagedPoolUsage,
           QuotaPeakNonPagedPoolUsage, QuotaNonPagedPoolUsage, PagefileUsage, PeakPagefileUsage,
           PrivateUsage;
} PROCESS_MEMORY_COUNTERS_EX;

/* Value in bytes of a "Key:   123 kB" line of a /proc file; 0 if missing. */
static uint64_t proc_kb(const char *file, const char *key)
{
    char line[256];
    uint64_t value = 0;
    size_t len = strlen(key);
    FILE *f = fopen(file, "r");
    if (!f) return 0;
    while (fgets(line, sizeof line, f)) {
        if (strncmp(line, key, len) == 0 && line[len] == ':') {
            unsigned long long kb = 0;
            sscanf(line + len + 1, "%llu", &kb);
            value = (uint64_t)kb * 1024;
            break;
        }
    }
    fclose(f);
    return value;
}

static uint64_t address_space(void)
{
    struct rlimit rl;
    if (getrlimit(RLIMIT_AS, &rl) == 0 && rl.rlim_cur != RLIM_INFINITY) return rl.rlim_cur;
    return (uint64_t)1 << 47; /* user address space of x86-64 */
}

int GlobalMemoryStatusEx(MEMORYSTATUSEX *s)
{
    uint64_t total, avail, swapTotal, swapFree, vmSize;
    if (!s || s->dwLength != sizeof(MEMORYSTATUSEX)) return 0;
    total = proc_kb("/proc/meminfo", "MemTotal");
    avail = proc_kb("/proc/meminfo", "MemAvailable");
    swapTotal = proc_kb("/proc/meminfo", "SwapTotal");
    swapFree = proc_kb("/proc/meminfo", "SwapFree");
    vmSize = proc_kb("/proc/self/status", "VmSize");
    if (total == 0) return 0;
    s->dwMemoryLoad = (uint32_t)((total - avail) * 100 / total);
    s->ullTotalPhys = total;
    s->ullAvailPhys = avail;
    s->ullTotalPageFile = total + swapTotal;
    s->ullAvailPageFile = avail + swapFree;
    s->ullTotalVirtual = address_space();
    s->ullAvailVirtual = s->ullTotalVirtual > vmSize ? s->ullTotalVirtual - vmSize : 0;
    s->ullAvailExtendedVirtual = 0;
    return 1;
}

static uint32_t clamp32(uint64_t v) { return v > 0xFFFFFFFFull ? 0xFFFFFFFFu : (uint32_t)v; }

int GlobalMemoryStatus(MEMORYSTATUS *s)
{
    MEMORYSTATUSEX ex;
    if (!s) return 0;
    ex.dwLength = sizeof ex;
    if (!GlobalMemoryStatusEx(&ex)) return 0;
    s->dwLength = sizeof(MEMORYSTATUS);
    s->dwMemoryLoad = ex.dwMemoryLoad;
    s->dwTotalPhys = clamp32(ex.ullTotalPhys);
    s->dwAvailPhys = clamp32(ex.ullAvailPhys);
    s->dwTotalPageFile = clamp32(ex.ullTotalPageFile);
    s->dwAvailPageFile = clamp32(ex.ullAvailPageFile);
    s->dwTotalVirtual = clamp32(ex.ullTotalVirtual);
    s->dwAvailVirtual = clamp32(ex.ullAvailVirtual);
    return 1;
}

/* The pseudo handle of the own process, as on Windows. */
void *GetCurrentProcess(void)
{
    return (void *)(intptr_t)-1;
}

/* Private bytes: the anonymous (private) resident memory plus what of it is swapped out. */
int GetProcessMemoryInfo(void *process, PROCESS_MEMORY_COUNTERS_EX *c, uint32_t size)
{
    struct rusage ru;
    if (!c || size < sizeof(PROCESS_MEMORY_COUNTERS_EX) || process != (void *)(intptr_t)-1) return 0;
    memset(c, 0, sizeof *c);
    c->cb = sizeof *c;
    if (getrusage(RUSAGE_SELF, &ru) == 0) c->PageFaultCount = (uint32_t)(ru.ru_minflt + ru.ru_majflt);
    c->WorkingSetSize = proc_kb("/proc/self/status", "VmRSS");
    c->PeakWorkingSetSize = proc_kb("/proc/self/status", "VmHWM");
    c->PrivateUsage = proc_kb("/proc/self/status", "RssAnon") + proc_kb("/proc/self/status", "VmSwap");
    c->PagefileUsage = c->PrivateUsage;
    c->PeakPagefileUsage = c->PrivateUsage;
    return 1;
}

/* GDI (flags 0) and USER (flags 1) objects: Linux has neither kind, so the count is 0. */
int GetGuiResources(void *process, uint32_t flags)
{
    (void)process; (void)flags;
    return 0;
}
