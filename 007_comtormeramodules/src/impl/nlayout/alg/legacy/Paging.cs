/*
 * Moves an item along one axis so it does not straddle a page boundary, keeping pageMargin clear
 * on each side. Callers must have paging enabled.
 */
using System;
namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	
	public sealed class Paging
	{
		public Paging(Optioner optioner)
		{
			myOptioner = optioner;
		}
		
		public int paginate(int pos, int size, int minBound, int maxBound, bool vertical)
		{
			if (!myOptioner.pagingFlag)
                throw new System.SystemException("PAGN001");
			int pageSize = vertical?myOptioner.pageHeight:myOptioner.pageWidth;
			int margin = myOptioner.pageMargin;
			minBound = System.Math.Max(minBound, margin);
			// Reducing maxBound by size turns it into the largest allowed start; a range smaller
			// than the item throws.
			maxBound -= size;
			if (maxBound < minBound)
                throw new System.SystemException("PAGN002");
			int result = System.Math.Min(System.Math.Max(pos, minBound), maxBound);
			int startPage = (result - margin) / pageSize;
			int endPage = (result + size + margin) / pageSize;
			int minPagesCount = (size + 2 * margin) / pageSize;
			// The item straddles a boundary when it spans more pages than its size requires. The
			// nearer of two starts is then chosen: end before the boundary, or start just after
			// it. With page 1000, margin 10, pos 980 and size 50, leftPos 940 and rightPos 1010
			// result, and 1010 wins because it is 30 away rather than 40.
			if (endPage - startPage != minPagesCount)
			{
				int leftPos = endPage * pageSize - size - margin;
				int rightPos = (startPage + 1) * pageSize + margin;
				if (leftPos < minBound)
					result = rightPos;
				else if (rightPos > maxBound)
					result = leftPos;
				else
					result = System.Math.Abs(rightPos - pos) < System.Math.Abs(leftPos - pos)?rightPos:leftPos;
			}
			return result;
		}
		
		private Optioner myOptioner;
	}
}
