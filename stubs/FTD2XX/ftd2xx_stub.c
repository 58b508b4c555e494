/*
 * Stand-in for the FTDI D2XX driver (FTD2XX.dll) and the USB devices behind it.
 * It is not the driver: it keeps a list of pretend devices, each with a receive queue
 * (loopback of what the host writes, and bytes a test injects) and a log of what the
 * host wrote. The device list comes from the environment variable FTSTUB_DEVICES
 * ("desc|serial;desc|serial"), default one device "FTSTUB Loopback" / "FTSTUB01".
 * The FTStub_* calls are test hooks. Built by stubs/FTD2XX/FTD2XX.targets with gcc.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <pthread.h>

#define MAXDEV 8
#define QSIZE 65536
enum { OK = 0, INVALID_HANDLE = 1, NOT_FOUND = 2, NOT_OPENED = 3, INVALID_PARAMETER = 6, INVALID_BAUD = 7 };

typedef struct { uint8_t b[QSIZE]; uint32_t n; } queue_t;
typedef struct {
    char desc[64], serial[16];
    int open, loopback;
    uint32_t baud;
    queue_t rx, written;
} dev_t2;

static pthread_mutex_t mx = PTHREAD_MUTEX_INITIALIZER;
static dev_t2 devs[MAXDEV];
static int ndev = -1;

static void q_add(queue_t *q, const uint8_t *p, uint32_t n)
{
    if (n > QSIZE - q->n) n = QSIZE - q->n;
    memcpy(q->b + q->n, p, n);
    q->n += n;
}

static uint32_t q_take(queue_t *q, uint8_t *p, uint32_t n)
{
    if (n > q->n) n = q->n;
    if (p) memcpy(p, q->b, n);
    memmove(q->b, q->b + n, q->n - n);
    q->n -= n;
    return n;
}

static int set_devices(const char *spec)
{
    char buf[1024], *item, *save = NULL;
    memset(devs, 0, sizeof devs);
    ndev = 0;
    strncpy(buf, spec ? spec : "", sizeof buf - 1);
    buf[sizeof buf - 1] = 0;
    for (item = strtok_r(buf, ";", &save); item && ndev < MAXDEV; item = strtok_r(NULL, ";", &save)) {
        char *bar = strchr(item, '|');
        if (!bar) continue;
        *bar = 0;
        strncpy(devs[ndev].desc, item, sizeof devs[ndev].desc - 1);
        strncpy(devs[ndev].serial, bar + 1, sizeof devs[ndev].serial - 1);
        devs[ndev].loopback = 1;
        ndev++;
    }
    return ndev;
}

static void init(void)
{
    if (ndev < 0) {
        const char *env = getenv("FTSTUB_DEVICES");
        set_devices(env ? env : "FTSTUB Loopback|FTSTUB01");
    }
}

/* Handles are 0x100 + device index; a closed device's handle is invalid. */
static dev_t2 *dev_of(uint32_t h)
{
    init();
    if (h < 0x100 || h >= 0x100u + (uint32_t)ndev || !devs[h - 0x100].open) return NULL;
    return &devs[h - 0x100];
}

#define LOCKED_DEV(h) dev_t2 *d; pthread_mutex_lock(&mx); d = dev_of(h); \
    if (!d) { pthread_mutex_unlock(&mx); return INVALID_HANDLE; }
#define DONE(rc) do { pthread_mutex_unlock(&mx); return (rc); } while (0)

int FT_ListDevices(void *a1, void *a2, uint32_t flags)
{
    pthread_mutex_lock(&mx);
    init();
    if (flags & 0x80000000u) {
        *(uint32_t *)a1 = (uint32_t)ndev;
        DONE(OK);
    }
    if (flags & 0x40000000u) {
        uint32_t i = (uint32_t)(uintptr_t)a1;
        if (i >= (uint32_t)ndev) DONE(NOT_FOUND);
        strcpy((char *)a2, (flags & 1) ? devs[i].serial : devs[i].desc);
        DONE(OK);
    }
    DONE(INVALID_PARAMETER);
}

static int open_dev(int i, uint32_t *h)
{
    if (i < 0 || i >= ndev) return NOT_FOUND;
    if (devs[i].open) return NOT_OPENED;
    devs[i].open = 1;
    *h = 0x100u + (uint32_t)i;
    return OK;
}

int FT_Open(int32_t index, uint32_t *h)
{
    int rc;
    pthread_mutex_lock(&mx);
    init();
    rc = open_dev(index, h);
    DONE(rc);
}

int FT_OpenEx(const uint8_t *arg, uint32_t by, uint32_t *h)
{
    int i, rc = NOT_FOUND;
    pthread_mutex_lock(&mx);
    init();
    for (i = 0; i < ndev; i++) {
        const char *s = (by == 1) ? devs[i].serial : devs[i].desc;
        if (s[0] && memcmp(arg, s, strlen(s)) == 0) { rc = open_dev(i, h); break; }
    }
    DONE(rc);
}

int FT_Close(uint32_t h)
{
    LOCKED_DEV(h);
    d->open = 0;
    d->rx.n = 0;
    DONE(OK);
}

int FT_Write(uint32_t h, const uint8_t *p, uint32_t n, uint32_t *written)
{
    LOCKED_DEV(h);
    q_add(&d->written, p, n);
    if (d->loopback) q_add(&d->rx, p, n);
    *written = n;
    DONE(OK);
}

int FT_Read(uint32_t h, uint8_t *p, uint32_t n, uint32_t *got)
{
    LOCKED_DEV(h);
    *got = q_take(&d->rx, p, n);
    DONE(OK);
}

int FT_GetQueueStatus(uint32_t h, uint32_t *rx)
{
    LOCKED_DEV(h);
    *rx = d->rx.n;
    DONE(OK);
}

int FT_GetStatus(uint32_t h, uint32_t *rx, uint32_t *tx, uint32_t *ev)
{
    LOCKED_DEV(h);
    *rx = d->rx.n;
    *tx = 0;
    *ev = 0;
    DONE(OK);
}

int FT_Purge(uint32_t h, uint32_t mask)
{
    LOCKED_DEV(h);
    if (mask & 1) d->rx.n = 0;
    DONE(OK);
}

int FT_SetBaudRate(uint32_t h, uint32_t baud)
{
    LOCKED_DEV(h);
    if (baud == 0) DONE(INVALID_BAUD);
    d->baud = baud;
    DONE(OK);
}

/* No pretend device has a virtual COM port. */
int FT_GetComPortNumber(uint32_t h, int32_t *port)
{
    LOCKED_DEV(h);
    (void)d;
    *port = -1;
    DONE(OK);
}

/* Setters whose values no caller reads back: accepted on an open handle. */
#define ACCEPT(name, ...) int name(uint32_t h, ##__VA_ARGS__) { LOCKED_DEV(h); (void)d; DONE(OK); }
ACCEPT(FT_ResetDevice)
ACCEPT(FT_SetDataCharacteristics, uint8_t bits, uint8_t stop, uint8_t parity)
ACCEPT(FT_SetLatencyTimer, uint8_t t)
ACCEPT(FT_SetUSBParameters, uint32_t in, uint32_t out)
ACCEPT(FT_SetRts)
ACCEPT(FT_ClrRts)
ACCEPT(FT_SetDtr)
ACCEPT(FT_ClrDtr)

/* ---- test hooks ---- */
int FTStub_SetDevices(const char *spec)
{
    int n;
    pthread_mutex_lock(&mx);
    n = set_devices(spec);
    pthread_mutex_unlock(&mx);
    return n;
}

void FTStub_SetLoopback(int dev, int on)
{
    pthread_mutex_lock(&mx);
    init();
    if (dev >= 0 && dev < ndev) devs[dev].loopback = on;
    pthread_mutex_unlock(&mx);
}

int FTStub_Inject(int dev, const uint8_t *bytes, int n)
{
    pthread_mutex_lock(&mx);
    init();
    if (dev < 0 || dev >= ndev) DONE(-1);
    q_add(&devs[dev].rx, bytes, (uint32_t)n);
    DONE(n);
}

int FTStub_TakeWritten(int dev, uint8_t *buf, int max)
{
    int n;
    pthread_mutex_lock(&mx);
    init();
    if (dev < 0 || dev >= ndev) DONE(-1);
    n = (int)q_take(&devs[dev].written, buf, (uint32_t)max);
    DONE(n);
}

uint32_t FTStub_GetBaud(int dev)
{
    uint32_t b;
    pthread_mutex_lock(&mx);
    init();
    b = (dev >= 0 && dev < ndev) ? devs[dev].baud : 0;
    DONE(b);
}

int FTStub_IsOpen(int dev)
{
    int o;
    pthread_mutex_lock(&mx);
    init();
    o = (dev >= 0 && dev < ndev) ? devs[dev].open : 0;
    DONE(o);
}
