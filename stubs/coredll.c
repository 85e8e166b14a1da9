/* Stand-in for Windows CE's coredll PlaySound, which plays a sound file. No Windows CE and no
   sound device here: it only writes the call to standard error. */
#include <stdio.h>

int PlaySound(const char *name, void *module, int flags)
{
    fprintf(stderr, "PlaySound %s %d\n", name, flags);
    return 1;
}
