/*
 * Routes shortcut paste checks and pastes to two abstract methods taking the elements, target
 * container, a copying flag and a template.
 */
using System;

using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;

namespace Elrevia.Together.ModelBasics.BasicPerformers 
{
	public abstract class BasicPasteShortcutPerformer : IPerformer
	{
		public virtual Object Perform(PerformerAction nAction, params Object[] data)
		{
			// Starts as boxed false, so an unhandled action returns false rather than null.
			object result = false;
			
			switch (nAction)
			{
				case PerformerAction.Action_CanPaste:
					// data[2] is unboxed directly and throws if it is null or not a bool.
					result = CanPaste(data[0] as Element[], data[1] as Entity, (bool)data[2], data[3] as Entity);
					break;
					
				case PerformerAction.Action_Paste:
					result = Paste(data[0] as Element[], data[1] as Entity, (bool)data[2], data[3] as Entity);
					break;
			}
			return result;
		}

	    protected abstract bool CanPaste(Element[] elements, Entity container, bool copying, Entity template);
		   
		protected abstract bool Paste(Element[] elements, Entity container, bool copying, Entity template);
	} //BasicPasteShortcutPerformer
}
