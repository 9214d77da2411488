/* Stand-in for the Windows User32.dll, for running the programs under Mono on X11.
 * It does the window work the programs ask of User32 on the X display: a window handle here is
 * an X window id of a top-level window. Mapped from "User32.dll" by <dllmap> in each App.config. */
#include <stdint.h>
#include <string.h>
#include <stdlib.h>
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>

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

int SetForegroundWindow(void *hWnd) {
	Display *dpy = Connect();
	if (!dpy || !hWnd) return 0;
	Window window = (Window)(uintptr_t)hWnd;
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
