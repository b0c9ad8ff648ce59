/* Stand-in for the Win32 calls that the controller's start needs (kernel32 atoms and system info, user32
   hotkeys), mapped to this library by CyberelAlienFXTools.dll.config under Mono. Atoms are numbered from
   0xC000 as Windows numbers them; a hotkey is kept in a table so that it can be registered once. */
#include <string.h>

#define MAX_ENTRIES 64

static char atoms[MAX_ENTRIES][256];
static int hotkeys[MAX_ENTRIES];

short GlobalAddAtom(const char *name)
{
    int i;
    for (i = 0; i < MAX_ENTRIES && atoms[i][0]; i++)
        if (strcmp(atoms[i], name) == 0)
            return (short)(0xC000 + i);
    if (i == MAX_ENTRIES)
        return 0;
    strncpy(atoms[i], name, sizeof atoms[i] - 1);
    return (short)(0xC000 + i);
}

short GlobalDeleteAtom(short atom)
{
    int i = (unsigned short)atom - 0xC000;
    if (i < 0 || i >= MAX_ENTRIES || !atoms[i][0])
        return atom;
    atoms[i][0] = 0;
    return 0;
}

int RegisterHotKey(void *window, int id, int modifiers, int keyCode)
{
    int i, free = -1;
    for (i = 0; i < MAX_ENTRIES; i++) {
        if (hotkeys[i] == id)
            return 0;
        if (!hotkeys[i] && free < 0)
            free = i;
    }
    if (free < 0)
        return 0;
    hotkeys[free] = id;
    return 1;
}

int UnregisterHotKey(void *window, int id)
{
    int i;
    for (i = 0; i < MAX_ENTRIES; i++)
        if (hotkeys[i] == id) {
            hotkeys[i] = 0;
            return 1;
        }
    return 0;
}

/* Only the processor architecture is filled in: 9 for a 64-bit system, 0 otherwise. */
void GetNativeSystemInfo(unsigned short *systemInfo)
{
    systemInfo[0] = sizeof(void *) == 8 ? 9 : 0;
}

/* The power notifications and the input time of the power settings domain (user32 and advapi32). A
   registration is answered with a handle; the last input is taken as this library's loading, so the user is
   idle from the start. */
#include <stdint.h>
#include <time.h>

static int registrations;
static unsigned int loaded;

static unsigned int ticks(void)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    return (unsigned int)(now.tv_sec * 1000 + now.tv_nsec / 1000000);
}

__attribute__((constructor)) static void remember_loading(void)
{
    loaded = ticks();
}

void *RegisterPowerSettingNotification(void *recipient, void *setting, int flags)
{
    return (void *)(intptr_t)++registrations;
}

int UnregisterPowerSettingNotification(void *handle)
{
    return 1;
}

void *RegisterServiceCtrlHandlerEx(const char *name, void *handler, void *context)
{
    return (void *)(intptr_t)++registrations;
}

int SetServiceStatus(void *handle, void *status)
{
    return 1;
}

struct last_input { int size; int time; };

int GetLastInputInfo(struct last_input *info)
{
    info->time = (int)loaded;
    return 1;
}
