/* Stand-in for a UART's line settings on a pseudo-terminal, loaded with LD_PRELOAD.
 * A pty drops PARENB, so glibc's tcsetattr, which checks what was set, fails with EINVAL for
 * even parity: this tcsetattr calls ioctl(TCSETS/TCSETSW/TCSETSF) itself.
 * A pty has no modem lines, so TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC fail with ENOTTY: for an fd
 * that refuses them, this ioctl keeps the bits itself. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>

#define MAX_FD 1024
static int modem_bits[MAX_FD];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == 0 || errno != ENOTTY || fd < 0 || fd >= MAX_FD)
        return result;
    switch (request) {
    case TIOCMGET: *(int *)arg = modem_bits[fd]; return 0;
    case TIOCMSET: modem_bits[fd] = *(int *)arg; return 0;
    case TIOCMBIS: modem_bits[fd] |= *(int *)arg; return 0;
    case TIOCMBIC: modem_bits[fd] &= ~*(int *)arg; return 0;
    }
    return result;
}

int tcsetattr(int fd, int optional_actions, const struct termios *termios_p)
{
    unsigned long request = optional_actions == TCSADRAIN ? TCSETSW
                          : optional_actions == TCSAFLUSH ? TCSETSF : TCSETS;
    return ioctl(fd, request, (void *)termios_p);
}
