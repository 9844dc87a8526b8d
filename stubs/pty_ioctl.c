/* Часть заглушки концентратора (stand-in): виртуальный COM порт на псевдотерминале.
 * Mono 6.8 при открытии порта ставит DTR через TIOCMGET/TIOCMBIS, а Linux 5.13+ отвечает
 * на псевдотерминале ENOTTY. Библиотека (LD_PRELOAD) отвечает на эти запросы сама,
 * хранит состояние линий и не трогает остальные вызовы ioctl. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines = TIOCM_DSR | TIOCM_CTS | TIOCM_CAR;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int rc = real_ioctl(fd, request, arg);
    if (rc == -1 && errno == ENOTTY)
    {
        switch (request)
        {
        case TIOCMGET: *(int *)arg = lines; return 0;
        case TIOCMBIS: lines |= *(int *)arg; return 0;
        case TIOCMBIC: lines &= ~*(int *)arg; return 0;
        case TIOCMSET: lines = *(int *)arg; return 0;
        }
    }
    return rc;
}
