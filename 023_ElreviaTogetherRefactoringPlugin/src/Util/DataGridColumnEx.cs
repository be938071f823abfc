/*
 * Base for custom DataGrid column styles. Both short Paint overloads are routed to the
 * brush-taking one with the system window colours. Edit, Abort and Commit track which row is being
 * edited. Subclasses get the grid, its DataView and cached selection brushes, and hook editing
 * through startEditing and stopEditing.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Elrevia.Together.Refactoring.Plugins.UI.Util {
	internal abstract class DataGridColumnEx : DataGridColumnStyle {
		/// <summary>
		/// Every row is sized to the column's minimum height, whatever its value.
		/// </summary>
		protected override int GetPreferredHeight(Graphics g, object val) {
			return GetMinimumHeight();
		}
		
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum) {
			Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight) {
			Paint(g, bounds, source, rowNum, SystemBrushes.Window, SystemBrushes.WindowText, alignToRight);
		}
		
		/// <summary>
		/// True only when the current row is rowNum and the current cell lies in this column.
		/// </summary>
		protected bool isCurrent(CurrencyManager source, int rowNum) {
			return source.Position == rowNum && this == DataGridTableStyle.GridColumnStyles[DataGridTableStyle.DataGrid.CurrentCell.ColumnNumber];
		}

		Brush selectedBackBrush;
		Brush selectedForeBrush;

		/// <summary>
		/// Null when the grid's data source is not a DataView.
		/// </summary>
		protected System.Data.DataView DView {
			get {
				return DataGridTableStyle.DataGrid.DataSource as System.Data.DataView;
			}
		}

		protected DataGrid DGrid {
			get {
				return DataGridTableStyle.DataGrid;
			}
		}

		/// <summary>
		/// The brush is built once from the grid's selection colour and then cached, so a later
		/// change to that colour is not reflected.
		/// </summary>
		protected Brush SelectedBackBrush {
			get {
				if(selectedBackBrush == null) {
					selectedBackBrush = new SolidBrush(DGrid.SelectionBackColor);
				}
				return selectedBackBrush;
			}
		}

		protected Brush SelectedForeBrush {
			get {
				if(selectedForeBrush == null) {
					selectedForeBrush = new SolidBrush(DGrid.SelectionForeColor);
				}
				return selectedForeBrush;
			}
		}

		/// <summary>
		/// Before the first Edit, editingRow holds 0 while isEditing is false, so check IsEditing
		/// before using EditingRow.
		/// </summary>
		int editingRow;
		bool isEditing;
		
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible) {
			isEditing = true;
			editingRow = rowNum;
			startEditing(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
		}

		protected override void Abort(int rowNum) {
			stopEditing();
			isEditing = false;
			editingRow = -1;
		}

		/// <summary>
		/// Clears the editing state and reports success without writing any value to the data
		/// source.
		/// </summary>
		protected override bool Commit(CurrencyManager dataSource, int rowNum) {
			stopEditing();
			isEditing = false;
			editingRow = -1;
			return true;
		}

		protected virtual void startEditing(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible) {
		}

		protected virtual void stopEditing() {
		}

		protected int EditingRow {
			get {
				return editingRow;
			}
		}

		protected bool IsEditing {
			get {
				return isEditing;
			}
		}
	}
}
