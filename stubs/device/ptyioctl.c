/*
 * Stand-in for the machine's Arduino link, used with a socat pseudo-terminal pair: an LD_PRELOAD
 * library. Mono's SerialPort.Open sets the DTR and RTS modem lines, which a pseudo-terminal
 * refuses with ENOTTY, so the port would never open. Where the real ioctl fails with ENOTTY,
 * this answers TIOCMBIS, TIOCMBIC and TIOCMSET with success and TIOCMGET with DSR, CTS and CD,
 * the lines a USB serial adapter reports. Every other call is the real ioctl's.
 *
 * Build: gcc -shared -fPIC -o ptyioctl.so ptyioctl.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY)
    {
        switch (request)
        {
        case TIOCMGET:
            *(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;
            return 0;
        case TIOCMBIS:
        case TIOCMBIC:
        case TIOCMSET:
            return 0;
        }
    }
    return result;
}
