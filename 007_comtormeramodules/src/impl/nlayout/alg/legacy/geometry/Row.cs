/*
 * Holds a sparse row of Cell objects indexed by column, growing on either side of the first column
 * ever added. Offsets at or to the right of that column go into one list, and offsets to its left
 * go into a second list in mirrored order. getCell returns null for any column without a Cell.
 */
namespace com.tormera.modules.impl.nlayout.alg.legacy.geometry
{
	
	sealed class Row
	{
		private System.Collections.ArrayList myLeftCells;
		private System.Collections.ArrayList myRightCells;
		private int myFirstCell;
		
		public void  add(Element element, int cell)
		{
			if (myRightCells == null)
			{
                myRightCells = new System.Collections.ArrayList(10);
				myFirstCell = cell;
			}
			// If the first add is at column 5, a later column 8 lands at right index 3 and column
			// 3 gives offset -2.
			cell -= myFirstCell;
			if (cell >= 0)
			{
				while (myRightCells.Count <= cell)
				{
					myRightCells.Add(null);
				}
				if (myRightCells[cell] == null)
				{
					myRightCells[cell] = new Cell();
				}
				((Cell) myRightCells[cell]).add(element);
			}
			else
			{
				// Mirrors negative offsets, so -1 maps to left index 0 and -2 maps to 1.
				cell = - cell - 1;
                if (myLeftCells == null)
                {
                    myLeftCells = new System.Collections.ArrayList(10);
                }
                while (myLeftCells.Count <= cell)
				{
					myLeftCells.Add(null);
				}
				if (myLeftCells[cell] == null)
				{
					myLeftCells[cell] = new Cell();
				}
				((Cell) myLeftCells[cell]).add(element);
			}
		}

		public Cell getCell(int cell)
		{
			// A row that has never been added to has no cells.
			if (myRightCells == null)
			{
				return null;
			}
			cell -= myFirstCell;

			if (cell >= 0)
			{
				if (cell >= myRightCells.Count)
				{
					return null;
				}
				return (Cell) myRightCells[cell];
			}
			if (myLeftCells == null)
			{
				return null;
			}
            cell = -cell - 1;

            if (cell >= myLeftCells.Count)
            {
                return null;
            }
            return (Cell) myLeftCells[cell];
		}
	}
}
