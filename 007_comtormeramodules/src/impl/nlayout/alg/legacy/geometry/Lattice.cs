using System;
using System.Collections;
namespace com.tormera.modules.impl.nlayout.alg.legacy.geometry
{
	
	/// <summary> This class represents a set (lattice) of points with
	/// integer coordinates which are uniformly distributed (at least
	/// by X and by Y separately).
	/// </summary>
	sealed class Lattice
	{
		public int CellWidth
		{
			get
			{
				return this.myCellSize;
			}
			
		}
		public int CellHeight
		{
			get
			{
				return this.myCellSize;
			}
			
		}
		public bool Empty
		{
			get
			{
				return this.myDownRows == null;
			}
			
		}
		private int myCellSize;
		
		private System.Collections.ArrayList myUpRows;
		private System.Collections.ArrayList myDownRows;
		private int myFirstRow;
		
		/// <summary> Creates a new lattice with given cell size. </summary>
		public Lattice(int cellSize)
		{
			this.myCellSize = cellSize;
		}
		
		/// <summary> Calculates column containing point with given X-coordinate. </summary>
		public int calculateCol(int x)
		{
			// Integer division truncates toward zero, so negative coordinates are shifted to round
			// down instead. With cell size 10, -1 maps to column -1 and -10 to column -1, but -11
			// maps to column -2.
			if (x < 0)
				return - ((- x - 1) / this.myCellSize) - 1;
			else
				return x / this.myCellSize;
		}
		
		/// <summary> Calculates row containing point with given Y-coordinate. </summary>
		public int calculateRow(int y)
		{
			if (y < 0)
				return - ((- y - 1) / this.myCellSize) - 1;
			else
				return y / this.myCellSize;
		}
		
		/// <summary> Calculates inner X coordinate of the point with given X-coordinate. </summary>
		public int calculateInnerX(int x)
		{
			// Gives a remainder in 0..cellSize-1 even for negative input. With cell size 10, -1
			// gives 9.
			if (x < 0)
				return this.myCellSize - 1 - (- x - 1) % this.myCellSize;
			else
				return x % this.myCellSize;
		}
		
		/// <summary> Calculates inner Y coordinate of the point with given Y-coordinate. </summary>
		public int calculateInnerY(int y)
		{
			if (y < 0)
				return this.myCellSize - 1 - (- y - 1) % this.myCellSize;
			else
				return y % this.myCellSize;
		}
		
		/// <summary> Removes all elements from this lattice. </summary>
		public void  clear()
		{
			this.myUpRows = null;
			this.myDownRows = null;
		}
		
		/// <summary> Adds new element to this lattice to given cell. </summary>
		public void  add(Element element, int row, int col)
		{
			// The first row ever added becomes the origin. Rows below it grow downward in
			// myDownRows, and rows above it are kept in myUpRows.
			if (this.myDownRows == null)
			{
				this.myDownRows = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
				this.myFirstRow = row;
			}
			row -= this.myFirstRow;
			
			if (row >= 0)
			{
				while (this.myDownRows.Count <= row)
					this.myDownRows.Add(null);
				if (this.myDownRows[row] == null)
				{
					this.myDownRows[row] = new Row();
				}
				((Row) this.myDownRows[row]).add(element, col);
			}
			else
			{
				// Relative row -1 maps to index 0 in myUpRows, -2 to index 1, and so on.
				row = - row - 1;
				if (this.myUpRows == null)
					this.myUpRows = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
				while (this.myUpRows.Count <= row)
					this.myUpRows.Add(null);
				if (this.myUpRows[row] == null)
					this.myUpRows[row] = new Row();
				((Row) this.myUpRows[row]).add(element, col);
			}
		}
		
		/// <summary> Removes given element from this lattice from given cell. </summary>
		public void  remove(Element element, int row, int col)
		{
			// Removing from a cell that was never created throws, while an existing cell is left
			// to decide what happens to an absent element.
			Cell c = this.getCell(row, col);
			if (c == null)
				throw new System.SystemException("LATT001");
			c.remove(element);
		}

		/// <summary> Returns a content of given cell. </summary>
		public Cell getCell(int row, int col)
		{
			// A cell that was never filled returns null, not an empty cell.
			if (this.myDownRows == null)
				return null;
			
			row -= this.myFirstRow;
			
			if (row >= 0)
			{
				if (row >= this.myDownRows.Count)
					return null;
				Row r = (Row) this.myDownRows[row];
				if (r == null)
					return null;
				return r.getCell(col);
			}
			else
			{
				if (this.myUpRows == null)
					return null;
				row = - row - 1;
				if (row >= this.myUpRows.Count)
					return null;
				Row r = (Row) this.myUpRows[row];
				if (r == null)
					return null;
				return r.getCell(col);
			}
		}
	}
}
