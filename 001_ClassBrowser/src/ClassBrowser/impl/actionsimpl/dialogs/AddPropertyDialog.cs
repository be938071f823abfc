/*
 * Runs a form where the user names a new property, picks its host class, type and visibility, and
 * chooses or names the members that read and write it, plus an optional backing field. reset fills
 * the combo boxes through WizardUtil, which also fills beautifierData. That shared state is later
 * passed back to uglifyQualifiedName to turn displayed names into qualified ones. Every text or
 * check change rebuilds an AddPropertyData through getData and passes it to the caller's
 * validator. OK is enabled only when that result and the host-class check both hold. Typing a
 * property name proposes accessor and field names until the user edits those fields.
 */
namespace ClassBrowser.impl.actionsimpl.dialogs{
	using System;
	
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Elrevia.SCI;
	using Elrevia.Together.InternalAPI.Util;

	internal class AddPropertyDialog : Form {
		/// <summary>
		/// Last result of the validator delegate; together with classValid it gates the OK button
		/// in updateOk.
		/// </summary>
		private bool nameValid = false;
		/// <summary>
		/// True while the host-class text converts back to a qualified name through
		/// uglifyQualifiedName.
		/// </summary>
		private bool classValid = false;
		/// <summary>
		/// The class the form was opened for; it supplies the project, language, container and
		/// initial host text even after another host is picked in the combo box.
		/// </summary>
		private SciClass hostClass;
		/// <summary>
		/// Names last proposed by suggestAccessorNames; the change handlers compare the current
		/// text against these to tell a user edit from an automatic proposal.
		/// </summary>
		string getterSuggestedName = String.Empty;
		string setterSuggestedName = String.Empty;
		string fieldSuggestedName = String.Empty;
		string lastReadsText = String.Empty;
		string lastWritesText = String.Empty;
		Hashset existingGetters = new Hashset();
		Hashset existingSetters = new Hashset();
		
		PropertyValidator validator = null;
		
		
		private System.ComponentModel.IContainer components;
		
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton visibility_rb_internal;
		private System.Windows.Forms.RadioButton visibility_rb_protectedinternal;
		private System.Windows.Forms.RadioButton visibility_rb_published;
		private System.Windows.Forms.RadioButton visibility_rb_protected;
		private System.Windows.Forms.RadioButton visibility_rb_private;
		private System.Windows.Forms.RadioButton visibility_rb_public;
		private System.Windows.Forms.Button button_Reset;
		private System.Windows.Forms.Button button_OK;
		private System.Windows.Forms.Button button_Cancel;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.ComboBox cb_HostClass;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tb_PropertyName;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cb_Type;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.Label label_Writes;
		private System.Windows.Forms.Label label_Reads;
		private System.Windows.Forms.ComboBox cb_ReadsMember;
		private System.Windows.Forms.ComboBox cb_WritesMember;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		private System.Windows.Forms.CheckBox check_CreateField;
		private System.Windows.Forms.TextBox tb_CreateFieldName;
		private System.Windows.Forms.Button helpButton;
		
		/// <summary>
		/// State filled by the WizardUtil collect and beautify calls in reset and handed to every
		/// uglifyQualifiedName call, so those conversions rely on reset having run.
		/// </summary>
		private object beautifierData = null;
		/// <summary>
		/// Once a flag is set, suggestAccessorNames stops overwriting that control; reset clears
		/// the getter and setter flags but leaves fieldNameUserChanged as it is.
		/// </summary>
		private bool getterNameUserChanged = false;
		private bool setterNameUserChanged = false;
		private bool fieldNameUserChanged = false;
		
		
		
		public AddPropertyDialog(SciClass hostClass, PropertyValidator validator) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.hostClass = hostClass;
			this.validator = validator;
			this.tableLayoutPanel1.Layout += new LayoutEventHandler(AddPropertyDialog_Layout);
			// Handlers are wired before reset runs at the end, so the text assignments inside
			// reset already raise them, with validator in place.
			this.tb_PropertyName.TextChanged +=new EventHandler(propertyNameTextChanged);
			this.cb_HostClass.TextChanged +=new EventHandler(hostClassTextChanged);
			this.cb_Type.TextChanged +=new EventHandler(propertyTypeTextChanged);
			this.tb_CreateFieldName.TextChanged += new EventHandler(createFieldNameTextChanged);
			this.check_CreateField.CheckedChanged+=new EventHandler(createAccessorChecked);
			this.cb_WritesMember.TextChanged+=new EventHandler(writesTextChanged);
			this.cb_ReadsMember.TextChanged+=new EventHandler(readsTextChanged);
			// F1 help and helpButtonClick both end in the HelpRequested handler of a listener
			// built with this topic key.
			this.HelpRequested+=new Elrevia.Together.ClassBrowser.Impl.HelperListener("hcMViewsAddProperty").HelpRequested;
			this.reset();
		}

		/// <summary>
		/// Gives each two-column table absolute widths: the label column gets the widest label plus
		/// the font size in pixels, and the input column gets the rest. For example, an 8.25pt font
		/// (8) with labels of 60, 72 and 50 px gives 80, leaving 220 in a 300 px panel.
		/// </summary>
		private void AddPropertyDialog_Layout(object sender, System.Windows.Forms.LayoutEventArgs e) {
			if (e.AffectedProperty == "Bounds") {
				int fontSize = (int)this.Font.Size;
				this.tableLayoutPanel1.ColumnStyles[0].SizeType = SizeType.Absolute;
				this.tableLayoutPanel1.ColumnStyles[1].SizeType = SizeType.Absolute;

				int w0 = fontSize + Math.Max(label1.PreferredWidth, Math.Max(label2.PreferredWidth, label3.PreferredWidth));
				this.tableLayoutPanel1.ColumnStyles[0].Width = w0;
				this.tableLayoutPanel1.ColumnStyles[1].Width = this.tableLayoutPanel1.Width - w0;
				
				this.tableLayoutPanel2.ColumnStyles[0].SizeType = SizeType.Absolute;
				this.tableLayoutPanel2.ColumnStyles[1].SizeType = SizeType.Absolute;
				
				int w1 = fontSize + Math.Max(label_Reads.PreferredWidth, label_Writes.PreferredWidth);
				// The reads/writes table leaves one font size of space free to the right of its
				// combo boxes.
				int w1_rightMargin = fontSize;
				this.tableLayoutPanel2.ColumnStyles[0].Width = w1;
				this.tableLayoutPanel2.ColumnStyles[1].Width = (this.tableLayoutPanel2.Width - w1) - w1_rightMargin;
				
				this.tableLayoutPanel3.ColumnStyles[0].SizeType = SizeType.Absolute;
				this.tableLayoutPanel3.ColumnStyles[1].SizeType = SizeType.Absolute;
				int wm = fontSize + check_CreateField.PreferredSize.Width;
				this.tableLayoutPanel3.ColumnStyles[0].Width = wm;
				this.tableLayoutPanel3.ColumnStyles[1].Width = tableLayoutPanel3.Width - wm;
				
				// Delegates compare by target and method, so this removes the handler added in the
				// constructor and the sizing runs only once.
				this.tableLayoutPanel1.Layout -= new LayoutEventHandler(AddPropertyDialog_Layout);
			}
		}
		
		/// <summary>
		/// Builds a fresh snapshot from the controls on each call; every change handler calls it
		/// before validating.
		/// </summary>
		internal AddPropertyData getData() {
			AddPropertyData data = new AddPropertyData();
					
			// The first checked button in this order wins; with none checked the visibility is
			// Unknown.
			data.visibility = new Visibility(
				visibility_rb_internal.Checked?Visibility.EVisibility.Internal:
				visibility_rb_private.Checked? Visibility.EVisibility.Private:
				visibility_rb_protected.Checked? Visibility.EVisibility.Protected:
				visibility_rb_protectedinternal.Checked? Visibility.EVisibility.ProtectedInternal:
				visibility_rb_public.Checked? Visibility.EVisibility.Public:
				visibility_rb_published.Checked? Visibility.EVisibility.Published:
				Visibility.EVisibility.Unknown);
						
			
			data.propertyName = tb_PropertyName.Text.Trim();
			
			// The field name and flag are read only while the create-field controls are enabled,
			// which the reads/writes handlers allow when an accessor is unspecified or not an
			// existing member.
			if (check_CreateField.Enabled) {
				data.propertyFieldName = tb_CreateFieldName.Text.Trim();
				data.createField = check_CreateField.Checked;
			}
			else {
				data.createField = false;
			}
			
			data.getMember = ReadsText;
			
			String typedText = cb_ReadsMember.Text.Trim();
			// A getter is to be created when neither the normalized nor the raw typed text is a
			// list item; for example, typing GetSize with no such entry gives createGetter true.
			data.createGetter = !(
				cb_ReadsMember.Items.Contains(data.getMember) || 
				cb_ReadsMember.Items.Contains(typedText));

			// An empty or NONE reads entry means no getter at all, so getMember becomes null.
			if (isNotSpecified(data.getMember)) {
				data.createGetter = false;
				data.getMember = null;
			}


			
			data.setMember = WritesText;
			typedText = cb_WritesMember.Text.Trim();
			data.createSetter = !(
				cb_WritesMember.Items.Contains(data.setMember) ||
				cb_WritesMember.Items.Contains(typedText));
			
			// A writes entry equal to NONE means no setter, so setMember becomes null and nothing
			// is created.
			if (data.setMember == WizardUtil.NONE) {
				data.createSetter = false;
				data.setMember = null;
			}
			
			data.propertyType = cb_Type.Text.Trim();
			
			data.project = hostClass.Project;
			
			// The host combo shows beautified names; this maps the text back with beautifierData
			// before looking the class up in the original class's project.
			String hostname = WizardUtil.uglifyQualifiedName(cb_HostClass.Text, beautifierData);
			data.hostClass = WizardUtil.findSciClass(data.project, hostname);
			
			return data;
		}
		
		private bool isSetterDisabled() {
			return WizardUtil.NONE == WritesText;
		}
				
		private bool isGetterDisabled() {
			return WizardUtil.NONE == ReadsText;
		}
		
		
		/// <summary>
		/// Host and type lists are filled only the first time, while getter and setter candidates
		/// are recollected on every call.
		/// </summary>
		private void reset() {
			this.cb_HostClass.BeginUpdate();
			this.cb_Type.BeginUpdate();
		
			this.cb_HostClass.Enabled = false;
			this.cb_Type.Enabled = false;
			getterNameUserChanged = false;
			setterNameUserChanged = false;
			
			// Candidate classes and types come from the enclosing class for a nested class,
			// otherwise from the namespace.
			SciContainer container = hostClass.ContainingClass == null? hostClass.ContainingNamespace: (SciContainer)hostClass.ContainingClass;
		
			if (cb_HostClass.Items.Count == 0) {
				cb_HostClass.Items.AddRange(WizardUtil.collectClasses(container, ref beautifierData));
			}
			
			// Setting this text fires hostClassTextChanged, which needs beautifierData already
			// filled by collectClasses above.
			cb_HostClass.Text = WizardUtil.beautifyQualifiedName(hostClass.QualifiedName, ref beautifierData);
			
			if (cb_Type.Items.Count == 0) {
				cb_Type.Items.AddRange(WizardUtil.collectTypes(container, false, true));
			}
			cb_Type.Text = cb_Type.Items[0].ToString();
			
			
			String language = hostClass.Language;
			
			// Each visibility option is enabled only if the host class's language supports it;
			// public is then preselected.
			this.visibility_rb_internal.Enabled = Visibility.LanguageCheck(language, Visibility.EVisibility.Internal);
			this.visibility_rb_private.Enabled = Visibility.LanguageCheck(language, Visibility.EVisibility.Private);
			this.visibility_rb_protected.Enabled = Visibility.LanguageCheck(language, Visibility.EVisibility.Protected);
			this.visibility_rb_protectedinternal.Enabled = Visibility.LanguageCheck(language, Visibility.EVisibility.ProtectedInternal);
			this.visibility_rb_public.Enabled = Visibility.LanguageCheck(language, Visibility.EVisibility.Public);
			this.visibility_rb_published.Enabled = Visibility.LanguageCheck(language, Visibility.EVisibility.Published);
			
			visibility_rb_public.Checked = true;
			
			tb_PropertyName.Text = String.Empty;
			check_CreateField.Checked = false;
			
			cb_ReadsMember.Items.Clear();
			cb_ReadsMember.Items.AddRange(WizardUtil.collectPotentialGetters(hostClass, ref beautifierData));
			getterSuggestedName = String.Empty;
			cb_ReadsMember.Text = String.Empty;
		
			cb_WritesMember.Items.Clear();
			cb_WritesMember.Items.AddRange(WizardUtil.collectPotentialSetters(hostClass, ref beautifierData));
			cb_WritesMember.Text = String.Empty;
		
			tb_CreateFieldName.Text = String.Empty;
						
			this.cb_HostClass.Enabled = true;
			this.cb_Type.Enabled = true;
			
			this.cb_HostClass.EndUpdate();
			this.cb_Type.EndUpdate();
		}

		void Reset_Click(object sender, System.EventArgs e) {
			reset();
		}
		
		/// <summary>
		/// Revalidates, then re-proposes accessor names; setting the reads and writes texts fires
		/// their handlers too.
		/// </summary>
		void propertyNameTextChanged(object sender, System.EventArgs e) {
			nameValid = validator(getData());
			
			suggestAccessorNames();
			
			updateOk();
		}
		
		void hostClassTextChanged(object sender, System.EventArgs e) {
			// The name handler reruns because the snapshot given to the validator carries the
			// chosen host class.
			classValid = !(WizardUtil.uglifyQualifiedName(cb_HostClass.Text, beautifierData) == null);
			propertyNameTextChanged(sender,e);
			updateOk();
		}
		
		void updateOk() {
			button_OK.Enabled = this.nameValid & this.classValid;
		}
		
		void propertyTypeTextChanged(object sender, System.EventArgs e) {
			nameValid = validator(getData());
			updateOk();
		}
		
		void createFieldNameTextChanged(object sender, System.EventArgs e) {
			// A field name that differs from the last proposal counts as user-edited, which stops
			// suggestAccessorNames from replacing it.
			this.fieldNameUserChanged = (tb_CreateFieldName.Text.Trim() != fieldSuggestedName);

			nameValid = validator(getData());
			updateOk();
		}


		/// <summary>
		/// Trimmed reads text, converted to its qualified form when uglifyQualifiedName yields one,
		/// otherwise returned as typed.
		/// </summary>
		private string ReadsText {
			get {
				string typed = cb_ReadsMember.Text.Trim();
				string normalized = WizardUtil.uglifyQualifiedName(typed, beautifierData);
				return normalized==null? typed: normalized;
			}
		}
		
		private string WritesText {
			get {
				string typed = cb_WritesMember.Text.Trim();
				string normalized = WizardUtil.uglifyQualifiedName(typed, beautifierData);
				return normalized==null? typed: normalized;
			}
		}
		
		/// <summary>
		/// Text counts as existing when it converts through uglifyQualifiedName. Failing that, a
		/// single word counts when some list item splits on whitespace into exactly two tokens
		/// whose second equals it; for example, raw GetSize matches item "int GetSize".
		/// </summary>
		private bool isExistingWhatever(string raw, ComboBox.ObjectCollection items) {
			string normalized = WizardUtil.uglifyQualifiedName(raw, beautifierData);
			if (normalized != null) {
				return true;
			}
			if (raw.Split(new Char[0]).Length==1) { // check for simple methodnames
				foreach(object item in items) {
					string[] tokens = item.ToString().Split(new Char[0]);
					if (tokens.Length == 2 && tokens[1] == raw) {
						return true;
					}
				}	
			}
			return false;
		}
		
		private bool isExistingGetter() {
			return isExistingWhatever(cb_ReadsMember.Text.Trim(), cb_ReadsMember.Items);
		}
		
		private bool isExistingSetter() {
			return isExistingWhatever(cb_WritesMember.Text.Trim(), cb_WritesMember.Items);
		}
		
		private void readsTextChanged(object sender, System.EventArgs e) {
			string newText = this.ReadsText;
			// The create-field controls stay usable only when the getter is unspecified or would
			// be newly created.
			bool enabled = isNotSpecified(newText) || !isExistingGetter();
			this.check_CreateField.Enabled = enabled;
			this.tb_CreateFieldName.Enabled = enabled;
			
			// Compared after normalization, so the flag stays false while the text equals the
			// proposal made by suggestAccessorNames.
			getterNameUserChanged = newText != getterSuggestedName;
			
			this.nameValid = validator(getData());
			
			updateOk();
		}
		
		private void writesTextChanged(object sender, System.EventArgs e) {
			string newText = this.WritesText;
			// Both handlers write the same Enabled flags, so whichever accessor changed last
			// decides whether a field can be created.
			bool enabled = isNotSpecified(newText) || !isExistingSetter();
			this.check_CreateField.Enabled = enabled;
			this.tb_CreateFieldName.Enabled = enabled;
			
			setterNameUserChanged = newText != setterSuggestedName;
	
			this.nameValid = validator(getData());
	
			updateOk();
		}
		
		
		void createAccessorChecked(object sender, System.EventArgs e) {
			nameValid = validator(getData());
			updateOk();
		}
		
		private void AddPropertyDialog_Load(object sender, System.EventArgs e) {
		}
		
		/// <summary>
		/// Each proposal is stored before the control text is set, so the TextChanged handler sees
		/// a match and leaves the user-changed flag false. For example, name Size gives SetSize and
		/// FSize, and an empty name gives empty texts.
		/// </summary>
		private void suggestAccessorNames() {
			String name = tb_PropertyName.Text.Trim();
			
			if (!getterNameUserChanged) {
				// Only a non-null interface host gets a Get-prefixed getter; any other host gets
				// NONE as the reads entry.
				if (!(hostClass == null || hostClass.Kind != Elrevia.SCI.SciElementKind.SCI_INTERFACE)) {
					getterSuggestedName = name != String.Empty?("Get"+name):String.Empty;
					cb_ReadsMember.Text = getterSuggestedName;
				}
				else {
					getterSuggestedName = name != String.Empty?WizardUtil.NONE:String.Empty;
					cb_ReadsMember.Text = getterSuggestedName;
				}

			}
			
			if (!setterNameUserChanged) {
				setterSuggestedName = name != String.Empty?("Set"+name):String.Empty;
				cb_WritesMember.Text = setterSuggestedName;
			}
			
			if (!fieldNameUserChanged) {
				// With no getter specified the backing-field box is checked; this step never
				// unchecks it.
				if (isNotSpecified(cb_ReadsMember.Text.Trim())) {
					check_CreateField.Checked = true;
				}
				
				fieldSuggestedName = name != String.Empty?("F"+name):String.Empty;
				tb_CreateFieldName.Text = fieldSuggestedName;
			}
		}
		
		/// <summary>
		/// Empty text, or NONE with surrounding spaces ignored, both mean no accessor was given.
		/// </summary>
		private bool isNotSpecified(string t) {
			return t == string.Empty || t.Trim() == WizardUtil.NONE;
		}
		
		private void helpButtonClick(object sender, System.EventArgs e) {
			// Raises HelpRequested at the origin point, reaching the listener attached in the
			// constructor.
			this.OnHelpRequested(new HelpEventArgs(new Point(0,0)));
		}
		

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddPropertyDialog));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.visibility_rb_internal = new System.Windows.Forms.RadioButton();
			this.visibility_rb_protectedinternal = new System.Windows.Forms.RadioButton();
			this.visibility_rb_published = new System.Windows.Forms.RadioButton();
			this.visibility_rb_protected = new System.Windows.Forms.RadioButton();
			this.visibility_rb_private = new System.Windows.Forms.RadioButton();
			this.visibility_rb_public = new System.Windows.Forms.RadioButton();
			this.button_Reset = new System.Windows.Forms.Button();
			this.button_OK = new System.Windows.Forms.Button();
			this.button_Cancel = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.check_CreateField = new System.Windows.Forms.CheckBox();
			this.tb_CreateFieldName = new System.Windows.Forms.TextBox();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.label_Writes = new System.Windows.Forms.Label();
			this.label_Reads = new System.Windows.Forms.Label();
			this.cb_ReadsMember = new System.Windows.Forms.ComboBox();
			this.cb_WritesMember = new System.Windows.Forms.ComboBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.tb_PropertyName = new System.Windows.Forms.TextBox();
			this.cb_HostClass = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.cb_Type = new System.Windows.Forms.ComboBox();
			this.helpButton = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.visibility_rb_internal);
			this.groupBox1.Controls.Add(this.visibility_rb_protectedinternal);
			this.groupBox1.Controls.Add(this.visibility_rb_published);
			this.groupBox1.Controls.Add(this.visibility_rb_protected);
			this.groupBox1.Controls.Add(this.visibility_rb_private);
			this.groupBox1.Controls.Add(this.visibility_rb_public);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// visibility_rb_internal
			// 
			resources.ApplyResources(this.visibility_rb_internal, "visibility_rb_internal");
			this.visibility_rb_internal.Name = "visibility_rb_internal";
			this.visibility_rb_internal.TabStop = true;
			this.visibility_rb_internal.UseVisualStyleBackColor = true;
			// 
			// visibility_rb_protectedinternal
			// 
			resources.ApplyResources(this.visibility_rb_protectedinternal, "visibility_rb_protectedinternal");
			this.visibility_rb_protectedinternal.Name = "visibility_rb_protectedinternal";
			this.visibility_rb_protectedinternal.TabStop = true;
			this.visibility_rb_protectedinternal.UseVisualStyleBackColor = true;
			// 
			// visibility_rb_published
			// 
			resources.ApplyResources(this.visibility_rb_published, "visibility_rb_published");
			this.visibility_rb_published.Name = "visibility_rb_published";
			this.visibility_rb_published.TabStop = true;
			this.visibility_rb_published.UseVisualStyleBackColor = true;
			// 
			// visibility_rb_protected
			// 
			resources.ApplyResources(this.visibility_rb_protected, "visibility_rb_protected");
			this.visibility_rb_protected.Name = "visibility_rb_protected";
			this.visibility_rb_protected.TabStop = true;
			this.visibility_rb_protected.UseVisualStyleBackColor = true;
			// 
			// visibility_rb_private
			// 
			resources.ApplyResources(this.visibility_rb_private, "visibility_rb_private");
			this.visibility_rb_private.Name = "visibility_rb_private";
			this.visibility_rb_private.TabStop = true;
			this.visibility_rb_private.UseVisualStyleBackColor = true;
			// 
			// visibility_rb_public
			// 
			resources.ApplyResources(this.visibility_rb_public, "visibility_rb_public");
			this.visibility_rb_public.Checked = true;
			this.visibility_rb_public.Name = "visibility_rb_public";
			this.visibility_rb_public.TabStop = true;
			this.visibility_rb_public.UseVisualStyleBackColor = true;
			// 
			// button_Reset
			// 
			resources.ApplyResources(this.button_Reset, "button_Reset");
			this.button_Reset.Name = "button_Reset";
			this.button_Reset.UseVisualStyleBackColor = true;
			this.button_Reset.Click += new System.EventHandler(this.Reset_Click);
			// 
			// button_OK
			// 
			this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.button_OK, "button_OK");
			this.button_OK.Name = "button_OK";
			this.button_OK.UseVisualStyleBackColor = true;
			// 
			// button_Cancel
			// 
			this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.button_Cancel, "button_Cancel");
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.tableLayoutPanel3);
			this.groupBox2.Controls.Add(this.tableLayoutPanel2);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// tableLayoutPanel3
			// 
			resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
			this.tableLayoutPanel3.Controls.Add(this.check_CreateField, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.tb_CreateFieldName, 1, 0);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			// 
			// check_CreateField
			// 
			resources.ApplyResources(this.check_CreateField, "check_CreateField");
			this.check_CreateField.Name = "check_CreateField";
			this.check_CreateField.UseVisualStyleBackColor = true;
			// 
			// tb_CreateFieldName
			// 
			resources.ApplyResources(this.tb_CreateFieldName, "tb_CreateFieldName");
			this.tb_CreateFieldName.Name = "tb_CreateFieldName";
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.label_Writes, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.label_Reads, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.cb_ReadsMember, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.cb_WritesMember, 1, 1);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// label_Writes
			// 
			resources.ApplyResources(this.label_Writes, "label_Writes");
			this.label_Writes.Name = "label_Writes";
			// 
			// label_Reads
			// 
			resources.ApplyResources(this.label_Reads, "label_Reads");
			this.label_Reads.Name = "label_Reads";
			// 
			// cb_ReadsMember
			// 
			resources.ApplyResources(this.cb_ReadsMember, "cb_ReadsMember");
			this.cb_ReadsMember.FormattingEnabled = true;
			this.cb_ReadsMember.Name = "cb_ReadsMember";
			// 
			// cb_WritesMember
			// 
			resources.ApplyResources(this.cb_WritesMember, "cb_WritesMember");
			this.cb_WritesMember.FormattingEnabled = true;
			this.cb_WritesMember.Name = "cb_WritesMember";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.tb_PropertyName, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.cb_HostClass, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.label2, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.label3, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.cb_Type, 1, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tb_PropertyName
			// 
			resources.ApplyResources(this.tb_PropertyName, "tb_PropertyName");
			this.tb_PropertyName.Name = "tb_PropertyName";
			this.tb_PropertyName.Tag = "";
			// 
			// cb_HostClass
			// 
			this.cb_HostClass.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.cb_HostClass.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			resources.ApplyResources(this.cb_HostClass, "cb_HostClass");
			this.cb_HostClass.FormattingEnabled = true;
			this.cb_HostClass.Name = "cb_HostClass";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// cb_Type
			// 
			this.cb_Type.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.cb_Type.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			resources.ApplyResources(this.cb_Type, "cb_Type");
			this.cb_Type.FormattingEnabled = true;
			this.cb_Type.Name = "cb_Type";
			// 
			// helpButton
			// 
			resources.ApplyResources(this.helpButton, "helpButton");
			this.helpButton.Name = "helpButton";
			this.helpButton.UseVisualStyleBackColor = true;
			this.helpButton.Click += new System.EventHandler(this.helpButtonClick);
			// 
			// AddPropertyDialog
			// 
			this.AcceptButton = this.button_OK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.button_Cancel;
			this.Controls.Add(this.helpButton);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.button_Cancel);
			this.Controls.Add(this.button_OK);
			this.Controls.Add(this.button_Reset);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddPropertyDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.AddPropertyDialog_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			ResourceLoading.ResourceLoader.load_resources(this);

		}
		#endregion
	}
}
