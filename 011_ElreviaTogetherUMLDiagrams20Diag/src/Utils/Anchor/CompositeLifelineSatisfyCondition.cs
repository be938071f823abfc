/*
 * Combines two lifeline conditions so that an element passes only when both accept it. A static
 * helper builds such a combination and treats null as no condition.
 */
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor {
	public class CompositeLifelineSatisfyCondition : LifelineSatisfyCondition {
		private readonly LifelineSatisfyCondition myFirstCondition;
		private readonly LifelineSatisfyCondition mySecondCondition;

		public CompositeLifelineSatisfyCondition(LifelineSatisfyCondition firstCondition, LifelineSatisfyCondition secondCondition) {
			myFirstCondition = firstCondition;
			mySecondCondition = secondCondition;
		}

		public bool isSatisfied(LifelineElementTraceable elementTraceable) {
			// The && short-circuits, so the second condition is not checked when the first one
			// rejects the element.
			return myFirstCondition.isSatisfied(elementTraceable) && mySecondCondition.isSatisfied(elementTraceable);
		}

		/// <summary>
		/// Returns null only when both inputs are null, so callers can fold conditions together
		/// starting from null.
		/// </summary>
		public static LifelineSatisfyCondition add(LifelineSatisfyCondition first, LifelineSatisfyCondition second) {
			if (first == null) {
				return second;
			}
			if (second == null) {
				return first;
			}
			return new CompositeLifelineSatisfyCondition(first, second);
		}
	}
}
