/*
 * Shows a fixed-size find dialog that collects a search string and search settings, and turns the
 * checked controls into a VSFindOptions bit mask passed out as an int. The Options setter reverses
 * that mapping through FindState.testOption, so a caller can save the mask after one search and
 * restore the controls before the next. The combo box holds both the current text and a history
 * list that callers read and fill through TextItemsToFind. When a history entry is picked it moves
 * to the top of the list, and OK stays enabled only while the text is non-empty.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elrevia.Together.Diagram.Basics.Diagram.Find
{
    /// <summary>
    /// Summary description for FindDialog.
    /// </summary>
    public class FindDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ComboBox cmb_Text;
        private System.Windows.Forms.GroupBox group_Options;
        private System.Windows.Forms.CheckBox cb_Use;
        private System.Windows.Forms.CheckBox cb_WholeWords;
        private System.Windows.Forms.CheckBox cb_CaseSensitive;
        private System.Windows.Forms.GroupBox group_LookIn;
        private System.Windows.Forms.GroupBox group_Direction;
        private System.Windows.Forms.RadioButton rb_Forward;
        private System.Windows.Forms.RadioButton rb_Backward;
        private System.Windows.Forms.CheckBox cb_Members;
        private System.Windows.Forms.CheckBox cb_Links;
        private System.Windows.Forms.CheckBox cb_InnerNodes;
        private System.Windows.Forms.CheckBox cb_TopNodes;
        private System.Windows.Forms.RadioButton rb_Wildcards;
        private System.Windows.Forms.RadioButton rb_Regexp;
        private System.Windows.Forms.Button b_OK;
        private System.Windows.Forms.Button b_Cancel;
        private System.Windows.Forms.GroupBox groupBox_Scope;
        private System.Windows.Forms.RadioButton rb_AllOpen;
        private System.Windows.Forms.RadioButton rb_Current;
        private System.Windows.Forms.Label label1;
        
        public FindDialog()
        {
            InitializeComponent();
        }

        public string TextToFind
        {
            get
            {
                return cmb_Text.Text;
            }
            set
            {
                cmb_Text.Text = value;
            }
        }

        /// <summary>
        /// The getter returns a new ArrayList built from the combo items, so changing it does not
        /// change the dropdown. The setter appends to the items already present rather than
        /// replacing them.
        /// </summary>
        public ArrayList TextItemsToFind
        {
            get
            {
                return new ArrayList(cmb_Text.Items);
            }
            set
            {
                cmb_Text.Items.AddRange(value.ToArray());
            }
        }
        
        /// <summary>
        /// With the designer defaults (current document, Regexp chosen, Forward, and top nodes,
        /// inner nodes and members checked), the getter yields
        /// FR_Find|FR_Document|FR_KeepRegExpr|FR_TopNodes|FR_InnerNodes|FR_Members.
        /// </summary>
        public int Options
        {
            get 
            {
                VSFindOptions opt = VSFindOptions.FR_Find;
                if (rb_Current.Checked)
                {
                    opt |= VSFindOptions.FR_Document;
                }
                else
                {
                    opt |= VSFindOptions.FR_OpenDocuments;
                }
                if (cb_CaseSensitive.Checked)
                {
                    opt |= VSFindOptions.FR_MatchCase;
                }
                if (cb_WholeWords.Checked)
                {
                    opt |= VSFindOptions.FR_WholeWord;
                }
                if (rb_Backward.Checked)
                {
                    opt |= VSFindOptions.FR_Backwards;
                }
                // The syntax flag is added only when cb_Use is checked, and then regular
                // expression or wildcard is chosen by the radio buttons.
                if (cb_Use.Checked)
                {
                    if (rb_Regexp.Checked)
                    {
                        opt |= VSFindOptions.FR_RegExpr;
                    }
                    else
                    {
                        opt |= VSFindOptions.FR_Wildcard;
                    }
                }
                // FR_KeepRegExpr records the radio choice whether or not cb_Use is checked, so the
                // setter can restore it on its own.
                if (rb_Regexp.Checked)
                {
                    opt |= VSFindOptions.FR_KeepRegExpr;
                }
                if (cb_TopNodes.Checked)
                {
                    opt |= VSFindOptions.FR_TopNodes;
                }
                if (cb_InnerNodes.Checked)
                {
                    opt |= VSFindOptions.FR_InnerNodes;
                }
                if (cb_Members.Checked)
                {
                    opt |= VSFindOptions.FR_Members;
                }
                if (cb_Links.Checked)
                {
                    opt |= VSFindOptions.FR_Links;
                }
                return (int)opt; 
            }
            set 
            {
                // A value of zero or less leaves every control as it is, which on first use means
                // the designer defaults.
                if (value > 0)
                {
                    rb_Current.Checked = FindState.testOption(value, VSFindOptions.FR_Document);
                    // Each radio pair is set explicitly from a single flag so that exactly one
                    // button in the pair ends up checked.
                    rb_AllOpen.Checked = !rb_Current.Checked;
                    cb_CaseSensitive.Checked = FindState.testOption(value, VSFindOptions.FR_MatchCase);
                    cb_WholeWords.Checked = FindState.testOption(value, VSFindOptions.FR_WholeWord);
                    rb_Backward.Checked = FindState.testOption(value, VSFindOptions.FR_Backwards);
                    cb_Use.Checked = FindState.testOption(value, VSFindOptions.FR_SyntaxMask);
                    // The Regexp button is restored from FR_KeepRegExpr rather than FR_RegExpr,
                    // because the getter leaves FR_RegExpr out when cb_Use is unchecked.
                    rb_Regexp.Checked = FindState.testOption(value, VSFindOptions.FR_KeepRegExpr);
                    rb_Wildcards.Checked = !rb_Regexp.Checked;
                    cb_TopNodes.Checked = FindState.testOption(value, VSFindOptions.FR_TopNodes);
                    cb_InnerNodes.Checked = FindState.testOption(value, VSFindOptions.FR_InnerNodes);
                    cb_Members.Checked = FindState.testOption(value, VSFindOptions.FR_Members);
                    cb_Links.Checked = FindState.testOption(value, VSFindOptions.FR_Links);
                }
            }
        }

        #region Windows Form Designer generated code
        private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindDialog));
			this.label1 = new System.Windows.Forms.Label();
			this.cmb_Text = new System.Windows.Forms.ComboBox();
			this.group_Options = new System.Windows.Forms.GroupBox();
			this.rb_Wildcards = new System.Windows.Forms.RadioButton();
			this.rb_Regexp = new System.Windows.Forms.RadioButton();
			this.cb_Use = new System.Windows.Forms.CheckBox();
			this.cb_WholeWords = new System.Windows.Forms.CheckBox();
			this.cb_CaseSensitive = new System.Windows.Forms.CheckBox();
			this.group_LookIn = new System.Windows.Forms.GroupBox();
			this.cb_Members = new System.Windows.Forms.CheckBox();
			this.cb_Links = new System.Windows.Forms.CheckBox();
			this.cb_InnerNodes = new System.Windows.Forms.CheckBox();
			this.cb_TopNodes = new System.Windows.Forms.CheckBox();
			this.group_Direction = new System.Windows.Forms.GroupBox();
			this.rb_Forward = new System.Windows.Forms.RadioButton();
			this.rb_Backward = new System.Windows.Forms.RadioButton();
			this.b_OK = new System.Windows.Forms.Button();
			this.b_Cancel = new System.Windows.Forms.Button();
			this.groupBox_Scope = new System.Windows.Forms.GroupBox();
			this.rb_Current = new System.Windows.Forms.RadioButton();
			this.rb_AllOpen = new System.Windows.Forms.RadioButton();
			this.group_Options.SuspendLayout();
			this.group_LookIn.SuspendLayout();
			this.group_Direction.SuspendLayout();
			this.groupBox_Scope.SuspendLayout();
			this.SuspendLayout();
			//
			// label1
			//
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			//
			// cmb_Text
			//
			this.cmb_Text.FormattingEnabled = true;
			resources.ApplyResources(this.cmb_Text, "cmb_Text");
			this.cmb_Text.Name = "cmb_Text";
			this.cmb_Text.TextChanged += new System.EventHandler(this.cmb_Text_TextChanged);
			this.cmb_Text.DropDownClosed += new System.EventHandler(this.cmb_Text_DropDownClosed);
			//
			// group_Options
			//
			this.group_Options.Controls.Add(this.rb_Wildcards);
			this.group_Options.Controls.Add(this.rb_Regexp);
			this.group_Options.Controls.Add(this.cb_Use);
			this.group_Options.Controls.Add(this.cb_WholeWords);
			this.group_Options.Controls.Add(this.cb_CaseSensitive);
			resources.ApplyResources(this.group_Options, "group_Options");
			this.group_Options.Name = "group_Options";
			this.group_Options.TabStop = false;
			//
			// rb_Wildcards
			//
			resources.ApplyResources(this.rb_Wildcards, "rb_Wildcards");
			this.rb_Wildcards.Name = "rb_Wildcards";
			this.rb_Wildcards.UseVisualStyleBackColor = true;
			//
			// rb_Regexp
			//
			resources.ApplyResources(this.rb_Regexp, "rb_Regexp");
			this.rb_Regexp.Checked = true;
			this.rb_Regexp.Name = "rb_Regexp";
			this.rb_Regexp.TabStop = true;
			this.rb_Regexp.UseVisualStyleBackColor = true;
			//
			// cb_Use
			//
			resources.ApplyResources(this.cb_Use, "cb_Use");
			this.cb_Use.Name = "cb_Use";
			this.cb_Use.UseVisualStyleBackColor = true;
			//
			// cb_WholeWords
			//
			resources.ApplyResources(this.cb_WholeWords, "cb_WholeWords");
			this.cb_WholeWords.Name = "cb_WholeWords";
			this.cb_WholeWords.UseVisualStyleBackColor = true;
			//
			// cb_CaseSensitive
			//
			resources.ApplyResources(this.cb_CaseSensitive, "cb_CaseSensitive");
			this.cb_CaseSensitive.Name = "cb_CaseSensitive";
			this.cb_CaseSensitive.UseVisualStyleBackColor = true;
			//
			// group_LookIn
			//
			this.group_LookIn.Controls.Add(this.cb_Members);
			this.group_LookIn.Controls.Add(this.cb_Links);
			this.group_LookIn.Controls.Add(this.cb_InnerNodes);
			this.group_LookIn.Controls.Add(this.cb_TopNodes);
			resources.ApplyResources(this.group_LookIn, "group_LookIn");
			this.group_LookIn.Name = "group_LookIn";
			this.group_LookIn.TabStop = false;
			//
			// cb_Members
			//
			resources.ApplyResources(this.cb_Members, "cb_Members");
			this.cb_Members.Checked = true;
			this.cb_Members.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cb_Members.Name = "cb_Members";
			this.cb_Members.UseVisualStyleBackColor = true;
			//
			// cb_Links
			//
			resources.ApplyResources(this.cb_Links, "cb_Links");
			this.cb_Links.Name = "cb_Links";
			this.cb_Links.UseVisualStyleBackColor = true;
			//
			// cb_InnerNodes
			//
			resources.ApplyResources(this.cb_InnerNodes, "cb_InnerNodes");
			this.cb_InnerNodes.Checked = true;
			this.cb_InnerNodes.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cb_InnerNodes.Name = "cb_InnerNodes";
			this.cb_InnerNodes.UseVisualStyleBackColor = true;
			//
			// cb_TopNodes
			//
			resources.ApplyResources(this.cb_TopNodes, "cb_TopNodes");
			this.cb_TopNodes.Checked = true;
			this.cb_TopNodes.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cb_TopNodes.Name = "cb_TopNodes";
			this.cb_TopNodes.UseVisualStyleBackColor = true;
			//
			// group_Direction
			//
			this.group_Direction.Controls.Add(this.rb_Forward);
			this.group_Direction.Controls.Add(this.rb_Backward);
			resources.ApplyResources(this.group_Direction, "group_Direction");
			this.group_Direction.Name = "group_Direction";
			this.group_Direction.TabStop = false;
			//
			// rb_Forward
			//
			resources.ApplyResources(this.rb_Forward, "rb_Forward");
			this.rb_Forward.Checked = true;
			this.rb_Forward.Name = "rb_Forward";
			this.rb_Forward.TabStop = true;
			this.rb_Forward.UseVisualStyleBackColor = true;
			//
			// rb_Backward
			//
			resources.ApplyResources(this.rb_Backward, "rb_Backward");
			this.rb_Backward.Name = "rb_Backward";
			this.rb_Backward.UseVisualStyleBackColor = true;
			//
			// b_OK
			//
			this.b_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.b_OK, "b_OK");
			this.b_OK.Name = "b_OK";
			this.b_OK.UseVisualStyleBackColor = true;
			//
			// b_Cancel
			//
			this.b_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.b_Cancel, "b_Cancel");
			this.b_Cancel.Name = "b_Cancel";
			this.b_Cancel.UseVisualStyleBackColor = true;
			//
			// groupBox_Scope
			//
			this.groupBox_Scope.Controls.Add(this.rb_AllOpen);
			this.groupBox_Scope.Controls.Add(this.rb_Current);
			resources.ApplyResources(this.groupBox_Scope, "groupBox_Scope");
			this.groupBox_Scope.Name = "groupBox_Scope";
			this.groupBox_Scope.TabStop = false;
			//
			// rb_Current
			//
			resources.ApplyResources(this.rb_Current, "rb_Current");
			this.rb_Current.Checked = true;
			this.rb_Current.Name = "rb_Current";
			this.rb_Current.TabStop = true;
			this.rb_Current.UseVisualStyleBackColor = true;
			//
			// rb_AllOpen
			//
			resources.ApplyResources(this.rb_AllOpen, "rb_AllOpen");
			this.rb_AllOpen.Name = "rb_AllOpen";
			this.rb_AllOpen.UseVisualStyleBackColor = true;
			//
			// FindDialog
			//
			this.AcceptButton = this.b_OK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.b_Cancel;
			this.Controls.Add(this.groupBox_Scope);
			this.Controls.Add(this.b_Cancel);
			this.Controls.Add(this.b_OK);
			this.Controls.Add(this.group_Direction);
			this.Controls.Add(this.group_LookIn);
			this.Controls.Add(this.group_Options);
			this.Controls.Add(this.cmb_Text);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FindDialog";
			this.group_Options.ResumeLayout(false);
			this.group_Options.PerformLayout();
			this.group_LookIn.ResumeLayout(false);
			this.group_LookIn.PerformLayout();
			this.group_Direction.ResumeLayout(false);
			this.group_Direction.PerformLayout();
			this.groupBox_Scope.ResumeLayout(false);
			this.groupBox_Scope.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
			ldr.ResourceLoader.load_resources(this);
		}
        #endregion
        
        /// <summary>
        /// Moves the chosen history entry to the front. For example, with items [a, b, c], choosing
        /// c gives [c, a, b].
        /// </summary>
        private void cmb_Text_DropDownClosed(object sender, System.EventArgs e)
        {
            object selected = cmb_Text.SelectedItem;
            // The entry is moved only when it is not already first. IndexOf returns -1 for a null
            // selection, so closing the list without choosing anything changes nothing.
            if (cmb_Text.Items.Count > 1 && cmb_Text.Items.IndexOf(selected) > 0)  
            {
                cmb_Text.BeginUpdate();
                // The items are copied before Clear, so the loop still has the old order to walk
                // through.
                ArrayList list = new ArrayList(cmb_Text.Items);
                cmb_Text.Items.Clear();
                cmb_Text.Items.Add(selected);
                foreach (object itm in list)
                {
                    if (itm != selected)
                    {
                        //the "selected" is added first
                        cmb_Text.Items.Add(itm);
                    }
                }
                cmb_Text.EndUpdate();
                // The text is set again after the rebuild, because clearing the items can change
                // what the edit box shows.
                cmb_Text.Text = selected.ToString();
            }
        }

        private void cmb_Text_TextChanged(object sender, System.EventArgs e)
        {
            // OK is also the AcceptButton, so disabling it keeps Enter from closing the dialog
            // with an empty search string.
            b_OK.Enabled = cmb_Text.Text != null && cmb_Text.Text != string.Empty;
        }

        /// <summary>
        /// Focus goes back to the search box every time the form is activated, not only the first
        /// time it is shown.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            cmb_Text.Focus();
        }
    }
}
