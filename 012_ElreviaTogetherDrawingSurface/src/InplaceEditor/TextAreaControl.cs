using System;
using Forms = System.Windows.Forms;

namespace Elrevia.Together.DrawingSurface.InplaceEditor {
  /// <summary>
  /// Multi-line text box with Apply and Cancel buttons below it, hosted by TextAreaInplaceEditor.
  /// </summary>
  internal class TextAreaControl : Forms.UserControl {

    public TextAreaControl() {
      this.textBox = new TextBoxEditor();
      this.applyBt = new Forms.Button();
      this.cancelBt = new Forms.Button();
      this.toolTip = new Forms.ToolTip();
      this.buttonPanel = new Forms.FlowLayoutPanel();

      this.textBox.Multiline = true;
      this.textBox.AcceptsReturn = true;
      this.textBox.ScrollBars = Forms.ScrollBars.Vertical;
      this.textBox.Dock = Forms.DockStyle.Fill;

      this.applyBt.Text = "Apply";
      this.applyBt.AutoSize = true;
      this.cancelBt.Text = "Cancel";
      this.cancelBt.AutoSize = true;

      this.buttonPanel.FlowDirection = Forms.FlowDirection.RightToLeft;
      this.buttonPanel.AutoSize = true;
      this.buttonPanel.Dock = Forms.DockStyle.Bottom;
      this.buttonPanel.Controls.Add(this.cancelBt);
      this.buttonPanel.Controls.Add(this.applyBt);

      this.Controls.Add(this.textBox);
      this.Controls.Add(this.buttonPanel);
    }

    public TextBoxEditor TextBox {
      get {
        return this.textBox;
      }
    }

    public IEditMenuAction TextBoxEditor {
      get {
        return this.textBox;
      }
    }

    public Forms.Button ApplyBt {
      get {
        return this.applyBt;
      }
    }

    public Forms.Button CancelBt {
      get {
        return this.cancelBt;
      }
    }

    public Forms.ToolTip ToolTip {
      get {
        return this.toolTip;
      }
    }

    public Boolean OnTranslateAccelerator(Forms.Keys key) {
      return this.textBox.TranslateAccelerator(key);
    }

    private TextBoxEditor textBox;
    private Forms.Button applyBt;
    private Forms.Button cancelBt;
    private Forms.ToolTip toolTip;
    private Forms.FlowLayoutPanel buttonPanel;
  }
}
