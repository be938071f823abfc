/*
 * Declares the test that decides whether a traceable lifeline element meets a condition.
 */
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor {
	public interface LifelineSatisfyCondition {
		bool isSatisfied(LifelineElementTraceable elementTraceable);
	}
}
