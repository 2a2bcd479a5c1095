/* Part of the serial-line stand-in for tests: an LD_PRELOAD library that wraps ioctl(2) so that
 * the modem-line requests Mono's SerialPort.Open makes (TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC for
 * DTR/RTS) succeed on a pty, which has no modem lines and refuses them. Everything else passes
 * through. Build: gcc -shared -fPIC -o ptyshim.so ptyshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap; va_start(ap, request); void *arg = va_arg(ap, void *); va_end(ap);
    if (!real) real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int r = real(fd, request, arg);
    int modem = request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC;
    if (r == -1 && modem && (errno == ENOTTY || errno == EINVAL) && isatty(fd)) {
        if (request == TIOCMGET && arg) *(int *)arg = TIOCM_DTR | TIOCM_RTS;
        errno = 0;
        return 0;
    }
    return r;
}
