/*
 * Builds a Windows Forms property page that lets the user pick, apply, save, load and reset
 * formatter profiles, which are config files kept in the user data directory. Every handler works
 * on the DesignerConfig held by the masked descriptor. Loaded profiles go through
 * moveFormatterProfile, which copies matching values into that config, saves it, pushes the Delphi
 * and C++ indent and tab settings to the IDE editor, and refreshes every open formatter option
 * page. ensureConfigsLoaded seeds the user data directory from the installed templates before the
 * combo box is rebuilt or a dialog opens. The two check boxes write Formatter.Enabled and
 * Formatter.Confirmation straight into the config and save it on each change.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.IO;
using ldr;
using Elrevia.Studio.ToolsAPI;
using Elrevia.Together.OpenAPI3.Config;

namespace Elrevia.Together.Core.Config.UI
{
    /// <summary>
    /// Property sheet page for managing formatter profiles.
    /// </summary>
    public class FormatterProfilesPropertySheetControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Last file picked in this instance's save dialog, offered again as the default name the
        /// next time Save is clicked.
        /// </summary>
        private string m_SaveFileName = "";
        /// <summary>
        /// Last file picked in the load dialog; reset to empty whenever a load fails, so a bad file
        /// is not offered again.
        /// </summary>
        private string m_LoadFileName = "";

        /// <summary>
        /// Static, so every instance of the page shares it; set to the user data directory the
        /// first time any instance saves.
        /// </summary>
        private static string m_configSaveDirectory = null;
        /// <summary>
        /// Static like the save directory; set to the user data directory the first time any
        /// instance loads.
        /// </summary>
        private static string m_configLoadDirectory = null;

        private System.Windows.Forms.Label m_Label1;
        private System.Windows.Forms.Button m_LoadButton;
        private System.Windows.Forms.Button m_SaveButton;
        private System.Windows.Forms.ComboBox m_SelectComboBox;
        private System.Windows.Forms.Button m_RestoreButton;
        private System.Windows.Forms.Button m_ApplyButton;
        private System.Windows.Forms.Label m_HeaderLabel;
        private System.Windows.Forms.GroupBox m_GroupBox1;
        private System.Windows.Forms.GroupBox m_GroupBox2;
        private System.Windows.Forms.GroupBox m_GroupBox3;
        private System.Windows.Forms.RichTextBox m_DescriptionRichTextBox;
        private System.Windows.Forms.ToolTip m_ToolTip;
        private System.ComponentModel.IContainer m_components;
        private System.Windows.Forms.GroupBox m_GroupBox4;
        private System.Windows.Forms.CheckBox m_enabledCheckBox;
        private System.Windows.Forms.CheckBox m_confirmationCheckBox;

        /// <summary>
        /// Wraps the config, category and level passed to the constructor. Every handler reads the
        /// live DesignerConfig through it. It stays null when the constructor receives a null
        /// config.
        /// </summary>
        private MaskedDesignerConfigTypeDescriptor m_CurrentMaskedConfig;

        // ide options
        internal const string EDITOR_OPTIONS_KEY = "\\Editor\\Source Options\\";
        internal const string EDIT_OPTIONS_ID = "SourceOptionIDString";

        /// <summary>
        /// Option names as the IDE environment options use them, for tab stops, block indent and
        /// the tab character.
        /// </summary>
        internal const string TAB_SIZE_IDE = "TabStops";
        internal const string INDENT_SIZE_IDE = "BlockIndent";
        internal const string USE_TABS_IDE = "UseTabCharacter";

        /// <summary>
        /// The same three settings under their spaced names.
        /// </summary>
        internal const string TAB_SIZE_REG = "Tab Stops";
        internal const string INDENT_SIZE_REG = "Block Indent";
        internal const string USE_TABS_REG = "Tab Character";

        /// <summary>
        /// Suffixes joined to DELPHI_PREFIX or CPP_PREFIX to form config keys. For example,
        /// "DelphiFormatter." + "TabSize" gives "DelphiFormatter.TabSize", which
        /// setTextEditorOptions reads and loadTextEditorOptions writes.
        /// </summary>
        internal const string TAB_SIZE = "TabSize";
        internal const string INDENT_SIZE = "IndentSize";
        internal const string USE_TABS = "UseTabs";

        internal const string DELPHI_PREFIX = "DelphiFormatter.";
        internal const string CPP_PREFIX = "CppFormatter.";

        /// <summary>
        /// Level passed to every DesignerConfig this page builds from a profile file.
        /// </summary>
        private const string FORMATTER_LEVEL = "Formatter";
        /// <summary>
        /// Joined with the user data directory, this names the file Save copies its text from.
        /// Joined with the install directory, it names the default that Restore applies and that
        /// MergeConfig receives.
        /// </summary>
        private const string BASE_FORMATTER_CONFIG = "Formatter.config";

        private const string PROFILE_PREFIX = "Formatter_";
        private const string PROFILE_SUFFIX = ".config";

        /// <summary>
        /// Constructor
        /// </summary>        
        public FormatterProfilesPropertySheetControl(IDesignerConfig DesignerConfig, string Category, string Level) : base()
        {
            // Must run first so the buttons exist before their preferred sizes are measured below.
            InitializeComponent();

            // widthDiff is the growth of the Apply button. dWidth is the growth of the button
            // being handled. dSize is a running total, so each later button moves left by the
            // growth of every earlier button plus its own.
            int widthDiff, dWidth, dSize;

            // make buttons with text fit on window
            Size prefSize = m_ApplyButton.PreferredSize;
            // Positive when the localized caption needs more room than the designer width.
            // Example: preferred 90, current 75 gives 15, so the combo shrinks by 15 and Apply
            // widens by 15 and moves 15 left, keeping its right edge in place.
            widthDiff = prefSize.Width - m_ApplyButton.Size.Width;
            if (widthDiff > 0)
            {
                m_SelectComboBox.Width = m_SelectComboBox.Width - widthDiff;
                m_ApplyButton.Width = m_ApplyButton.Width + widthDiff;
                m_ApplyButton.Location = new Point(m_ApplyButton.Location.X - widthDiff, m_ApplyButton.Location.Y);
            }

            // Accumulates over Restore, Save and Load, in that order.
            dSize = 0;

            prefSize = m_RestoreButton.PreferredSize;
            // Example: Restore grows by 10, Save by 0 and Load by 5. Restore gets (10, 10). Save
            // gets (0, 10), so it moves 10 left without widening. Load gets (5, 15).
            dWidth = prefSize.Width - m_RestoreButton.Size.Width;
            if (dWidth > 0)
            {
                dSize += dWidth;
            }
            if (dSize > 0)
            {
                // Called only once some growth has built up. A negative dWidth is clamped to zero
                // inside relocateButton, so a wide button is shifted but never narrowed.
                relocateButton(m_RestoreButton, dWidth, dSize);
            }


            prefSize = m_SaveButton.PreferredSize;
            dWidth = prefSize.Width - m_SaveButton.Size.Width;
            if (dWidth > 0)
            {
                dSize += dWidth;
            }
            if (dSize > 0)
            {
                // Save moves even if its own caption fits, as long as an earlier button grew.
                relocateButton(m_SaveButton, dWidth, dSize);
            }

            prefSize = m_LoadButton.PreferredSize;
            dWidth = prefSize.Width - m_LoadButton.Size.Width;
            if (dWidth > 0)
            {
                dSize += dWidth;
            }
            if (dSize > 0)
            {
                // Load is last and absorbs the total growth of all three buttons.
                relocateButton(m_LoadButton, dWidth, dSize);
            }

            // tooltips
            m_LoadToolTips(null, null);

            // if the config is null, this page will not work
            if (DesignerConfig != null)
            {
                // Built only for a non-null config.
                m_CurrentMaskedConfig = new MaskedDesignerConfigTypeDescriptor((DesignerConfig)DesignerConfig, Category, Level);
            }

            // Fills the combo box. Through ensureConfigsLoaded, this also copies any missing
            // installed templates into the user data directory.
            ReInitializeCombobox();

            // A missing or null value falls back to true. Setting Checked raises CheckedChanged
            // when the value differs from the designer state, and that handler writes the value
            // back and saves the config.
            m_enabledCheckBox.Checked = (bool)getProperty((DesignerConfig)DesignerConfig,"Formatter.Enabled",true);
            m_confirmationCheckBox.Checked = (bool)getProperty((DesignerConfig)DesignerConfig,"Formatter.Confirmation",true);

            // No profile is selected at start, so Apply stays disabled until SelectedIndexChanged
            // reports a real selection.
            m_ApplyButton.Enabled = false;
            m_SelectComboBox.SelectedIndex = -1;

            string userDataDir = ConfigHelper.GetUserDataDir();
            // The description text is formatted with the user data directory path.
            m_DescriptionRichTextBox.Text = ConfigHelper.getFormatString("Formatter.Profiles.Description", userDataDir);
        }

        /// <summary>
        /// Widens a button by toWidth and moves it left by toPos. If the left edge would fall below
        /// -25, X is pinned at -25 and the width is reduced by the same overshoot. Example: X 10,
        /// width 80, toWidth 20, toPos 40 gives X -25 and width 100 + 10 - 40 + 25 = 95. The right
        /// edge ends at 70 either way.
        /// </summary>
        private void relocateButton(Button button, int toWidth, int toPos)
        {
            int oldWidth = button.Width;
            Point oldPosition = button.Location;
            int oldX = oldPosition.X;

            // Buttons whose captions already fit are only shifted, never narrowed.
            if (toWidth < 0)
            {
                toWidth = 0;
            }

            if ((oldX - toPos) > -25)
            {
                button.Width = oldWidth + toWidth;
                button.Location = new Point(oldPosition.X - toPos, oldPosition.Y);
            }
            else
            {
                button.Width = (oldWidth + toWidth) + oldPosition.X - toPos + 25;
                button.Location = new Point(-25, oldPosition.Y);
            }
        }

        /// <summary>
        /// Creates a new container and tooltip and attaches the localized tooltip text to the four
        /// action buttons. The constructor calls it directly with null arguments.
        /// </summary>
        private void m_LoadToolTips(object sender, EventArgs e)
        {
            m_components = new Container();
            m_ToolTip = new ToolTip(m_components);
            m_ToolTip.SetToolTip(m_LoadButton, ConfigHelper.getString("Formatter.ToolTip.Load"));
            m_ToolTip.SetToolTip(m_SaveButton, ConfigHelper.getString("Formatter.ToolTip.Save"));
            m_ToolTip.SetToolTip(m_ApplyButton, ConfigHelper.getString("Formatter.ToolTip.Apply"));
            m_ToolTip.SetToolTip(m_RestoreButton, ConfigHelper.getString("Formatter.ToolTip.Restore"));
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormatterProfilesPropertySheetControl));
            this.m_SaveButton = new System.Windows.Forms.Button();
            this.m_LoadButton = new System.Windows.Forms.Button();
            this.m_SelectComboBox = new System.Windows.Forms.ComboBox();
            this.m_HeaderLabel = new System.Windows.Forms.Label();
            this.m_GroupBox1 = new System.Windows.Forms.GroupBox();
            this.m_ApplyButton = new System.Windows.Forms.Button();
            this.m_Label1 = new System.Windows.Forms.Label();
            this.m_RestoreButton = new System.Windows.Forms.Button();
            this.m_GroupBox2 = new System.Windows.Forms.GroupBox();
            this.m_DescriptionRichTextBox = new System.Windows.Forms.RichTextBox();
            this.m_GroupBox3 = new System.Windows.Forms.GroupBox();
            this.m_GroupBox4 = new System.Windows.Forms.GroupBox();
            this.m_enabledCheckBox = new System.Windows.Forms.CheckBox();
            this.m_confirmationCheckBox = new System.Windows.Forms.CheckBox();
            this.m_GroupBox1.SuspendLayout();
            this.m_GroupBox2.SuspendLayout();
            this.m_GroupBox3.SuspendLayout();
            this.m_GroupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_SaveButton
            // 
            resources.ApplyResources(this.m_SaveButton, "m_SaveButton");
            this.m_SaveButton.Name = "m_SaveButton";
            this.m_SaveButton.Click += new System.EventHandler(this.m_SaveButton_Click);
            // 
            // m_LoadButton
            // 
            resources.ApplyResources(this.m_LoadButton, "m_LoadButton");
            this.m_LoadButton.Name = "m_LoadButton";
            this.m_LoadButton.Click += new System.EventHandler(this.m_LoadButton_Click);
            // 
            // m_SelectComboBox
            // 
            resources.ApplyResources(this.m_SelectComboBox, "m_SelectComboBox");
            this.m_SelectComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_SelectComboBox.FormattingEnabled = true;
            this.m_SelectComboBox.Name = "m_SelectComboBox";
            this.m_SelectComboBox.SelectedIndexChanged += new System.EventHandler(this.m_SelectComboBox_SelectedIndexChanged);
            this.m_SelectComboBox.DropDown += new System.EventHandler(this.m_SelectComboBox_DropDown);
            // 
            // m_HeaderLabel
            // 
            resources.ApplyResources(this.m_HeaderLabel, "m_HeaderLabel");
            this.m_HeaderLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.m_HeaderLabel.Name = "m_HeaderLabel";
            // 
            // m_GroupBox1
            // 
            resources.ApplyResources(this.m_GroupBox1, "m_GroupBox1");
            this.m_GroupBox1.Controls.Add(this.m_ApplyButton);
            this.m_GroupBox1.Controls.Add(this.m_Label1);
            this.m_GroupBox1.Controls.Add(this.m_SelectComboBox);
            this.m_GroupBox1.Name = "m_GroupBox1";
            this.m_GroupBox1.TabStop = false;
            // 
            // m_ApplyButton
            // 
            resources.ApplyResources(this.m_ApplyButton, "m_ApplyButton");
            this.m_ApplyButton.Name = "m_ApplyButton";
            this.m_ApplyButton.UseVisualStyleBackColor = true;
            this.m_ApplyButton.Click += new System.EventHandler(this.m_ApplyButton_Click);
            // 
            // m_Label1
            // 
            resources.ApplyResources(this.m_Label1, "m_Label1");
            this.m_Label1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.m_Label1.Name = "m_Label1";
            // 
            // m_RestoreButton
            // 
            resources.ApplyResources(this.m_RestoreButton, "m_RestoreButton");
            this.m_RestoreButton.Name = "m_RestoreButton";
            this.m_RestoreButton.UseVisualStyleBackColor = true;
            this.m_RestoreButton.Click += new System.EventHandler(this.m_RestoreButton_Click);
            // 
            // m_GroupBox2
            // 
            resources.ApplyResources(this.m_GroupBox2, "m_GroupBox2");
            this.m_GroupBox2.Controls.Add(this.m_DescriptionRichTextBox);
            this.m_GroupBox2.Name = "m_GroupBox2";
            this.m_GroupBox2.TabStop = false;
            // 
            // m_DescriptionRichTextBox
            // 
            resources.ApplyResources(this.m_DescriptionRichTextBox, "m_DescriptionRichTextBox");
            this.m_DescriptionRichTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.m_DescriptionRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_DescriptionRichTextBox.Name = "m_DescriptionRichTextBox";
            this.m_DescriptionRichTextBox.ReadOnly = true;
            // 
            // m_GroupBox3
            // 
            resources.ApplyResources(this.m_GroupBox3, "m_GroupBox3");
            this.m_GroupBox3.Controls.Add(this.m_LoadButton);
            this.m_GroupBox3.Controls.Add(this.m_SaveButton);
            this.m_GroupBox3.Controls.Add(this.m_RestoreButton);
            this.m_GroupBox3.Name = "m_GroupBox3";
            this.m_GroupBox3.TabStop = false;
            // 
            // m_GroupBox4
            // 
            resources.ApplyResources(this.m_GroupBox4, "m_GroupBox4");
            this.m_GroupBox4.Controls.Add(this.m_enabledCheckBox);
            this.m_GroupBox4.Controls.Add(this.m_confirmationCheckBox);
            this.m_GroupBox4.Name = "m_GroupBox4";
            this.m_GroupBox4.TabStop = false;
            // 
            // m_enabledCheckBox
            // 
            resources.ApplyResources(this.m_enabledCheckBox, "m_enabledCheckBox");
            this.m_enabledCheckBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.m_enabledCheckBox.Name = "m_enabledCheckBox";
            this.m_enabledCheckBox.UseVisualStyleBackColor = true;
            this.m_enabledCheckBox.CheckedChanged += new System.EventHandler(this.m_enabledCheckBox_CheckedChanged);
            // 
            // m_confirmationCheckBox
            // 
            resources.ApplyResources(this.m_confirmationCheckBox, "m_confirmationCheckBox");
            this.m_confirmationCheckBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.m_confirmationCheckBox.Name = "m_confirmationCheckBox";
            this.m_confirmationCheckBox.UseVisualStyleBackColor = true;
            this.m_confirmationCheckBox.CheckedChanged += new System.EventHandler(this.m_confirmationCheckBox_CheckedChanged);
            // 
            // FormatterProfilesPropertySheetControl
            // 
            this.Controls.Add(this.m_GroupBox4);
            this.Controls.Add(this.m_HeaderLabel);
            this.Controls.Add(this.m_GroupBox1);
            this.Controls.Add(this.m_GroupBox2);
            this.Controls.Add(this.m_GroupBox3);
            this.Name = "FormatterProfilesPropertySheetControl";
            resources.ApplyResources(this, "$this");
            this.m_GroupBox1.ResumeLayout(false);
            this.m_GroupBox1.PerformLayout();
            this.m_GroupBox2.ResumeLayout(false);
            this.m_GroupBox3.ResumeLayout(false);
            this.m_GroupBox4.ResumeLayout(false);
            this.m_GroupBox4.PerformLayout();
            this.ResumeLayout(false);

            b.load_resources(this);
        }
        #region handle button clicks

        /// <summary>
        /// Writes the current settings to a profile file the user chooses. It first copies the
        /// IDE's current editor options into the config and saves it. It then takes the text of
        /// Formatter.config in the user data directory, rewrites its Config.FileSource and
        /// Config.Profile entries to point at the chosen file, and writes that text there as UTF-8.
        /// </summary>
        private void m_SaveButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Makes sure the installed templates exist in the user data directory before the
                // dialog opens there.
                ensureConfigsLoaded();

                DesignerConfig currConfig = (DesignerConfig)m_CurrentMaskedConfig.DesignerConfig;
                // A null DesignerConfig stops here with an "unable to save" message, before any
                // dialog is shown.
                if (currConfig == null)
                {
                    ConfigHelper.callMessageBox(ConfigHelper.getString("Formatter.LoadDialog.UnableToSave"), ConfigHelper.getString("Formatter.LoadDialog.Title"));
                    return;
                }

                SaveFileDialog fd = new SaveFileDialog();

                if (m_configSaveDirectory == null)
                {
                    m_configSaveDirectory = ConfigHelper.GetUserDataDir();
                }
                fd.InitialDirectory = m_configSaveDirectory;
                fd.Filter = ConfigHelper.getString("Formatter.ConfigFilter");
                fd.FilterIndex = 1;
                // RestoreDirectory makes the dialog put back the process working directory when it
                // closes.
                fd.RestoreDirectory = true;
                fd.FileName = m_SaveFileName;
                fd.Title = ConfigHelper.getString("Formatter.SaveDialog.Title");
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    string fileName = fd.FileName;
                    m_SaveFileName = fileName;

                    string extension = Path.GetExtension(fileName);
                    string name = Path.GetFileNameWithoutExtension(fileName);

                    FileInfo fiTarget = new FileInfo(fileName);

                    string userDataDir = ConfigHelper.GetUserDataDir();
                    FileInfo baseConfigFile = new FileInfo(Path.Combine(userDataDir, BASE_FORMATTER_CONFIG));

                    // Both keys must exist so that the saved file carries them. FileSource
                    // defaults to the user's base config path and Profile to an empty string.
                    if (currConfig.Items["Config.FileSource"] == null)
                    {
                        currConfig.SetInternalStringProperty("Config.FileSource", baseConfigFile.FullName);
                    }
                    if (currConfig.Items["Config.Profile"] == null)
                    {
                        currConfig.SetInternalStringProperty("Config.Profile", ""); //$NON-NLS-1$
                    }

                    // Copies the live Delphi and C++ editor settings into the config, so the saved
                    // profile matches what the editor currently uses.
                    loadTextEditorOptions(currConfig);
                    currConfig.Save();

                    // The profile is produced by text substitution on the base file.
                    // Config.FileSource becomes the full target path, and Config.Profile becomes
                    // the file name with its extension.
                    string s = System.IO.File.ReadAllText(baseConfigFile.FullName, Encoding.UTF8);
                    s = ConfigHelper.setParam(s, "Config.FileSource", fiTarget.FullName);
                    s = ConfigHelper.setParam(s, "Config.Profile", fiTarget.Name);
                    System.IO.File.WriteAllText(fiTarget.FullName, s, Encoding.UTF8);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including I/O errors, is shown only as its message under the save
                // dialog title.
                ConfigHelper.callMessageBox(ex.Message, ConfigHelper.getString("Formatter.SaveDialog.Title"));
            }
        }

        /// <summary>
        /// Reads the chosen file into a temporary Formatter-level DesignerConfig and refuses it if
        /// it has no items. Otherwise it stamps the source path, clears the profile name and moves
        /// the values into the current config with moveFormatterProfile. It then refreshes the two
        /// check boxes.
        /// </summary>
        private void m_LoadButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                ensureConfigsLoaded();

                DesignerConfig currConfig = (DesignerConfig)m_CurrentMaskedConfig.DesignerConfig;
                // A null DesignerConfig stops here with a message that has an empty file name.
                if (currConfig == null)
                {
                    ConfigHelper.callMessageBox(ConfigHelper.getFormatString("Formatter.LoadDialog.UnableToLoad", ""), ConfigHelper.getString("Formatter.LoadDialog.Title"));
                    return;
                }

                OpenFileDialog fd = new OpenFileDialog();

                string userDataDir = ConfigHelper.GetUserDataDir();
                string instConfigDir = ConfigHelper.GetInstConfigDir();

                if (m_configLoadDirectory == null)
                {
                    m_configLoadDirectory = userDataDir;
                }
                fd.InitialDirectory = m_configLoadDirectory;
                fd.Filter = ConfigHelper.getString("Formatter.ConfigFilter");
                fd.FilterIndex = 1;
                fd.RestoreDirectory = true;
                fd.FileName = m_LoadFileName;
                fd.Multiselect = false;
                fd.Title = ConfigHelper.getString("Formatter.LoadDialog.Title");
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    string fileName = fd.FileName;
                    m_LoadFileName = fileName;

                    string extension = Path.GetExtension(fileName);
                    string name = Path.GetFileNameWithoutExtension(fileName);

                    string baseUserConfigFileName = Path.Combine(userDataDir, BASE_FORMATTER_CONFIG);
                    FileInfo baseUserConfigFile = new FileInfo(baseUserConfigFileName);

                    string baseInstConfigFileName = Path.Combine(instConfigDir, BASE_FORMATTER_CONFIG);
                    FileInfo baseInstConfigFile = new FileInfo(baseInstConfigFileName);

                    FileInfo fiTarget = new FileInfo(fileName);

                    DesignerConfig tmpConfig = new DesignerConfig(fiTarget.FullName, null, FORMATTER_LEVEL, false);
                    // A file that yields no items is refused with its name in the message, and the
                    // remembered name is cleared.
                    if (tmpConfig == null || tmpConfig.AllItems.Count == 0)
                    {
                        ConfigHelper.callMessageBox(ConfigHelper.getFormatString("Formatter.LoadDialog.UnableToLoad", fileName), ConfigHelper.getString("Formatter.LoadDialog.Title"));
                        m_LoadFileName = "";
                        return;
                    }
                    // These two values are copied into the current config by moveFormatterProfile.
                    // The current config then records this file as its source and no named
                    // profile.
                    tmpConfig.SetInternalStringProperty("Config.FileSource", fiTarget.FullName);
                    tmpConfig.SetInternalStringProperty("Config.Profile", "");

                    moveFormatterProfile(tmpConfig, false);

                    // Clears the selection, which disables Apply; the loaded file need not be one
                    // of the listed profiles.
                    m_SelectComboBox.SelectedIndex = -1;

                    ConfigHelper.callMessageBox(ConfigHelper.getFormatString("Formatter.LoadDialog.ConfigLoaded", fileName), ConfigHelper.getString("Formatter.LoadDialog.Title"));

                    // moveFormatterProfile may have changed both flags, so the boxes are reread. A
                    // changed Checked value fires CheckedChanged, which saves the config again.
                    m_enabledCheckBox.Checked = (bool)getProperty(currConfig,"Formatter.Enabled",true);
                    m_confirmationCheckBox.Checked = (bool)getProperty(currConfig,"Formatter.Confirmation",true);
                }
            }
            catch (Exception ex)
            {
                // On any failure the message is shown and the remembered name is cleared, as for
                // an empty file.
                ConfigHelper.callMessageBox(ex.Message, ConfigHelper.getString("Formatter.LoadDialog.Title"));
                m_LoadFileName = "";
            }
        }

        /// <summary>
        /// Rebuilt each time the list opens, so profile files added or deleted on disk since the
        /// last time show up.
        /// </summary>
        private void m_SelectComboBox_DropDown(object sender, EventArgs e)
        {
            ReInitializeCombobox();
        }

        /// <summary>
        /// Apply is enabled only while a real entry is selected.
        /// </summary>
        private void m_SelectComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (m_SelectComboBox.SelectedIndex == -1)
            {
                m_ApplyButton.Enabled = false;
            }
            else
            {
                m_ApplyButton.Enabled = true;
            }
        }

        /// <summary>
        /// After confirmation, opens the selected profile from the user data directory, moves its
        /// values into the current config and then checks it with verifyConfig. Cancel clears the
        /// selection, which disables Apply. Any exception leads to an offer to delete the file.
        /// </summary>
        private void m_ApplyButton_Click(object sender, System.EventArgs e)
        {
            FileInfo file = null;
            try
            {
                DialogResult dr = ConfigHelper.callMessageBox(ConfigHelper.getFormatString("Formatter.Warning.ApplyProfile", m_SelectComboBox.Text), ConfigHelper.getString("Formatter.LoadDialog.Title"), MessageBoxButtons.OKCancel);
                if (dr == DialogResult.Cancel)
                {
                    m_SelectComboBox.SelectedIndex = -1;
                    return;
                }

                string userDataDir = ConfigHelper.GetUserDataDir();
                // Combo entries are bare file names from the user data directory, so the full path
                // is rebuilt by joining them to it.
                file = new FileInfo(Path.Combine(userDataDir, m_SelectComboBox.Text));

                DesignerConfig tmpConfig = new DesignerConfig(file.FullName, null, FORMATTER_LEVEL, false);
                // Values are moved before the check. A profile that lacks some keys still applies
                // the ones it has, and the current values remain for the rest.
                moveFormatterProfile(tmpConfig, false);

                // May offer to delete the file, or call MergeConfig on it when keys are missing.
                verifyConfig(tmpConfig, file);

                DesignerConfig currConfig = (DesignerConfig)m_CurrentMaskedConfig.DesignerConfig;

                m_enabledCheckBox.Checked = (bool)getProperty(currConfig,"Formatter.Enabled",true);
                m_confirmationCheckBox.Checked = (bool)getProperty(currConfig,"Formatter.Confirmation",true);
            }
            catch (Exception ex)
            {
                // The error message is shown together with the file path, with a Yes/No choice to
                // delete the file.
                askRemoveConfig(file.FullName, ex);
            }
        }

        /// <summary>
        /// After confirmation, overwrites every installed template in the user data directory. It
        /// then moves the installed base Formatter.config into the current config, copies it over
        /// the user's base file and refreshes the check boxes.
        /// </summary>
        private void m_RestoreButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                DialogResult dr = ConfigHelper.callMessageBox(ConfigHelper.getString("Formatter.Warning.RestoreDefaults"), ConfigHelper.getString("Formatter.RestoreDialog.Title"), MessageBoxButtons.OKCancel);
                if (dr == DialogResult.Cancel)
                {
                    return;
                }

                string userDataDir = ConfigHelper.GetUserDataDir();
                string instConfigDir = ConfigHelper.GetInstConfigDir();

                DirectoryInfo dirDataDir = new DirectoryInfo(userDataDir);
                DirectoryInfo dirInstDir = new DirectoryInfo(instConfigDir);

                // The search pattern is the localized string "Formatter.ConfigTemplate", the same
                // pattern that ensureConfigsLoaded and ReInitializeCombobox use.
                FileInfo[] fileConfigTemplates = dirInstDir.GetFiles(ConfigHelper.getString("Formatter.ConfigTemplate"), SearchOption.TopDirectoryOnly);
                foreach (FileInfo fiSource in fileConfigTemplates)
                {
                    string fileTarget = Path.Combine(dirDataDir.FullName, fiSource.Name);
                    FileInfo fiTarget = new FileInfo(fileTarget);
                    // Unlike ensureConfigsLoaded, existing user files with the same name are
                    // replaced, so edits to them are lost.
                    copyFormatterProfile(fiSource, fiTarget, false);
                }

                string baseFileSource = Path.Combine(instConfigDir, BASE_FORMATTER_CONFIG);
                string baseFileTarget = Path.Combine(userDataDir, BASE_FORMATTER_CONFIG);
                DesignerConfig tmpConfig = new DesignerConfig(baseFileSource, null, FORMATTER_LEVEL, false);
                // Saves the current config and pushes editor options before the base file is
                // copied over.
                moveFormatterProfile(tmpConfig, false);
                System.IO.File.Copy(baseFileSource, baseFileTarget, true);

                // Clears the selection so Apply is disabled again.
                m_SelectComboBox.SelectedIndex = -1;

                DesignerConfig currConfig = (DesignerConfig)m_CurrentMaskedConfig.DesignerConfig;
                m_enabledCheckBox.Checked = (bool)getProperty(currConfig,"Formatter.Enabled",true);
                m_confirmationCheckBox.Checked = (bool)getProperty(currConfig,"Formatter.Confirmation",true);
            }
            catch (Exception ex)
            {
                ConfigHelper.callMessageBox(ex.Message, ConfigHelper.getString("Formatter.RestoreDialog.Title"));
            }
        }
        #endregion
        #region private helper functions
        /// <summary>
        /// Shows the file name and error text and asks whether to delete the file. On Yes it
        /// deletes the file, rebuilds the combo, ignores any error there and returns false. On No
        /// it returns true. The result therefore means "keep using this file".
        /// </summary>
        private bool askRemoveConfig(string fileName, Exception e)
        {
            DialogResult dr = ConfigHelper.callMessageBox(ConfigHelper.getFormatString("Formatter.LoadDialog.InvalidConfigRemove", fileName, e.Message), ConfigHelper.getString("Formatter.LoadDialog.Title"), MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes)
            {
                try
                {
                    System.IO.File.Delete(fileName);
                    ReInitializeCombobox();
                }
                catch
                {
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Counts every item of the current config that skipProperty does not exclude, and lists
        /// the names the temporary config lacks. Example: 40 counted, with A and B missing, gives
        /// the message counts 2 and 40 and the list "A, B". Returns false only when the user
        /// chooses to delete the file.
        /// </summary>
        private bool verifyConfig(DesignerConfig tmpConfig, FileInfo fiTarget)
        {
            int missing_parameters = 0;
            int all_parameters = 0;
            StringBuilder sb = new StringBuilder();

            DesignerConfig currConfig = (DesignerConfig)m_CurrentMaskedConfig.DesignerConfig;
            List<DesignerConfigItem> list = currConfig.AllItems;
            foreach (DesignerConfigItem item in list)
            {
                if (currConfig.skipProperty(item.Name))
                {
                    continue;
                }

                all_parameters++;

                if (tmpConfig[item.Name] == null)
                {
                    missing_parameters++;
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(item.Name);
                }
            }

            if (missing_parameters > 0)
            {
                // The counts are turned into strings with + "" for the format call, and the comma
                // list is appended after the formatted text.
                bool ok = askRemoveConfig(tmpConfig.FullName, new Exception(ConfigHelper.getFormatString("Formatter.LoadDialog.ParametersNotExist", missing_parameters + "", all_parameters + "") + sb.ToString()));
                if (!ok)
                {
                    return false;
                }

                // The user kept the file. MergeConfig is called with the installed base config and
                // the profile's name and path, and when it reports false the temporary config is
                // saved without notification.
                bool saved = tmpConfig.MergeConfig(Path.Combine(ConfigHelper.GetInstConfigDir(), BASE_FORMATTER_CONFIG), fiTarget.Name, 
                    false, fiTarget.FullName, null, FORMATTER_LEVEL, true);
                if (!saved)
                {
                    tmpConfig.SaveWithoutNotification();
                }
            }
            return true;
        }
        
        /// <summary>
        /// Calls ReInitialize on every FormatterConfigPropetySheetControl in the static Instances
        /// table. Errors from a single control are swallowed so the rest still refresh, and the
        /// outer catch keeps any failure away from the caller.
        /// </summary>
        private void ReInitializeOptionDialog(DesignerConfig config)
        {
            try
            {
                Hashtable instances = FormatterConfigPropetySheetControl.Instances;
                foreach (DictionaryEntry entry in instances)
                {
                    try
                    {
                        FormatterConfigPropetySheetControl control = entry.Value as FormatterConfigPropetySheetControl;
                        if (control != null)
                        {
                            control.ReInitialize();
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns the value only when it is a string. A null item from Items or a non-string value
        /// yields null.
        /// </summary>
        private string getConfigValue(DesignerConfig config, string key)
        {
            string val = null;
            IDesignerConfigItem item = config.Items[key];
            if (item != null)
            {
                val = item.Value as string;
            }
            return val;
        }
        
        /// <summary>
        /// Copies Config.Profile and Config.FileSource from the temporary config when they are
        /// present as strings. It then walks the current config's items and takes the value of each
        /// same-named item found in the temporary config. Keys found only in the temporary config
        /// are ignored, and keys it lacks keep their current values. Finally it saves, pushes
        /// editor options and refreshes open option pages, in that order.
        /// </summary>
        private void moveFormatterProfile(DesignerConfig tmpConfig, bool verbose)
        {
            DesignerConfig currConfig = (DesignerConfig)m_CurrentMaskedConfig.DesignerConfig;

            string profile = getConfigValue(tmpConfig, "Config.Profile");
            if (profile != null)
            {
                currConfig.SetInternalStringProperty("Config.Profile", profile);
            }
            string fileSource = getConfigValue(tmpConfig, "Config.FileSource");
            if (fileSource != null)
            {
                currConfig.SetInternalStringProperty("Config.FileSource", fileSource);
            }

            List<DesignerConfigItem> list = currConfig.AllItems;
            foreach (DesignerConfigItem item in list)
            {
                string name = item.Name;
                object currentValue = item.Value;
                DesignerConfigItem newItem = (DesignerConfigItem)tmpConfig[name];
                if (newItem != null)
                {
                    object newValue = newItem.Value;
                    // The != test on object compares references, so boxed values with equal
                    // contents in different boxes are still assigned.
                    if (currentValue != newValue)
                    {
                        item.Value = newValue;
                    }
                }
            }

            currConfig.Save();
            setTextEditorOptions(currConfig);

            ReInitializeOptionDialog(currConfig);
        }

        /// <summary>
        /// First seeds the templates. It then drops entries whose files no longer exist and appends
        /// template-pattern files that are not yet listed. Existing entries keep their order, and
        /// new ones follow in GetFiles order. It is public so other code can refresh the list.
        /// </summary>
        public void ReInitializeCombobox()
        {
            ensureConfigsLoaded();

            string userDataDir = ConfigHelper.GetUserDataDir();
            DirectoryInfo dirUserData = new DirectoryInfo(userDataDir);

            FileInfo[] templateFiles = dirUserData.GetFiles(ConfigHelper.getString("Formatter.ConfigTemplate"), SearchOption.TopDirectoryOnly);

            ComboBox.ObjectCollection items = m_SelectComboBox.Items;
            // Removals are collected first because Items cannot be changed while it is being
            // enumerated.
            ArrayList removeList = new ArrayList();
            foreach (string item in items)
            {
                FileInfo file = new FileInfo(Path.Combine(userDataDir, item));
                if (!file.Exists)
                {
                    removeList.Add(item);
                }
            }
            foreach (string item in removeList)
            {
                m_SelectComboBox.Items.Remove(item);
            }

            foreach (FileInfo file in templateFiles)
            {
                string item = file.Name;
                // The Contains check keeps repeated drop-downs from adding duplicates.
                if (!items.Contains(item))
                {
                    items.Add(item);
                }
            }
        }

        /// <summary>
        /// Copies each installed template matching the pattern into the user data directory, but
        /// only when no file of that name is there yet. Existing user copies are left untouched.
        /// Save, Load and the combo box all call it.
        /// </summary>
        internal static void ensureConfigsLoaded()
        {
            string userDataDir = ConfigHelper.GetUserDataDir();
            string instConfigDir = ConfigHelper.GetInstConfigDir();

            DirectoryInfo dirInstDir = new DirectoryInfo(instConfigDir);

            FileInfo[] templateFiles = dirInstDir.GetFiles(ConfigHelper.getString("Formatter.ConfigTemplate"), SearchOption.TopDirectoryOnly);
            foreach (FileInfo fiSource in templateFiles)
            {
                string fiTargetName = Path.Combine(userDataDir, fiSource.Name);
                FileInfo fiTarget = new FileInfo(fiTargetName);
                if (!fiTarget.Exists)
                {
                    copyFormatterProfile(fiSource, fiTarget, false);
                }
            }
        }

        /// <summary>
        /// Returns silently when the source is missing. Otherwise it overwrites the target, opens
        /// the copy, sets its Config.FileSource to the source path and calls MergeConfig with the
        /// installed base config. If the merge reports false, the copy is saved without
        /// notification. All exceptions are swallowed, so a failure can leave a plain copy behind.
        /// </summary>
        internal static void copyFormatterProfile(FileInfo fiSource, FileInfo fiTarget, bool verbose)
        {
            try
            {
                if (!fiSource.Exists)
                {
                    return;
                }

                System.IO.File.Copy(fiSource.FullName, fiTarget.FullName, true);
                DesignerConfig tmpConfig = new DesignerConfig(fiTarget.FullName, null, FORMATTER_LEVEL, false);
                tmpConfig.SetInternalStringProperty("Config.FileSource", fiSource.FullName);

                // The last argument is false here, whereas verifyConfig passes true.
                bool saved = tmpConfig.MergeConfig(Path.Combine(ConfigHelper.GetInstConfigDir(), BASE_FORMATTER_CONFIG), fiTarget.Name, 
                    false, fiTarget.FullName, null, FORMATTER_LEVEL, false);
                if (!saved)
                {
                    tmpConfig.SaveWithoutNotification();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A missing item makes .Value throw. The exception is caught, a debug message is shown and
        /// null is returned. Casting that null to bool or int in setTextEditorOptions throws, and
        /// that method's catch handles it.
        /// </summary>
        private object getProperty(DesignerConfig config, string name)
        {
            try
            {
                return config.Items[name].Value;
            }
            catch
            {
                ConfigHelper.debugMessageBox("Exception in config.getProperty(" + name + ")", "DesignerConfig");
            }
            return null;
        }

        /// <summary>
        /// Same lookup as above, but both a missing item and a null value give defaultValue.
        /// Example: no "Formatter.Enabled" item with a default of true returns true.
        /// </summary>
        private object getProperty(DesignerConfig config, string name, object defaultValue)
        {
            object val = null;
            try
            {
                val = config.Items[name].Value;
            }
            catch
            {
                val = null;
                ConfigHelper.debugMessageBox("Exception in config.getProperty(" + name + ")", "DesignerConfig");
            }
            if (val == null)
            {
                return defaultValue;
            }
            else
            {
                return val;
            }
        }

        /// <summary>
        /// Reads a named IDE environment option, returning null and showing a debug message if the
        /// call throws.
        /// </summary>
        private object getIdeProperty(string name)
        {
            try
            {
                return ElreviaIDE.OTAService.EnvironmentOptions.GetOptionValue(name);
            }
            catch
            {
                ConfigHelper.debugMessageBox("Exception in config.getIdeProperty(" + name + ")", "DesignerConfig");
            }
            return null;
        }

        /// <summary>
        /// Returns false without changing anything for a null value or a missing item. It assigns
        /// only when Equals reports a difference and returns true whenever the item exists.
        /// Example: the item holds 4 and the value is 4, so nothing is assigned and the result is
        /// true.
        /// </summary>
        private bool setProperty(DesignerConfig config, string name, object value)
        {
            if (value == null)
            {
                return false;
            }
            try
            {
                IDesignerConfigItem item = config.Items[name];
                if (item == null)
                {
                    return false;
                }
                if (!value.Equals(item.Value))
                {
                    item.Value = value;
                }
                return true;
            }
            catch
            {
                ConfigHelper.debugMessageBox("Exception in config.setProperty(" + name + ")", "DesignerConfig");
            }
            return false;
        }

        /// <summary>
        /// Writes a named IDE environment option. A null value returns false without calling the
        /// IDE, and a thrown exception returns false after a debug message.
        /// </summary>
        private bool setIdeProperty(string name, object value)
        {
            if (value == null)
            {
                return false;
            }
            try
            {
                ElreviaIDE.OTAService.EnvironmentOptions.SetOptionValue(name, value);
                return true;
            }
            catch
            {
                ConfigHelper.debugMessageBox("Exception in config.setIdeProperty(" + name + ")", "DesignerConfig");
            }
            return false;
        }

        /// <summary>
        /// Does nothing and returns false when handleEditorProperties is false. Otherwise it pushes
        /// UseTabCharacter, BlockIndent and TabStops from the config to the Pascal and then the C
        /// editor options. The tab size becomes text through "" +, so 4 becomes "4". A missing key
        /// or a wrong type makes a cast throw; settings already pushed stay, and the result is
        /// false.
        /// </summary>
        internal bool setTextEditorOptions(DesignerConfig config)
        {
            bool ok = true;
            if (!ConfigHelper.handleEditorProperties())
            {
                return false;
            }
            try
            {
                Elrevia.Studio.ToolsAPI.IOTAOptions options = ElreviaIDE.OTAService.EnvironmentOptions;
                object regKey = ElreviaIDE.OTAService.BaseRegistryKey;

                Elrevia.Studio.ToolsAPI.IOTAEditorService editSvc = (Elrevia.Studio.ToolsAPI.IOTAEditorService)ElreviaIDE.GetService(typeof(Elrevia.Studio.ToolsAPI.IOTAEditorService));

                editSvc.GetEditOptions(Elrevia.Studio.ToolsAPI.OTAEditorFileTypes.cDefEdPascal).BufferOptions.UseTabCharacter = (bool)getProperty(config, DELPHI_PREFIX + USE_TABS);
                editSvc.GetEditOptions(Elrevia.Studio.ToolsAPI.OTAEditorFileTypes.cDefEdPascal).BlockIndent = (int)getProperty(config, DELPHI_PREFIX + INDENT_SIZE);
                editSvc.GetEditOptions(Elrevia.Studio.ToolsAPI.OTAEditorFileTypes.cDefEdPascal).BufferOptions.TabStops = "" + getProperty(config, DELPHI_PREFIX + TAB_SIZE);

                editSvc.GetEditOptions(Elrevia.Studio.ToolsAPI.OTAEditorFileTypes.cDefEdC).BufferOptions.UseTabCharacter = (bool)getProperty(config, CPP_PREFIX + USE_TABS);
                editSvc.GetEditOptions(Elrevia.Studio.ToolsAPI.OTAEditorFileTypes.cDefEdC).BlockIndent = (int)getProperty(config, CPP_PREFIX + INDENT_SIZE);
                editSvc.GetEditOptions(Elrevia.Studio.ToolsAPI.OTAEditorFileTypes.cDefEdC).BufferOptions.TabStops = "" + getProperty(config, CPP_PREFIX + TAB_SIZE);
            }
            catch (Exception ex)
            {
                ok = false;

                ConfigHelper.debugMessageBox("Exception " + ex, "setTextEditorOptions");
            }
            return ok;
        }

        /// <summary>
        /// The reverse of setTextEditorOptions: reads the Pascal and C editor settings into the
        /// config's DelphiFormatter and CppFormatter keys. int.Parse throws on any TabStops text
        /// that is not one integer; values set before that point stay, and the result is false.
        /// Keys missing from the config are skipped silently, because setProperty's result is not
        /// checked.
        /// </summary>
        internal bool loadTextEditorOptions(DesignerConfig config)
        {
            bool ok = true;
            if (!ConfigHelper.handleEditorProperties())
            {
                return false;
            }
            try
            {
                Elrevia.Studio.ToolsAPI.IOTAOptions options = ElreviaIDE.OTAService.EnvironmentOptions;
                Elrevia.Studio.ToolsAPI.IOTAEditorService editSvc = (Elrevia.Studio.ToolsAPI.IOTAEditorService)ElreviaIDE.GetService(typeof(Elrevia.Studio.ToolsAPI.IOTAEditorService));

                setProperty(config, DELPHI_PREFIX + USE_TABS, editSvc.GetEditOptions(Elrevia.Studio.ToolsAPI.OTAEditorFileTypes.cDefEdPascal).BufferOptions.UseTabCharacter);
                setProperty(config, DELPHI_PREFIX + INDENT_SIZE, editSvc.GetEditOptions(Elrevia.Studio.ToolsAPI.OTAEditorFileTypes.cDefEdPascal).BlockIndent);
                setProperty(config, DELPHI_PREFIX + TAB_SIZE, int.Parse(editSvc.GetEditOptions(Elrevia.Studio.ToolsAPI.OTAEditorFileTypes.cDefEdPascal).BufferOptions.TabStops));

                setProperty(config, CPP_PREFIX + USE_TABS, editSvc.GetEditOptions(Elrevia.Studio.ToolsAPI.OTAEditorFileTypes.cDefEdC).BufferOptions.UseTabCharacter);
                setProperty(config, CPP_PREFIX + INDENT_SIZE, editSvc.GetEditOptions(Elrevia.Studio.ToolsAPI.OTAEditorFileTypes.cDefEdC).BlockIndent);
                setProperty(config, CPP_PREFIX + TAB_SIZE, int.Parse(editSvc.GetEditOptions(Elrevia.Studio.ToolsAPI.OTAEditorFileTypes.cDefEdC).BufferOptions.TabStops));
            }
            catch (Exception ex)
            {
                ok = false;
                ConfigHelper.debugMessageBox("Exception " + ex, "loadTextEditorOptions");
            }
            return ok;
        }
        #endregion

        /// <summary>
        /// Writes the flag and saves at once, independent of Apply. It also runs when code sets
        /// Checked to a new value, as the constructor and the Load, Apply and Restore handlers do.
        /// </summary>
        private void m_enabledCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            bool bState = m_enabledCheckBox.Checked;
            DesignerConfig currConfig = (DesignerConfig)m_CurrentMaskedConfig.DesignerConfig;

            setProperty(currConfig, "Formatter.Enabled",bState);

            currConfig.Save();
        }

        /// <summary>
        /// Same immediate write and save as the Enabled box, for the Formatter.Confirmation flag.
        /// </summary>
        private void m_confirmationCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            bool bState = m_confirmationCheckBox.Checked;
            DesignerConfig currConfig = (DesignerConfig)m_CurrentMaskedConfig.DesignerConfig;

            setProperty(currConfig, "Formatter.Confirmation", bState);

            currConfig.Save();
        }
    }
}
