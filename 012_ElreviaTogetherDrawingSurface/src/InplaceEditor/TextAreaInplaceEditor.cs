/*
 * Adapts a TextAreaControl, which has a text box, Apply and Cancel buttons and a tooltip, to the
 * IInplaceEditor contract. The constructor wires the text box's key and focus events and the two
 * button clicks into three outgoing events: finished, canceled and focus lost. Shift+Enter,
 * Ctrl+Enter and the Apply button finish. Escape and the Cancel button cancel. Losing focus to
 * anything other than the two buttons reports focus loss. Each event passes this editor to its
 * handlers and is skipped when none are attached.
 */
using System;
using Forms = System.Windows.Forms;


namespace Elrevia.Together.DrawingSurface.InplaceEditor {
  using Drawing = System.Drawing;
  internal class TextAreaInplaceEditor : IInplaceEditor {

    public TextAreaInplaceEditor() {
      this.areaControl = new TextAreaControl();

      this.areaControl.TextBox.KeyDown += new Forms.KeyEventHandler(this.OnKeyDown);
      this.areaControl.TextBox.LostFocus += new EventHandler(this.OnFocusLost);
      this.areaControl.ApplyBt.Click += new EventHandler(this.OnApply);
      this.areaControl.CancelBt.Click += new EventHandler(this.OnCancel);

    }

    public String Type {
      get {
        return "TextArea";
      }
    }

    public event InplaceEventHandler InplaceFinished;
    public event InplaceEventHandler InplaceFocusLost;
    public event InplaceEventHandler InplaceCanceled;

    public String Value {
      get {
        return this.areaControl.TextBox.Text;
      }

      set {
        this.areaControl.TextBox.Text = value;
        // Selecting the whole new text means the first keystroke replaces it rather than adding to
        // it.
        this.areaControl.TextBox.SelectAll();
      }
    }

    public String ToolTip {
      get {
        return this.areaControl.ToolTip.GetToolTip(this.areaControl.TextBox);
      }

      set {
        this.areaControl.ToolTip.SetToolTip(this.areaControl.TextBox, value);
      }
    }

    public Forms.Control getControl() {
      return this.areaControl;
    }

    public void setBounds(Drawing.Rectangle bounds) {
      this.areaControl.Bounds = bounds;
    }

    public void setFont(Drawing.Font font) {
      this.areaControl.TextBox.Font = font;
    }

    public Boolean OnTranslateAccelerator(Forms.Keys key) {
      return this.areaControl.OnTranslateAccelerator(key);
    }

    public IEditMenuAction EditMenuAction {
      get {
        return this.areaControl.TextBoxEditor;
      }
    }

    private void OnKeyDown(Object sender, Forms.KeyEventArgs args) {
      switch (args.KeyCode) {
        case Forms.Keys.Escape:
          this.fireInplaceCanceled();
          break;
        case Forms.Keys.Enter:
          // A plain Enter falls through without finishing the edit; only Enter with Shift or Ctrl
          // held completes it.
          if (args.Shift || args.Control)
            this.fireInplaceFinished();
          break;
      }
    }

    private void OnCancel(Object sender, EventArgs args) {
      this.fireInplaceCanceled();
    }

    private void OnApply(Object sender, EventArgs args) {
      this.fireInplaceFinished();
    }

    private void OnFocusLost(Object sender, EventArgs args) {
      // When focus moves onto either button no focus-lost event is raised, so that button's Click
      // handler decides between finishing and cancelling.
      if (!this.areaControl.ApplyBt.Focused && !this.areaControl.CancelBt.Focused)
        this.fireInplaceFocusLost();
    }

    private void fireInplaceFinished() {
      if (this.InplaceFinished != null)
        this.InplaceFinished(this);
    }

    private void fireInplaceFocusLost() {
      if (this.InplaceFocusLost != null)
        this.InplaceFocusLost(this);
    }

    private void fireInplaceCanceled() {
      if (this.InplaceCanceled != null)
        this.InplaceCanceled(this);
    }

    private TextAreaControl areaControl;
  }

}
