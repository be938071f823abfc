namespace com.elrevia.sapient.dataflow.fsa
{
	/// <summary>
	/// This module defines the primitive "state_set" data type.
	/// A state_set is a set of states that can be added to.
	/// The names for the State (set) is the same as the FSA name, but
	/// different methods are supported.
	///
	/// Known clients include the traversal of non-deterministic FSAs, and the Strongly connected
	/// traversals, which need to collect lists of states together.
	/// </summary>
	public class StateSet
	{
		//  The initial allocation for a StateSet, and expansion sizes to add to
		//  the initial allocations
		private const int INIT_SIZE = 4;
		private const int INCR_SIZE = 4;

		private FSAState[] states;
		private short nStates; //Number of FSA states in this state set
		private short recent; //position knowing we had changed to i

///     <summary> Constructor == Make-StateSet
		/// 
		/// </summary>
		public StateSet()
		{
			nStates = 0;
			recent = 0; //not changed
			states = new FSAState[INIT_SIZE];
		}

///     <summary> How to copy a state set.
		/// 
		/// </summary>
		public StateSet(StateSet s)
		{
			nStates = s.nStates;
			recent = s.recent;
			// The copy is sized exactly to the item count, so the next addItem grows it by
			// INCR_SIZE, for example from 3 to 7 slots.
			states = new FSAState[nStates];
			for (int i = 0; i < nStates; i++)
			{
				states[i] = s.states[i];
			}
		}

///     <summary> This is the most important StateSet subroutine - apply a transition.
		/// </summary>
		public void playChange(FSAState sFrom, FSAState sTo)
		{
			if (sFrom.Equals(sTo)) return;
			
			for (int i = 0; i < nStates; i++)
			{
				if (sFrom.Equals(states[i]))
				{
					//We are really mutating
					if (haveItem(sTo))
					{
						states[i] = states[nStates - 1];
						nStates--;
					}
					else
					{
						states[i] = sTo;
					}
					return;
				}
			}
		}

		/// <summary>
		/// Returns true only when the set actually grew. Null and duplicate states are rejected.
		/// </summary>
		public bool addItem(FSAState state)
		{
			if (state == null)
				return false;
			
			if (haveItem(state))
				return false; //No change mode
			
			// Grows by a fixed step rather than doubling. Four slots become 8, then 12.
			if (nStates == states.Length)
			{
				//Need to copy things
				FSAState[] oldstates = new FSAState[nStates + INCR_SIZE];
				System.Array.Copy(states, 0, oldstates, 0, nStates);
				states = oldstates;
			}

			states[nStates] = state;
			nStates++;
			return true;
		}

		public bool haveItem(FSAState state)
		{
			for (int i = 0; i < nStates; i++)
			{
				if (state.Equals(states[i]))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Each read hands out the next unconsumed item and advances the cursor. It returns null
		/// once every item has been seen. Because playChange can shrink the set, the cursor does
		/// not track removals.
		/// </summary>
		public FSAState Recent
		{
			get
			{
				if (recent >= nStates)
					return null;
				return states[recent++];
			}
		}

		public bool changed()
		{
			return !(recent == nStates);
		}

		public int nItems()
		{
			return nStates;
		}

		public FSAState item(int n)
		{
			return states[n];
		}
	}

}
