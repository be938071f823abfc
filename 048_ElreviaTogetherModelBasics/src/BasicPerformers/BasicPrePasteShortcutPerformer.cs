/*
 * Abstract performer for the pre-paste-shortcut action. It gives the element array to Paste by
 * reference and stores the possibly replaced array back in data[0] for the caller.
 */
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelBasics.BasicPerformers 
{
    public abstract class BasicPrePasteShortcutPerformer : IPerformer 
    {
        #region IPerformer Members

        public virtual object Perform(PerformerAction nAction, params object[] data)
        {
           object result = null;
           Element[] elements = data[0] as Element[];
           switch (nAction)
           {
              case PerformerAction.PERFORMER_ACTION_PRE_PASTE_SHORTCUT: 
                 // Slot 2 is unboxed to bool, so a null or non-bool value throws instead of
                 // becoming false.
                 Paste(ref elements, data[1] as Entity, (bool)data[2], data[3] as Entity);
                 break;
           }
           data[0] = elements; 
           return result;
        }
        #endregion

        protected abstract void Paste(ref Element[] elements, Entity container, bool copying, Entity template); 
    }
}
