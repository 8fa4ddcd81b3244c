/*
 * Stand-in for Windows' user32.dll over X11/XTest, for running AutoOperation2 under Mono on Linux.
 * Built as libuser32.so beside AutoOperation2.exe, where Mono finds it for [DllImport("user32.dll")].
 * It holds only the functions that src/Win32.cs imports and the program calls; window handles are
 * X window ids, and every call works on the X display named by $DISPLAY.
 */
#include <stdint.h>
#include <string.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/extensions/XTest.h>

#define MOUSEEVENTF_LEFTDOWN  0x0002
#define MOUSEEVENTF_LEFTUP    0x0004
#define MOUSEEVENTF_RIGHTDOWN 0x0008
#define MOUSEEVENTF_RIGHTUP   0x0010

typedef struct {
	int32_t left, top, right, bottom;
} RECT;

#pragma pack(push, 4)
typedef struct {
	int32_t cbSize;
	int32_t flags;
	void *hwndActive, *hwndFocus, *hwndCapture, *hwndMenuOwner, *hwndMoveSize, *hwndCaret;
	RECT rcCaret;
} GUITHREADINFO;
#pragma pack(pop)

static Display *display(void) {
	static Display *dpy;
	if(!dpy) {
		dpy = XOpenDisplay(NULL);
	}
	return dpy;
}

static void button(Display *dpy, unsigned int b, uint32_t flags, uint32_t down, uint32_t up) {
	if(flags & down) {
		XTestFakeButtonEvent(dpy, b, True, CurrentTime);
	}
	if(flags & up) {
		XTestFakeButtonEvent(dpy, b, False, CurrentTime);
	}
}

void mouse_event(uint32_t flags, uint32_t dx, uint32_t dy, uint32_t data, uint32_t extra) {
	Display *dpy = display();
	if(!dpy) {
		return;
	}
	button(dpy, Button1, flags, MOUSEEVENTF_LEFTDOWN, MOUSEEVENTF_LEFTUP);
	button(dpy, Button3, flags, MOUSEEVENTF_RIGHTDOWN, MOUSEEVENTF_RIGHTUP);
	XFlush(dpy);
}

/* The window's ancestor that is a child of the root: the top-level window. */
static Window toplevel(Display *dpy, Window w) {
	Window root, parent, *children;
	unsigned int n;
	while(XQueryTree(dpy, w, &root, &parent, &children, &n)) {
		if(children) {
			XFree(children);
		}
		if(parent == root || parent == None) {
			return w;
		}
		w = parent;
	}
	return None;
}

int32_t GetGUIThreadInfo(uint32_t idThread, GUITHREADINFO *info) {
	Display *dpy = display();
	Window focus, root, child;
	int revert, rx, ry, wx, wy;
	unsigned int mask;
	if(!dpy) {
		return 0;
	}
	XGetInputFocus(dpy, &focus, &revert);
	if(focus == PointerRoot || focus == None) {
		/* No window manager gives the focus away: take the top-level window under the pointer. */
		XQueryPointer(dpy, DefaultRootWindow(dpy), &root, &child, &rx, &ry, &wx, &wy, &mask);
		focus = child;
	}
	else {
		focus = toplevel(dpy, focus);
	}
	info->hwndActive = (void *)(uintptr_t)focus;
	return focus != None;
}

int32_t GetWindowRect(void *hwnd, RECT *rect) {
	Display *dpy = display();
	XWindowAttributes attr;
	Window child;
	int x, y;
	if(!dpy || !hwnd || !XGetWindowAttributes(dpy, (Window)(uintptr_t)hwnd, &attr)) {
		return 0;
	}
	XTranslateCoordinates(dpy, (Window)(uintptr_t)hwnd, attr.root, 0, 0, &x, &y, &child);
	rect->left = x;
	rect->top = y;
	rect->right = x + attr.width;
	rect->bottom = y + attr.height;
	return 1;
}

/* The first window at or below w that has a title (under a window manager, w is its frame and this is the
 * application window inside it); otherwise where there is none. */
static Window titled(Display *dpy, Window w, Window otherwise) {
	Window root, parent, *children, found = None;
	unsigned int i, n;
	XTextProperty prop;
	if(XGetWMName(dpy, w, &prop)) {
		XFree(prop.value);
		return w;
	}
	if(XQueryTree(dpy, w, &root, &parent, &children, &n)) {
		for(i = 0; i < n && found == None; i++) {
			found = titled(dpy, children[i], None);
		}
		if(children) {
			XFree(children);
		}
	}
	return found != None ? found : otherwise;
}

int32_t GetWindowText(void *hwnd, char *text, int32_t count) {
	Display *dpy = display();
	XTextProperty prop;
	char **list;
	int n, len = 0;
	if(count < 1) {
		return 0;
	}
	text[0] = '\0';
	if(!dpy || !hwnd || !XGetWMName(dpy, titled(dpy, (Window)(uintptr_t)hwnd, (Window)(uintptr_t)hwnd), &prop)) {
		return 0;
	}
	if(Xutf8TextPropertyToTextList(dpy, &prop, &list, &n) >= Success && n > 0) {
		len = strlen(list[0]);
		if(len > count - 1) {
			len = count - 1;
		}
		memcpy(text, list[0], len);
		text[len] = '\0';
		XFreeStringList(list);
	}
	XFree(prop.value);
	return len;
}

int32_t MoveWindow(void *hwnd, int32_t x, int32_t y, int32_t width, int32_t height, int32_t repaint) {
	Display *dpy = display();
	XWindowAttributes outer, inner;
	Window app;
	if(!dpy || !hwnd || width < 1 || height < 1) {
		return 0;
	}
	/* A window manager takes a move from the application window inside its frame, with that window's size:
	 * the frame's edges come off the size asked for. With no window manager, app is hwnd itself. */
	app = titled(dpy, (Window)(uintptr_t)hwnd, (Window)(uintptr_t)hwnd);
	XGetWindowAttributes(dpy, (Window)(uintptr_t)hwnd, &outer);
	XGetWindowAttributes(dpy, app, &inner);
	XMoveResizeWindow(dpy, app, x, y, width - outer.width + inner.width, height - outer.height + inner.height);
	XFlush(dpy);
	return 1;
}
