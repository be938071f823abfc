/*
 * Maps a diagram element to its state entity and that state's invariant constraint, then reads or
 * writes the constraint's "$body" property as the text value. Reading also records the pair of
 * constraint ID and state ID in DependencyCache.
 */
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
	using Elrevia.Together.ModelBasics.DesignPerformers;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.OpenAPI3.Model.Utils;
	using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;
	using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;

	/// <summary>
	/// Property performer for the text of state invariant constraints.
	/// </summary>
	class SIConstraintTextPropertyPerformer : PropertiesPerformer
	{
		/// <summary>
		/// Ignores propName and always returns the constraint's "$body" value.
		/// </summary>
		protected override string GetValue(Element element, string propName)
		{
			Entity state = ModelSearchHelper.GetEntity(element);
			Entity constraint = InteractionModelHelper.GetStateInvariantConstraint(state);
			// Runs on every read, before the body is fetched.
			DependencyCache.Instance.Put(constraint.getUniqueName().getID(), state.getUniqueName().getID());
			string text = constraint.getPropertyValue("$body");
			return text;
		}

		protected override Property SetValue(Element element, string propName, string propValue, Element template)
		{
			Entity state = ModelSearchHelper.GetEntity(element);
			Entity constraint = InteractionModelHelper.GetStateInvariantConstraint(state);
			// propName and template are unused; the body is set directly from propValue.
			Property property = constraint.setPropertyValue("$body", propValue);
			return property;
		}
	}
}
