/* Stand-in for the one member of the Windows sound library winmm.dll that the demo calls
 * (Common.MyPlaySound: PlaySound(file, module, flags)), built from this file as libWinmmNative.so
 * beside RFIDDemo.exe and mapped to that name by the dllmap in RFIDDemo.exe.config.
 * The sound device is a device and is not rebuilt, so nothing is played: the named file (its
 * backslashes taken as '/') is opened and checked to be a RIFF/WAVE file. The result is 1 (TRUE)
 * for such a file, 0 for a missing or other file. */
#include <stdio.h>
#include <string.h>

int PlaySound(const char *file, void *module, int flags)
{
    char path[4096], head[12];
    size_t i, n;
    FILE *f;
    if (file == NULL || strlen(file) >= sizeof path) return 0;
    for (i = 0; (path[i] = file[i] == '\\' ? '/' : file[i]) != 0; i++) ;
    if ((f = fopen(path, "rb")) == NULL) return 0;
    n = fread(head, 1, sizeof head, f);
    fclose(f);
    return n == sizeof head && memcmp(head, "RIFF", 4) == 0 && memcmp(head + 8, "WAVE", 4) == 0;
}
