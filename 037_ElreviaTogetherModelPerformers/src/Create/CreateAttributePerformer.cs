/*
 * Creates an attribute as a new field in the parent class, renames it from the template's "$name"
 * and returns its descriptor.
 */
#region Using Directives
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
#endregion
namespace Elrevia.Together.ModelPerformers.Create
{

	/// <summary>
	/// Creates a attribute node 
	/// </summary>
	[PerformerCapability(MetaType = new string[]{"mt:Attribute"}) ]
	public class CreateAttributePerformer : NamedElementCreateTier, MemberTrait
	{
		
		// Returns null when the parent is not a SciClass or AddNewField returns null.
		// afterCreateSciElement applies the template name before the descriptor is made.
		protected override UniqueNameDescriptor CreateUNDescriptor(SciElement parentElement, Entity template)
		{
			UniqueNameDescriptor result = null;
			SciClass parentClass = parentElement as SciClass;
			if (parentClass != null)
			{
				SciElement newAttr = Elrevia.Together.ModelPerformers.Basics.SciUtils.AddNewField(
					parentClass, template);
				if (newAttr != null)
				{
					afterCreateSciElement(newAttr, template);
					result = Elrevia.Together.ModelPerformers.Basics.SciUtils.CreateUNDescriptor(newAttr);
				}
			}
			return result;
		}

		protected override SciElementKind GetElementKind(Entity template)
		{
			return SciElementKind.FIELD;
		}	 
	}

}
