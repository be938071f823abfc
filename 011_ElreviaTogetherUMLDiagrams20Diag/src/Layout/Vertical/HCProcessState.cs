/*
 * Gathers the lifeline elements that share one horizontal constraint and settles the single
 * vertical coordinate they should all take. Callers feed elements through processElement along
 * with their lifeline's state, which records each element and tracks the largest working position
 * seen or, inside a prioritized area, the last position seen there. finalize then picks the common
 * coordinate, checks it against each lifeline, writes it into the working positions and removes
 * the constraint from the per-lifeline table of open constraints. Instances are pooled, so clear
 * must reset everything before reuse.
 */
using System;
using System.Collections;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical
{
	
	internal class HCProcessState 
	{

		/// <summary>
		/// Sentinel meaning no element has been processed yet; being the smallest int, the first
		/// Math.Max in processElement replaces it.
		/// </summary>
		public static readonly int NO_BASE = System.Int32.MinValue;
		
		private HorizontalConstraint myHC;
		private IList myProcess = new ArrayList();
		private IList myDelayed = new ArrayList();
		private bool myIsFinalized = false;
		private int myProcessBase = NO_BASE;
		/// <summary>
		/// Pooled box holding a coordinate taken inside a prioritized area; when set, finalize
		/// prefers it over myProcessBase, and clear hands it back to the pool.
		/// </summary>
		private MutableInteger myPrioritedCoordinate = null;
		
		internal HCProcessState()
		{
		}
		
		internal void init(HorizontalConstraint hc)
		{
			this.myHC = hc;
		}
		
		internal void clear()
		{
			myProcess.Clear();
			myDelayed.Clear();
			myProcessBase = NO_BASE;
			myIsFinalized = false;
			DummyLayoutSession.ourLocalPool.addObject(myPrioritedCoordinate);
			myPrioritedCoordinate = null;
		}
		
		internal void processElement(LifeLineElement element, LifeLineState parentLLState)
		{
			myProcess.Add(element);
			int position = parentLLState.getPosition(element).getValue();
			if (parentLLState.weAreInPrioritedArea())
			{
				if (myPrioritedCoordinate == null)
				{
					myPrioritedCoordinate = DummyLayoutSession.ourLocalPool.getMutableInteger();
				}
				myPrioritedCoordinate.setValue(position);
			}
			myProcessBase = System.Math.Max(myProcessBase, position);
		}
		
		internal bool elementHasAlreadyBeenProcessed(LifeLineElement element)
		{
			return myProcess.Contains(element);
		}
		
		internal bool isFinalized()
		{
			return myIsFinalized;
		}
		
		/// <summary>
		/// A second call does nothing. The first pass may raise the prioritized coordinate: an
		/// element lying below it pulls it to that element's position minus its gap to the previous
		/// element, e.g. prioritized 100 and an element at 130 with pre-distance 20 give 110. The
		/// second pass stops at the first element the coordinate does not fit, flagging it violated
		/// and leaving it and later elements unmoved, while earlier ones are flagged resolved and
		/// moved. An open-constraint entry is removed only where this constraint is the one
		/// recorded for that lifeline.
		/// </summary>
		internal void  finalize(Hashtable lifeLineStates, Hashtable constraintsInProcess, bool setCoordinates)
		{
			if (myIsFinalized)
			{
				return ;
			}
			if (setCoordinates)
			{
				for (int i = 0; i < myProcess.Count; i++)
				{
					LifeLineElement element = (LifeLineElement) myProcess[i];
					LifeLine lifeLine = element.getLifeLine();
					LifeLineState lifeLineState = (LifeLineState) lifeLineStates[lifeLine];
					MutableInteger position = lifeLineState.getPosition(element);
					if (myPrioritedCoordinate != null)
					{
						if (position.getValue() > myPrioritedCoordinate.getValue())
						{
							int preDistance = lifeLineState.getPreDistance(element);
							myPrioritedCoordinate.setValue(System.Math.Max(position.getValue() - preDistance, myPrioritedCoordinate.getValue()));
						}
					}
				}
				int coordinate = (myPrioritedCoordinate == null)?myProcessBase:myPrioritedCoordinate.getValue();
				for (int i = 0; i < myProcess.Count; i++)
				{
					LifeLineElement element = (LifeLineElement) myProcess[i];
					LifeLine lifeLine = element.getLifeLine();
					LifeLineState lifeLineState = (LifeLineState) lifeLineStates[lifeLine];
					MutableInteger position = lifeLineState.getPosition(element);
					if (!lifeLineState.isPositionAppropriate(element, coordinate))
					{
						myHC.elementIsViolated(element);
						break;
					}
					else
					{
						myHC.elementIsResolved(element);
					}
					position.setValue(coordinate);
				}
			}
			for (int i = 0; i < myProcess.Count; i++)
			{
				LifeLineElement element = (LifeLineElement) myProcess[i];
				LifeLine lifeLine = element.getLifeLine();
				Object topConstraint = constraintsInProcess[lifeLine];
				if (this.myHC.Equals(topConstraint))
				{
					constraintsInProcess.Remove(lifeLine);
				}
			}
			myIsFinalized = true;
		}
		
		/// <summary>
		/// Elements on the given lifeline are flagged violated and all others resolved, unseen ones
		/// are added to the process list, and the prioritized coordinate is dropped so finalize
		/// falls back to the largest position.
		/// </summary>
		internal void invalidateHere(LifeLine invalidParticipantParent, Hashtable lifeLineStates)
		{
			IList list = myHC.getLifeLineElementsList();
			for (int i = 0; i < list.Count; i++)
			{
				LifeLineElement element = (LifeLineElement) list[i];
				LifeLine lifeLine = element.getLifeLine();
				if (lifeLine.Equals(invalidParticipantParent))
				{
					myHC.elementIsViolated(element);
				}
				else
				{
					myHC.elementIsResolved(element);
				}
				if (!elementHasAlreadyBeenProcessed(element))
				{
					processElement(element, (LifeLineState) lifeLineStates[lifeLine]);
				}
			}
			myPrioritedCoordinate = null;
		}
		
		/// <summary>
		/// Removing first keeps each element at most once and moves a repeated one to the end.
		/// </summary>
		internal void delay(LifeLineElement delayed)
		{
			myDelayed.Remove(delayed);
			myDelayed.Add(delayed);
		}
		
		private IList getDelayed()
		{
			return myDelayed;
		}
	}
}
