using System;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.OpenAPI3.Actions;

namespace Elrevia.Together.DesignPatterns.UI.Templet
{
	/// <summary>
	/// Save as Template: names the templet file and the template, lets the parameters made from
	/// the selected elements be edited, then writes the templet into the user's templets folder and
	/// registers it.
	/// </summary>
	internal class CreateTempletWizard : Form
	{
		private CTWHelper m_objHelper;
		private TemplateUIParameterTable m_objParameters;
		private TextBox m_txtName;
		private TextBox m_txtFile;
		private CheckBox m_chkPattern;
		private DataGridView m_grid;
		private TextBox m_txtLog;
		private Button m_btnOk;
		private Button m_btnCancel;

		public CreateTempletWizard(IActionContext context)
		{
			m_objHelper = new CTWHelper(context);
			m_objParameters = new TemplateUIParameterTable(m_objHelper.UIParameters);

			Text = DPResources.GetString("$dlg_save_template_title");
			ClientSize = new Size(520, 400);
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;

			m_txtName = AddField("$dlg_save_template_name", 8, m_objHelper.GeneralData.Name);
			m_txtFile = AddField("$dlg_save_template_file", 36, m_objHelper.GeneralData.FileName);

			m_chkPattern = new CheckBox();
			m_chkPattern.Text = DPResources.GetString("$dlg_save_template_create_pattern");
			m_chkPattern.SetBounds(8, 64, 500, 22);
			Controls.Add(m_chkPattern);

			m_grid = new DataGridView();
			m_grid.SetBounds(8, 92, 504, 200);
			m_grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_grid.AllowUserToAddRows = false;
			m_grid.AllowUserToDeleteRows = false;
			m_grid.DataSource = m_objParameters;
			Controls.Add(m_grid);

			m_txtLog = new TextBox();
			m_txtLog.Multiline = true;
			m_txtLog.ReadOnly = true;
			m_txtLog.SetBounds(8, 298, 504, 60);
			m_txtLog.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Controls.Add(m_txtLog);

			m_btnOk = new Button();
			m_btnOk.Text = DPResources.GetString("$dlg_ok");
			m_btnOk.SetBounds(344, 366, 80, 26);
			m_btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_btnOk.Click += new EventHandler(OnOk);
			Controls.Add(m_btnOk);

			m_btnCancel = new Button();
			m_btnCancel.Text = DPResources.GetString("$dlg_cancel");
			m_btnCancel.SetBounds(432, 366, 80, 26);
			m_btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_btnCancel.DialogResult = DialogResult.Cancel;
			Controls.Add(m_btnCancel);

			AcceptButton = m_btnOk;
			CancelButton = m_btnCancel;
		}

		/// <summary>
		/// The templet's name, file and parameters as entered (the OK button calls this).
		/// </summary>
		internal bool Finish(string name, string fileName, bool createPatternObject)
		{
			m_objHelper.GeneralData.Name = name;
			m_objHelper.GeneralData.FileName = fileName;
			if (!m_objHelper.CheckGeneralData(m_txtLog))
			{
				return false;
			}
			// The design tree is built once; a failed check after it leaves only Cancel.
			m_objHelper.InitializeDesignTree(m_objParameters, createPatternObject);
			m_btnOk.Enabled = false;
			if (!m_objHelper.CheckDesignData(m_txtLog))
			{
				return false;
			}
			if (!m_objHelper.DoFinalWriteXML())
			{
				m_txtLog.Text = DPResources.GetString("$error_save_template_write", m_objHelper.FileName);
				return false;
			}
			// The new templet joins the registry from the templets folder, and gets a shortcut at the
			// top of the patterns tree so the pattern wizard offers it.
			PatternRegistryAccess.PatternRegistry.Synchronize(false);
			IPatternRegistryItem item = PatternRegistryAccess.PatternRegistry.FindItem(m_objHelper.GeneralData.UPID);
			if (item != null && PatternRegistryAccess.ShortcutRegistry.Find(item.UPID) == null)
			{
				IPatternShortcutItem root = PatternRegistryAccess.ShortcutRegistry.Root;
				root.Paste(root.CreatePattern(item.Name, item.UPID), null);
				PatternRegistryAccess.ShortcutRegistry.Save();
			}
			return true;
		}

		internal string FileName
		{
			get { return m_objHelper.FileName; }
		}

		private TextBox AddField(string labelKey, int top, string value)
		{
			Label label = new Label();
			label.Text = DPResources.GetString(labelKey);
			label.SetBounds(8, top + 3, 120, 20);
			Controls.Add(label);
			TextBox text = new TextBox();
			text.Text = value;
			text.SetBounds(132, top, 380, 22);
			text.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			Controls.Add(text);
			return text;
		}

		private void OnOk(object sender, EventArgs e)
		{
			m_grid.EndEdit();
			if (Finish(m_txtName.Text, m_txtFile.Text, m_chkPattern.Checked))
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}
	}
}
