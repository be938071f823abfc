#region Using Directives
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
#endregion
namespace Elrevia.Together.ModelPerformers.Create
{
	/// <summary>
	/// Creates a class node the new element is created in scratch or in the active project  container depedning on the diagram  where it is placed.
	/// </summary>
	[PerformerCapability(MetaType = new string[]{"mt:Class"})]
	public class CreateClassPerformer: NamedElementCreateTier, ClassifierTrait	
	{

		// Creates a CLASS element; naming and the classifier paste check come from the base
		// classes.
		protected override SciElementKind GetElementKind( Entity template )
		{
			return SciElementKind.CLASS;
		}
	}
}
