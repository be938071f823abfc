/*
 * Extends the WinForms TextBox so edit commands can be driven from outside. TranslateAccelerator
 * turns shortcut keys into window messages and feeds them straight into WndProc. The
 * IEditMenuAction members either forward to the base TextBox operations or answer from the current
 * selection and the clipboard. Copy, cut, paste, select all and undo reach the control as control
 * characters through WM_CHAR, while delete goes through WM_KEYDOWN. Redo is reported unavailable
 * and does nothing.
 */
using System;
using Forms = System.Windows.Forms;

namespace Elrevia.Together.DrawingSurface.InplaceEditor {
  internal class TextBoxEditor : Forms.TextBox, IEditMenuAction {
    /// <summary>
    /// Receives the key code combined with modifier flags, which KeyEventArgs splits into KeyCode,
    /// Shift, Control and Alt. A message of 0 marks a combination with no mapping, and false is
    /// then returned so the caller can handle the key itself. For example, Ctrl+Shift+C matches no
    /// case condition and stays unhandled. Ctrl+Delete or Alt+Delete is still sent as a plain
    /// delete key press.
    /// </summary>
    internal Boolean TranslateAccelerator(Forms.Keys key) {
      Boolean handled = false;
      Forms.KeyEventArgs args = new Forms.KeyEventArgs(key);
      int message = 0;
      IntPtr wParam = IntPtr.Zero;
      switch (args.KeyCode) {
        case Forms.Keys.Insert:
          if (args.Shift && !args.Control && !args.Alt) {
            message = WM_CHAR;
            wParam = new IntPtr(0x16);} // CTRL+V in WM_CHAR - paste
          else if (args.Control && !args.Shift && !args.Alt) {
            message = WM_CHAR;
            wParam = new IntPtr(0x03);}// CTRL+C in WM_CHAR - copy
          break;
        case Forms.Keys.Delete:
          if (args.Shift && !args.Control && !args.Alt) {
            message = WM_CHAR;
            wParam = new IntPtr(0x18); }// CTRL+X in WM_CHAR - cut
          else {
            message = WM_KEYDOWN;
            wParam = new IntPtr(0x2E); } // delete in WM_KEYDOWN
          break;
        case Forms.Keys.X:
          if (args.Control && !args.Shift && !args.Alt) {
            message = WM_CHAR;
            wParam = new IntPtr(0x18); }// CTRL+X in WM_CHAR - cut
          break;
        case Forms.Keys.C:
          if (args.Control && !args.Shift && !args.Alt) {
            message = WM_CHAR;
            wParam = new IntPtr(0x03);}// CTRL+C in WM_CHAR - copy
          break;
        case Forms.Keys.V:
          if (args.Control && !args.Shift && !args.Alt) {
            message = WM_CHAR;
            wParam = new IntPtr(0x16);} // CTRL+V in WM_CHAR - paste
          break;
        case Forms.Keys.A:
          if (args.Control && !args.Shift && !args.Alt) {
            message = WM_CHAR;
            wParam = new IntPtr(0x01);}// CTRL+A in WM_CHAR - select all
          break;
        case Forms.Keys.Z:
          if (args.Control && !args.Shift && !args.Alt) {
            message = WM_CHAR;
            wParam = new IntPtr(0x1A);}// CTRL+Z in WM_CHAR - undo
          break;
      }
      if (message > 0) {
        Forms.Message msg = Forms.Message.Create(this.Handle, message,
          wParam, IntPtr.Zero);
        // The message goes to this control's WndProc directly rather than through the message
        // queue, so it takes effect before this method returns.
        this.WndProc(ref msg);
        handled = true;
      }
      return handled;
    }

    bool IEditMenuAction.CanUndo {
      get {
        return this.CanUndo;
      }
    }

    void IEditMenuAction.Copy() {
      this.Copy();
    }

    void IEditMenuAction.Cut() {
      this.Cut();
    }

    void IEditMenuAction.Paste() {
      this.Paste();
    }

    void IEditMenuAction.SelectAll() {
      this.SelectAll();
    }

    void IEditMenuAction.Undo() {
      this.Undo();
    }
    /// <summary>
    /// Copy, cut and delete are offered only while at least one character is selected.
    /// </summary>
    public bool CanCopy {
      get {
        return this.SelectionLength > 0;
      }
    }

    public bool CanDelete {
      get {
        return this.SelectionLength > 0;
      }
    }

    public bool CanRedo {
      get {
        return false;
      }
    }

    public bool CanPaste {
      get {
        Forms.IDataObject iData = Forms.Clipboard.GetDataObject();
        if (iData == null)
          return false;
        // Passing true also accepts clipboard data that can be converted to text.
        return iData.GetDataPresent(Forms.DataFormats.Text, true);
      }
    }

    public void Delete() {
      Forms.Message msg = Forms.Message.Create(this.Handle, WM_KEYDOWN,
        new IntPtr(0x2E), IntPtr.Zero); // delete
      this.WndProc(ref msg);
    }

    public bool CanCut {
      get {
        return this.SelectionLength > 0;
      }
    }

    public void Redo() {
      // Redo not implemented in TextBox 
    }

    /// <summary>
    /// Win32 message ids for a key press and for a translated character.
    /// </summary>
    private static int WM_KEYDOWN = 0x0100;
    private static int WM_CHAR = 0x0102;
  }
}
