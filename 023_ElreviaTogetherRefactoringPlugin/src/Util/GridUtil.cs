/*
 * Sizes DataGrid columns to their contents. getMaxWidth measures the header plus every cell's
 * text, and spreadColumns stretches those widths to fill the grid when together they are narrower
 * than it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Elrevia.Together.Refactoring.Plugins.UI.Util
{
	/// <summary>
	/// Summary description for GridUtil.
	/// </summary>
	public class GridUtil
	{
		public static void spreadColumns(DataGridColumnStyle[] columns, DataTable table, DataGrid grid)
		{
			int[] COLUMN_WIDTHS = new int[columns.Length];
			int totalWidth = 0;
			for(int k = 0; k < columns.Length; k++)
			{
				COLUMN_WIDTHS[k] = getMaxWidth(columns[k], table, grid, 32);
				totalWidth += COLUMN_WIDTHS[k];
			}
			int area = grid.Width - columns.Length;
			for(int k = 0; k < columns.Length; k++)
			{
				// Widths scale in proportion when they fit; e.g. 50 and 100 in an area of 300
				// become 100 and 200. Otherwise they stay as measured.
				columns[k].Width = totalWidth < area? COLUMN_WIDTHS[k]*area/totalWidth : COLUMN_WIDTHS[k];
			}
		}
		
		public static int getMaxWidth(DataGridColumnStyle column, DataTable table, DataGrid grid, int minWidth)
		{
			Graphics g = grid.CreateGraphics();
			int maxSize;
			maxSize = (int)g.MeasureString(column.HeaderText, grid.Font).Width + 24;//24 is for arrow and bounds
			// Bool columns skip measuring the cells and get at least 32 pixels.
			if(column is DataGridBoolColumn)
			{
				g.Dispose();
				return Math.Max(maxSize, 32);
			}
			foreach(DataRow row in table.Rows)
			{
				int size = (int)g.MeasureString(row[column.MappingName].ToString(), grid.Font).Width;
				if(size > maxSize)
				{
					maxSize = size;
				}
			}
			g.Dispose();
			return maxSize;
		}

		public GridUtil()
		{
			
		}
	}
}
