/* Stand-in for the Windows User32.dll, for running the programs under Mono on X11.
 * It does the window work the programs ask of User32 on the X display: a window handle here is
 * an X window id, of a top-level window or a Mono one (Form.Handle, Control.Handle: the X client window of the control);
 * Mono's X11 driver turns a ClientMessage of atom _SWF_PostMessageAtom (hwnd, message, wParam, lParam) sent to it
 * into that window message. Mapped from "User32.dll" by <dllmap> in each App.config. */
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <stdlib.h>
#include <X11/Xlib.h>
#include <X11/XKBlib.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>
#include "stubs.h"

static Display *display;

/* An X error (a window gone meanwhile) is not fatal to the program, as a stale handle is not on Windows. */
static int IgnoreError(Display *dpy, XErrorEvent *error) { return 0; }

static Display *Connect(void) {
	if (!display) {
		display = XOpenDisplay(NULL);
		XSetErrorHandler(IgnoreError);
	}
	return display;
}

static char *WindowTitle(Display *dpy, Window window) {
	Atom type, netName = XInternAtom(dpy, "_NET_WM_NAME", False);
	int format;
	unsigned long count, rest;
	unsigned char *data = NULL;
	if (XGetWindowProperty(dpy, window, netName, 0, 1024, False, AnyPropertyType, &type, &format, &count, &rest, &data) == Success && data) {
		return (char *)data;
	}
	char *name = NULL;
	if (XFetchName(dpy, window, &name) && name) return name;
	return NULL;
}

static Window FindIn(Display *dpy, Window parent, const char *title, int depth) {
	Window root, parentOut, *children = NULL, found = 0;
	unsigned int count;
	if (!XQueryTree(dpy, parent, &root, &parentOut, &children, &count)) return 0;
	for (unsigned int index = 0; index < count && !found; index++) {
		char *name = WindowTitle(dpy, children[index]);
		if (name) {
			if (strcmp(name, title) == 0) found = children[index];
			XFree(name);
		}
		if (!found && depth < 2) found = FindIn(dpy, children[index], title, depth + 1);
	}
	if (children) XFree(children);
	return found;
}

/* FindWindow(className, caption): the top-level window whose title is the caption (Mono passes UTF-8);
 * the class is not looked at. */
void *FindWindow(const char *className, const char *caption) {
	Display *dpy = Connect();
	if (!dpy || !caption) return NULL;
	return (void *)(uintptr_t)FindIn(dpy, DefaultRootWindow(dpy), caption, 0);
}

static long WmState(Display *dpy, Window window) {
	Atom wmState = XInternAtom(dpy, "WM_STATE", False), type;
	int format;
	unsigned long count, rest;
	unsigned char *data = NULL;
	long state = -1;
	if (XGetWindowProperty(dpy, window, wmState, 0, 2, False, wmState, &type, &format, &count, &rest, &data) == Success && data) {
		if (count > 0) state = ((long *)data)[0];
		XFree(data);
	}
	return state;
}

int IsIconic(void *hWnd) {
	Display *dpy = Connect();
	if (!dpy || !hWnd) return 0;
	Window window = (Window)(uintptr_t)hWnd;
	if (WmState(dpy, window) == IconicState) return 1;
	XWindowAttributes attributes;
	return XGetWindowAttributes(dpy, window, &attributes) && attributes.map_state != IsViewable;
}

/* ShowWindow: SW_HIDE (0) unmaps, SW_MINIMIZE (6) and SW_SHOWMINIMIZED (2) iconify, the others map and restore. */
int ShowWindow(void *hWnd, int cmdShow) {
	Display *dpy = Connect();
	if (!dpy || !hWnd) return 0;
	Window window = (Window)(uintptr_t)hWnd;
	int wasVisible = !IsIconic(hWnd);
	if (cmdShow == 0) XUnmapWindow(dpy, window);
	else if (cmdShow == 2 || cmdShow == 6 || cmdShow == 7) XIconifyWindow(dpy, window, DefaultScreen(dpy));
	else XMapRaised(dpy, window);
	XFlush(dpy);
	return wasVisible;
}

/* The top-level window holding a window: the one the window manager manages (WM_STATE), else the child of the root. */
static Window TopLevel(Display *dpy, Window window) {
	Window root, parent, *children = NULL;
	unsigned int count;
	while (WmState(dpy, window) < 0 && XQueryTree(dpy, window, &root, &parent, &children, &count)) {
		if (children) XFree(children);
		if (!parent || parent == root) break;
		window = parent;
	}
	return window;
}

int SetForegroundWindow(void *hWnd) {
	Display *dpy = Connect();
	if (!dpy || !hWnd) return 0;
	Window window = TopLevel(dpy, (Window)(uintptr_t)hWnd);
	XEvent event;
	memset(&event, 0, sizeof event);
	event.xclient.type = ClientMessage;
	event.xclient.window = window;
	event.xclient.message_type = XInternAtom(dpy, "_NET_ACTIVE_WINDOW", False);
	event.xclient.format = 32;
	event.xclient.data.l[0] = 2;
	XSendEvent(dpy, DefaultRootWindow(dpy), False, SubstructureRedirectMask | SubstructureNotifyMask, &event);
	XMapRaised(dpy, window);
	XWindowAttributes attributes;
	if (XGetWindowAttributes(dpy, window, &attributes) && attributes.map_state == IsViewable) {
		XSetInputFocus(dpy, window, RevertToParent, CurrentTime);
	}
	XFlush(dpy);
	return 1;
}

/* GetForegroundWindow: the active top-level window (_NET_ACTIVE_WINDOW of a window manager, else the input focus). */
void *GetForegroundWindow(void) {
	Display *dpy = Connect();
	if (!dpy) return NULL;
	Window window = 0, root = DefaultRootWindow(dpy);
	Atom type;
	int format;
	unsigned long count, rest;
	unsigned char *data = NULL;
	if (XGetWindowProperty(dpy, root, XInternAtom(dpy, "_NET_ACTIVE_WINDOW", False), 0, 1, False, XA_WINDOW, &type, &format, &count, &rest, &data) == Success && data) {
		if (count > 0) window = ((Window *)data)[0];
		XFree(data);
	}
	if (!window) {
		int revert;
		XGetInputFocus(dpy, &window, &revert);
	}
	if (window == None || window == PointerRoot || window == root) return NULL;
	return (void *)(uintptr_t)TopLevel(dpy, window);
}

typedef struct { int x, y; } POINT;

/* WindowFromPoint: the deepest visible window at the screen point, so a Mono control's own handle. */
void *WindowFromPoint(POINT point) {
	Display *dpy = Connect();
	if (!dpy) return NULL;
	Window root = DefaultRootWindow(dpy), window = root, child;
	int x, y;
	while (XTranslateCoordinates(dpy, root, window, point.x, point.y, &x, &y, &child) && child) window = child;
	return window == root ? NULL : (void *)(uintptr_t)window;
}

static void Post(Display *dpy, Window window, long message, long wParam, long lParam) {
	XEvent event;
	memset(&event, 0, sizeof event);
	event.xclient.type = ClientMessage;
	event.xclient.window = window;
	event.xclient.message_type = XInternAtom(dpy, "_SWF_PostMessageAtom", False);
	event.xclient.format = 32;
	event.xclient.data.l[0] = window;
	event.xclient.data.l[1] = message;
	event.xclient.data.l[2] = wParam;
	event.xclient.data.l[3] = lParam;
	XSendEvent(dpy, window, False, NoEventMask, &event);
	XFlush(dpy);
}

#define WM_SYSCOMMAND 0x112
#define SC_SCREENSAVE 0xF140
#define HWND_BROADCAST 0xFFFF

/* PostMessage: WM_SYSCOMMAND SC_SCREENSAVE starts the X screen saver; another message goes to the window's queue. */
int PostMessage(void *hWnd, unsigned int message, intptr_t wParam, intptr_t lParam) {
	Display *dpy = Connect();
	if (!dpy) return 0;
	if (message == WM_SYSCOMMAND && wParam == SC_SCREENSAVE) {
		XActivateScreenSaver(dpy);
		XFlush(dpy);
		return 1;
	}
	if (!hWnd || (uintptr_t)hWnd == HWND_BROADCAST) return 0;
	Post(dpy, (Window)(uintptr_t)hWnd, message, wParam, lParam);
	return 1;
}

#define MOD_ALT 1
#define MOD_CONTROL 2
#define MOD_SHIFT 4
#define MOD_WIN 8
#define MOD_NOREPEAT 0x4000
#define WM_HOTKEY 0x312
#define HOT_KEYS 16

static struct { Window window; int id, modifiers, key, down; KeyCode code; unsigned int mask; } hotKeys[HOT_KEYS];
static pthread_mutex_t hotKeysLock = PTHREAD_MUTEX_INITIALIZER;
static Display *keysDisplay;
static int refused;
static XErrorHandler previous;

/* While a key is grabbed, the error of a key that another program holds is the refusal; the program's own errors go on to its handler. */
static int RefuseGrab(Display *dpy, XErrorEvent *error) {
	if (dpy != keysDisplay) return previous ? previous(dpy, error) : 0;
	if (error->error_code == BadAccess) refused = 1;
	return 0;
}

/* The X key of a Windows virtual-key code: letters, digits, F1-F24, the numeric pad, punctuation, the named keys. */
static KeySym KeySymOf(int key) {
	static const char oem[] = ";=,-./`", brackets[] = "[\\]'";
	static const struct { int key; KeySym sym; } named[] = {
		{ 0x08, XK_BackSpace }, { 0x09, XK_Tab }, { 0x0D, XK_Return }, { 0x13, XK_Pause }, { 0x1B, XK_Escape },
		{ 0x20, XK_space }, { 0x21, XK_Prior }, { 0x22, XK_Next }, { 0x23, XK_End }, { 0x24, XK_Home },
		{ 0x25, XK_Left }, { 0x26, XK_Up }, { 0x27, XK_Right }, { 0x28, XK_Down }, { 0x2D, XK_Insert }, { 0x2E, XK_Delete },
		{ 0x6A, XK_KP_Multiply }, { 0x6B, XK_KP_Add }, { 0x6D, XK_KP_Subtract }, { 0x6E, XK_KP_Decimal }, { 0x6F, XK_KP_Divide } };
	if (key >= 'A' && key <= 'Z') return key - 'A' + 'a';
	if (key >= '0' && key <= '9') return key;
	if (key >= 0x70 && key <= 0x87) return XK_F1 + key - 0x70;
	if (key >= 0x60 && key <= 0x69) return XK_KP_0 + key - 0x60;
	if (key >= 0xBA && key <= 0xC0) return oem[key - 0xBA];
	if (key >= 0xDB && key <= 0xDE) return brackets[key - 0xDB];
	for (unsigned int index = 0; index < sizeof named / sizeof named[0]; index++) {
		if (named[index].key == key) return named[index].sym;
	}
	return NoSymbol;
}

/* The grab holds with Caps Lock and Num Lock on or off. */
static void GrabKey(Display *dpy, KeyCode code, unsigned int mask, int grab) {
	static const unsigned int locks[] = { 0, LockMask, Mod2Mask, LockMask | Mod2Mask };
	for (int index = 0; index < 4; index++) {
		if (grab) XGrabKey(dpy, code, mask | locks[index], DefaultRootWindow(dpy), False, GrabModeAsync, GrabModeAsync);
		else XUngrabKey(dpy, code, mask | locks[index], DefaultRootWindow(dpy));
	}
}

/* The thread of the hot keys: waits on its own connection for the grabbed keys and posts WM_HOTKEY
 * (wParam the id, lParam the modifiers and the key << 16) to the window; with MOD_NOREPEAT a held key posts once.
 * It reads the connection only under the lock, so that the refusal of a grab reaches RegisterHotKey, not this thread
 * (the process's X error handler would then be the program's, called on a thread that the program does not know). */
static void *WaitForHotKeys(void *unused) {
	XEvent event;
	struct pollfd wait = { ConnectionNumber(keysDisplay), POLLIN, 0 };
	for (;;) {
		poll(&wait, 1, 100);
		pthread_mutex_lock(&hotKeysLock);
		while (XPending(keysDisplay)) {
			XNextEvent(keysDisplay, &event);
			if (event.type != KeyPress && event.type != KeyRelease) continue;
			unsigned int mask = event.xkey.state & (ShiftMask | ControlMask | Mod1Mask | Mod4Mask);
			for (int index = 0; index < HOT_KEYS; index++) {
				if (!hotKeys[index].window || hotKeys[index].code != event.xkey.keycode) continue;
				if (event.type == KeyRelease) hotKeys[index].down = 0;
				else if (hotKeys[index].mask == mask) {
					if (!hotKeys[index].down || !(hotKeys[index].modifiers & MOD_NOREPEAT)) {
						Post(keysDisplay, hotKeys[index].window, WM_HOTKEY, hotKeys[index].id,
							(hotKeys[index].modifiers & ~MOD_NOREPEAT) | hotKeys[index].key << 16);
					}
					hotKeys[index].down = 1;
				}
			}
		}
		pthread_mutex_unlock(&hotKeysLock);
	}
	return NULL;
}

/* RegisterHotKey: grabs the key with its modifiers on the X display (fails when another program holds it). */
int RegisterHotKey(void *hWnd, int id, unsigned int modifiers, unsigned int key) {
	if (!hWnd) return 0;
	pthread_mutex_lock(&hotKeysLock);
	if (!keysDisplay && (keysDisplay = XOpenDisplay(NULL))) {
		pthread_t thread;
		XkbSetDetectableAutoRepeat(keysDisplay, True, NULL);
		pthread_create(&thread, NULL, WaitForHotKeys, NULL);
	}
	KeySym sym = KeySymOf(key & 0xFFFF);
	KeyCode code = keysDisplay && sym != NoSymbol ? XKeysymToKeycode(keysDisplay, sym) : 0;
	int slot = -1;
	for (int index = 0; index < HOT_KEYS; index++) {
		if (hotKeys[index].window == (Window)(uintptr_t)hWnd && hotKeys[index].id == id) code = 0;
		else if (!hotKeys[index].window && slot < 0) slot = index;
	}
	if (code && slot >= 0) {
		unsigned int mask = (modifiers & MOD_ALT ? Mod1Mask : 0) | (modifiers & MOD_CONTROL ? ControlMask : 0)
			| (modifiers & MOD_SHIFT ? ShiftMask : 0) | (modifiers & MOD_WIN ? Mod4Mask : 0);
		previous = XSetErrorHandler(RefuseGrab);
		refused = 0;
		GrabKey(keysDisplay, code, mask, 1);
		XSync(keysDisplay, False);
		if (refused) {
			GrabKey(keysDisplay, code, mask, 0);
			XSync(keysDisplay, False);
		}
		XSetErrorHandler(previous);
		if (!refused) {
			hotKeys[slot].id = id;
			hotKeys[slot].modifiers = modifiers;
			hotKeys[slot].key = key & 0xFFFF;
			hotKeys[slot].code = code;
			hotKeys[slot].mask = mask;
			hotKeys[slot].down = 0;
			hotKeys[slot].window = (Window)(uintptr_t)hWnd;
		}
	}
	int done = code && slot >= 0 && !refused;
	pthread_mutex_unlock(&hotKeysLock);
	return done;
}

int UnregisterHotKey(void *hWnd, int id) {
	int done = 0;
	pthread_mutex_lock(&hotKeysLock);
	for (int index = 0; index < HOT_KEYS; index++) {
		if (!hotKeys[index].window || hotKeys[index].window != (Window)(uintptr_t)hWnd || hotKeys[index].id != id) continue;
		GrabKey(keysDisplay, hotKeys[index].code, hotKeys[index].mask, 0);
		XFlush(keysDisplay);
		hotKeys[index].window = 0;
		done = 1;
	}
	pthread_mutex_unlock(&hotKeysLock);
	return done;
}

/* SystemParametersInfo: SPI_GETDESKWALLPAPER answers the desktop picture's path from the setting WALLPAPER
 * (an environment variable; unset: no picture, an empty path); other actions are not offered. */
int SystemParametersInfo(unsigned int action, unsigned int param, char *inOut, unsigned int flags) {
	const char *path = getenv("WALLPAPER");
	if (action != 115 || !inOut) return 0;
	snprintf(inOut, param, "%s", path ? path : "");
	return 1;
}

/* AnimateWindow: no animation; the form itself shows or hides the window right after. */
int AnimateWindow(void *hWnd, unsigned int time, unsigned int flags) {
	return 1;
}

/* DestroyIcon: under Mono an icon handle from Bitmap.GetHicon is a libgdiplus image of its own, which Icon.Dispose
 * leaves: it is disposed here. */
int DestroyIcon(void *hIcon) {
	int (*disposeImage)(void *) = Gdiplus("GdipDisposeImage");
	return hIcon && disposeImage && disposeImage(hIcon) == 0;
}
