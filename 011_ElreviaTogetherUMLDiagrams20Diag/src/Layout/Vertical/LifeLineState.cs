/*
 * Working state of one lifeline during a layout pass: the elements processed so far in order,
 * which of them have after-constraints, a pooled working position for every element, and a counter
 * for nesting of prioritized areas. init snapshots each element's current position into the table.
 * Callers move those working positions, test candidate coordinates with isPositionAppropriate and
 * write them back to the elements with resetPositions. Element tops and bottoms are computed by
 * DummyLayoutSession against this state.
 */
using System;
using System.Collections;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical
{
	
	internal class LifeLineState 
	{

		private LifeLineIterator myIterator;
		private IList myProcessedElements = new ArrayList();
		private Hashtable myProcessedElementWithAfterConstraint = new Hashtable();
		private Hashtable myPositions = new Hashtable();
		/// <summary>
		/// Rises at each element opening a prioritized area and falls at each one closing it; a
		/// positive value means inside one.
		/// </summary>
		private int myBracketsBalance;
		
		internal LifeLineState()
		{
		}
		
		/// <summary>
		/// Takes two iterators from the lifeline: one kept for stepping through elements later, and
		/// a second consumed here to snapshot every element's position. A null iterator is replaced
		/// by the empty one, leaving no positions.
		/// </summary>
		internal void init(LifeLine lifeLine)
		{
			myIterator = (LifeLineIterator) lifeLine.iterator();
			if (myIterator == null)
			{
				myIterator = this.EMPTY_ITERATOR;
			}
			myProcessedElements.Clear();
			myProcessedElementWithAfterConstraint.Clear();
			myPositions.Clear();
			LifeLineIterator iterator = (LifeLineIterator) lifeLine.iterator();
			if (iterator == null)
			{
				iterator = this.EMPTY_ITERATOR;
			}
			while (iterator.hasNext())
			{
				iterator.nextClueValue();
				LifeLineElement element = (LifeLineElement) iterator.nextElement();
				MutableInteger position = (MutableInteger) DummyLayoutSession.ourLocalPool.getMutableInteger();
				position.setValue(element.getPosition().getPositionValue());
				myPositions[element] = position;
			}
			myBracketsBalance = 0;
		}
		
		internal LifeLineIterator getIterator()
		{
			return myIterator;
		}
		
		internal LifeLineElement getLastProcessedElement()
		{
			if (myProcessedElements.Count != 0)
			{
				return (LifeLineElement) myProcessedElements[myProcessedElements.Count - 1];
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// Gap between this element's top and the bottom of the processed element before it, e.g. a
		/// top of 80 after a bottom of 60 gives 20. The first processed element yields its own top;
		/// an element with an after-constraint, an unprocessed element or an empty list yields 0.
		/// </summary>
		internal int getPreDistance(LifeLineElement element)
		{
			if (myProcessedElementWithAfterConstraint.ContainsKey(element))
			{
				return 0; // element that has after constraint has pos0
			}
			if (myProcessedElements.Count == 0)
			{
				return 0;
			}
			int index = getIndex(element);
			if (index == -1)
			{
				return 0;
			}
			return DummyLayoutSession.getTop(element, this) - ((index == 0)?0:DummyLayoutSession.getBottom((LifeLineElement) myProcessedElements[index - 1], this));
		}
		
		/// <summary>
		/// Searches from the end, so the last occurrence wins; returns -1 when absent.
		/// </summary>
		private int getIndex(LifeLineElement element)
		{
			int index = - 1;
			for (int i = myProcessedElements.Count - 1; i > - 1; i--)
			{
				LifeLineElement item = (LifeLineElement) myProcessedElements[i];
				if (item.Equals(element))
				{
					index = i;
					break;
				}
			}
			return index;
		}
		
		internal void  preprocessElement(LifeLineElement element)
		{
			myProcessedElements.Add(element);
			if (element.afterConstraints().MoveNext()){
				// The hashtable serves as a set; only the key matters.
				myProcessedElementWithAfterConstraint[element] = null;
			}
			if (element.getPosition().isFirstPrioritedPosition())
			{
				myBracketsBalance++;
			}
		}
		
		internal void postprocessElement(LifeLineElement element)
		{
			if (element.getPosition().isLastPrioritedPosition())
			{
				myBracketsBalance--;
			}
		}
		
		internal bool afterConstraintedIsProcesed(LifeLineElement element)
		{
			return (element != null) && myProcessedElementWithAfterConstraint.ContainsKey(element);
		}
		
		internal MutableInteger getPosition(LifeLineElement element)
		{
			return (MutableInteger) myPositions[element];
		}
		
		/// <summary>
		/// Returns false if any processed element's top lies above the previous one's bottom. In
		/// either case the working positions of processed elements are copied back to the elements.
		/// </summary>
		internal bool resetPositions()
		{
			bool noChange = true;
			for (int i = 0; i < myProcessedElements.Count - 1; i++)
			{
				LifeLineElement element = (LifeLineElement) myProcessedElements[i];
				LifeLineElement nextElement = (LifeLineElement) myProcessedElements[i + 1];
				if (DummyLayoutSession.getTop(nextElement, this) < DummyLayoutSession.getBottom(element, this))
				{
					noChange = false;
					break;
				}
			}
			for (int i = 0; i < myProcessedElements.Count; i++)
			{
				LifeLineElement element = (LifeLineElement) myProcessedElements[i];
				MutableInteger position = (MutableInteger) myPositions[element];
				element.getPosition().setPositionValue(position.getValue());
			}
			return noChange;
		}
		
		internal bool weAreInPrioritedArea()
		{
			return myBracketsBalance > 0;
		}
		
		/// <summary>
		/// Putting the element's point at position places its top at position minus its offset;
		/// that top must not lie above the previous processed element's bottom, and no later
		/// processed element may start above the new bottom. For an unprocessed element the index
		/// is -1, so every processed element is checked against the bottom.
		/// </summary>
		internal bool isPositionAppropriate(LifeLineElement element, int position)
		{
			int index = this.getIndex(element);
			if (index >= 1)
			{
				LifeLineElement prevElement = (LifeLineElement) myProcessedElements[index - 1];
				if (DummyLayoutSession.getBottom(prevElement, this) > (position - element.getPointOffset()))
				{
					return false;
				}
			}
			int bottomBorder = (position - element.getPointOffset()) + element.getSize();
			for (int i = index + 1; i < myProcessedElements.Count; i++)
			{
				LifeLineElement topElement = (LifeLineElement) myProcessedElements[i];
				if (DummyLayoutSession.getTop(topElement, this) < bottomBorder)
				{
					return false;
				}
			}
			return true;
		}
		
		internal void clear()
		{
			myIterator = null;
			myProcessedElements.Clear();
			myPositions.Clear();
			myProcessedElementWithAfterConstraint.Clear();
			myBracketsBalance = 0;
		}
		
		/// <summary>
		/// Used when a lifeline returns no iterator; hasNext is always false.
		/// </summary>
		private readonly LifeLineIterator EMPTY_ITERATOR = new LifeLineState.EmptyLifeLineIterator();
		
		private class EmptyLifeLineIterator : LifeLineIterator
		{

			public int nextClueValue()
			{
				return System.Int32.MinValue;
			}
			
			public LifeLineElement nextElement()
			{
				return null;
			}
			
			public bool hasNext()
			{
				return false;
			}
		}
	}
}
