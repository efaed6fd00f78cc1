/* Stand-in for CoreDll.dll, the pocket device's system library, which no machine here has.
   The game imports only PlaySound from it; there is no sound, so the call writes the sound's
   name to standard error and reports success. The build compiles it into libCoreDll.so. */
#include <stdio.h>

int PlaySound(const char *szSound, void *hMod, int flags)
{
    fprintf(stderr, "PlaySound %s\n", szSound);
    return 1;
}
