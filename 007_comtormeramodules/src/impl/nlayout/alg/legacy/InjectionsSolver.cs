/*
 * Places a row of injections along a span of length size, giving each an offset within its bounds
 * while keeping minimum gaps built from icon sizes and line spacing. solve clamps the bounds,
 * sorts the injections, computes the gaps, and shrinks them to fit between injections whose offset
 * is already set. It then turns the gaps into a lowest and highest allowed offset per injection.
 * Unplaced injections, marked by offset -1, are placed in order of preference: best offset,
 * attractors, then an even spread within bounds. Each placement goes through setInjection, which
 * narrows the ranges of the unplaced neighbours.
 */
using System;
using System.Drawing;
using System.Collections;
using nlGeom = com.tormera.modules.impl.nlayout.alg.legacy.geometry;
using nlAuto = com.tormera.modules.impl.nlayout.alg.legacy.auto;
using nlLayout = com.tormera.modules.impl.nlayout.alg.legacy;

using com.tormera.modules.impl.nlayout.alg.legacy;
using com.tormera.modules.impl.nlayout.alg.legacy.auto;
using geom = com.tormera.modules.impl.nlayout.alg.legacy.geometry;

namespace com.tormera.modules.impl.nlayout.alg.legacy {
	public sealed class InjectionsSolver {
		private Optioner myOptioner;
		ArrayList myInjectionsArray = ArrayList.Synchronized(new ArrayList(10));
	    
		/// <summary>
		/// Setting Size also resets maxOutermostSpace to the percentage of size, so
		/// MaxOutermostSpace only takes effect if it is set after Size.
		/// </summary>
		public int Size {
			set {				
				size = value;
				maxOutermostSpace = value * myOptioner.nOutermostSpacePercents / 100;
			}
		}

		public int MaxOutermostSpace {
			set {
				maxOutermostSpace = value;
			}
		}

		public int InjectionCount {
			get {
				return myInjectionsArray.Count;
			}
		}
				    	
		/// <summary>
		/// minSpaces holds Count + 1 gaps: index 0 lies before the first injection, index Count
		/// after the last, and index i between injections i-1 and i. minOffsets and maxOffsets hold
		/// the range each injection may still take, and setInjection narrows them.
		/// </summary>
		private int[] minSpaces;
		private int[] minOffsets;
		private int[] maxOffsets;

		private int size = -1;
		private int maxOutermostSpace = -1;
		
		public InjectionsSolver(Optioner optioner) {
			myOptioner = optioner;		
		}

		public void resetInjections() {
			myInjectionsArray.Clear();
		}

		public void addInjection(Injection inj) {
			myInjectionsArray.Add(inj);
		}

		public Injection getInjection(int i) {			
			return (Injection) myInjectionsArray[i];
		}

		/// <summary>
		/// The empty check is needed because calculateMinSpaces reads the first injection
		/// unconditionally. The later steps must keep this order, since the offset ranges depend on
		/// the gaps and each placement pass skips injections already placed.
		/// </summary>
		public void solve() {
			if (myInjectionsArray.Count == 0) {
				return;
			}
			for(int i = 0; i < myInjectionsArray.Count; i++) {
				Injection inj = (Injection) myInjectionsArray[i];
				inj.minBound = Math.Max(0, inj.minBound);
				inj.maxBound = Math.Min(size, inj.maxBound);
			}		
			orderInjections();
			calculateMinSpaces();
			validateMinSpaces();
			calculateMinAndMaxOffsets();
			useBestOffsets();
			useAttractors();
			useBounds();		
		}
				
		/// <summary>
		/// Exchange sort in which a pair of injections that both have a preset offset is ordered by
		/// offset, and any other pair by bary1 and then bary2; equal keys are not swapped.
		/// </summary>
		private void orderInjections() {
			// Sort the injections
			for(int i = 0; i < myInjectionsArray.Count - 1; i++) {
				for (int j = i + 1; j < myInjectionsArray.Count; j++) {
					Injection injI = (Injection) myInjectionsArray[i];
					Injection injJ = (Injection) myInjectionsArray[j];
					if(injI.offset != -1 && injJ.offset != -1) {
						// Interleaved
						if(injI.offset <= injJ.offset) {
							continue;
						}
					}
					else {
						if((injI.bary1 < injJ.bary1) || 
							(injI.bary1 == injJ.bary1 && injI.bary2 <= injJ.bary2)) {
							continue;
						}
					}
					// Switch
					myInjectionsArray[i] = injJ;
					myInjectionsArray[j] = injI;
				}
			}
		}
		
		/// <summary>
		/// Example: with nIconsSpace 4 and nLinesSpace 6, a right icon space of 5 and a left of -1
		/// give 4 + 5 = 9, while both negative give 0, which is raised to 6.
		/// </summary>
		private void calculateMinSpaces() {
			minSpaces = new int[myInjectionsArray.Count + 1];
			for(int i = 0; i < minSpaces.Length; i++) {
				int v = 0;
				if(i == 0) {
					int s = ((Injection) myInjectionsArray[0]).leftIconSpace;
					if(s >= 0) {
						v = myOptioner.nIconsSpace + s;
					}
				}
				else if(i == minSpaces.Length - 1) { 
					int s = ((Injection) myInjectionsArray[i - 1]).rightIconSpace;
					if(s >= 0) {
						v = myOptioner.nIconsSpace + s;
					}
				}
				else {
					int s1 = ((Injection) myInjectionsArray[i - 1]).rightIconSpace;
					int s2 = ((Injection) myInjectionsArray[i]).leftIconSpace;
					if(s1 >= 0 || s2 >= 0) {
						v = myOptioner.nIconsSpace;
						if(s1 > 0) {
							v += s1;
						}
						if(s2 > 0) {
							v += s2;
						}
					}
				}
				v = Math.Max(v, myOptioner.nLinesSpace);
				minSpaces[i] = v;
			}
		}

		/// <summary>
		/// The sequence is split at injections with a preset offset, and each stretch between two
		/// of them, or between one and a span end, is checked on its own.
		/// </summary>
		private void validateMinSpaces() {
			int from = -1;			
			for(int i = 0; i < myInjectionsArray.Count; i++) {
				Injection inj = (Injection) myInjectionsArray[i];
				if(inj.offset!= -1) {
					validateMinSpaces(from, i);
					from = i;
				}
			}
			validateMinSpaces(from, myInjectionsArray.Count);
		}

		/// <summary>
		/// from = -1 and to = Count stand for the span's start 0 and end size. A single gap between
		/// them is set to the exact distance. Otherwise, while the gaps add up to more than the
		/// distance, the largest gap is cut to one below the runner-up, or just by the remaining
		/// excess. Example: gaps 8,8 in a distance of 10 become 8,7, then 6,7, then 6,5, then 5,5.
		/// </summary>
		private void validateMinSpaces(int from, int to) {
			int sum = 0;
			for(int i = from + 1; i < to + 1; i++) {
				sum += minSpaces[i];				
			}
			int offsetFrom = (from != -1) ? ((Injection) myInjectionsArray[from]).offset : 0;
			int offsetTo = (to != myInjectionsArray.Count) ? ((Injection) myInjectionsArray[to]).offset : size;
			int s = offsetTo - offsetFrom;			
			if(to - from == 1) {
				minSpaces[from + 1] = s;
				return;
			}
			while(sum > s) {
				int maxValue = int.MinValue;
				int maxValueIdx = -1;
				int score = int.MinValue;
				for(int i = from + 1; i < to + 1; i++) {
					int v = minSpaces[i];
					if(v > score) {
						if(v >= maxValue) {
							score = maxValue;
							maxValue = v;
							maxValueIdx = i;
						} else {
							score = v;
						}
					}
				}
				int diff = Math.Min(sum - s, maxValue - score + 1);
				minSpaces[maxValueIdx] -= diff;
				sum -= diff;
			}
		}

		/// <summary>
		/// Prefix sums of the gaps give the lowest offsets, and size minus the suffix sums gives
		/// the highest. Example: size 100 and gaps 10, 20, 10 give injection 0 the range 10..70 and
		/// injection 1 the range 30..90. A preset offset is then reapplied with the offset cleared
		/// to -1, so that setInjection also updates that injection's own range. If clamping moved
		/// the offset, an exception is thrown.
		/// </summary>
		private void calculateMinAndMaxOffsets() {
			minOffsets = new int[myInjectionsArray.Count];
			int sum = 0;
			for(int i = 0; i < minOffsets.Length; i++) {
				sum += minSpaces[i];
				minOffsets[i] = sum;
			}
			maxOffsets = new int[myInjectionsArray.Count];
			sum = size;
			for(int i = maxOffsets.Length - 1; i >= 0; i--) {
				sum -= minSpaces[i + 1];
				maxOffsets[i] = sum;
			}
			for(int i = 0; i < myInjectionsArray.Count; i++) {
				Injection inj = (Injection) myInjectionsArray[i];
				if(inj.offset!= -1) {
					sum = inj.offset;
					inj.offset = -1;
					setInjection(i, sum);
					if(inj.offset != sum) {
						throw new SystemException("IJSL001");
					}
				}
			}
		}
		
		/// <summary>
		/// A preset injection's range has already collapsed to its offset, so only an equal
		/// bestOffset passes for it.
		/// </summary>
		private void useBestOffsets() {
			for(int i = 0; i < myInjectionsArray.Count; i++) {
				int bestOffset = ((Injection) myInjectionsArray[i]).bestOffset;
				if(isValidInjection(i, bestOffset)) {
					setInjection(i, bestOffset);
				}
			}
		}
		
		/// <summary>
		/// Attractors lying below minBound are handled first, then those at or beyond maxBound,
		/// then all remaining ones at their clamped attractorOffset; each pass skips injections
		/// already placed.
		/// </summary>
		private void useAttractors() {
			useLeftAttractors();
			useRightAttractors();
			useAllAttractors();
		}

		/// <summary>
		/// The injection goes to minBound or to its left neighbour's offset (its lowest offset if
		/// unplaced), whichever is larger, plus the outermost margin.
		/// </summary>
		private void useLeftAttractors() {
			for(int i = 0; i < myInjectionsArray.Count; i++) {
				Injection inj = (Injection) myInjectionsArray[i];				
				if((inj.offset == -1) && (inj.attractorFlag) && (inj.attractorOffset < inj.minBound)) {
					int v = inj.minBound;
					if(i != 0) {
						int w = ((Injection) myInjectionsArray[i - 1]).offset;
						v = Math.Max(v, (w != -1) ? w : minOffsets[i - 1]);
					}
					setInjection(i, v + calculateOutermostSpace(inj.maxBound - inj.minBound));
				}
			}
		}

		/// <summary>
		/// This mirrors the left pass from the right end, subtracting the margin from the smaller
		/// of maxBound and the right neighbour.
		/// </summary>
		private void useRightAttractors() {
			for(int i = myInjectionsArray.Count - 1; i >= 0; i--) {
				Injection inj = (Injection) myInjectionsArray[i];
				if(inj.offset == -1 && inj.attractorFlag && (inj.attractorOffset >= inj.maxBound)) {
					int v = inj.maxBound;
					if(i != myInjectionsArray.Count - 1) {
						int w = ((Injection) myInjectionsArray[i + 1]).offset;
						v = Math.Min(v, (w != -1) ? w : maxOffsets[i + 1]);
					}
					setInjection(i, v - calculateOutermostSpace(inj.maxBound - inj.minBound));
				}				
			}
		}

		private void useAllAttractors() {
			for(int i = 0; i < myInjectionsArray.Count; i++) {
				Injection inj = (Injection) myInjectionsArray[i];
				if(inj.offset == -1 && inj.attractorFlag) {
					setInjection(i, inj.attractorOffset);
				}
			}
		}

		private void useBounds() {
			for(int i = 0; i < myInjectionsArray.Count; i++) {
				Injection inj = (Injection) myInjectionsArray[i];
				if(inj.offset == -1) {
					useBounds(i, inj.minBound, inj.maxBound);
				}
			}
		}

		/// <summary>
		/// offsetFrom is the previous offset or 0, raised to minBound, and offsetTo is the next
		/// placed offset or size, lowered to maxBound. The injection takes the first of (run length
		/// + 1) equal steps. Example: from 0 to 90 with a run of three unplaced injections gives 90
		/// / 4 = 22. If the clamped result falls outside, the method retries while ignoring the
		/// injection's own bounds.
		/// </summary>
		private void useBounds(int i, int minBound, int maxBound) {
			int offsetFrom = (i != 0) ? ((Injection) myInjectionsArray[i - 1]).offset : 0;
			offsetFrom = Math.Max(offsetFrom, minBound);
			int j;
			for(j = i + 1; j < myInjectionsArray.Count; j++) {
				if(((Injection) myInjectionsArray[j]).offset != -1) {
					break;
				}
			}
			int offsetTo = (j != myInjectionsArray.Count) ? ((Injection) myInjectionsArray[j]).offset : size;			
			offsetTo = Math.Min(offsetTo, maxBound);
			int offset = offsetFrom + (offsetTo - offsetFrom) / (j - i + 1);
			offset = Math.Max(offset, minOffsets[i]);
			offset = Math.Min(offset, maxOffsets[i]);
			if(offsetFrom <= offset && offset <= offsetTo) {
				setInjection(i, offset);		
			}
			else {
				useBounds(i, int.MinValue, int.MaxValue);
			}
		}

		private bool isValidInjection(int i, int offset) {
			return(minOffsets[i] <= offset && offset <= maxOffsets[i]);
		}

		/// <summary>
		/// The offset is clamped into its range. The minOffsets of this and the following unplaced
		/// injections rise by the offset's distance above its minimum, and the maxOffsets of this
		/// and the preceding unplaced injections fall by its distance below its maximum. Both loops
		/// stop at the first placed injection. Example: with a range of 10..70, offset 50 raises
		/// later minimums by 40 and lowers earlier maximums by 20.
		/// </summary>
		private void setInjection(int i, int offset) {
			offset = Math.Max(offset, minOffsets[i]);
			offset = Math.Min(offset, maxOffsets[i]);
			int diff = offset - minOffsets[i];
			if(diff > 0) {
				int j;
				for(j = i; j < minOffsets.Length; j++) {
					if(((Injection) myInjectionsArray[j]).offset != -1) {
						break;
					}
					minOffsets[j] += diff;
				}
			}
			diff = maxOffsets[i] - offset;
			if(diff > 0) {
				for(int j = i; j >= 0; j--) {
					if(((Injection) myInjectionsArray[j]).offset != -1) {
						break;
					}
					maxOffsets[j] -= diff;
				}
			}
			((Injection) myInjectionsArray[i]).offset = offset;
		}	

		/// <summary>
		/// Example: a bound width of 200 at 10 percent gives 20, and a cap of 15 gives 15.
		/// </summary>
		private int calculateOutermostSpace(int s) {
			int v = s * myOptioner.nOutermostSpacePercents / 100;
			v = Math.Min(v, maxOutermostSpace);
			return v;			
		}
	}
}
