// Stand-in for what the programs call of Windows' user32 to keep a window on a screen: MonitorFromPoint gives the one
// monitor (the X display's screen), GetMonitorInfo its bounds and work area (the screen's size, read from the X server).
// A window's owner (SetWindowLongPtr/SetWindowLong with GWL_HWNDPARENT) is not kept: mono's windows have no owners on
// the X server, so the call changes nothing and gives 0, the old value.
// The active window (GetActiveWindow, SetActiveWindow, SetForegroundWindow) is the X server's input focus, as mono's windows are X windows:
// none while the focus is None or PointerRoot (under Xvfb without a window manager mono's windows never take it).
// The user32 calls that mono's own support library answers (FindWindowExW, GetWindowLongA, SendMessageA, SetWindowPos)
// are passed on to it, as mono would find them there without this library.
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stddef.h>
#include <string.h>

typedef struct { int left, top, right, bottom; } Rect;
typedef struct { int x, y; } Point;
typedef struct { int size; Rect monitor; Rect work; int flags; } MonitorInfo;

#define MONITORINFOF_PRIMARY 1

void *MonitorFromPoint(Point point, unsigned int flags)
{
    return (void *)1;
}

// The screen's size from the X server named by DISPLAY; 0 when none answers.
static int ScreenSize(int *width, int *height)
{
    void *x11 = dlopen("libX11.so.6", RTLD_NOW);
    void *(*openDisplay)(const char *) = x11 ? dlsym(x11, "XOpenDisplay") : NULL;
    void *display = openDisplay ? openDisplay(NULL) : NULL;
    if (display == NULL)
    {
        return 0;
    }
    int (*defaultScreen)(void *) = dlsym(x11, "XDefaultScreen");
    int (*displayWidth)(void *, int) = dlsym(x11, "XDisplayWidth");
    int (*displayHeight)(void *, int) = dlsym(x11, "XDisplayHeight");
    int (*closeDisplay)(void *) = dlsym(x11, "XCloseDisplay");
    int screen = defaultScreen(display);
    *width = displayWidth(display, screen);
    *height = displayHeight(display, screen);
    closeDisplay(display);
    return 1;
}

int GetMonitorInfoW(void *monitor, MonitorInfo *info)
{
    int width, height;
    if (monitor != (void *)1 || info == NULL || !ScreenSize(&width, &height))
    {
        return 0;
    }
    Rect screen = { 0, 0, width, height };
    info->monitor = screen;
    info->work = screen;
    info->flags = MONITORINFOF_PRIMARY;
    return 1;
}

int GetMonitorInfoA(void *monitor, MonitorInfo *info) { return GetMonitorInfoW(monitor, info); }
int GetMonitorInfo(void *monitor, MonitorInfo *info) { return GetMonitorInfoW(monitor, info); }

// The display named by DISPLAY with Xlib's call of that name; NULL when none answers.
static void *Display(void **x11, const char *name, void **call)
{
    *x11 = dlopen("libX11.so.6", RTLD_NOW);
    void *(*openDisplay)(const char *) = *x11 ? dlsym(*x11, "XOpenDisplay") : NULL;
    *call = *x11 ? dlsym(*x11, name) : NULL;
    return openDisplay && *call ? openDisplay(NULL) : NULL;
}

// The window that has the input focus; NULL for None (0) and PointerRoot (1).
void *GetActiveWindow(void)
{
    void *x11, *call;
    void *display = Display(&x11, "XGetInputFocus", &call);
    if (display == NULL)
    {
        return NULL;
    }
    unsigned long window = 0;
    int revert;
    ((int (*)(void *, unsigned long *, int *))call)(display, &window, &revert);
    ((int (*)(void *))dlsym(x11, "XCloseDisplay"))(display);
    return window > 1 ? (void *)window : NULL;
}

static int IgnoreError(void *display, void *error) { return 0; }

// Gives the window the input focus; the window that had it before.
void *SetActiveWindow(void *window)
{
    void *before = GetActiveWindow();
    void *x11, *call;
    void *display = window != NULL ? Display(&x11, "XSetInputFocus", &call) : NULL;
    if (display == NULL)
    {
        return NULL;
    }
    // A window that is not shown can't take the focus (BadMatch): that refusal is not reported as an X error.
    void *(*setErrorHandler)(void *) = dlsym(x11, "XSetErrorHandler");
    void *handler = setErrorHandler((void *)IgnoreError);
    ((int (*)(void *, unsigned long, int, unsigned long))call)(display, (unsigned long)window, 2 /* RevertToParent */, 0 /* CurrentTime */);
    ((int (*)(void *, int))dlsym(x11, "XSync"))(display, 0);
    setErrorHandler(handler);
    ((int (*)(void *))dlsym(x11, "XCloseDisplay"))(display);
    return before;
}

// Brings the window to the front: gives it the input focus; nonzero when it has it.
long SetForegroundWindow(void *window)
{
    SetActiveWindow(window);
    return window != NULL && GetActiveWindow() == window;
}

static void *Support(const char *name)
{
    void *support = dlopen("libMonoSupportW.so", RTLD_NOW);
    return support ? dlsym(support, name) : NULL;
}

void *FindWindowExW(void *parent, void *after, const void *className, const void *windowName)
{
    void *(*call)(void *, void *, const void *, const void *) = Support("FindWindowExW");
    return call ? call(parent, after, className, windowName) : NULL;
}

long GetWindowLongA(void *window, int index)
{
    long (*call)(void *, int) = Support("GetWindowLongA");
    return call ? call(window, index) : 0;
}

long SendMessageA(void *window, unsigned int message, void *wParam, void *lParam)
{
    long (*call)(void *, unsigned int, void *, void *) = Support("SendMessageA");
    return call ? call(window, message, wParam, lParam) : 0;
}

int SetWindowPos(void *window, void *after, int x, int y, int width, int height, unsigned int flags)
{
    int (*call)(void *, void *, int, int, int, int, unsigned int) = Support("SetWindowPos");
    return call ? call(window, after, x, y, width, height, flags) : 0;
}

long SetWindowLongPtr(void *window, int index, long value)
{
    return 0;
}

int SetWindowLong(void *window, int index, int value)
{
    return 0;
}
