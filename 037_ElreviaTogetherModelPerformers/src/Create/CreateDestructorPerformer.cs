/*
 * Creates a destructor in the parent class and returns its descriptor; no name is taken from the
 * template.
 */
#region Using Directives
using System;

using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
#endregion
namespace Elrevia.Together.ModelPerformers.Create
{
	/// <summary>
	/// Create destructor node 
	/// </summary>
	[PerformerCapability(MetaType = new String[]{"mt:Destructor"})]
	public class CreateDestructorPerformer : SciCreateNodePerformer, MemberTrait
	{

		// A parent that is not a SciClass, or a null from AddNewDestructor, gives a null
		// descriptor.
		protected override UniqueNameDescriptor CreateUNDescriptor(
			SciElement parentElement, Entity template)
		{
			UniqueNameDescriptor result = null;
			SciClass parentClass = parentElement as SciClass;
			if (parentClass != null)
			{
				SciElement newOp = Elrevia.Together.ModelPerformers.Basics.SciUtils.AddNewDestructor(
					parentClass, template);
				if (newOp != null)
				{
					result = Elrevia.Together.ModelPerformers.Basics.SciUtils.CreateUNDescriptor(newOp);
				}
			}
			return result;
		}

		// DESTRUCTOR is the kind the inherited member check uses to build its trial member before
		// CanPaste.
		protected override SciElementKind GetElementKind(Entity template)
		{
			return SciElementKind.DESTRUCTOR;
		}
	}
}
