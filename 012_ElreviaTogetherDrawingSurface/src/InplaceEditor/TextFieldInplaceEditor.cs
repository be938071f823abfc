/*
 * Provides a single-line in-place editor built on TextBoxEditor that widens itself to fit its
 * text. setBounds fixes the position, the height and a minimum width. Every change of text,
 * whether typed or set through Value, re-measures the string with a Graphics kept from
 * construction and resizes the box. Enter finishes and Escape cancels through KeyPress, and any
 * loss of focus is reported. Edit menu commands and accelerators go to the TextBoxEditor.
 */
using System;
using Forms = System.Windows.Forms;


namespace Elrevia.Together.DrawingSurface.InplaceEditor {
  using Drawing = System.Drawing;
  internal class TextFieldInplaceEditor : IInplaceEditor {

    public TextFieldInplaceEditor() {
      this.textBox = new TextBoxEditor();
      this.toolTip = new Forms.ToolTip();
      // Created once from the text box and reused by adjustTextBoxSize for every measurement.
      this.measurementGraphics = this.textBox.CreateGraphics();

      this.textBox.BorderStyle = Forms.BorderStyle.FixedSingle;
      this.textBox.AutoSize = true;

      this.textBox.KeyPress += new Forms.KeyPressEventHandler(this.OnKeyPress);
      this.textBox.TextChanged += new EventHandler(this.OnTextChanged);
      this.textBox.LostFocus += new EventHandler(this.OnFocusLost);
    }

    public String Type {
      get {
        return "TextField";
      }
    }

    public event InplaceEventHandler InplaceFinished;
    public event InplaceEventHandler InplaceFocusLost;
    public event InplaceEventHandler InplaceCanceled;

    public String Value {
      get {
        return this.textBox.Text;
      }

      set {
        this.textBox.Text = value;
        this.textBox.SelectAll();
        // Called here as well as through TextChanged, so the width is recomputed whenever Value is
        // assigned.
        this.adjustTextBoxSize();
      }
    }

    public String ToolTip {
      get {
        return this.toolTip.GetToolTip(this.textBox);
      }

      set {
        this.toolTip.SetToolTip(this.textBox, value);
      }
    }

    public Forms.Control getControl() {
      return this.textBox;
    }

    public void setBounds(Drawing.Rectangle bounds) {
      // Widths below 30 are raised to 30, and the result is also the floor that adjustTextBoxSize
      // keeps to; until setBounds runs, that floor is 0.
      this.minWidth = bounds.Width > 30 ? bounds.Width : 30;
      this.textBox.Bounds = new Drawing.Rectangle(bounds.Location, new Drawing.Size(this.minWidth, bounds.Height));
    }

    /// <summary>
    /// A new font does not resize the box until the text next changes or Value is set.
    /// </summary>
    public void setFont(Drawing.Font font) {
      this.textBox.Font = font;
    }

    public Boolean OnTranslateAccelerator(Forms.Keys key) {
      return this.textBox.TranslateAccelerator(key);
    }

    private void OnKeyPress(Object sender, Forms.KeyPressEventArgs args) {
      switch (args.KeyChar) {
        case (Char)Forms.Keys.Enter:
          this.fireInplaceFinished();
          // Marking the key handled keeps the text box from processing the Enter or Escape
          // character itself.
          args.Handled = true;
          break;
        case (Char)Forms.Keys.Escape:
          this.fireInplaceCanceled();
          args.Handled = true;
          break;
        default:
          //nothing to do
          break;
      }
    }

    private void OnTextChanged(Object sender, EventArgs args) {
      this.adjustTextBoxSize();
    }

    private void adjustTextBoxSize() {
      Drawing.StringFormat sf = new Drawing.StringFormat(Drawing.StringFormatFlags.MeasureTrailingSpaces);
      // Trailing spaces count toward the width, and 10 is added as padding. For example, text
      // measuring 57.3 gives 67.3, which is rounded up to 68 unless the minimum width is larger.
      Single width = this.measurementGraphics.MeasureString(this.textBox.Text, this.textBox.Font, 10000, sf).Width + 10;
      if (width < this.minWidth)
        width = this.minWidth;
      this.textBox.Width = (Int32)Math.Ceiling(width);
    }

    private void OnFocusLost(Object sender, EventArgs args) {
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

    public IEditMenuAction EditMenuAction {
      get {
        return this.textBox;
      }
    }

    private TextBoxEditor textBox;
    private Forms.ToolTip toolTip;
    private Int32 minWidth;
    private Drawing.Graphics measurementGraphics;
  }
}
