/*
 * Creates a constructor in the parent class and returns its descriptor; unlike attribute creation,
 * no name is taken from the template afterwards.
 */
#region Using Directives
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
#endregion
namespace Elrevia.Together.ModelPerformers.Create
{
	/// <summary>
	/// Create constructor node 
	/// </summary>
	[PerformerCapability(MetaType= new string[]{"mt:Constructor"})]
	public class CreateConstructorPerformer : SciCreateNodePerformer, MemberTrait
	{

		// Null results when the parent element is not a SciClass or when AddNewConstructor returns
		// null.
		protected override UniqueNameDescriptor CreateUNDescriptor(SciElement parentElement, Entity template)
		{
			UniqueNameDescriptor result = null;
			SciClass parentClass = parentElement as SciClass;
			if (parentClass != null)
			{
				SciElement newOp = Elrevia.Together.ModelPerformers.Basics.SciUtils.AddNewConstructor(
					parentClass, template);
				if (newOp != null)
				{
					result = Elrevia.Together.ModelPerformers.Basics.SciUtils.CreateUNDescriptor(newOp);
				}
			}
			return result;
		}

		// This kind is what the inherited member check uses to build its trial member before
		// CanPaste.
		protected override SciElementKind GetElementKind(Entity template)
		{
			return SciElementKind.CONSTRUCTOR;
		}
	}
}
