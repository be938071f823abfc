/*
 * Creates a delegate type under the parent element, renames it from the template's "$name" and
 * returns its descriptor.
 */
#region Using Directives

using Elrevia.SCI;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
#endregion
namespace Elrevia.Together.ModelPerformers.Create
{
	/// <summary>
	/// Create a Delegate node 
	/// </summary>
	[PerformerCapability(MetaType = new string[]{"mt:Delegate"})]
	public class CreateDelegatePerformer : NamedElementCreateTier, ClassifierTrait
	{
		protected override SciElementKind GetElementKind(Entity template)
		{
			return SciElementKind.DELEGATE;
		}	


		protected override UniqueNameDescriptor CreateUNDescriptor(
			SciElement parentElement, Entity template)
		{
			UniqueNameDescriptor retVal = null;
			// Unlike the base CreateUNDescriptor, the parent need not be a class, and the result
			// is the delegate's own descriptor, never its containing namespace's.
			SciElement element = SciUtils.AddNewDelegate(parentElement, template);
			if (element != null)
			{
				afterCreateSciElement(element, template);
				retVal = SciUtils.CreateUNDescriptor(element);
			}
			return retVal;
		}


	}


}
