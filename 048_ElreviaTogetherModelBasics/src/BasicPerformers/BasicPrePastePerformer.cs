/*
 * Abstract performer that lets a subclass adjust the elements about to be pasted, either by
 * copying with the clipboard buffer or by moving. The array goes to the subclass by reference and
 * is stored back into data[0], so a replacement array reaches the caller.
 */
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;

namespace Elrevia.Together.ModelBasics.BasicPerformers 
{
    public abstract class BasicPrePastePerformer : IPerformer 
    {
        #region IPerformer Members

        public virtual object Perform(PerformerAction nAction, params object[] data)
        {
            object result = null; 
            // Read before the switch, so data[0] must exist even for actions not handled here.
            Element[] elements = data[0] as Element[]; 
            switch (nAction)
            {
              case PerformerAction.PERFORMER_ACTION_PRE_PASTE: 
                 Copy(ref elements, data[1] as Entity, data[2] as IClipboardBuffer, data[3] as Entity);
                 break;
              case PerformerAction.PERFORMER_ACTION_PRE_PASTE_MOVE: 
                 // Move skips slot 2, the buffer, but still takes the template from slot 3.
                 Move(ref elements, data[1] as Entity, data[3] as Entity);
                 break;
            }
            data[0] = elements; 
            return result; 
        }
        #endregion

        protected abstract void Copy(ref Element[] elements, Entity container, IClipboardBuffer buffer, Entity template); 
        protected abstract void Move(ref Element[] elements, Entity container, Entity template); 
    }

}
