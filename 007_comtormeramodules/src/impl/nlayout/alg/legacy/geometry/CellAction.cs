/*
 * Declares a callback run for each lattice cell by row and column, with a flag that says whether
 * to continue.
 */
using com.tormera.modules.impl.nlayout.alg.legacy;

namespace com.tormera.modules.impl.nlayout.alg.legacy.geometry
{
	interface CellAction
	{
		void  process(int row, int col);
		
		bool ContinueFlag
		{
			get;
			
		}
		
		Lattice getLattice();
	}
}
