/*
 * After a child entity is created, the dependants of its parent, not of the child, are refreshed;
 * the child and template are not used.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
	/**
	 * PostCreatePerformer, to refresh dependants for created elements
	 */
	public class PostCreatePerformer : BasicPostCreatePerformer
	{

		public PostCreatePerformer() : base()
		{
		}

		protected override void PostCreate(Entity parent, Entity child, Entity template)
		{
			PerformerUtils.RefreshDepedantElements(parent);
		}
	}
}
