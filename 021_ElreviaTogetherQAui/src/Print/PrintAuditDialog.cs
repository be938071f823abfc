using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Elrevia.Together.QAui.AuditView;

namespace Elrevia.Together.QAui.Print
{
	/// <summary>
	/// Prints the audit results of a view, or shows them in a preview: the scope (all rows, the
	/// selected rows or the current view), empty pages, fit to page and zoom are chosen here and
	/// handed to PageBreaker, which lays the rows out on pages.
	/// </summary>
	internal class PrintAuditDialog : Form
	{
		private AuditViewTable m_objTable;
		private PageBreaker m_objBreaker;

		private ComboBox cmbx_Scope;
		private CheckBox chk_PrintEmpty;
		private CheckBox chk_FitToPage;
		private NumericUpDown num_Zoom;
		private Button btn_Print;
		private Button btn_Preview;
		private Button btn_Cancel;
		private PrintDocument document;

		internal PrintAuditDialog(AuditViewTable table)
		{
			m_objTable = table;

			Label lbl_Scope = new Label();
			Label lbl_Zoom = new Label();
			cmbx_Scope = new ComboBox();
			chk_PrintEmpty = new CheckBox();
			chk_FitToPage = new CheckBox();
			num_Zoom = new NumericUpDown();
			btn_Print = new Button();
			btn_Preview = new Button();
			btn_Cancel = new Button();
			document = new PrintDocument();

			lbl_Scope.Text = QAResources.GetString("audit.print.scope");
			lbl_Scope.SetBounds(8, 12, 80, 20);
			// Positions match PageBreaker's scope: 0 all rows, 1 selected rows, 2 current view.
			cmbx_Scope.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbx_Scope.Items.AddRange(new object[] {
				QAResources.GetString("audit.print.scope.all"),
				QAResources.GetString("audit.print.scope.selected"),
				QAResources.GetString("audit.print.scope.view") });
			cmbx_Scope.SelectedIndex = table.isGroupped() ? 2 : 0;
			cmbx_Scope.SetBounds(96, 8, 200, 21);
			chk_PrintEmpty.Text = QAResources.GetString("audit.print.empty");
			chk_PrintEmpty.SetBounds(8, 40, 288, 20);
			chk_FitToPage.Text = QAResources.GetString("audit.print.fit");
			chk_FitToPage.SetBounds(8, 64, 288, 20);
			chk_FitToPage.CheckedChanged += new EventHandler(chk_FitToPage_CheckedChanged);
			lbl_Zoom.Text = QAResources.GetString("audit.print.zoom");
			lbl_Zoom.SetBounds(8, 92, 80, 20);
			num_Zoom.Minimum = 10;
			num_Zoom.Maximum = 400;
			num_Zoom.Value = 100;
			num_Zoom.SetBounds(96, 90, 80, 20);
			btn_Print.Text = QAResources.GetString("audit.print.print");
			btn_Print.SetBounds(56, 124, 75, 23);
			btn_Print.Click += new EventHandler(btn_Print_Click);
			btn_Preview.Text = QAResources.GetString("audit.print.preview");
			btn_Preview.SetBounds(139, 124, 75, 23);
			btn_Preview.Click += new EventHandler(btn_Preview_Click);
			btn_Cancel.Text = QAResources.GetString("audit.editor.cancel");
			btn_Cancel.SetBounds(222, 124, 75, 23);
			btn_Cancel.DialogResult = DialogResult.Cancel;

			document.PrintPage += new PrintPageEventHandler(document_PrintPage);
			document.EndPrint += new PrintEventHandler(document_EndPrint);

			Text = QAResources.GetString("audit.print.title");
			ClientSize = new Size(306, 156);
			Controls.AddRange(new Control[] { lbl_Scope, cmbx_Scope, chk_PrintEmpty, chk_FitToPage, lbl_Zoom, num_Zoom, btn_Print, btn_Preview, btn_Cancel });
			AcceptButton = btn_Print;
			CancelButton = btn_Cancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
		}

		private void chk_FitToPage_CheckedChanged(object sender, EventArgs e)
		{
			// Fit to page works out its own scale, so the zoom is not used then.
			num_Zoom.Enabled = !chk_FitToPage.Checked;
		}

		private void btn_Print_Click(object sender, EventArgs e)
		{
			using (PrintDialog dlg = new PrintDialog())
			{
				dlg.Document = document;
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					document.Print();
					DialogResult = DialogResult.OK;
				}
			}
		}

		private void btn_Preview_Click(object sender, EventArgs e)
		{
			using (PrintPreviewDialog dlg = new PrintPreviewDialog())
			{
				dlg.Document = document;
				dlg.ShowDialog(this);
			}
		}

		/// <summary>
		/// The pages are laid out on the first page's graphics and bounds, then handed out one per
		/// call.
		/// </summary>
		private void document_PrintPage(object sender, PrintPageEventArgs e)
		{
			if (m_objBreaker == null)
			{
				m_objBreaker = new PageBreaker(e.Graphics, m_objTable, Font, e.MarginBounds, cmbx_Scope.SelectedIndex,
					chk_PrintEmpty.Checked, chk_FitToPage.Checked, (float)num_Zoom.Value / 100f);
				m_objBreaker.Printing = true;
			}
			if (m_objBreaker.NothingToPrint)
			{
				e.HasMorePages = false;
				return;
			}
			m_objBreaker.NextPage.paintPage(e.Graphics);
			e.HasMorePages = m_objBreaker.HasMorePages;
		}

		private void document_EndPrint(object sender, PrintEventArgs e)
		{
			m_objBreaker = null;
		}
	}
}
