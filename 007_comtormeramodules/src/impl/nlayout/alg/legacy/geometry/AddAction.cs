
namespace com.tormera.modules.impl.nlayout.alg.legacy.geometry
{
	/// <summary>
	/// Summary description for AddAction.
	/// </summary>
	internal sealed class AddAction: CellAction
	{
		/// <summary>
		/// Set through setLattice before process runs; process dereferences it without a null
		/// check.
		/// </summary>
		private Lattice myLattice;
		private Element myElement;

		///CellAction implementation
		public Element Element
		{
			set { myElement = value; }
		}

		///CellAction implementation
		public bool ContinueFlag
		{
			// Adding never stops a walk early, so every cell in the area receives the element.
			get { return true; }
		}

		public AddAction()
		{
		}

		//CellAction implementation
		public void setLattice(Lattice lattice)
		{
			myLattice = lattice;
		}

		//CellAction implementation
		public void process(int row, int col)
		{
			myLattice.add(myElement, row, col);
		}

		public Lattice getLattice()
		{
			return myLattice;
		}
	}
}
