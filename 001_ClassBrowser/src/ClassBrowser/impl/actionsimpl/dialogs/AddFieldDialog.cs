using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Elrevia.SCI;
using Elrevia.Together.ClassBrowser.Impl;
using Elrevia.Together.OpenAPI3.Resources;

namespace ClassBrowser.impl.actionsimpl.dialogs {
  /// <summary>
  /// Modal dialog that collects the settings for a new field. A cheap validator runs on every edit
  /// to enable or disable OK, and a full validator runs only when OK actually closes the form.
  /// </summary>
  internal class AddFieldDialog : Form {
    private const string ERRMSG_TRY_AGAIN = "errmsg_addfielddialog_tryagain";
    private const string ERRMSG_TRY_AGAIN_CAPTION = "errmsg_addfielddialog_tryagain.caption";

    private bool ok_clicking;
    private bool name_type_Valid;
    private bool hostClassValid = true;
    private SciClass hostClass;
    private FieldValidator fastValidator, slowValidator;
    object beautifierData;
    string errmsg_TryAgain;
    string errmsg_TryAgain_Caption;

    private IContainer components;
    private GroupBox groupBox1;
    private RadioButton visibility_rb_internal;
    private RadioButton visibility_rb_protectedinternal;
    private RadioButton visibility_rb_published;
    private RadioButton visibility_rb_protected;
    private RadioButton visibility_rb_private;
    private RadioButton visibility_rb_public;
    private Button button_Cancel;
    private Button button_OK;
    private Button button_Reset;
    private Label label_FieldName;
    private TextBox tb_FieldName;
    private Label label_AddToClass;
    private ComboBox cb_HostClass;
    private Label label_Type;
    private ComboBox cb_Type;
    private Button helpButton;

    /// <summary>
    /// Both validators get the same AddFieldData snapshot from getData(). fastValidator drives the
    /// OK button state, and slowValidator can veto closing.
    /// </summary>
    public AddFieldDialog(SciClass hostClass, FieldValidator fastValidator, FieldValidator slowValidator) {
      InitializeComponent();
      this.hostClass = hostClass;
      this.fastValidator = fastValidator;
      this.slowValidator = slowValidator;
      // attach listeners
      cb_HostClass.SelectedIndexChanged += hostClassTextChanged;
      tb_FieldName.TextChanged += fieldTextChanged;
      cb_Type.TextChanged += fieldTextChanged;
      button_Reset.Click += button_Reset_Click;
      button_OK.Click += button_OK_Click;

      IResProvider resourceProvider = ResourcesAccess.ResManager.AssemblyResourceProvider(Assembly.GetExecutingAssembly());
      errmsg_TryAgain = resourceProvider.GetString(ERRMSG_TRY_AGAIN);
      errmsg_TryAgain_Caption = resourceProvider.GetString(ERRMSG_TRY_AGAIN_CAPTION);

      this.HelpRequested += new HelperListener("hcMViewsAddField").HelpRequested;

      reset();
    }

    private void button_Reset_Click (object sender, System.EventArgs e) {
      reset();
    }

    internal AddFieldData getData() {
      AddFieldData data = new AddFieldData();
      // visibility
      Visibility.EVisibility selectedVisibility = Visibility.EVisibility.Invalid;
      if (visibility_rb_internal.Checked) {
        selectedVisibility = Visibility.EVisibility.Internal;
      } else if (visibility_rb_private.Checked) {
        selectedVisibility = Visibility.EVisibility.Private;
      } else if (visibility_rb_protected.Checked) {
        selectedVisibility = Visibility.EVisibility.Protected;
      } else if (visibility_rb_protectedinternal.Checked) {
        selectedVisibility = Visibility.EVisibility.ProtectedInternal;
      } else if (visibility_rb_public.Checked) {
        selectedVisibility = Visibility.EVisibility.Public;
      } else if (visibility_rb_published.Checked) {
        selectedVisibility = Visibility.EVisibility.Published;
      }
      data.visibility = new Visibility(selectedVisibility);

      data.fieldName = tb_FieldName.Text.Trim();
      data.fieldType = cb_Type.Text;
      data.hostClass = WizardUtil.uglifyQualifiedName(cb_HostClass.Text, beautifierData);
      return data;
    }

    /// <summary>
    /// Also used by the Reset button: the original host class, the first listed type and an empty
    /// name.
    /// </summary>
    private void reset () {
      SciContainer classOrUnitClass = hostClass.ContainingClass != null ? (SciContainer)hostClass.ContainingClass : hostClass.ContainingNamespace;
      if (cb_HostClass.Items.Count == 0)
        cb_HostClass.Items.AddRange(WizardUtil.collectClasses (classOrUnitClass, ref beautifierData));
      cb_HostClass.Text = WizardUtil.beautifyQualifiedName(hostClass.QualifiedName, ref beautifierData);
      if (cb_Type.Items.Count == 0)
        cb_Type.Items.AddRange(WizardUtil.collectTypes(classOrUnitClass, true, true));
      cb_Type.Text = cb_Type.Items[0].ToString();
      tb_FieldName.Text = string.Empty;

      updateVisibilities();
    }

    private void fieldTextChanged (object sender, System.EventArgs e) {
      name_type_Valid = fastValidator(getData());
      updateOk();
    }

    private void hostClassTextChanged(object sender, System.EventArgs e) {
      hostClassValid = WizardUtil.uglifyQualifiedName(this.cb_HostClass.Text, beautifierData) != null;
      updateOk();
      updateVisibilities();
    }

    private void updateVisibilities() {
      string hostClassName = WizardUtil.uglifyQualifiedName(cb_HostClass.Text, beautifierData);
      bool unitClassSelected = hostClassName != null && hostClassName.IndexOf("@unitclass") == -1;
      string language = hostClass.Language;

      visibility_rb_internal.Enabled = unitClassSelected && Visibility.LanguageCheck(language, Visibility.EVisibility.Internal);
      visibility_rb_private.Enabled = unitClassSelected && Visibility.LanguageCheck(language, Visibility.EVisibility.Private);
      visibility_rb_protected.Enabled = unitClassSelected && Visibility.LanguageCheck(language, Visibility.EVisibility.Protected);
      visibility_rb_protectedinternal.Enabled = unitClassSelected && Visibility.LanguageCheck(language, Visibility.EVisibility.ProtectedInternal);
      visibility_rb_public.Enabled = unitClassSelected && Visibility.LanguageCheck(language, Visibility.EVisibility.Public);
      visibility_rb_published.Enabled = unitClassSelected && Visibility.LanguageCheck(language, Visibility.EVisibility.Published);

      visibility_rb_public.Checked = unitClassSelected; // as it is possible for Public to be the only choice
    }

    private void updateOk () {
      this.button_OK.Enabled = name_type_Valid && hostClassValid;
    }

    private void button_OK_Click (object sender, System.EventArgs e) {
      ok_clicking = true;
    }

    /// <summary>
    /// The OK button has DialogResult.OK and closes the form on its own, so the full check happens
    /// here; a failed check shows the message and keeps the dialog open.
    /// </summary>
    private void AddFieldDialog_FormClosing (object sender, FormClosingEventArgs e) {
      if (ok_clicking) {
        if (!slowValidator(getData())) {
          MessageBox.Show(errmsg_TryAgain, errmsg_TryAgain_Caption,
            MessageBoxButtons.OK, MessageBoxIcon.Error);
          e.Cancel = true;
        }
      }
      ok_clicking = false;
    }

    private void helpButtonClick(object sender, System.EventArgs e)
    {
      this.OnHelpRequested(new HelpEventArgs(new System.Drawing.Point(0, 0)));
    }

    protected override void Dispose (bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent () {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(AddFieldDialog));
      groupBox1 = new GroupBox();
      visibility_rb_internal = new RadioButton();
      visibility_rb_protectedinternal = new RadioButton();
      visibility_rb_published = new RadioButton();
      visibility_rb_protected = new RadioButton();
      visibility_rb_private = new RadioButton();
      visibility_rb_public = new RadioButton();
      button_Cancel = new Button();
      button_OK = new Button();
      button_Reset = new Button();
      label_FieldName = new Label();
      tb_FieldName = new TextBox();
      label_AddToClass = new Label();
      cb_HostClass = new ComboBox();
      label_Type = new Label();
      cb_Type = new ComboBox();
      helpButton = new Button();
      groupBox1.SuspendLayout();
      this.SuspendLayout();
      groupBox1.Controls.Add(visibility_rb_internal);
      groupBox1.Controls.Add(visibility_rb_protectedinternal);
      groupBox1.Controls.Add(visibility_rb_published);
      groupBox1.Controls.Add(visibility_rb_protected);
      groupBox1.Controls.Add(visibility_rb_private);
      groupBox1.Controls.Add(visibility_rb_public);
      resources.ApplyResources(groupBox1, "groupBox1");
      groupBox1.Name = "groupBox1";
      groupBox1.TabStop = false;
      resources.ApplyResources(visibility_rb_internal, "visibility_rb_internal");
      visibility_rb_internal.Name = "visibility_rb_internal";
      visibility_rb_internal.TabStop = true;
      visibility_rb_internal.UseVisualStyleBackColor = true;
      resources.ApplyResources(visibility_rb_protectedinternal, "visibility_rb_protectedinternal");
      visibility_rb_protectedinternal.Name = "visibility_rb_protectedinternal";
      visibility_rb_protectedinternal.TabStop = true;
      visibility_rb_protectedinternal.UseVisualStyleBackColor = true;
      resources.ApplyResources(visibility_rb_published, "visibility_rb_published");
      visibility_rb_published.Name = "visibility_rb_published";
      visibility_rb_published.TabStop = true;
      visibility_rb_published.UseVisualStyleBackColor = true;
      resources.ApplyResources(visibility_rb_protected, "visibility_rb_protected");
      visibility_rb_protected.Name = "visibility_rb_protected";
      visibility_rb_protected.TabStop = true;
      visibility_rb_protected.UseVisualStyleBackColor = true;
      resources.ApplyResources(visibility_rb_private, "visibility_rb_private");
      visibility_rb_private.Name = "visibility_rb_private";
      visibility_rb_private.TabStop = true;
      visibility_rb_private.UseVisualStyleBackColor = true;
      resources.ApplyResources(visibility_rb_public, "visibility_rb_public");
      visibility_rb_public.Checked = true;
      visibility_rb_public.Name = "visibility_rb_public";
      visibility_rb_public.TabStop = true;
      visibility_rb_public.UseVisualStyleBackColor = true;
      button_Cancel.DialogResult = DialogResult.Cancel;
      resources.ApplyResources(button_Cancel, "button_Cancel");
      button_Cancel.Name = "button_Cancel";
      button_Cancel.UseVisualStyleBackColor = true;
      button_OK.DialogResult = DialogResult.OK;
      resources.ApplyResources(button_OK, "button_OK");
      button_OK.Name = "button_OK";
      button_OK.UseVisualStyleBackColor = true;
      resources.ApplyResources(button_Reset, "button_Reset");
      button_Reset.Name = "button_Reset";
      button_Reset.UseVisualStyleBackColor = true;
      resources.ApplyResources(label_FieldName, "label_FieldName");
      label_FieldName.Name = "label_FieldName";
      resources.ApplyResources(tb_FieldName, "tb_FieldName");
      tb_FieldName.Name = "tb_FieldName";
      resources.ApplyResources(label_AddToClass, "label_AddToClass");
      label_AddToClass.Name = "label_AddToClass";
      cb_HostClass.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
      cb_HostClass.AutoCompleteSource = AutoCompleteSource.ListItems;
      resources.ApplyResources(cb_HostClass, "cb_HostClass");
      cb_HostClass.FormattingEnabled = true;
      cb_HostClass.Name = "cb_HostClass";
      resources.ApplyResources(label_Type, "label_Type");
      label_Type.Name = "label_Type";
      cb_Type.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
      cb_Type.AutoCompleteSource = AutoCompleteSource.ListItems;
      resources.ApplyResources(cb_Type, "cb_Type");
      cb_Type.FormattingEnabled = true;
      cb_Type.Name = "cb_Type";
      resources.ApplyResources(helpButton, "helpButton");
      helpButton.Name = "helpButton";
      helpButton.UseVisualStyleBackColor = true;
      helpButton.Click += helpButtonClick;
      AcceptButton = button_OK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      CancelButton = button_Cancel;
      this.Controls.Add(helpButton);
      this.Controls.Add(label_FieldName);
      this.Controls.Add(tb_FieldName);
      this.Controls.Add(label_AddToClass);
      this.Controls.Add(cb_HostClass);
      this.Controls.Add(label_Type);
      this.Controls.Add(cb_Type);
      this.Controls.Add(button_Cancel);
      this.Controls.Add(button_OK);
      this.Controls.Add(button_Reset);
      this.Controls.Add(groupBox1);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      this.Name = "AddFieldDialog";
      ShowIcon = false;
      ShowInTaskbar = false;
      FormClosing += AddFieldDialog_FormClosing;
      groupBox1.ResumeLayout(false);
      groupBox1.PerformLayout();
      this.ResumeLayout(false);
      ResourceLoading.ResourceLoader.load_resources(this);
    }
  }
}
