// Stand-in for the host platform's user32 window functions under Mono: the native stand-in
// (stubs/User32/user32.c, libuser32.so) hands each call here, where it is done on the Windows Forms
// control its handle names. On Windows the real user32 answers and nothing is registered.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Elrevia.Studio.Host
{
    internal static class User32
    {
        private delegate IntPtr Dispatcher(int op, IntPtr a, IntPtr b);

        private delegate bool EnumWindowsProc(IntPtr hwnd, int lparam);

        [DllImport("libuser32.so")]
        private static extern void user32_standin_register(Dispatcher dispatcher);

        // Kept so the native side's pointer to it stays valid.
        private static Dispatcher dispatcher;

        public static void Register()
        {
            if (Environment.OSVersion.Platform != PlatformID.Unix)
                return;
            try
            {
                dispatcher = Dispatch;
                user32_standin_register(dispatcher);
            }
            catch (DllNotFoundException e)
            {
                Console.Error.WriteLine("user32 stand-in: " + e.Message);
            }
        }

        private static IntPtr Handle(Control control)
        {
            return control != null && control.IsHandleCreated ? control.Handle : IntPtr.Zero;
        }

        private static IntPtr Dispatch(int op, IntPtr a, IntPtr b)
        {
            Control control = a == IntPtr.Zero ? null : Control.FromHandle(a);
            switch (op)
            {
                case 0: // GetActiveWindow
                    return Handle(Form.ActiveForm);
                case 1: // EnableWindow
                    if (control != null)
                        control.Enabled = b != IntPtr.Zero;
                    return IntPtr.Zero;
                case 2: // BringWindowToTop
                    if (control != null)
                        control.BringToFront();
                    return IntPtr.Zero;
                case 3: // EnumWindows: the top-level windows, until the callback returns false
                    EnumWindowsProc proc = (EnumWindowsProc)Marshal.GetDelegateForFunctionPointer(a, typeof(EnumWindowsProc));
                    List<Form> forms = new List<Form>();
                    foreach (Form form in Application.OpenForms)
                        forms.Add(form);
                    foreach (Form form in forms)
                        if (!proc(Handle(form), b.ToInt32()))
                            break;
                    return new IntPtr(1);
                case 4: // GetParent: a child's parent, a top-level window's owner
                    Form top = control as Form;
                    return Handle(top != null && top.TopLevel ? top.Owner : control != null ? control.Parent : null);
                case 5: // IsWindowEnabled
                    return new IntPtr(control != null && control.Enabled ? 1 : 0);
                case 6: // IsWindow
                    return new IntPtr(control != null && !control.IsDisposed ? 1 : 0);
                case 7: // IsWindowVisible
                    return new IntPtr(control != null && control.Visible ? 1 : 0);
                case 8: // GetFocus
                    return Focused();
                case 9: // SetFocus: returns the window that had the focus
                    IntPtr previous = Focused();
                    if (control != null)
                        control.Focus();
                    return previous;
                case 10: // SetParent: a top-level window gets the new parent's window as its owner
                    Control parent = b == IntPtr.Zero ? null : Control.FromHandle(b);
                    Form dialog = control as Form;
                    IntPtr old = Dispatch(4, a, IntPtr.Zero);
                    if (dialog != null && dialog.TopLevel)
                        dialog.Owner = parent != null ? parent.FindForm() : null;
                    else if (control != null)
                        control.Parent = parent;
                    return old;
                case 11: // GetKeyState: the high bit is set while Shift, Control or Alt is down
                    Keys modifier = a.ToInt32() == 0x10 ? Keys.Shift : a.ToInt32() == 0x11 ? Keys.Control : a.ToInt32() == 0x12 ? Keys.Alt : Keys.None;
                    return new IntPtr(modifier != Keys.None && (Control.ModifierKeys & modifier) != 0 ? unchecked((short)0x8000) : 0);
            }
            return IntPtr.Zero;
        }

        /// <summary>The control that has the keyboard focus, in any open window.</summary>
        private static IntPtr Focused()
        {
            foreach (Form form in Application.OpenForms)
            {
                Control focused = Focused(form);
                if (focused != null)
                    return focused.Handle;
            }
            return IntPtr.Zero;
        }

        private static Control Focused(Control control)
        {
            if (control.Focused)
                return control;
            foreach (Control child in control.Controls)
            {
                Control focused = Focused(child);
                if (focused != null)
                    return focused;
            }
            return null;
        }
    }
}
