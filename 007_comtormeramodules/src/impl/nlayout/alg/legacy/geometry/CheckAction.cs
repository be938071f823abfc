
/*
 * Checks whether an element may be placed over lattice cells. For each visited cell, process asks
 * the geometer whether the element can combine with each other element there. It stops at the
 * first refusal and records that element as Reason, which also turns ContinueFlag false. Call
 * start before each pass to clear an earlier Reason.
 */
namespace com.tormera.modules.impl.nlayout.alg.legacy.geometry
{
	/// <summary>
	/// Summary description for CheckAction.
	/// </summary>
	internal sealed class CheckAction: CellAction
	{
		private int currentMark;
		private Geometer myGeometer;
		private Lattice myLattice;
		private Element myElement;
		private Element myReason;

		public int CurrentMark
		{ 
			set { currentMark = value; }
		}

		public Geometer Geometer
		{ 
			set { myGeometer = value; }
		}

		///CellAction implementation
		public Element Element
		{
			set { myElement = value; }
		}

		///CellAction implementation
		public bool ContinueFlag
		{
			get { return myReason == null; }
		}

		/// <summary>
		/// Element that caused error. Null if there's no error
		/// </summary>
		public Element Reason
		{
			get { return myReason; }
		}

		public CheckAction()
		{
		}

		//CellAction implementation
		public void setLattice(Lattice lattice)
		{
			myLattice = lattice;
		}

		public void start()
		{
			myReason = null;
		}

		//CellAction implementation
		public void process(int row, int col)
		{
			Cell cell = myLattice.getCell(row, col);
			if (cell != null)
			{
				Element other = cell.First;
				while (other != null)
				{
					// Elements already accepted in this pass carry currentMark, so an element
					// spanning several cells is tested only once per pass.
					if (other.mark != currentMark)
					{
						if (!myGeometer.mayCombine(myElement, other))
						{
							myReason = other;
							return;
						}
						other.mark = currentMark;
					}
					other = cell.Next;
				}
			}
		}

		public Lattice getLattice()
		{
			return myLattice;
		}
	}
}
