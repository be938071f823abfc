/*
 * Assigns vertical positions to life-line elements. go takes pooled state objects, shifts each
 * life line so that its first element's top is at 0, then walks every life line downward. Each
 * element is pushed below the previous element's bottom. A walk can jump into other life lines to
 * settle ordering and horizontal constraints first. myConstraintsInProcess records which life line
 * has an open constraint; re-entering that line invalidates the constraint. The session ends with
 * monotonicity and open-constraint checks, and clear always returns the pooled objects.
 */
using System;
using System.Collections;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical
{

	internal class DummyLayoutSession
	{
		/// <summary>
		/// Static, so every session shares it. Each map and state taken during go is handed back in
		/// clear.
		/// </summary>
		internal static LocalPool ourLocalPool = new LocalPool();
		/// <summary>
		/// Maps each LifeLine to its LifeLineState for the current go call only.
		/// </summary>
		private Hashtable myLifeLines;
		/// <summary>
		/// Created on the first horizontal constraint; holds one HCProcessState per constraint.
		/// </summary>
		private Hashtable myHCProcessStates;
		/// <summary>
		/// Maps a life line to the HorizontalConstraint or OrderingConstraint opened on it and not
		/// yet finalized. It must be empty when go finishes.
		/// </summary>
		private Hashtable myConstraintsInProcess;
		/// <summary>
		/// When true, validatePosition moves every element to the base, not just overlapping ones.
		/// </summary>
		private bool myFullLayoutInstruction;

		public void go(LifeLine[] lifeLines, bool fullLayout)
		{
			// A null or empty array does nothing and takes nothing from the pool.
			if (lifeLines != null && lifeLines.Length != 0) {
				try {
					this.myFullLayoutInstruction = fullLayout;
					this.myLifeLines = ourLocalPool.getHashMap();

					int index;
					for (index = 0; index < lifeLines.Length; ++index) {
						LifeLine lifeLine = lifeLines[index];
						LifeLineState state = ourLocalPool.getLifeLineState();
						state.init(lifeLine);
						this.myLifeLines[lifeLine] = state;
					}

					// All life lines are shifted before any walk, because a walk can recurse into
					// other life lines.
					for (index = 0; index < lifeLines.Length; ++index) {
						this.preprocessLifeLine(lifeLines[index]);
					}

					this.myConstraintsInProcess = ourLocalPool.getHashMap();

					// Passing null means walk to the end. A life line already finished by a
					// recursive walk has no next element and is skipped.
					for (index = 0; index < lifeLines.Length; ++index) {
						this.processLifeLine(lifeLines[index], null);
					}

					bool monotone = true;

					// Every state is reset, even after a failure, before any exception is thrown.
					for (int i = 0; i < lifeLines.Length; ++i) {
						LifeLineState lifeLineState = (LifeLineState)this.myLifeLines[lifeLines[i]];
						bool reset = lifeLineState.resetPositions();
						if (!reset) {
							monotone = false;
						}
					}

					if (!monotone) {
						throw new Exception("Vertical layout failed: provided positions that are non-monotone through life line");
					}

					if (this.myConstraintsInProcess.Count != 0) {
						throw new Exception("Verical layout : finished with constraints in progress: " + this.myConstraintsInProcess.Count);
					}
				} finally {
					// Runs even when an exception is thrown, so pooled objects are always
					// returned.
					this.clear();
				}

			}
		}

		/// <summary>
		/// Uses a fresh iterator from the life line, not the state's walking iterator. Example:
		/// first element at 130 with point offset 10 gives shift -120, so it moves to 10 (top 0),
		/// and an element at 200 moves to 80.
		/// </summary>
		private void preprocessLifeLine(LifeLine lifeLine)
		{
			LifeLineIterator iterator = lifeLine.iterator();
			LifeLineState state = (LifeLineState)this.myLifeLines[lifeLine];
			if (iterator.hasNext()) {
				// The clue value is read to advance the iterator and is otherwise unused.
				iterator.nextClueValue();
				LifeLineElement first = iterator.nextElement();
				MutableInteger position = state.getPosition(first);
				int shift = -1 * (position.getValue() - first.getPointOffset());
				if (Math.Abs(shift) != 0) {
					position.setValue(position.getValue() + shift);

					while (iterator.hasNext()) {
						iterator.nextClueValue();
						position = state.getPosition(iterator.nextElement());
						position.setValue(position.getValue() + shift);
					}

				}
			}
		}

		/// <summary>
		/// Walks this life line from where it last stopped, stopping after waitFor or at the end. A
		/// life line not in the session is ignored.
		/// </summary>
		private void processLifeLine(LifeLine lifeLine, LifeLineElement waitFor)
		{
			LifeLineState state = (LifeLineState)this.myLifeLines[lifeLine];
			if (state != null) {
				if (state.getIterator().hasNext()) {
					LifeLineIterator iterator = state.getIterator();
					object constraint = this.myConstraintsInProcess[lifeLine];
					// Re-entering a life line that still has an open constraint invalidates that
					// constraint.
					if (constraint != null) {
						this.invalidateConstraint(constraint, lifeLine);
					}

					LifeLineElement lastProcessed = state.getLastProcessedElement();
					// The base is the last processed element's bottom, or 0 on a first visit.
					int baze = lastProcessed == null ? 0 : getBottom(lastProcessed, state);

					while (iterator.hasNext()) {
						iterator.nextClueValue();
						LifeLineElement element = iterator.nextElement();
						validatePosition(element, state, baze);
						state.preprocessElement(element);
						this.processBeforeOrderingConstraints(element);
						HorizontalConstraint horizontalConstraint = element.getHorizontalConstraint();
						// A horizontal constraint with a single element needs no coordination.
						if (horizontalConstraint != null && horizontalConstraint.getLifeLineElementsList().Count > 1) {
							this.processHorizontalConstraint(horizontalConstraint, element, state);
						}

						state.postprocessElement(element);
						if (element.Equals(waitFor)) {
							break;
						}

						// Not reached for waitFor, but the next walk recomputes the base from the
						// last processed element.
						baze = getBottom(element, state);
					}

				}
			}
		}

		/// <summary>
		/// Invalidating an ordering constraint finalizes it without moving coordinates; finalizing
		/// removes this life line's entry.
		/// </summary>
		private void invalidateConstraint(object constraint, LifeLine invalidParticipantParent)
		{
			if (constraint is HorizontalConstraint) {
				HCProcessState processState = (HCProcessState)this.myHCProcessStates[constraint];
				processState.invalidateHere(invalidParticipantParent, this.myLifeLines);
				processState.finalize(this.myLifeLines, this.myConstraintsInProcess, false);
			} else if (constraint is OrderingConstraint) {
				OrderingConstraint orderingConstraint = (OrderingConstraint)constraint;
				orderingConstraint.setInvalid(true);
				this.finalizeBeforeConstraint(orderingConstraint, false);
			}

		}

		/// <summary>
		/// Settles a constraint once. Each unprocessed participant's life line is walked up to that
		/// element, unless it is not the last participant and its life line is stuck in another
		/// open horizontal constraint; then it is delayed. The last participant is never delayed.
		/// </summary>
		private void processHorizontalConstraint(HorizontalConstraint horizontalConstraint, LifeLineElement element, LifeLineState parentLLState)
		{
			HCProcessState processState = this.getHCProcessState(horizontalConstraint);
			if (!processState.isFinalized()) {
				this.myConstraintsInProcess[element.getLifeLine()] = horizontalConstraint;
				processState.processElement(element, parentLLState);
				IList elements = horizontalConstraint.getLifeLineElementsList();

				for (int i = 0; i < elements.Count; ++i) {
					LifeLineElement other = (LifeLineElement)elements[i];
					if (!processState.elementHasAlreadyBeenProcessed(other)) {
						LifeLine otherLifeLine = other.getLifeLine();
						if (i < elements.Count - 1 && this.dealsWithAnotherHC(otherLifeLine, horizontalConstraint)) {
							processState.delay(other);
						} else {
							this.processLifeLine(otherLifeLine, other);
						}
					}
				}

				processState.finalize(this.myLifeLines, this.myConstraintsInProcess, true);
			}
		}

		/// <summary>
		/// True only when the life line's last processed element belongs to a different horizontal
		/// constraint that has a state, is not finalized, and has already processed that element.
		/// </summary>
		private bool dealsWithAnotherHC(LifeLine anotherLifeLine, HorizontalConstraint guide)
		{
			LifeLineState state = (LifeLineState)this.myLifeLines[anotherLifeLine];
			LifeLineElement lastProcessed = state.getLastProcessedElement();
			if (lastProcessed == null) {
				return false;
			} else {
				HorizontalConstraint constraint = lastProcessed.getHorizontalConstraint();
				if (constraint == null) {
					return false;
				} else if (constraint.Equals(guide)) {
					return false;
				} else {
					HCProcessState processState = (HCProcessState)this.myHCProcessStates[constraint];
					return processState != null && !processState.isFinalized() && processState.elementHasAlreadyBeenProcessed(lastProcessed);
				}
			}
		}

		/// <summary>
		/// Handles each constraint where this element must come after another. The before element's
		/// life line is walked up to it first, and the constraint is finalized only if that walk
		/// left this life line's entry in place.
		/// </summary>
		private void processBeforeOrderingConstraints(LifeLineElement element)
		{
			IEnumerator iterator = element.beforeConstraints();

			while (iterator.MoveNext()) {
				OrderingConstraint constraint = (OrderingConstraint)iterator.Current;
				LifeLine lifeLine = element.getLifeLine();
				this.myConstraintsInProcess[lifeLine] = constraint;
				LifeLineElement beforeElement = constraint.getBeforeElement();
				LifeLine beforeLifeLine = beforeElement.getLifeLine();
				LifeLineState beforeState = (LifeLineState)this.myLifeLines[beforeLifeLine];
				if (!beforeState.afterConstraintedIsProcesed(beforeElement)) {
					this.processLifeLine(beforeLifeLine, beforeElement);
				}

				if (this.myConstraintsInProcess.ContainsKey(lifeLine)) {
					this.finalizeBeforeConstraint(constraint, true);
				}
			}

		}

		/// <summary>
		/// Example: after element at 50, before element at 45, minimum slope 10. The slope is 5 and
		/// the deficit -5, so the after element moves to 55.
		/// </summary>
		private void finalizeBeforeConstraint(OrderingConstraint boc, bool setCoordinates)
		{
			LifeLineElement afterElement = boc.getAfterElement();
			LifeLine lifeLine = afterElement.getLifeLine();
			if (setCoordinates) {
				MutableInteger position = ((LifeLineState)this.myLifeLines[lifeLine]).getPosition(afterElement);
				int deficit = this.getSlopeValue(boc) - boc.getMinSlopeValue();
				if (deficit < 0) {
					position.setValue(position.getValue() - deficit);
				}
			}

			this.myConstraintsInProcess.Remove(lifeLine);
		}

		/// <summary>
		/// The after position minus the before position; it is positive when the after element lies
		/// lower.
		/// </summary>
		private int getSlopeValue(OrderingConstraint oc)
		{
			LifeLineElement afterElement = oc.getAfterElement();
			LifeLineElement beforeElement = oc.getBeforeElement();
			MutableInteger afterPosition = ((LifeLineState)this.myLifeLines[afterElement.getLifeLine()]).getPosition(afterElement);
			MutableInteger beforePosition = ((LifeLineState)this.myLifeLines[beforeElement.getLifeLine()]).getPosition(beforeElement);
			return afterPosition.getValue() - beforePosition.getValue();
		}

		/// <summary>
		/// Example: base 100, offset 5, position 90. The top is 85, which is below the base, so the
		/// position becomes 105 and the top 100.
		/// </summary>
		private void validatePosition(LifeLineElement element, LifeLineState parentLLState, int baze)
		{
			MutableInteger position = parentLLState.getPosition(element);
			int top = position.getValue() - element.getPointOffset();
			if (this.myFullLayoutInstruction || top < baze) {
				position.setValue(baze + element.getPointOffset());
			}

		}

		/// <summary>
		/// The top plus the size. Example: position 105, offset 5, size 20 gives 120.
		/// </summary>
		static internal int getBottom(LifeLineElement element, LifeLineState parentLLState)
		{
			MutableInteger position = parentLLState.getPosition(element);
			return position.getValue() + element.getSize() - element.getPointOffset();
		}

		static internal int getTop(LifeLineElement element, LifeLineState parentLLState)
		{
			MutableInteger position = parentLLState.getPosition(element);
			return position.getValue() - element.getPointOffset();
		}

		/// <summary>
		/// Creates the map on first use and gives each constraint one pooled, initialized process
		/// state.
		/// </summary>
		private HCProcessState getHCProcessState(HorizontalConstraint constraint)
		{
			if (this.myHCProcessStates == null) {
				this.myHCProcessStates = ourLocalPool.getHashMap();
			}

			HCProcessState processState = (HCProcessState)this.myHCProcessStates[constraint];
			if (processState == null) {
				processState = ourLocalPool.getHorizontalConstraintProcess();
				processState.init(constraint);
				this.myHCProcessStates[constraint] = processState;
			}

			return processState;
		}

		/// <summary>
		/// Returns every state and map to the pool and nulls the fields. myHCProcessStates exists
		/// only if a horizontal constraint was seen.
		/// </summary>
		private void clear()
		{
			IEnumerator lifeLineStates = this.myLifeLines.Values.GetEnumerator();
			while (lifeLineStates.MoveNext()) {
				LifeLineState state = (LifeLineState)lifeLineStates.Current;
				ourLocalPool.addObject(state);
			}

			ourLocalPool.addHashMap(this.myLifeLines);
			this.myLifeLines = null;
			if (this.myHCProcessStates != null) {
				IEnumerator processStates = this.myHCProcessStates.Values.GetEnumerator();
				while (processStates.MoveNext()) {
					HCProcessState processState = (HCProcessState)processStates.Current;
					ourLocalPool.addObject(processState);
				}

				ourLocalPool.addHashMap(this.myHCProcessStates);
				this.myHCProcessStates = null;
			}

			ourLocalPool.addHashMap(this.myConstraintsInProcess);
			this.myConstraintsInProcess = null;
		}
	}
}
