/*
 * Stand-in helper for a device link: an LD_PRELOAD library that lets Mono's
 * System.IO.Ports.SerialPort open a pseudo-terminal (socat pty) as if it were
 * a serial port with a device attached. Not part of the program.
 *
 * Every ioctl is forwarded to the kernel. Only when a modem-status request
 * (TIOCMGET, TIOCMSET, TIOCMBIS, TIOCMBIC) fails with ENOTTY or EINVAL - a pty
 * has no modem lines - is it answered from a per-descriptor status word with
 * DSR, CTS and CD set, and 0 is returned.
 *
 * Build: stubs/build.sh   Use: LD_PRELOAD=stubs/out/libptyshim.so mono App.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>

#define MAX_FDS 1024
#define DEFAULT_LINES (TIOCM_DSR | TIOCM_CTS | TIOCM_CAR)

static int lines[MAX_FDS];      /* 0 = not used yet: start from DEFAULT_LINES */

typedef int (*ioctl_fn)(int, unsigned long, ...);

int ioctl(int fd, unsigned long request, ...)
{
    static ioctl_fn real_ioctl;
    va_list ap;
    void *arg;
    int rc, err, *word;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (ioctl_fn)dlsym(RTLD_NEXT, "ioctl");
    rc = real_ioctl(fd, request, arg);
    if (rc == 0 || fd < 0 || fd >= MAX_FDS)
        return rc;
    err = errno;
    if (err != ENOTTY && err != EINVAL)
        return rc;
    if (request != TIOCMGET && request != TIOCMSET && request != TIOCMBIS && request != TIOCMBIC)
        return rc;
    if (lines[fd] == 0)
        lines[fd] = DEFAULT_LINES;
    word = (int *)arg;
    if (!word) {
        errno = EFAULT;
        return -1;
    }
    switch (request) {
    case TIOCMGET: *word = lines[fd]; break;
    case TIOCMSET: lines[fd] = *word | DEFAULT_LINES; break;
    case TIOCMBIS: lines[fd] |= *word; break;
    case TIOCMBIC: lines[fd] = (lines[fd] & ~*word) | DEFAULT_LINES; break;
    }
    errno = err;
    return 0;
}
