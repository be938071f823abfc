/*
 * Places lifeline elements vertically by walking all lifelines in parallel and aligning elements
 * bound by a shared horizontal constraint. Each LifeLineProcessor advances along its lifeline,
 * accumulating the tightest packing, until it reaches a constrained element. go records that
 * arrival in a HorizontalConstraintData, and once every element of the constraint has arrived it
 * resolves all waiting processors at the largest of their minimum positions, distributing spare
 * space among earlier elements. When every unfinished processor is blocked, the first is treated
 * as a violation and released at its own minimum, and a final pass places elements after the last
 * constraint.
 */
using System;
using System.Collections;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical
{
	
	internal class LayoutSession 
	{
		
		/// <summary>
		/// Tracks one horizontal constraint while its elements are still arriving: the elements not
		/// yet reached and the processors that reached theirs. It counts as resolved once no
		/// element remains, whether each left by arriving or by violation.
		/// </summary>
		private class HorizontalConstraintData
		{

			private readonly HorizontalConstraint myHorizontalConstraint;
			private readonly Hashset myElementsToResolve;
			private readonly IList myResolvedProcesses = new ArrayList();
			
			public HorizontalConstraintData(HorizontalConstraint horizontalConstraint)
			{
				myHorizontalConstraint = horizontalConstraint;
				myElementsToResolve = new Hashset((ICollection) myHorizontalConstraint.getLifeLineElementsList());
			}
			
			public void  addFoundElement(LifeLineProcessor process)
			{
				LifeLineElement element = process.getConstraintedElement();
				if (!myElementsToResolve.Contains(element))
				{
					// An element outside the constraint, or one that already arrived or was
					// violated, means the walk is inconsistent.
					throw new Exception("Found not constrainted element");
				}
				myElementsToResolve.Remove(element);
				myResolvedProcesses.Add(process);
				myHorizontalConstraint.elementIsResolved(element);
			}
			
			/// <summary>
			/// A violated element leaves the pending set without joining the resolved processors,
			/// so it is not aligned with the others.
			/// </summary>
			public void  elementViolated(LifeLineProcessor process)
			{
				LifeLineElement element = process.getConstraintedElement();
				myElementsToResolve.Remove(element);
				myHorizontalConstraint.elementIsViolated(element);
			}
			
			public IList getProcesses()
			{
				return myResolvedProcesses;
			}
			
			public bool isResolved()
			{
				return myElementsToResolve.Count == 0;
			}
			
			public String toString()
			{
				return "[HorizontalConstraintData:toResolve" + myElementsToResolve + "]";
			}
		}
		
		private readonly LifeLineProcessor[] myLifeLineProcesses;
		private readonly SDVerticalLayout mySDVerticalLayout;
		
		public LayoutSession(SDVerticalLayout sdVerticalLayout, LifeLine[] lifeLines)
		{
			mySDVerticalLayout = sdVerticalLayout;
			myLifeLineProcesses = new LifeLineProcessor[lifeLines.Length];
			for (int i = 0; i < lifeLines.Length; i++)
			{
				myLifeLineProcesses[i] = new LifeLineProcessor(lifeLines[i]);
			}
		}
		
		/// <summary>
		/// Loops until every processor is finished; firstAvailable holds the processor to run next,
		/// and -1 means search for the first unfinished one with no pending stop constraint.
		/// </summary>
		public void go()
		{
			Hashtable hcDatas = new Hashtable();
			int firstAvailable = - 1;
			bool finished = false;
			while (!finished)
			{
				int anyLLNotFinished = - 1;
				if (firstAvailable == - 1)
				{
					//Try to find we can process
					for (int i = 0; i < myLifeLineProcesses.Length; i++)
					{
						if (!myLifeLineProcesses[i].isFinished())
						{
							if (anyLLNotFinished == - 1)
							{
								anyLLNotFinished = i;
							}
							if (myLifeLineProcesses[i].getStopHorizontalConstraint() == null)
							{
								firstAvailable = i;
								break;
							}
						}
					}
				}
				LifeLineProcessor process;
				bool violations;
				// No processor can advance: if none are unfinished the layout is done; otherwise
				// every unfinished one is blocked at a constraint, so the first is released as
				// violated without calling process, since it already sits at its stop.
				if (firstAvailable == - 1)
				{
					if (anyLLNotFinished == - 1)
					{
						// All life lines are finished
						// Layout complete
						finished = true;
						break;
					}
					else
					{
						firstAvailable = anyLLNotFinished;
						process = myLifeLineProcesses[anyLLNotFinished];
						violations = true;
					}
				}
				else
				{
					process = myLifeLineProcesses[firstAvailable];
					process.process();
					violations = false;
				}
				if (process.isFinished())
				{
					firstAvailable = - 1;
					continue;
				}
				else
				{
					// Process not finished. Prossed to the next element. Stops at horizontal constraint or at the end
					HorizontalConstraint hc = process.getStopHorizontalConstraint();
					if (hc == null)
					{
						throw new Exception("Null horizontal constraint from processor " + process);
					}
					HorizontalConstraintData hcData = (HorizontalConstraintData) hcDatas[hc];
					if (hcData == null)
					{
						hcData = new HorizontalConstraintData(hc);
						hcDatas[hc] = hcData;
					}
					// Releasing at its own minimum position gives zero spare space, so its pending
					// elements pack tightly.
					if (violations)
					{
						hcData.elementViolated(process);
						process.resolve(process.getCurrentMinimumPosition());
					}
					else
					{
						hcData.addFoundElement(process);
						// Example: processors with minimum positions 120 and 150 both arrive;
						// maxPos becomes 150, the first receives 30 units of spare space and the
						// second none. The current processor is among those resolved, so
						// firstAvailable is kept and it runs again next round.
						if (hcData.isResolved())
						{
							IList processes = hcData.getProcesses();
							// Starting from 0, a negative minimum position is lifted to 0.
							int maxPos = 0;
							foreach (LifeLineProcessor process1 in processes)
							{
								if (maxPos < process1.getCurrentMinimumPosition())
								{
									maxPos = process1.getCurrentMinimumPosition();
								}
							}
							foreach (LifeLineProcessor process1 in processes)
							{
								process1.resolve(maxPos);
							}
							hcDatas.Remove(hc);
						}
						else
						{
							// The constraint still waits for other lifelines, so this processor
							// stays blocked and another must be found.
							firstAvailable = - 1;
						}
					}
					// A processor kept as firstAvailable must have been released from its stop
					// constraint by the resolve above.
					if (firstAvailable != - 1 && myLifeLineProcesses[firstAvailable].getStopHorizontalConstraint() != null)
					{
						throw new Exception("Wrong firstAvailable");
					}
				}
			}
			{
				// Finished processors still hold the elements after their last constraint;
				// resolving each at its own minimum places them tightly.
				for (int i = 0; i < myLifeLineProcesses.Length; i++)
				{
					int minAvailablePos = myLifeLineProcesses[i].getCurrentMinimumPosition();
					myLifeLineProcesses[i].resolve(minAvailablePos);
				}
			}
		}

		/// <summary>
		/// Walks one lifeline. myPos1 is the minimum position of the current element's reference
		/// point, counted from the last resolved point myPos0, and myClueAndElements holds
		/// alternating clue values and elements not yet placed.
		/// </summary>
		private class LifeLineProcessor 
		{
			private readonly LifeLine myLifeLine;
			private readonly LifeLineIterator myLifeLineIterator;
			private readonly ArrayList myClueAndElements = new ArrayList();
			/// <summary>
			/// Largest clue value among pending elements and how many carry it; only those elements
			/// receive spare space in resolve.
			/// </summary>
			private int myMaxClueValue;
			private int myMaxValueClueCount;
			private HorizontalConstraint myHorizontalConstraint;
			private bool myFinished;
			private int myPos0;
			private int myPos1;
			private int myPrevElementSpace;
			private int myPrevElementSpaceForResolve;
			
			public LifeLineProcessor(LifeLine lifeLine)
			{
				myLifeLine = lifeLine;
				myLifeLineIterator = myLifeLine.iterator();
			}
			
			/// <summary>
			/// Requires the processor to be neither finished nor blocked. Each element's point sits
			/// its own offset below the previous element's bottom: with a previous size 30 and
			/// offset 10 (20 below its point) and this offset 5, myPos1 grows by 25. Every
			/// after-constraint of a passed element is flagged invalid. The walk returns at the
			/// first element carrying a horizontal constraint, which stays last in the pending
			/// list; reaching the end marks the processor finished.
			/// </summary>
			public void process()
			{
				if (myFinished)
				{
					throw new Exception("Already finished");
				}
				if (getStopHorizontalConstraint() != null){
					throw new Exception("Has not resolved stop constraint");
				}
				myMaxClueValue = - 1;
				myMaxValueClueCount = 0;
				while (myLifeLineIterator.hasNext())
				{
					int clueValue = myLifeLineIterator.nextClueValue();
					LifeLineElement element = myLifeLineIterator.nextElement();
					myClueAndElements.Add(clueValue);
					myClueAndElements.Add(element);
					myPos1 += (myPrevElementSpace + element.getPointOffset());
					myPrevElementSpace = element.getSize() - element.getPointOffset();
					if (myMaxClueValue == clueValue)
					{
						myMaxValueClueCount++;
					}
					else if (myMaxClueValue < clueValue)
					{
						myMaxClueValue = clueValue;
						myMaxValueClueCount = 1;
					}
					// Find out if we can do layout for the next element (find out the rest space that we can combine with)
					// Process constraits
					IEnumerator iterator = element.afterConstraints();
					while (iterator.MoveNext())
					{
						OrderingConstraint constraint = (OrderingConstraint) iterator.Current;
						constraint.setInvalid(true);
					}
					myHorizontalConstraint = element.getHorizontalConstraint();
					if (myHorizontalConstraint != null)
					{
						LifeLineElement constrainted = getConstraintedElement();
						if ((System.Object) constrainted != (System.Object) element)
						{
							throw new Exception("Wrong current constrainted elemetn");
						}
						if (!getStopHorizontalConstraint().getLifeLineElementsList().Contains(constrainted))
						{
							throw new Exception("Stop constraint (" + getStopHorizontalConstraint() + ") doesn't contain element (" + element + ") as constraited");
						}
						return;
					}
				}
				myFinished = true;
			}
			
			public bool isFinished()
			{
				return myFinished;
			}
			
			public HorizontalConstraint getStopHorizontalConstraint()
			{
				return myHorizontalConstraint;
			}
			
			public LifeLineElement getConstraintedElement()
			{
				return (LifeLineElement) myClueAndElements[myClueAndElements.Count - 1];
			}
			
			/// <summary>
			/// Throws when pos lies above the minimum position. The spare space, pos minus myPos1,
			/// goes to pending elements whose clue equals the maximum, each taking the remaining
			/// space divided by the remaining count, so rounding lands on the last: 10 over three
			/// gives 3, 3 and 4. Each element's position is its top plus its offset; the last
			/// pending element is then set exactly to pos, which becomes the base for both cursors.
			/// </summary>
			public void resolve(int pos)
			{
				int toResolveDistance = pos - myPos1;
				if (toResolveDistance < 0)
				{
					throw new Exception("Spare space is negative: " + toResolveDistance);
				}
				if (myClueAndElements.Count != 0)
				{
					// Resolve
					for (int i = 0; i < myClueAndElements.Count; i += 2)
					{
						myPos0 += myPrevElementSpaceForResolve;
						int clueValue = (int) myClueAndElements[i];
						LifeLineElement element = (LifeLineElement) myClueAndElements[i + 1];
						if ((clueValue == myMaxClueValue) && (myMaxValueClueCount > 0))
						{
							int addToPos = toResolveDistance / myMaxValueClueCount;
							--myMaxValueClueCount;
							toResolveDistance -= addToPos;
							myPos0 += addToPos;
						}
						int elementPosition = element.getPointOffset() + myPos0;
						element.getPosition().setPositionValue(elementPosition);
						myPrevElementSpaceForResolve = element.getSize() - element.getPointOffset();
						myPos0 += element.getPointOffset();
					}
					myPos0 = pos;
					LifeLineElement endElement = (LifeLineElement) myClueAndElements[myClueAndElements.Count - 1];
					endElement.getPosition().setPositionValue(pos);
					myClueAndElements.Clear();
				}
				myPos1 = myPos0;
				// Clearing the stop constraint is what lets go run this processor again.
				myHorizontalConstraint = null;
			}
			
			public int getCurrentMinimumPosition()
			{
				return myPos1;
			}
			
			public String toString()
			{
				return "[LLProcessor\'" + myLifeLine + "\']";
			}
		}
	}
}
