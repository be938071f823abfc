using System;
using System.Windows.Forms;
using Elrevia.Together.QAui.Core.Registry;

namespace Elrevia.Together.QAui.QADialog
{
	/// <summary>
	/// Modal dialog that edits a list parameter's entries as a table of names and values; OK
	/// writes the rows back into the parameter, Cancel leaves it as it was.
	/// </summary>
	internal class TableForm : Form
	{
		private TableEditorUI m_objTable;
		private DataGridView grid;
		private Button btn_OK;
		private Button btn_Cancel;

		internal TableForm(CommonParameter parameter)
		{
			m_objTable = new TableEditorUI(parameter);

			grid = new DataGridView();
			btn_OK = new Button();
			btn_Cancel = new Button();

			grid.Location = new System.Drawing.Point(8, 8);
			grid.Size = new System.Drawing.Size(376, 220);
			grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			grid.DataSource = m_objTable;

			btn_OK.Text = QAResources.GetString("audit.editor.ok");
			btn_OK.Location = new System.Drawing.Point(228, 236);
			btn_OK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btn_OK.DialogResult = DialogResult.OK;
			btn_OK.Click += new EventHandler(btn_OK_Click);

			btn_Cancel.Text = QAResources.GetString("audit.editor.cancel");
			btn_Cancel.Location = new System.Drawing.Point(309, 236);
			btn_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btn_Cancel.DialogResult = DialogResult.Cancel;

			AcceptButton = btn_OK;
			CancelButton = btn_Cancel;
			ClientSize = new System.Drawing.Size(392, 268);
			Controls.AddRange(new Control[] { grid, btn_OK, btn_Cancel });
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;
			Text = parameter.DisplayName;
		}

		private void btn_OK_Click(object sender, EventArgs e)
		{
			grid.EndEdit();
			m_objTable.UpdateParameter();
		}
	}
}
