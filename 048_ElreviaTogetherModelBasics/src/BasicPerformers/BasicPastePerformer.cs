/*
 * Unpacks clipboard paste actions into four abstract steps over an element array, a target
 * container and a template entity. There is a check and an action for copying and the same pair
 * for moving. Only the copy steps receive the clipboard buffer, and unknown actions return null.
 */
using System;

using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;

namespace Elrevia.Together.ModelBasics.BasicPerformers 
{
	public abstract class BasicPastePerformer : IPerformer
	{
	    //Returns true if model element can be copied/moved to diff diagram or model
		protected abstract bool CanCopy(Element[] elements, Entity container, IClipboardBuffer buffer, Entity template);
		
		protected abstract Element[] Copy(Element[] elements, Entity container, IClipboardBuffer buffer, Entity template);
		
		protected abstract bool CanMove(Element[] elements, Entity container, Entity template);
		
		protected abstract Element[] Move(Element[] elements, Entity container, Entity template);


	    public virtual Object Perform(PerformerAction nAction, params Object[] data)
		{
			Object result = null;
			switch (nAction)
			{
				case PerformerAction.Action_canCopy:
					// Copy actions expect elements, container, buffer and template in data[0] to
					// data[3].
					result = CanCopy(data[0] as Element[], data[1] as Entity, data[2] as IClipboardBuffer, data[3] as Entity);
					break;
					
				case PerformerAction.Action_copy:
					result = Copy(data[0] as Element[], data[1] as Entity, data[2] as IClipboardBuffer, data[3] as Entity);
					break;
					
				case PerformerAction.Action_canMove:
					// Move actions read the template from data[3] and skip data[2], so callers
					// keep the copy layout with the buffer slot unused.
					result = CanMove(data[0] as Element[], data[1] as Entity, data[3] as Entity);
					break;
					
				case PerformerAction.Action_move:
					result = Move(data[0] as Element[], data[1] as Entity, data[3] as Entity);
					break;
			}
			return result;
		}
	} //BasicPastePerformer
}
