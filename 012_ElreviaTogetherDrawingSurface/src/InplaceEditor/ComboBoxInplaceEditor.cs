using System;
using Forms = System.Windows.Forms;

namespace Elrevia.Together.DrawingSurface.InplaceEditor {
  using Drawing = System.Drawing;
  /// <summary>
  /// In-place editor over a combo box; subclasses fill ComboBox.Items and name the Type.
  /// Enter finishes, Escape cancels, focus loss ends editing.
  /// </summary>
  public abstract class ComboBoxInplaceEditor : IInplaceEditor, IEditMenuAction {

    protected ComboBoxInplaceEditor() {
      this.comboBox = new Forms.ComboBox();
      this.toolTip = new Forms.ToolTip();
      this.comboBox.DropDownStyle = Forms.ComboBoxStyle.DropDownList;
      this.comboBox.KeyPress += new Forms.KeyPressEventHandler(this.OnKeyPress);
      this.comboBox.SelectionChangeCommitted += new EventHandler(this.OnSelectionChangeCommitted);
      this.comboBox.LostFocus += new EventHandler(this.OnFocusLost);
    }

    public abstract String Type {
      get;
    }

    public event InplaceEventHandler InplaceFinished;
    public event InplaceEventHandler InplaceFocusLost;
    public event InplaceEventHandler InplaceCanceled;

    protected Forms.ComboBox ComboBox {
      get {
        return this.comboBox;
      }
    }

    /// <summary>
    /// True lets the user type a value that is not in the list.
    /// </summary>
    public Boolean TextEditable {
      get {
        return this.comboBox.DropDownStyle == Forms.ComboBoxStyle.DropDown;
      }
      set {
        this.comboBox.DropDownStyle = value ? Forms.ComboBoxStyle.DropDown : Forms.ComboBoxStyle.DropDownList;
      }
    }

    public String Value {
      get {
        return this.comboBox.Text;
      }
      set {
        this.comboBox.Text = value;
        if (this.TextEditable)
          this.comboBox.SelectAll();
      }
    }

    public String ToolTip {
      get {
        return this.toolTip.GetToolTip(this.comboBox);
      }
      set {
        this.toolTip.SetToolTip(this.comboBox, value);
      }
    }

    public Forms.Control getControl() {
      return this.comboBox;
    }

    public void setBounds(Drawing.Rectangle bounds) {
      this.comboBox.Bounds = new Drawing.Rectangle(bounds.Location, new Drawing.Size(bounds.Width > 30 ? bounds.Width : 30, bounds.Height));
    }

    public void setFont(Drawing.Font font) {
      this.comboBox.Font = font;
    }

    public Boolean OnTranslateAccelerator(Forms.Keys key) {
      return false;
    }

    public IEditMenuAction EditMenuAction {
      get {
        return this;
      }
    }

    private void OnKeyPress(Object sender, Forms.KeyPressEventArgs args) {
      switch (args.KeyChar) {
        case (Char)Forms.Keys.Enter:
          if (this.InplaceFinished != null)
            this.InplaceFinished(this);
          args.Handled = true;
          break;
        case (Char)Forms.Keys.Escape:
          if (this.InplaceCanceled != null)
            this.InplaceCanceled(this);
          args.Handled = true;
          break;
      }
    }

    private void OnSelectionChangeCommitted(Object sender, EventArgs args) {
      if (!this.comboBox.DroppedDown && this.InplaceFinished != null)
        this.InplaceFinished(this);
    }

    private void OnFocusLost(Object sender, EventArgs args) {
      if (this.InplaceFocusLost != null)
        this.InplaceFocusLost(this);
    }

    // The edit menu works on the typed text, and only when typing is allowed.
    public Boolean CanCopy { get { return this.comboBox.SelectionLength > 0; } }
    public Boolean CanCut { get { return this.TextEditable && this.comboBox.SelectionLength > 0; } }
    public Boolean CanPaste { get { return this.TextEditable && Forms.Clipboard.ContainsText(); } }
    public Boolean CanDelete { get { return this.CanCut; } }
    public Boolean CanUndo { get { return false; } }
    public Boolean CanRedo { get { return false; } }

    public void Copy() {
      if (this.CanCopy)
        Forms.Clipboard.SetText(this.comboBox.SelectedText);
    }

    public void Cut() {
      this.Copy();
      this.Delete();
    }

    public void Paste() {
      if (this.CanPaste)
        this.comboBox.SelectedText = Forms.Clipboard.GetText();
    }

    public void Delete() {
      if (this.CanDelete)
        this.comboBox.SelectedText = "";
    }

    public void SelectAll() {
      this.comboBox.SelectAll();
    }

    public void Undo() {
    }

    public void Redo() {
    }

    private Forms.ComboBox comboBox;
    private Forms.ToolTip toolTip;
  }
}
