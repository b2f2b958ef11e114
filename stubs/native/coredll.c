/* Stand-in for Windows CE's coredll (Linux has none): the keyboard calls of
 * KeyboardControl. keybd_event and WM_CHAR messages become XTest key events on the X display; they reach the
 * window that has the X input focus, so the top-level viewable window is given that focus first
 * (no window manager runs under Xvfb). Mono then hands the keys to its focused control.
 * GetKeyState reads the X keyboard: pressed keys, and the Caps Lock lock state. */
#include <X11/Xlib.h>
#include <X11/XKBlib.h>
#include <X11/keysym.h>
#include <X11/extensions/XTest.h>

#define WM_CHAR 0x0102
#define KEYEVENTF_KEYUP 2

static Display *display;

static Display *open_display(void)
{
    if (!display)
        display = XOpenDisplay(NULL);
    return display;
}

/* Gives the X input focus to the topmost viewable child of the root window. */
static void focus_top_level(Display *dpy)
{
    Window root, parent, *children = NULL;
    unsigned int count, i;
    XWindowAttributes attributes;
    if (!XQueryTree(dpy, DefaultRootWindow(dpy), &root, &parent, &children, &count))
        return;
    for (i = count; i-- > 0;) {
        if (XGetWindowAttributes(dpy, children[i], &attributes) && attributes.map_state == IsViewable) {
            XSetInputFocus(dpy, children[i], RevertToParent, CurrentTime);
            break;
        }
    }
    if (children)
        XFree(children);
}

/* Windows virtual key to X keysym (0 when it has none here). */
static KeySym vk_keysym(unsigned char vk)
{
    if (vk >= 'A' && vk <= 'Z') return XK_a + (vk - 'A');
    if (vk >= '0' && vk <= '9') return XK_0 + (vk - '0');
    if (vk >= 0x70 && vk <= 0x7B) return XK_F1 + (vk - 0x70);
    switch (vk) {
    case 0x08: return XK_BackSpace;
    case 0x09: return XK_Tab;
    case 0x0D: return XK_Return;
    case 0x10: return XK_Shift_L;
    case 0x11: return XK_Control_L;
    case 0x12: return XK_Alt_L;
    case 0x14: return XK_Caps_Lock;
    case 0x1B: return XK_Escape;
    case 0x20: return XK_space;
    case 0x21: return XK_Prior;
    case 0x22: return XK_Next;
    case 0x25: return XK_Left;
    case 0x26: return XK_Up;
    case 0x27: return XK_Right;
    case 0x28: return XK_Down;
    case 0x2E: return XK_Delete;
    case 0x6A: return XK_KP_Multiply;
    case 0x6F: return XK_KP_Divide;
    case 0xBB: return XK_equal;
    case 0xBC: return XK_comma;
    case 0xBD: return XK_minus;
    case 0xBE: return XK_period;
    }
    return 0;
}

static void fake_key(Display *dpy, KeyCode code, int down)
{
    XTestFakeKeyEvent(dpy, code, down, CurrentTime);
}

void keybd_event(unsigned char vk, unsigned char scan, int flags, int extra)
{
    Display *dpy = open_display();
    KeySym sym = vk_keysym(vk);
    KeyCode code;
    if (!dpy || !sym || !(code = XKeysymToKeycode(dpy, sym)))
        return;
    focus_top_level(dpy);
    fake_key(dpy, code, !(flags & KEYEVENTF_KEYUP));
    XFlush(dpy);
}

/* The window with the X input focus (the keys go there). */
void *GetFocus(void)
{
    Display *dpy = open_display();
    Window focus = 0;
    int revert;
    if (!dpy)
        return 0;
    focus_top_level(dpy);
    XGetInputFocus(dpy, &focus, &revert);
    return (void *)focus;
}

/* WM_CHAR types its character (Latin-1, with Shift when the key needs it); the key-down and
 * key-up messages around it only frame it and are not needed here. */
unsigned int SendMessage(void *handle, unsigned int msg, unsigned int wparam, unsigned int lparam)
{
    Display *dpy = open_display();
    KeySym sym = (wparam == '\r') ? XK_Return : (wparam == '\b') ? XK_BackSpace : wparam;
    KeyCode code, shift;
    int shifted;
    if (msg != WM_CHAR || !dpy || !(code = XKeysymToKeycode(dpy, sym)))
        return 0;
    shifted = XkbKeycodeToKeysym(dpy, code, 0, 0) != sym;
    shift = XKeysymToKeycode(dpy, XK_Shift_L);
    focus_top_level(dpy);
    if (shifted) fake_key(dpy, shift, 1);
    fake_key(dpy, code, 1);
    fake_key(dpy, code, 0);
    if (shifted) fake_key(dpy, shift, 0);
    XFlush(dpy);
    return 0;
}

/* High bit: the key is down; low bit: Caps Lock is locked on (for VK_CAPITAL). */
short GetKeyState(int vk)
{
    Display *dpy = open_display();
    char keys[32];
    short state = 0;
    KeySym sym = vk_keysym((unsigned char)vk);
    KeyCode code;
    XkbStateRec xkb;
    if (!dpy)
        return 0;
    XSync(dpy, False);
    if (sym && (code = XKeysymToKeycode(dpy, sym))) {
        XQueryKeymap(dpy, keys);
        if (keys[code / 8] & (1 << (code % 8)))
            state |= (short)0x8000;
    }
    if (vk == 0x14 && XkbGetState(dpy, XkbUseCoreKbd, &xkb) == Success && (xkb.locked_mods & LockMask))
        state |= 1;
    return state;
}

/* PlaySound: the message box's tap and auto-close sound. There is no sound device, so this plain
 * stand-in plays nothing and reports success. */
int PlaySound(const void *sound, void *module, unsigned int flags)
{
    (void)sound; (void)module; (void)flags;
    return 1;
}
