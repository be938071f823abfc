using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor
{
    /// <summary>
    /// Interface representing a condition
    /// related to the elements located on a lifeline.
    /// Useful when need to check for a rule related to specific lifeline elements
    /// - invocations or execution occurrences,
    /// but cannot directly go with InvocationsOnLifelines objects
    /// as they match lifeline but not the messages on this lifeline.
    /// </summary>
    public interface LifelineSatisfyCondition
    {
        ///<param name="elementTraceable">Element for which to check
        /// if it satisfies the condition.</param>
        bool isSatisfied(LifelineElementTraceable elementTraceable);
    }
}
