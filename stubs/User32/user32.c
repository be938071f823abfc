/* Stand-in for the host platform's user32.dll under Mono (Linux): the window functions the plug-in's
 * Win32/UserImport (032) and the host call, and GetKeyState for the key helpers of 015 and 041. Mono's
 * Windows Forms keep their windows in managed code, so each function hands its call to the managed
 * dispatcher the host registers at its start (Elrevia.Studio.Host.User32), which does it on the Windows
 * Forms controls the handles name.
 * Built by stubs/Host/Host.csproj into the host's folder as libuser32.so; the dllmap lines in the
 * calling assemblies' configs (Elrevia.Studio.Together, Elrevia.Together.InternalAPI, Elrevia.Together.Diagram)
 * name it for "user32.dll". */
#include <stdint.h>

typedef intptr_t (*dispatcher_t)(int op, intptr_t a, intptr_t b);

static dispatcher_t dispatcher;

void user32_standin_register(dispatcher_t d) { dispatcher = d; }

static intptr_t call(int op, intptr_t a, intptr_t b) { return dispatcher ? dispatcher(op, a, b) : 0; }

intptr_t GetActiveWindow(void) { return call(0, 0, 0); }
void EnableWindow(intptr_t hwnd, int enable) { call(1, hwnd, enable); }
void BringWindowToTop(intptr_t hwnd) { call(2, hwnd, 0); }
int EnumWindows(intptr_t callback, int lparam) { return (int)call(3, callback, lparam); }
intptr_t GetParent(intptr_t hwnd) { return call(4, hwnd, 0); }
int IsWindowEnabled(intptr_t hwnd) { return (int)call(5, hwnd, 0); }
int IsWindow(intptr_t hwnd) { return (int)call(6, hwnd, 0); }
int IsWindowVisible(intptr_t hwnd) { return (int)call(7, hwnd, 0); }
intptr_t GetFocus(void) { return call(8, 0, 0); }
intptr_t SetFocus(intptr_t hwnd) { return call(9, hwnd, 0); }
intptr_t SetParent(intptr_t child, intptr_t parent) { return call(10, child, parent); }
short GetKeyState(int vkey) { return (short)call(11, vkey, 0); }
