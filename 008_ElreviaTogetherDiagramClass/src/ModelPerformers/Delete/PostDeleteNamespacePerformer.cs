using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Delete
{
	/// <summary>
	/// This performer intercepts the deletion of Namespaces.
	/// </summary>
	public class PostDeleteNamespacePerformer : BasicPostDeletePerformer
	{
		/// <summary>
		/// Does nothing after a namespace is deleted.
		/// </summary>
		protected override void PostDelete(Entity entity)
		{
		}
	}
}
