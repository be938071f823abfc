/*
 * Lists a project's children by handing the project's root namespace to the base namespace scans.
 * When the entity maps to no SCI project, GetSciNamespace returns null, and so does the child
 * list.
 */
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;

namespace Elrevia.Together.ModelPerformers.Children
{
    /// <summary>
    /// Performer handle model Project child elements.
    /// </summary>
	public class ProjectChildNodesPerformer : BasicNamespaceChildEntitiesPerformer
	{
		//**************************************************************
		protected override SciNamespace GetSciNamespace(Entity parent)
		{
			SciProject sciProject =
				SciHelperAccess.SciHelper.FindSciProject(parent);
			if (sciProject != null)
			{
				return sciProject.RootNamespace;
			}
			return null;
		}
		//**************************************************************
    }
}
