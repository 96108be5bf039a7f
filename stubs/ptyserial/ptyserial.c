/* Stand-in for the driver of the PA's USB serial cable, loaded with LD_PRELOAD. Here the PA's
 * link is a pty (stubs/pa), which has no modem lines and no custom baud rate: this lets the
 * modem-line ioctls (TIOCMGET gives all lines off, TIOCMSET/TIOCMBIS/TIOCMBIC) and the custom-baud
 * ioctls (TIOCGSERIAL/TIOCSSERIAL) succeed on a tty that lacks them. Like the cable's driver, it
 * lets one open at a time hold the port: a serial open (O_NOCTTY) of a tty that another open
 * holds fails with EBUSY. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <stdarg.h>
#include <string.h>
#include <sys/file.h>
#include <sys/ioctl.h>
#include <unistd.h>
#include <linux/serial.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list ap;
    void *arg;
    int ret;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    ret = real_ioctl(fd, request, arg);
    if (ret < 0 && isatty(fd))
    {
        switch (request)
        {
        case TIOCMGET:
            *(int *)arg = 0;
            return 0;
        case TIOCGSERIAL:
            memset(arg, 0, sizeof(struct serial_struct));
            return 0;
        case TIOCMSET:
        case TIOCMBIS:
        case TIOCMBIC:
        case TIOCSSERIAL:
            return 0;
        }
    }
    return ret;
}

static int hold_port(int fd, int flags)
{
    if (fd >= 0 && (flags & O_NOCTTY) && isatty(fd) && flock(fd, LOCK_EX | LOCK_NB) < 0)
    {
        close(fd);
        errno = EBUSY;
        return -1;
    }
    return fd;
}

static int open_with(const char *name, const char *path, int flags, va_list ap)
{
    int (*real_open)(const char *, int, ...) = (int (*)(const char *, int, ...))dlsym(RTLD_NEXT, name);
    mode_t mode = ((flags & O_CREAT) || (flags & O_TMPFILE) == O_TMPFILE) ? va_arg(ap, mode_t) : 0;
    return hold_port(real_open(path, flags, mode), flags);
}

int open(const char *path, int flags, ...)
{
    va_list ap;
    int fd;
    va_start(ap, flags);
    fd = open_with("open", path, flags, ap);
    va_end(ap);
    return fd;
}

int open64(const char *path, int flags, ...)
{
    va_list ap;
    int fd;
    va_start(ap, flags);
    fd = open_with("open64", path, flags, ap);
    va_end(ap);
    return fd;
}
