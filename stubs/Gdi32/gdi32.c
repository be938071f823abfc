/* Stand-in for the host platform's gdi32.dll under Mono (Linux): the pen, brush and line functions the
 * drawing surface's Win32Drawing (012) calls to draw its rubber-band lines and rectangles. Each function
 * hands its call to the managed dispatcher the host registers at its start (Elrevia.Studio.Host.Gdi32),
 * which draws on the Graphics the device context names (Mono's GetHdc hands out its Graphics).
 * Built by stubs/Host/Host.csproj into the host's folder as libgdi32.so; the dllmap line in
 * Elrevia.Together.DrawingSurface.dll.config names it for "gdi32.dll". */
#include <stdint.h>

typedef intptr_t (*dispatcher_t)(int op, intptr_t hdc, intptr_t obj, int32_t *values);

static dispatcher_t dispatcher;

void gdi32_standin_register(dispatcher_t d) { dispatcher = d; }

static intptr_t call(int op, intptr_t hdc, intptr_t obj, int32_t *values) { return dispatcher ? dispatcher(op, hdc, obj, values) : 0; }

intptr_t SelectObject(intptr_t hdc, intptr_t obj) { return call(0, hdc, obj, 0); }
intptr_t DeleteObject(intptr_t obj) { return call(1, 0, obj, 0); }
int SetROP2(intptr_t hdc, int mode) { int32_t v[1] = { mode }; return (int)call(2, hdc, 0, v); }
int MoveToEx(intptr_t hdc, int x, int y, intptr_t last) { int32_t v[2] = { x, y }; return (int)call(3, hdc, 0, v); }
int LineTo(intptr_t hdc, int x, int y) { int32_t v[2] = { x, y }; return (int)call(4, hdc, 0, v); }
intptr_t CreatePen(int type, int width, int color) { int32_t v[3] = { type, width, color }; return call(5, 0, 0, v); }
intptr_t CreateSolidBrush(int color) { int32_t v[1] = { color }; return call(6, 0, 0, v); }
int Rectangle(intptr_t hdc, int x1, int y1, int x2, int y2) { int32_t v[4] = { x1, y1, x2, y2 }; return (int)call(7, hdc, 0, v); }
int Ellipse(intptr_t hdc, int x1, int y1, int x2, int y2) { int32_t v[4] = { x1, y1, x2, y2 }; return (int)call(8, hdc, 0, v); }
int Arc(intptr_t hdc, int x1, int y1, int x2, int y2, int xs, int ys, int xe, int ye) { int32_t v[8] = { x1, y1, x2, y2, xs, ys, xe, ye }; return (int)call(9, hdc, 0, v); }
