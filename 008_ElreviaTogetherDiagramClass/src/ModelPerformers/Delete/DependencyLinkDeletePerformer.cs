using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Delete
{
	/// <summary>
	/// This performer handles deletion of an DependencyLink.
	/// </summary>
	public class DependencyLinkDeletePerformer : DMDeletePerformer
	{
		protected override bool CanDelete(Entity entity)
		{
			// Automatic dependency links cannot be deleted by the user; only the other links pass.
			return !SciUtils.IsAutoDependencyLink((Element)entity);
		}
	}
}
