#region Using Directives
using Elrevia.SCI;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
#endregion
namespace Elrevia.Together.ModelPerformers.Create
{
	/// <summary>
	/// Creates a class node that represents an AssociationClass element. The new element
	/// is created in scratch or in the active project container depending on the diagram
	/// where it is placed.
	/// </summary>
	[PerformerCapability(MetaType = new string[]{"mt:AssociationClass"})]
	public class CreateAssociationClassPerformer : CreateClassPerformer
	{


		// The element is tagged as an AssociationClass through the doc comment before the name is
		// set, so the metaclass survives into the code.
		protected override  void afterCreateSciElement(SciElement sciElement, Entity template)
		{
			SciUtils.SetDocCommentProperty(sciElement, "$metaclass", "AssociationClass"); //$NON-NLS-1$
			base.afterCreateSciElement(sciElement, template);
		}
	}
}
