/* Stand-in for a serial port's modem-control lines, for a pseudo-terminal: an LD_PRELOAD
 * library for mono. Mono's SerialPort.Open() uses the modem ioctls TIOCMBIS, TIOCMBIC,
 * TIOCMGET and TIOCMSET, which a pty refuses; here they succeed (TIOCMGET reads no lines set),
 * so a pty such as stubs/serial_device.py's opens as a port. Every other ioctl, and any of
 * the four on a device that supports it, goes to the C library unchanged.
 * Build: gcc -shared -fPIC -o libptyioctl.so ptyioctl.c -ldl
 * Use:   LD_PRELOAD=$PWD/libptyioctl.so mono Program.exe */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int r;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    r = real(fd, request, arg);
    if (r == -1 && (request == TIOCMBIS || request == TIOCMBIC || request == TIOCMGET || request == TIOCMSET)) {
        if (request == TIOCMGET && arg)
            *(int *)arg = 0;
        errno = 0;
        return 0;
    }
    return r;
}
