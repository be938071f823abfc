/*
 * Creates an event in the parent class and returns its descriptor.
 */
#region Using Directives
using System;

using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
#endregion
namespace Elrevia.Together.ModelPerformers.Create
{
	/// <summary>
	/// Create event node 
	/// </summary>
	[PerformerCapability(MetaType = new String[]{"mt:Event"})]
	public class CreateEventPerformer : SciCreateNodePerformer, MemberTrait
	{
		// Null results when the parent is not a SciClass or no event is made.
		// afterCreateSciElement here is the empty hook of SciCreateNodePerformer, so the event
		// keeps whatever name AddNewEvent gives it unless a subclass overrides the hook.
		protected override UniqueNameDescriptor CreateUNDescriptor(
			SciElement parentElement, Entity template)
		{
			UniqueNameDescriptor result = null;
			SciClass parentClass = parentElement as SciClass;
			if (parentClass != null)
			{
				SciElement newEvent = Elrevia.Together.ModelPerformers.Basics.SciUtils.AddNewEvent(
					parentClass, template);
				if (newEvent != null)
				{
					afterCreateSciElement(newEvent, template);
					result = Elrevia.Together.ModelPerformers.Basics.SciUtils.CreateUNDescriptor(newEvent);
				}
			}

			return result;
		}

		protected override SciElementKind GetElementKind(Entity template)
		{
			return SciElementKind.EVENT;
		}
	}
}
