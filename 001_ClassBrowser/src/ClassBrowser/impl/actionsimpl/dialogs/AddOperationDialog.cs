/*
 * Runs a modal Windows Forms dialog that gathers the details of a new operation: its visibility,
 * kind, name, return type, parameters and host class. Every edit in the form rebuilds a snapshot
 * with getData and passes it to the fast validator, and the result decides whether OK is enabled.
 * When the form closes after an OK click, the slow validator checks the same snapshot and can
 * cancel the close. reset fills the two combo boxes once and restores the default choices. The
 * beautifierData object carries state from collectClasses and beautifyQualifiedName to every later
 * uglifyQualifiedName call. AddOperationData is the result record the caller reads back through
 * getData.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Elrevia.SCI;
using Elrevia.Together.ClassBrowser.Impl;
using Elrevia.Together.OpenAPI3.Resources;

namespace ClassBrowser.impl.actionsimpl.dialogs {
  internal class AddOperationDialog : Form {
    /// <summary>
    /// Resource keys for the error text and caption. The constructor resolves them once, and the
    /// closing handler shows them when the slow validator rejects the data.
    /// </summary>
    private const string ERRMSG_TRY_AGAIN = "errmsg_addoperationdialog_tryagain";
    private const string ERRMSG_TRY_AGAIN_CAPTION = "errmsg_addoperationdialog_tryagain.caption";

    /// <summary>
    /// Set by the OK click handler and read and cleared in FormClosing, so that only a close
    /// started by OK runs the slow validator.
    /// </summary>
    private bool ok_clicking;
    /// <summary>
    /// Last result of the fast validator. It starts false, so OK stays disabled until some change
    /// handler gets a passing result.
    /// </summary>
    private bool name_param_type_Valid;
    /// <summary>
    /// Starts true and is recomputed only by hostClassTextChanged while the kind is function or
    /// procedure.
    /// </summary>
    private bool hostClassValid = true;
    private SciClass hostClass;
    private OperationValidator fastValidator, slowValidator;
    /// <summary>
    /// Filled through ref by collectClasses and beautifyQualifiedName in reset. It is then passed
    /// to every uglifyQualifiedName call to turn the displayed class text back into a qualified
    /// name.
    /// </summary>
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
    private GroupBox groupBox2;
    private RadioButton rb_kDestructor;
    private RadioButton rb_kConstructor;
    private RadioButton rb_kProcedure;
    private RadioButton rb_kFunction;
    private Button button_Cancel;
    private Button button_OK;
    private Button button_Reset;
    private TableLayoutPanel tableLayoutPanel1;
    private Label label_MethodName;
    private TextBox tb_MethodName;
    private Label label_AddToClass;
    private ComboBox cb_HostClass;
    private TextBox tb_Parameters;
    private Label label_Arguments;
    private TableLayoutPanel tableLayoutPanel2;
    private ComboBox cb_Type;
    private Label label_returnType;
    private Button helpButton;

    /// <summary>
    /// InitializeComponent must run first so the controls exist before listeners are attached. The
    /// listeners are attached before reset, so the values reset assigns can reach the same handlers
    /// a user edit would.
    /// </summary>
    public AddOperationDialog(SciClass hostClass, OperationValidator fastValidator, OperationValidator slowValidator) {
      InitializeComponent();
      this.hostClass = hostClass;
      this.fastValidator = fastValidator;
      this.slowValidator = slowValidator;
      // attach listeners
      tableLayoutPanel1.Layout += tableLayoutPanel12_Layout;
      tableLayoutPanel2.Layout += tableLayoutPanel12_Layout;
      cb_HostClass.SelectedIndexChanged += hostClassTextChanged;
      tb_MethodName.TextChanged += methodNameTextChanged;
      cb_Type.TextChanged += returnTypeTextChanged;
      rb_kDestructor.CheckedChanged += methodTypeChanged;
      rb_kConstructor.CheckedChanged += methodTypeChanged;
      rb_kProcedure.CheckedChanged += methodTypeChanged;
      rb_kFunction.CheckedChanged += methodTypeChanged;
      tb_Parameters.TextChanged += parametersTextChanged;
      button_Reset.Click += button_Reset_Click;
      button_OK.Click += button_OK_Click;

      // Error strings come from the resource provider of the assembly holding this dialog.
      IResProvider resourceProvider = ResourcesAccess.ResManager.AssemblyResourceProvider(Assembly.GetExecutingAssembly());
      errmsg_TryAgain = resourceProvider.GetString(ERRMSG_TRY_AGAIN);
      errmsg_TryAgain_Caption = resourceProvider.GetString(ERRMSG_TRY_AGAIN_CAPTION);

      // F1 and the help button both reach this listener, which carries a fixed help topic key.
      this.HelpRequested += new HelperListener("hcMViewsAddMethod").HelpRequested;

      // Sets the initial contents of the form and the enabled state of the visibility and kind
      // buttons.
      reset();
    }

    private void button_Reset_Click (object sender, System.EventArgs e) {
      reset();
    }

    private void tableLayoutPanel12_Layout (object sender, LayoutEventArgs e) {
      // we need this, because WinForms designer cannot work with absolute sizes in TableLayoutPanel (it cannot even correctly handle small/large fonts).
      if (e.AffectedProperty == "Bounds") {
        // Column 0 gets the widest of the three labels plus the font size as padding, and column 1
        // gets the rest. For example, a font size of 8.25 truncates to 8. With labels of 60, 75
        // and 90 px, col1Width is 98, and a 300 px panel gives column 1 a width of 202.
        if (sender == tableLayoutPanel1){
          tableLayoutPanel1.ColumnStyles[0].SizeType = SizeType.Absolute;
          tableLayoutPanel1.ColumnStyles[1].SizeType = SizeType.Absolute;
          int col1Width = (int)Font.Size + Math.Max(label_AddToClass.PreferredWidth, Math.Max(label_Arguments.PreferredWidth, label_MethodName.PreferredWidth));
          tableLayoutPanel1.ColumnStyles[0].Width = col1Width;
          tableLayoutPanel1.ColumnStyles[1].Width = tableLayoutPanel1.Width - col1Width;
        } else if (sender == tableLayoutPanel2) {
          tableLayoutPanel2.ColumnStyles[0].SizeType = SizeType.Absolute;
          tableLayoutPanel2.ColumnStyles[1].SizeType = SizeType.Absolute;
          int col1Width = (int)Font.Size + label_returnType.PreferredWidth;
          tableLayoutPanel2.ColumnStyles[0].Width = col1Width;
          tableLayoutPanel2.ColumnStyles[1].Width = tableLayoutPanel2.Width - col1Width;
        }
      }
    }

    /// <summary>
    /// Builds a new snapshot from the current control state on every call. The validators and the
    /// caller all read these snapshots.
    /// </summary>
    internal AddOperationData getData() {
      AddOperationData data = new AddOperationData();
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

      // Only the name is trimmed. The return type and parameter text pass through as typed, even
      // when their controls are disabled.
      data.operationName = tb_MethodName.Text.Trim();
      data.returnType = cb_Type.Text;
      // Converts the displayed class text back with the shared beautifierData. The result can be
      // null, which the host-class handler treats as not valid.
      data.hostClass = WizardUtil.uglifyQualifiedName(cb_HostClass.Text, beautifierData);
      data.parameters = tb_Parameters.Text;
      data.kind = getKind();
      // The project always comes from the class the dialog was opened for, whatever class is
      // chosen in the combo box.
      data.project = hostClass.Project;
      return data;
    }

    /// <summary>
    /// Function is the fallback: any state in which none of the other three kind buttons is checked
    /// gives SCI_OPERATION.
    /// </summary>
    private SciElementKind getKind () {
      if (rb_kConstructor.Checked) {
        return SciElementKind.SCI_OPERATION_CONSTRUCTOR;
      } else if (rb_kProcedure.Checked) {
        return SciElementKind.SCI_OPERATION_PROCEDURE;
      } else if (rb_kDestructor.Checked) {
        return SciElementKind.SCI_OPERATION_DESTRUCTOR;
      } else {
        return SciElementKind.SCI_OPERATION;
      }
    }

    /// <summary>
    /// Also runs when the Reset button is clicked.
    /// </summary>
    private void reset () {
      // Classes and types are collected from the enclosing class when the host class is nested,
      // and otherwise from its namespace.
      SciContainer classOrUnitClass = hostClass.ContainingClass != null ? (SciContainer)hostClass.ContainingClass : hostClass.ContainingNamespace;
      // Items are added only while the list is empty, so repeated resets keep a single copy and
      // keep the beautifierData state built the first time.
      if (cb_HostClass.Items.Count == 0)
        cb_HostClass.Items.AddRange(WizardUtil.collectClasses (classOrUnitClass, ref beautifierData));
      // Restores the originating class as the selection, in its beautified form.
      cb_HostClass.Text = WizardUtil.beautifyQualifiedName(hostClass.QualifiedName, ref beautifierData);
      if (cb_Type.Items.Count == 0)
        cb_Type.Items.AddRange(WizardUtil.collectTypes(classOrUnitClass, true, true));
      // Defaults the return type to the first collected type, so collectTypes must return at least
      // one entry.
      cb_Type.Text = cb_Type.Items[0].ToString();
      // Function is the default kind, which enables both the name and return-type fields through
      // methodTypeChanged.
      rb_kFunction.Checked = true;
      tb_Parameters.Text = string.Empty;
      tb_MethodName.Text = string.Empty;

      // Visibility and kind availability depend on the restored host class. This call also
      // re-checks Public.
      updateVisibilities();
    }

    /// <summary>
    /// Revalidates and then also runs the return-type handler, so a name edit goes through the same
    /// steps as a return-type edit.
    /// </summary>
    private void methodNameTextChanged (object sender, System.EventArgs e) {
      name_param_type_Valid = fastValidator(getData());
      returnTypeTextChanged(sender, e);

      updateOk();
    }

    private void hostClassTextChanged(object sender, System.EventArgs e) {
      SciElementKind kind = getKind();
      // Validity is recomputed only for function and procedure. For constructor and destructor,
      // hostClassValid keeps whatever value it last had.
      if (kind == SciElementKind.SCI_OPERATION_PROCEDURE || kind == SciElementKind.SCI_OPERATION) {
        string hostClassName = WizardUtil.uglifyQualifiedName(this.cb_HostClass.Text, beautifierData);
        hostClassValid = hostClassName != null;
      }
      updateOk();
      updateVisibilities();
    }

    private void updateVisibilities() {
      string hostClassName = WizardUtil.uglifyQualifiedName(cb_HostClass.Text, beautifierData);
      bool unitClassSelected = hostClassName != null && hostClassName.IndexOf("@unitclass") == -1;
      string language = hostClass.Language;

      // Each visibility is offered only when the host class's language allows it, through
      // Visibility.LanguageCheck.
      visibility_rb_internal.Enabled = unitClassSelected && Visibility.LanguageCheck(language, Visibility.EVisibility.Internal);
      visibility_rb_private.Enabled = unitClassSelected && Visibility.LanguageCheck(language, Visibility.EVisibility.Private);
      visibility_rb_protected.Enabled = unitClassSelected && Visibility.LanguageCheck(language, Visibility.EVisibility.Protected);
      visibility_rb_protectedinternal.Enabled = unitClassSelected && Visibility.LanguageCheck(language, Visibility.EVisibility.ProtectedInternal);
      visibility_rb_public.Enabled = unitClassSelected && Visibility.LanguageCheck(language, Visibility.EVisibility.Public);
      visibility_rb_published.Enabled = unitClassSelected && Visibility.LanguageCheck(language, Visibility.EVisibility.Published);

      // Every call re-checks Public or clears it. A visibility the user picked earlier is
      // therefore replaced whenever the host class changes or the form is reset.
      visibility_rb_public.Checked = unitClassSelected; // as it is possible for Public to be the only choice
      rb_kDestructor.Enabled = unitClassSelected;
      rb_kConstructor.Enabled = unitClassSelected;
    }

    private void parametersTextChanged (object sender, System.EventArgs e) {
      name_param_type_Valid = fastValidator(getData());
      updateOk();
    }

    /// <summary>
    /// Also used as the second step of methodNameTextChanged.
    /// </summary>
    private void returnTypeTextChanged (object sender, System.EventArgs e) {
      name_param_type_Valid = fastValidator(getData());
      updateOk();
    }

    /// <summary>
    /// Validation runs before the field states change. The snapshot therefore still contains the
    /// name and return type even when this switch disables those fields.
    /// </summary>
    private void methodTypeChanged (object sender, System.EventArgs e) {
      name_param_type_Valid = fastValidator(getData());
      SciElementKind kind = getKind();
      switch (kind) {
        // Constructors and destructors take neither a typed name nor a return type.
        case SciElementKind.SCI_OPERATION_DESTRUCTOR:
        case SciElementKind.SCI_OPERATION_CONSTRUCTOR:
          cb_Type.Enabled = false;
          tb_MethodName.Enabled = false;
          break;
        // A procedure has a name but no return type.
        case SciElementKind.SCI_OPERATION_PROCEDURE:
          cb_Type.Enabled = false;
          tb_MethodName.Enabled = true;
          break;
        default:
          tb_MethodName.Enabled = true;
          cb_Type.Enabled = true;
          break;
      }
      updateOk();
    }

    /// <summary>
    /// OK needs both a passing fast validation and an acceptable host class.
    /// </summary>
    private void updateOk () {
      this.button_OK.Enabled = name_param_type_Valid && hostClassValid;
    }

    /// <summary>
    /// The OK button has DialogResult.OK, so the dialog closes after this click and FormClosing
    /// then sees the flag. AcceptButton routes Enter through the same button.
    /// </summary>
    private void button_OK_Click (object sender, System.EventArgs e) {
      ok_clicking = true;
    }

    private void AddOperationDialog_FormClosing (object sender, FormClosingEventArgs e) {
      if (ok_clicking) {
        // A failing slow check shows the try-again message and cancels the close, leaving the
        // dialog open for edits.
        if (!slowValidator(getData())) {
          MessageBox.Show(errmsg_TryAgain, errmsg_TryAgain_Caption,
            MessageBoxButtons.OK, MessageBoxIcon.Error);
          e.Cancel = true;
        }
      }
      // Cleared on every closing attempt, so the next close needs a new OK click to be validated
      // again. Cancel or the close box skip validation.
      ok_clicking = false;
    }

    /// <summary>
    /// Raises HelpRequested directly, which reaches the same listener as F1. The point passed is
    /// (0,0).
    /// </summary>
    private void helpButtonClick(object sender, System.EventArgs e)
    {
      this.OnHelpRequested(new HelpEventArgs(new System.Drawing.Point(0, 0)));
    }

    /// <summary>
    /// Releases the designer component container and then the form itself.
    /// </summary>
    protected override void Dispose (bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent () {
      // Text, sizes and positions come from this form's resources, applied control by control
      // through ApplyResources.
      ComponentResourceManager resources = new ComponentResourceManager(typeof(AddOperationDialog));
      groupBox1 = new GroupBox();
      visibility_rb_internal = new RadioButton();
      visibility_rb_protectedinternal = new RadioButton();
      visibility_rb_published = new RadioButton();
      visibility_rb_protected = new RadioButton();
      visibility_rb_private = new RadioButton();
      visibility_rb_public = new RadioButton();
      groupBox2 = new GroupBox();
      tableLayoutPanel2 = new TableLayoutPanel();
      cb_Type = new ComboBox();
      label_returnType = new Label();
      rb_kDestructor = new RadioButton();
      rb_kConstructor = new RadioButton();
      rb_kProcedure = new RadioButton();
      rb_kFunction = new RadioButton();
      button_Cancel = new Button();
      button_OK = new Button();
      button_Reset = new Button();
      tableLayoutPanel1 = new TableLayoutPanel();
      label_MethodName = new Label();
      tb_MethodName = new TextBox();
      label_AddToClass = new Label();
      cb_HostClass = new ComboBox();
      tb_Parameters = new TextBox();
      label_Arguments = new Label();
      helpButton = new Button();
      // Layout is suspended while controls are added and is resumed in the same nesting order at
      // the end.
      groupBox1.SuspendLayout();
      groupBox2.SuspendLayout();
      tableLayoutPanel2.SuspendLayout();
      tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // groupBox1
      groupBox1.Controls.Add(visibility_rb_internal);
      groupBox1.Controls.Add(visibility_rb_protectedinternal);
      groupBox1.Controls.Add(visibility_rb_published);
      groupBox1.Controls.Add(visibility_rb_protected);
      groupBox1.Controls.Add(visibility_rb_private);
      groupBox1.Controls.Add(visibility_rb_public);
      resources.ApplyResources(groupBox1, "groupBox1");
      groupBox1.Name = "groupBox1";
      groupBox1.TabStop = false;
      // visibility_rb_internal
      resources.ApplyResources(visibility_rb_internal, "visibility_rb_internal");
      visibility_rb_internal.Name = "visibility_rb_internal";
      visibility_rb_internal.TabStop = true;
      visibility_rb_internal.UseVisualStyleBackColor = true;
      // visibility_rb_protectedinternal
      resources.ApplyResources(visibility_rb_protectedinternal, "visibility_rb_protectedinternal");
      visibility_rb_protectedinternal.Name = "visibility_rb_protectedinternal";
      visibility_rb_protectedinternal.TabStop = true;
      visibility_rb_protectedinternal.UseVisualStyleBackColor = true;
      // visibility_rb_published
      resources.ApplyResources(visibility_rb_published, "visibility_rb_published");
      visibility_rb_published.Name = "visibility_rb_published";
      visibility_rb_published.TabStop = true;
      visibility_rb_published.UseVisualStyleBackColor = true;
      // visibility_rb_protected
      resources.ApplyResources(visibility_rb_protected, "visibility_rb_protected");
      visibility_rb_protected.Name = "visibility_rb_protected";
      visibility_rb_protected.TabStop = true;
      visibility_rb_protected.UseVisualStyleBackColor = true;
      // visibility_rb_private
      resources.ApplyResources(visibility_rb_private, "visibility_rb_private");
      visibility_rb_private.Name = "visibility_rb_private";
      visibility_rb_private.TabStop = true;
      visibility_rb_private.UseVisualStyleBackColor = true;
      // visibility_rb_public
      resources.ApplyResources(visibility_rb_public, "visibility_rb_public");
      visibility_rb_public.Checked = true;
      visibility_rb_public.Name = "visibility_rb_public";
      visibility_rb_public.TabStop = true;
      visibility_rb_public.UseVisualStyleBackColor = true;
      // groupBox2
      groupBox2.Controls.Add(tableLayoutPanel2);
      groupBox2.Controls.Add(rb_kDestructor);
      groupBox2.Controls.Add(rb_kConstructor);
      groupBox2.Controls.Add(rb_kProcedure);
      groupBox2.Controls.Add(rb_kFunction);
      resources.ApplyResources(groupBox2, "groupBox2");
      groupBox2.Name = "groupBox2";
      groupBox2.TabStop = false;
      // tableLayoutPanel2
      resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
      // The panel's own column layout handler adjusts these two cells.
      tableLayoutPanel2.Controls.Add(cb_Type, 0, 0);
      tableLayoutPanel2.Controls.Add(label_returnType, 0, 0);
      tableLayoutPanel2.Name = "tableLayoutPanel2";
      // cb_Type
      cb_Type.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
      cb_Type.AutoCompleteSource = AutoCompleteSource.ListItems;
      resources.ApplyResources(cb_Type, "cb_Type");
      cb_Type.FormattingEnabled = true;
      cb_Type.Name = "cb_Type";
      // label_returnType
      resources.ApplyResources(label_returnType, "label_returnType");
      label_returnType.Name = "label_returnType";
      // rb_kDestructor
      resources.ApplyResources(rb_kDestructor, "rb_kDestructor");
      rb_kDestructor.Name = "rb_kDestructor";
      rb_kDestructor.TabStop = true;
      rb_kDestructor.UseVisualStyleBackColor = true;
      rb_kDestructor.CheckedChanged += methodTypeChanged;
      // rb_kConstructor
      resources.ApplyResources(rb_kConstructor, "rb_kConstructor");
      rb_kConstructor.Name = "rb_kConstructor";
      rb_kConstructor.TabStop = true;
      rb_kConstructor.UseVisualStyleBackColor = true;
      rb_kConstructor.CheckedChanged += methodTypeChanged;
      // rb_kProcedure
      resources.ApplyResources(rb_kProcedure, "rb_kProcedure");
      rb_kProcedure.Name = "rb_kProcedure";
      rb_kProcedure.TabStop = true;
      rb_kProcedure.UseVisualStyleBackColor = true;
      rb_kProcedure.CheckedChanged += methodTypeChanged;
      // rb_kFunction
      resources.ApplyResources(rb_kFunction, "rb_kFunction");
      rb_kFunction.Name = "rb_kFunction";
      rb_kFunction.TabStop = true;
      rb_kFunction.UseVisualStyleBackColor = true;
      rb_kFunction.CheckedChanged += methodTypeChanged;
      // button_Cancel
      button_Cancel.DialogResult = DialogResult.Cancel;
      resources.ApplyResources(button_Cancel, "button_Cancel");
      button_Cancel.Name = "button_Cancel";
      button_Cancel.UseVisualStyleBackColor = true;
      // button_OK
      button_OK.DialogResult = DialogResult.OK;
      resources.ApplyResources(button_OK, "button_OK");
      button_OK.Name = "button_OK";
      button_OK.UseVisualStyleBackColor = true;
      // button_Reset
      resources.ApplyResources(button_Reset, "button_Reset");
      button_Reset.Name = "button_Reset";
      button_Reset.UseVisualStyleBackColor = true;
      // tableLayoutPanel1
      resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
      // Rows 0, 2 and 3 hold the name, host class and parameters, with labels in column 0 and
      // inputs in column 1.
      tableLayoutPanel1.Controls.Add(label_MethodName, 0, 0);
      tableLayoutPanel1.Controls.Add(tb_MethodName, 1, 0);
      tableLayoutPanel1.Controls.Add(label_AddToClass, 0, 2);
      tableLayoutPanel1.Controls.Add(cb_HostClass, 1, 2);
      tableLayoutPanel1.Controls.Add(tb_Parameters, 1, 3);
      tableLayoutPanel1.Controls.Add(label_Arguments, 0, 3);
      tableLayoutPanel1.Name = "tableLayoutPanel1";
      // label_MethodName
      resources.ApplyResources(label_MethodName, "label_MethodName");
      label_MethodName.Name = "label_MethodName";
      // tb_MethodName
      resources.ApplyResources(tb_MethodName, "tb_MethodName");
      tb_MethodName.Name = "tb_MethodName";
      // label_AddToClass
      resources.ApplyResources(label_AddToClass, "label_AddToClass");
      label_AddToClass.Name = "label_AddToClass";
      // cb_HostClass
      cb_HostClass.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
      cb_HostClass.AutoCompleteSource = AutoCompleteSource.ListItems;
      resources.ApplyResources(cb_HostClass, "cb_HostClass");
      cb_HostClass.FormattingEnabled = true;
      cb_HostClass.Name = "cb_HostClass";
      // tb_Parameters
      resources.ApplyResources(tb_Parameters, "tb_Parameters");
      tb_Parameters.Name = "tb_Parameters";
      // label_Arguments
      resources.ApplyResources(label_Arguments, "label_Arguments");
      label_Arguments.Name = "label_Arguments";
      // helpButton
      resources.ApplyResources(helpButton, "helpButton");
      helpButton.Name = "helpButton";
      helpButton.UseVisualStyleBackColor = true;
      helpButton.Click += helpButtonClick;
      // AddOperationDialog
      AcceptButton = button_OK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      CancelButton = button_Cancel;
      this.Controls.Add(helpButton);
      this.Controls.Add(tableLayoutPanel1);
      this.Controls.Add(button_Cancel);
      this.Controls.Add(button_OK);
      this.Controls.Add(button_Reset);
      this.Controls.Add(groupBox2);
      this.Controls.Add(groupBox1);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      this.Name = "AddOperationDialog";
      ShowIcon = false;
      ShowInTaskbar = false;
      // The closing handler holds the slow validation gate for OK.
      FormClosing += AddOperationDialog_FormClosing;
      groupBox1.ResumeLayout(false);
      groupBox1.PerformLayout();
      groupBox2.ResumeLayout(false);
      groupBox2.PerformLayout();
      tableLayoutPanel2.ResumeLayout(false);
      tableLayoutPanel2.PerformLayout();
      tableLayoutPanel1.ResumeLayout(false);
      tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
      // Runs after every control has been created, attached and laid out.
      ResourceLoading.ResourceLoader.load_resources(this);
    }

  }

  /// <summary>
  /// A field-only record filled by getData for the validators and the caller. hostClass holds the
  /// converted qualified name and may be null, and visibility is Invalid when no visibility button
  /// was checked.
  /// </summary>
  class AddOperationData {
    public SciProject project;
    public string operationName;
    public SciElementKind kind;
    public string returnType;
    public string parameters;
    public string hostClass;
    public Visibility visibility;
  }
}
