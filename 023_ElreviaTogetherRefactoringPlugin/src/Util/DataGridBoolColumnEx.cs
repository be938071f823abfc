/*
 * Provides a DataGrid column for boolean cells that paints its own check box and, while a cell is
 * edited, lays one shared CheckBox over the cell. Changes to that box are written straight into
 * the bound row. The grid drives the cycle: startEditing places and fills the box and hooks
 * cb_CheckedChanged, and stopEditing unhooks and detaches it, so the two calls must pair up.
 * ChangeOnStartEditing sets a one-shot flag that flips the value as editing begins.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

/// <summary>
/// This DataGridColumnEx allows user to
/// show/edit/add bool data in a DataGrid.
/// </summary>
namespace Elrevia.Together.Refactoring.Plugins.UI.Util
{
	#region Class DataGridBoolColumnEx

	internal class DataGridBoolColumnEx : DataGridColumnEx
	{
		/// <summary>
		/// The flag is read and cleared only when editing starts on a non-null cell, so on a DBNull
		/// cell it stays set for the next edit.
		/// </summary>
		private bool shouldChangeOnStartEditing;
		private CheckBox cbEdit = new CheckBox();

		internal DataGridBoolColumnEx()
		{
		}

		public void ChangeOnStartEditing()
		{
			shouldChangeOnStartEditing = true;
		}

		protected override void startEditing(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			cbEdit.Parent = DGrid;
			// The box is at most 15 pixels wide and one pixel narrower than the cell, then
			// centered; e.g. a 41-wide cell at left 0 gives width 15 and x = (41-15)/2 = 13.
			cbEdit.Size = new Size(Math.Min(15, bounds.Width - 1), bounds.Height);
			int x = bounds.Left + (bounds.Width - cbEdit.Width)/2;
			int y = bounds.Top;
			cbEdit.Location = new Point(x, y);
			object oValue = DView[rowNum].Row[MappingName];
			if (oValue == null || oValue == DBNull.Value)
			{
				cbEdit.CheckState = CheckState.Indeterminate;
			}
			else
			{
				// The value is loaded before the handler is attached, so loading does not write
				// back to the row. The toggle below comes after the handler is attached, so it is
				// stored at once.
				cbEdit.Checked = (bool) oValue;
				cbEdit.CheckedChanged += new EventHandler(cb_CheckedChanged);
				cbEdit.Visible = true;
				cbEdit.Focus();
				if (oValue != null && shouldChangeOnStartEditing)
				{
					cbEdit.Checked = !((bool)oValue);
				}
                shouldChangeOnStartEditing = false;
			}
		}

		/// <summary>
		/// Copies the box state into the row being edited, so the data changes on each click rather
		/// than when editing stops.
		/// </summary>
		private void cb_CheckedChanged(object sender, EventArgs e)
		{
			if (cbEdit != null)
			{
				DataRow xCurrentRow = DView[EditingRow].Row;
				xCurrentRow[MappingName] = cbEdit.Checked;
			}
		}

		protected override void stopEditing()
		{
			cbEdit.CheckedChanged -= new EventHandler(cb_CheckedChanged);
			Control parent = cbEdit.Parent;
            if (parent != null)
            {
                parent.Controls.Remove(cbEdit);
            }
			cbEdit.Visible = false;
		}

		~DataGridBoolColumnEx()
		{
			cbEdit.Dispose();
		}

		protected override int GetMinimumHeight()
		{
			return cbEdit.Height;
		}

		protected override Size GetPreferredSize(Graphics g, object value)
		{
			return new Size(cbEdit.Height, cbEdit.Height);
		}
	
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			g.FillRectangle(backBrush, bounds); 
			const int CHECKSIZE = 13;

			int checkSize = CHECKSIZE; 
			// The 13-pixel box is centered. E.g. a 40x20 cell gives checkLeft = left + (40-15)/2 =
			// left+12 and checkTop = top + (20-13)/2 = top+3. Cells narrower or shorter than the
			// box pin it to the edge.
			int checkLeft = bounds.Left + (bounds.Width <= checkSize ? 0 : (bounds.Width - (checkSize + 2)) / 2); 
			int checkTop = bounds.Top + (bounds.Height < checkSize ? 0 : (bounds.Height - checkSize) / 2); 
			int checkBottom = checkTop + checkSize; 
			int checkRight = checkLeft + checkSize; 

			//The white middle 
			g.FillRectangle(SystemBrushes.Window, checkLeft, checkTop, CHECKSIZE, CHECKSIZE);
			
			g.DrawLine(SystemPens.ControlLightLight, checkRight - 1, checkTop, checkRight - 1, checkBottom - 1);
			g.DrawLine(SystemPens.ControlLightLight, checkLeft, checkBottom - 1, checkRight - 1, checkBottom - 1); 

			//The top left 
			g.DrawLine(SystemPens.ControlDark, checkLeft, checkTop, checkLeft, checkBottom - 2); 
			g.DrawLine(SystemPens.ControlDark, checkLeft, checkTop, checkRight - 2, checkTop); 

			//The bottom right 
			if (SystemPens.Control.Color.GetBrightness() < 0.5) 
			{ 
				g.DrawLine(SystemPens.ControlDarkDark, checkRight - 2, checkTop + 1, checkRight - 2, checkBottom - 2); 
				g.DrawLine(SystemPens.ControlDarkDark, checkLeft + 1, checkBottom - 2, checkRight - 2, checkBottom - 2); 
			} 
			else 
			{ 
				g.DrawLine(SystemPens.Control, checkRight - 2, checkTop + 1, checkRight - 2, checkBottom - 2); 
				g.DrawLine(SystemPens.Control, checkLeft + 1, checkBottom - 2, checkRight - 2, checkBottom - 2); 
			} 
			g.DrawLine(SystemPens.ControlDarkDark, checkRight - 3, checkTop + 1, checkLeft + 1, checkTop + 1); 
			g.DrawLine(SystemPens.ControlDarkDark, checkLeft + 1, checkTop + 1, checkLeft + 1, checkBottom - 3); 

			bool isDark;
			Pen checkPen=null; 
			// DBNull draws the tick in the light pen for a grayed look, true draws it in
			// ControlText, and false draws none.
			if (DView[rowNum].Row[MappingName] == DBNull.Value) 
			{ 
				isDark = true; 
				checkPen = SystemPens.ControlLight; 
			} 
			else if ((bool)DView[rowNum].Row[MappingName]) 
			{ 
				isDark = true; 
				checkPen = SystemPens.ControlText; 
			} 
			else 
			{ 
				isDark = false; 
			} 

			if (isDark) 
			{ 
				//Draw a tick 
				for (int i = 0; i < 3; i++) 
				{ 
					int x = checkLeft + 3; 
					int y = checkTop + 5 + i; 
					// Each pass draws a short stroke from (checkLeft+3, checkTop+5+i) two pixels
					// down-right, then a stroke four pixels up-right. The three passes stack into
					// a tick three pixels thick.
					g.DrawLine(checkPen, x, y, x + 2, y + 2); 
					x = x + 2; 
					y = y + 2; 
					g.DrawLine(checkPen, x, y, x + 4, y - 4); 
				} 
			} 
			
		}

		protected override void SetDataGridInColumn(DataGrid dg)
		{
			// Takes the edit box off its current grid before the base switches grids, so it is not
			// left behind on the old one.
			Control parent = cbEdit.Parent;
            if (parent != null)
            {
                parent.Controls.Remove(cbEdit);
            }
			base.SetDataGridInColumn(dg);
		}
	}
	#endregion
}
