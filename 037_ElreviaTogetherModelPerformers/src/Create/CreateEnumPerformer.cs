#region Using Directives
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
#endregion
namespace Elrevia.Together.ModelPerformers.Create
{
	/// <summary>
	/// Creates a class node the new element is created in scratch or in the active project container depedning on the diagram  where it is placed.
	/// </summary>
	[PerformerCapability(MetaType = new string[]{"mt:Enum"	}) ] 
	public class CreateEnumPerformer :NamedElementCreateTier, ClassifierTrait
	{
		// Creates an ENUM element through the base AddNewType path, so the template name is
		// applied after creation.
		protected override SciElementKind GetElementKind( Entity template )
		{
			return SciElementKind.ENUM;
		}
        
	}	
}
